/*
 * Keeps the list of saved accounts, the most recently used one and the current one, loading them
 * from PlayerPrefs on construction and writing them back in Save. Setting CurrentAccount informs
 * the online module's server manager and raises curAccChange. AddAccount and BindTempAccount keep
 * account names unique and re-sort the list with Compare, which puts bound accounts first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameAccountManager
{
    public GameAccount RecentAccount { get; set; }
    private GameAccount _CurrentAccount;
    /// <summary>
    /// The setter runs its side effects on every assignment, including null and a repeat of the
    /// same account.
    /// </summary>
    public GameAccount CurrentAccount
    {
        get { return _CurrentAccount;} 
        set
        {
            Debug.Log("GameAccountManager currAcc set");
            _CurrentAccount =  value;
            if (Assets.Core.Module<Assets.GameLogic.GameModules.GameOnlineModule.GameOnlineManager>.Instance != null)
            {
                Assets.Core.Module<Assets.GameLogic.GameModules.GameOnlineModule.GameOnlineManager>.Instance.ServerManager.SetCurrentServer(value);
            }

            if (curAccChange != null)
            {
                Debug.Log("GameAccountManager currAcc curAccChange");
                curAccChange(value);
            }
        } 
    }


    public List<GameAccount> GameAccounts = new List<GameAccount>();

    /// <summary>
    /// Reads act_count accounts into slots 0 to count-1, and the one at act_recent becomes
    /// RecentAccount and current. With no saved accounts, or an act_recent outside that range, a
    /// new temp account named after the device identifier becomes current instead.
    /// </summary>
    public GameAccountManager()
    {
        int count = PlayerPrefs.GetInt("act_count");
        int recent = PlayerPrefs.GetInt("act_recent");
        if (count > 0)
        {
            for (int i = 0; i < count; ++i)
            {
                GameAccount account = new GameAccount();
                account.Index = i;
                account.LoadFromPrefs();
                GameAccounts.Add(account);

                if (i == recent)
                {
                    RecentAccount = account;
                }
            }
        }


        if (RecentAccount != null) 
        {
            CurrentAccount = RecentAccount;
        }
        else
        {
            CurrentAccount = new GameAccount();
            CurrentAccount.Temp = true;
            CurrentAccount.RememberPW = true;
            CurrentAccount.AccountName = "@" + Assets.Core.Helper.DRAVEVANHelper.deviceUniqueIdentifier;
            CurrentAccount.New = true;
        }

        // Passing the backing field by ref lets the platform layer replace the current account
        // without going through the setter, so no server update or event follows such a
        // replacement.
        Assets.Core.PAL.PlatformAbstractLayer.Instance.GetGameAccount(ref _CurrentAccount);
    }

    public delegate void CurrentAccChange(GameAccount acc);
    public event CurrentAccChange curAccChange;

    /// <summary>
    /// Replaces an existing entry with the same AccountName; the break is needed because removing
    /// an item during foreach would throw on the next step. Inserting at the front does not fix the
    /// account's position, since List.Sort is unstable and equal entries may end up in any order.
    /// </summary>
    public void AddAccount(GameAccount account)
    {
        foreach (GameAccount gameAcc in GameAccounts)
        {
            if (gameAcc.AccountName == account.AccountName)
            {
                GameAccounts.Remove(gameAcc);
                break;
            }
        }
        GameAccounts.Insert(0, account);
        ResortAccount();
    }

    /// <summary>
    /// When several temp accounts exist, the last one in the list is chosen; its recent server and
    /// role carry over to the new account before the temp account is removed.
    /// </summary>
    public void BindTempAccount(GameAccount account)
    {
        GameAccount temp = null;
        foreach (GameAccount gameAcc in GameAccounts)
        {
            if (gameAcc.Temp)
            {
                temp = gameAcc;
            }
        }
        if (temp != null) 
        {
            account.RecentRole = temp.RecentRole;
            account.RecentServer = temp.RecentServer;
            GameAccounts.Remove(temp);
        }
        AddAccount(account);
    }

    public void ResortAccount()
    {
        GameAccounts.Sort(Compare);
    }

    /// <summary>
    /// Clearing first means only CurrentAccount is written, as slot 0 with act_count set to 1;
    /// slots from earlier saves stay in PlayerPrefs but are not loaded because of the count.
    /// act_recent is updated only when the current account is RecentAccount.
    /// </summary>
    public void Save()
    {
        GameAccounts.Clear();
        AddAccount(CurrentAccount);

        PlayerPrefs.SetInt("act_count", GameAccounts.Count);
        for (int i = 0; i < GameAccounts.Count; ++i)
        {
            GameAccount acc = GameAccounts[i];
            acc.Index = i;
            acc.SaveToPrefs();
            if (acc == RecentAccount)
            {
                PlayerPrefs.SetInt("act_recent", i);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A negative result puts account1 first. Nulls go last, bound accounts before unbound ones,
    /// and a temp account ahead of an unbound non-temp one: with account1 unbound and account2 temp
    /// the result is 1, and with the pair swapped the Temp check returns -1. The last two checks
    /// read RecentAccount through the global module instance, which must exist by then.
    /// </summary>
    public int Compare(GameAccount account1, GameAccount account2)
    {
        if (account1 == account2) { return 0; }
        if (account1 == null) { return 1; }
        if (account2 == null) { return -1; }
        if (account2.Binded && !account1.Binded) { return 1; }
        if (!account1.Binded && account2.Temp) { return 1; }
        if (account1.Binded && !account2.Binded) { return -1; }
        if (account1.Temp) { return -1; }
        if (account1 == Assets.Core.Module<Assets.GameLogic.GameModules.GameOnlineModule.GameOnlineManager>.Instance.AccountManager.RecentAccount) { return -1; }
        if (account2 == Assets.Core.Module<Assets.GameLogic.GameModules.GameOnlineModule.GameOnlineManager>.Instance.AccountManager.RecentAccount) { return 1; }

        return 0;
    }

    /// <summary>
    /// Returns the first exact, case-sensitive match, or null.
    /// </summary>
    public GameAccount GetAccountByName(string name)
    {
        GameAccount account = null;
        for (int i = 0; i < GameAccounts.Count; ++i)
        {
            if (GameAccounts[i].AccountName == name)
            {
                account = GameAccounts[i];
                break;
            }
        }
        return account;
    }

}
