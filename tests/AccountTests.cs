/*
 * Checks the account manager through a booted game: accounts survive a restart, binding a guest
 * moves its server and role to the bound account, stored accounts are sorted and replaced by name,
 * and a temporary account's ticket and request URLs are derived as expected. Calling Start a
 * second time boots again from the same prefs file, which is how these tests simulate a restart.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using Assets.Core.Helper;
using Assets.Core.ResMgr;
using Assets.GameLogic;
using Xunit;

public class AccountTests : GameTest
{
    [Fact]
    public void SavedAccountsReloadAfterRestartAndBindingKeepsTheGuestsServerAndRole()
    {
        Start();
        GameAccountManager manager = Online.AccountManager;
        GameAccount guest = manager.CurrentAccount;
        Assert.True(guest.Temp);
        guest.RecentServer = 4;
        guest.RecentRole = 7;
        // The guest has to be in the list so that BindTempAccount has an account to replace.
        manager.AddAccount(guest);

        var bound = new GameAccount { AccountName = "player1", Uin = "player1", Password = "secret1", Binded = true };
        manager.BindTempAccount(bound);
        // Binding leaves only the bound account in the list, and that account takes over the
        // guest's server 4 and role 7.
        Assert.Equal(new[] { bound }, manager.GameAccounts);
        Assert.Equal(4, bound.RecentServer);
        Assert.Equal(7, bound.RecentRole);

        manager.CurrentAccount = bound;
        manager.Save();
        Start();

        GameAccount loaded = Online.AccountManager.CurrentAccount;
        Assert.Equal("player1", loaded.AccountName);
        // The password is neither reloaded nor written to the prefs file; only the name, binding,
        // server and role come back.
        Assert.Empty(loaded.Password);
        Assert.DoesNotContain("secret1", System.IO.File.ReadAllText(Prefs));
        Assert.True(loaded.Binded);
        Assert.Equal(4, loaded.RecentServer);
        Assert.Equal(7, loaded.RecentRole);
        // The reloaded recent server 4 also becomes the server manager's current server.
        Assert.Equal(4, Online.ServerManager.CurrentServer.ID);
    }

    [Fact]
    public void AccountsSortBoundThenTempThenTheRest()
    {
        Start();
        GameAccountManager manager = Online.AccountManager;
        var plain = new GameAccount { AccountName = "plain" };
        var temp = new GameAccount { AccountName = "@device", Temp = true };
        var bound = new GameAccount { AccountName = "bound", Binded = true };
        manager.AddAccount(plain);
        manager.AddAccount(temp);
        manager.AddAccount(bound);
        // The order is bound, then temp, then the rest, whatever order the accounts were added in.
        Assert.Equal(new[] { bound, temp, plain }, manager.GameAccounts);

        var again = new GameAccount { AccountName = "plain" };
        // An account whose name is already present replaces the earlier one, so the count stays 3.
        manager.AddAccount(again);
        Assert.Equal(3, manager.GameAccounts.Count);
        Assert.Same(again, manager.GetAccountByName("plain"));
    }

    [Fact]
    public void TempTicketIsTheMd5OfTheNameWithEachByteXoredWithTheNext()
    {
        var temp = new GameAccount { AccountName = "abc", Temp = true };
        // For "abc" the bytes 0x61 0x62 0x63 become 0x61^0x62=0x03 and 0x62^0x63=0x01, and the
        // last byte 0x63 has no next byte and stays as it is. The ticket is the lowercase hex MD5
        // of those three bytes.
        string expected = System.Convert.ToHexString(MD5.HashData(new byte[] { 0x61 ^ 0x62, 0x62 ^ 0x63, 0x63 })).ToLowerInvariant();
        Assert.Equal(expected, temp.Ticket);
        // An account that is not temporary has no ticket.
        Assert.Null(new GameAccount { AccountName = "abc" }.Ticket);
    }

    [Fact]
    public void RequestUrlsEscapeTheirValuesAndSwapTheHostForTheIp()
    {
        string url = DRAVEVANHelper.DataToUrl(GameDefines.DRAVEVANAcountURL,
            new Dictionary<string, string> { { "method", "reg" }, { "username", "a b&c" }, { "password", null } });
        // A null value gives an empty parameter, a space becomes %20 and & becomes %26.
        Assert.Equal(GameDefines.DRAVEVANAcountURL + "?method=reg&username=a%20b%26c&password=", url);
        // Only the host is swapped for the IP; the path and the query stay as they are.
        Assert.Equal("http://203.0.113.94/user/account.aspx?method=reg&username=a%20b%26c&password=",
            UrlMgr.ReplaceDomainByIP(url, "203.0.113.94"));
    }
}
