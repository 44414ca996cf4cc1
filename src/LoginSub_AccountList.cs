/*
 * Fills a grid with one label per saved account when the panel opens, and turns a chosen name into
 * the current account before putting the login screen back in its Login state.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Core.PAL;
using Assets.GameLogic.GameModules.GameOnlineModule;

/// <summary>
/// Lists the saved accounts by name; choosing one makes it the current account.
/// </summary>
public class LoginSub_AccountList : MonoBehaviour
{
	public UIItemGrid Grid;

	public void ShowUI(bool show)
	{
		// Returning when the active state already matches skips rebuilding the grid on a repeat
		// call.
		if (gameObject.active == show) return;
		gameObject.SetActiveRecursively(show);
		if (!show) return;

		List<GameAccount> accounts = GameOnlineManager.Instance.AccountManager.GameAccounts;
		Grid.SetCount(accounts.Count);
		for (int i = 0; i < accounts.Count; ++i)
			Grid.GetItem(i).GetComponentInChildren<UILabel>().text = accounts[i].AccountName;
	}

	void OnSelectAccount(string name)
	{
		GameAccount account = GameOnlineManager.Instance.AccountManager.GetAccountByName(name);
		if (account == null) return;
		// A temp account gets the guest sign-in type here before it becomes current.
		PlatformAbstractLayer.Instance.GetGameAccount(ref account);
		GameOnlineManager.Instance.AccountManager.CurrentAccount = account;
		LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
	}

	public void OnClose()
	{
		LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
	}
}
