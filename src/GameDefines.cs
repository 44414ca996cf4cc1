/*
 * Constant strings for the game version and the account web page.
 */
namespace Assets.GameLogic
{
    public static class GameDefines
    {
        public const string GameVersionStr = "1.0.0";
        public const string DRAVEVANAcountURL = "http://account.example/user/account.aspx";
    }
}
