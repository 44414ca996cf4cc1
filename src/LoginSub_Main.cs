/*
 * Runs the main login screen: it shows the version, a welcome line for the current account and the
 * chosen server, and routes the start, change-server and change-account buttons. `Start`
 * subscribes to the account manager's `curAccChange` so that `Refresh` reruns when the current
 * account changes, and `OnDestroy` removes that handler. `ShowUI` also refreshes when the panel
 * becomes visible.
 */
using UnityEngine;
using Assets.Core;
using Assets.Core.ResMgr;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.Core.PAL;

public class LoginSub_Main : MonoBehaviour
{
	public GameObject StartButton;
	public UILabel ServerInfo;
	public UILabel WelcomeInfo;
	public UILabel VersionInfo;
	public GameObject Logomain;
	public GameObject Logooversea;
	

	private void OnCurrentAccChange(GameAccount acc)
	{
		Debug.Log ("LoginSub_Main OnCurrentAccChange " + acc.nType);
		Refresh();
	}
	
	void Start()
	{
		VersionInfo.text = LocalVerList._ver.GetVersion();
		if (GameOnlineManager.Instance != null)
		{
			Debug.Log ("LoginSub_Main Start");
        	GameOnlineManager.Instance.AccountManager.curAccChange += OnCurrentAccChange;
		}
	}

	void OnDestroy()
	{
		if (GameOnlineManager.Instance != null)
		{
			Debug.Log ("LoginSub_Main OnDestroy");
	        GameOnlineManager.Instance.AccountManager.curAccChange -= OnCurrentAccChange;
		}
	}

	public void ShowUI(bool show)
	{
		if (gameObject.active == show) return;
		gameObject.SetActiveRecursively( show);
		if (!show) return;
		Refresh();		
	}

	void Refresh()
	{
		GameAccount acc = GameOnlineManager.Instance.AccountManager.CurrentAccount;
		GameServer server = GameOnlineManager.Instance.ServerManager.CurrentServer;
		
		// Without both an account and a server, the labels keep their previous text.
		if (acc == null || server == null)
			return;
		
		ResetElementPosition();
		// An nType of -1 means no platform sign-in yet; the welcome label's collider is enabled so
		// it can be tapped, and only then.
		if (acc.nType == -1)
		{
			WelcomeInfo.enabled = true;
			WelcomeInfo.GetComponent<BoxCollider>().enabled = true;
			
			WelcomeInfo.text = Localization.GetString("preload_unlogin");
		}
		else
		{
			WelcomeInfo.GetComponent<BoxCollider>().enabled = false;
			// Guests are greeted with the guest label instead of their display name.
			WelcomeInfo.text = string.Format(Localization.GetString("login_welcome"), acc.Temp ? Localization.GetString("login_guest") : acc.DisplayName);
		}
		
		string state;
		// The prefix says how the server was picked (recent, recommended, or otherwise selected),
		// and the formatted server ID and name follow it.
		switch (GameOnlineManager.Instance.ServerManager.CurrentType)
		{
		case GameServerManager.ServerType.Recent:
			state = Localization.GetString("login_recent");
			break;
		case GameServerManager.ServerType.Recommend:
			state = Localization.GetString("login_recommend");
			break;
		default:
			state = Localization.GetString("login_selected");
			break;
		}
		ServerInfo.text = state + string.Format(Localization.GetString("login_serverinfo"), server.ID, server.Name);
	}

	void ResetElementPosition()
	{
	}

	public void OnStartClick()
	{
        // Starting needs a server. An account with nType -1 opens the SDK sign-in instead of
        // connecting. Any other account connects only if `CanLogin(true)` allows it, after which
        // the state screen shows the connecting text.
        if (GameOnlineManager.Instance.ServerManager.CurrentServer == null)
        {
            UIMsgCenter.MsgBox(Localization.GetString("login_noserver"), UIMsgBox.ButtonType.OK, null);
            return;
        }
        if (GameOnlineManager.Instance.AccountManager.CurrentAccount.nType == -1)
		{
			PlatformAbstractLayer.Instance.ShowSDKLogin();
		}
		else
		{

            if (!GameOnlineManager.Instance.ServerManager.CurrentServer.CanLogin(true))
				return;
            GameOnlineManager.Instance.LoginServer();
            LoginUI.Instance.LoginState.ShowState(Localization.GetString("login_logining"));
		}
	}

	void OnChangeServer()
	{
		LoginUI.Instance.SetUIState(LoginUI.LoginUIState.ServerList);
    }

    void OnChangeAccount()
    {
		Debug.Log ("LoginSub_Main:OnChangeAccount");
		LoginUI.Instance.SetUIState(LoginUI.LoginUIState.AccountList);
    }
}
