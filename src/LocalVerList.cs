using Assets.GameLogic;

namespace Assets.Core.ResMgr
{
    /// <summary>
    /// The version of the game installed here.
    /// </summary>
    public class LocalVerList
    {
        public static LocalVerList _ver = new LocalVerList();

        public string GetVersion()
        {
            return GameDefines.GameVersionStr;
        }
    }
}
