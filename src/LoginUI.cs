/*
 * Singleton hub that the login sub-panels call to change screens; the screen switch itself is
 * passed on to the platform layer.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameStates;
using Assets.Core.PAL;

public class LoginUI : MonoBehaviour
{
	public static LoginUI Instance;

	public LoginSub_Main MainLogin;
	public LoginSub_AccountLogin AccountLogin;
	public LoginSub_SvrList ServerList;
	public LoginSub_AccountList AccountList;
	public LoginSub_State LoginState;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void OnApplicationPause(bool pauseStatus)
	{
	}
	
	public enum LoginUIState
	{
		Preload,		
		Login,
		ServerList,
		AccountList,
		AccountLogin,
		ShowState,
	}

	public void SetUIState(LoginUIState state)
	{
		// Requests are dropped while `LoginState.bShowAccountLogin` is set, so callers clear that
		// flag first.
		if (!Assets.GameLogic.GameStates.LoginState.bShowAccountLogin)
		    PlatformAbstractLayer.Instance.SetUIState(state);
		
	}
}
