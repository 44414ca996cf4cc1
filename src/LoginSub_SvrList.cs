/*
 * Fills the server list when it is shown: one grid item per server in the manager's order, the
 * recommended server, and a recent-server entry.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.GameOnlineModule;

public class LoginSub_SvrList : MonoBehaviour
{
	public UIItemGrid Grid;

	public ServerItem RecentServer;
	public ServerItem RecommendServer;

	public void ShowUI(bool show)
	{
		if (gameObject.active == show) return;
		gameObject.SetActiveRecursively(show);
		if (!show) return;

		GameServerManager svrMgr = GameOnlineManager.Instance.ServerManager;
		Grid.SetCount(svrMgr.GameServers.Count);
		int index = 0;
		foreach (var item in svrMgr.GameServers)
		{
			GameObject obj = Grid.GetItem(index++);
			ServerItem svrItem = obj.GetComponent<ServerItem>();
			svrItem.Server = item;			
		}

		RecommendServer.Server = svrMgr.GetRecommend();

		GameAccount curAcc = GameOnlineManager.Instance.AccountManager.CurrentAccount;
		GameServer server = null;
		// The recent entry appears only for an existing, non-new account whose recent server the
		// manager still finds; otherwise it is hidden.
		if (curAcc != null && !curAcc.New)		
			server = svrMgr.GetServer(curAcc.RecentServer);
		if (server != null)
		{
			RecentServer.gameObject.SetActiveRecursively(true);
			RecentServer.Server = server;
		}
		else
		{
			RecentServer.gameObject.SetActiveRecursively(false);
		}
	}

	public void OnClose()
	{
		LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
	}
}
