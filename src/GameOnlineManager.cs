using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;

namespace Assets.GameLogic.GameModules.GameOnlineModule
{
    /// <summary>
    /// The accounts, the servers and the role login on the game server.
    /// </summary>
    public class GameOnlineManager : Module<GameOnlineManager>
    {
        // The server manager is made first: setting the current account asks it for a server.
        public GameServerManager ServerManager = new GameServerManager();
        public GameAccountManager AccountManager;

        public GameOnlineManager()
        {
            AccountManager = new GameAccountManager();
        }

        /// <summary>Logs the current account's role in on the current server; on success the
        /// main city loads with the master player made from the role.</summary>
        public void LoginServer()
        {
            GameAccount account = AccountManager.CurrentAccount;
            GameServer server = ServerManager.CurrentServer;
            RemoteGameServer.Instance.LoginRole(server.ID, account.AccountName, account.Ticket, (ret, message, role) =>
            {
                if (ret != 0)
                {
                    UIMsgCenter.Warning(message);
                    LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
                    return;
                }
                account.RecentServer = server.ID;
                account.RecentRole = (int)role.Id;
                account.New = false;
                AccountManager.Save();
                CharacterManager.Instance.SetMasterPlayer(new Player(role.Attributes));
                GameSettingModule.GameSettingModule.Instance.LoadFromServer();
                new MainCityModule.MainCityModule();
                SceneManager.Instance.LoadLevelScene("maincity", false);
            });
        }

        public void LogoutServer()
        {
            RemoteGameServer.Instance.Logout();
            CharacterManager.Instance.SetMasterPlayer(null);
            MainCityModule.MainCityModule.Instance = null;
            SceneManager.Instance.LoadLevelScene("login", false);
            StateManager.Instance.PopAllState();
            StateManager.Instance.PushState("GameBaseState");
        }
    }
}
