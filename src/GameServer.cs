namespace Assets.GameLogic.GameModules.GameOnlineModule
{
    public class GameServer
    {
        public int ID;
        public string Name;
        public bool Open;
        public bool Recommend;

        /// <summary>A closed server can't be logged in; with showTip the player is told.</summary>
        public bool CanLogin(bool showTip)
        {
            if (!Open && showTip)
                UIMsgCenter.Warning(Localization.GetString("login_server_closed"));
            return Open;
        }
    }
}
