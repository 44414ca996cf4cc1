/*
 * One server row. Assigning `Server` shows its name and dims the background to half opacity when
 * `CanLogin(false)` is false. A click that passes `CanLogin(true)` selects the server and returns
 * to the login screen.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.Core;

public class ServerItem : MonoBehaviour
{
	public UILabel NameLabe;
	public UISprite BG;
	
	private GameServer _server;
	public GameServer Server
	{
		set
		{
			_server = value;
			NameLabe.text = _server.Name;
			Color color = BG.color;
			color.a = _server.CanLogin(false) ? 1 : 0.5f;
			BG.color = color;
		}

		get
		{
			return _server;
		}
	}

	void OnClick()
	{
		if (_server.CanLogin(true))
		{
			GameOnlineManager.Instance.ServerManager.SetCurrentServer(_server);
			LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
		}
	}
}
