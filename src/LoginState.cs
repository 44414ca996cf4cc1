namespace Assets.GameLogic.GameStates
{
    public class LoginState
    {
        /// <summary>Set while the account panel binds a guest account; LoginUI then ignores
        /// panel changes.</summary>
        public static bool bShowAccountLogin;
    }
}
