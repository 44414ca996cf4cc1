/*
 * Tests the login screen after Start, including version, welcome text and the chosen server, and
 * the server and saved-account lists opened from it. In the data used, server 2 is Azure Dragon
 * and recommended, server 3 is closed and dimmed, and servers 1 and 4 are Jade Mountain and
 * Crimson Phoenix. Each test calls Start itself, then changes the current account before opening a
 * list.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FreshInstallShowsVersionGuestWelcomeAndRecommendedServer()
    {
        Start();
        string screen = Host.Screen(false);
        Assert.Contains("LoginUI/Main/Version: \"1.0.0\"", screen);
        Assert.Contains("LoginUI/Main/Welcome: \"Welcome, Guest\"", screen);
        Assert.Contains("LoginUI/Main/Server: \"[Recommended] Server 2: Azure Dragon\"", screen);
        Assert.DoesNotContain("Preload", screen);
    }

    [Fact]
    public void ServerListShowsEveryServerAndSelectsOnlyOpenOnes()
    {
        Start();
        GameAccount guest = Online.AccountManager.CurrentAccount;
        // A Recent entry needs an account that is not new. Setting server 4 makes Crimson Phoenix
        // the recent one.
        guest.New = false;
        guest.RecentServer = 4;
        string list = Run("send LoginUI/Main OnChangeServer");
        Assert.Contains("Grid/item0/Name: \"Jade Mountain\"", list);
        Assert.Contains("Grid/item2/BG: (dimmed)", list);
        Assert.Contains("Grid/item3/Name: \"Crimson Phoenix\"", list);
        Assert.Contains("ServerList/Recommend/Name: \"Azure Dragon\"", list);
        Assert.Contains("ServerList/Recent/Name: \"Crimson Phoenix\"", list);

        // Clicking the closed item keeps the list open and leaves server 2 current. An open item
        // closes the list and shows the server as Selected.
        string closed = Run("send LoginUI/ServerList/Grid/item2 OnClick");
        Assert.Contains("Warning: \"This server is closed.\"", closed);
        Assert.Contains("LoginUI/ServerList/Grid", closed);
        Assert.Equal(2, Online.ServerManager.CurrentServer.ID);

        string chosen = Run("send LoginUI/ServerList/Grid/item0 OnClick");
        Assert.Contains("LoginUI/Main/Server: \"[Selected] Server 1: Jade Mountain\"", chosen);
        Assert.DoesNotContain("LoginUI/ServerList", chosen);
    }

    [Fact]
    public void NewAccountHasNoRecentServerEntry()
    {
        Start();
        // The account is still new, so no Recent entry appears even with a recent server set.
        Online.AccountManager.CurrentAccount.RecentServer = 4;
        Assert.DoesNotContain("ServerList/Recent", Run("send LoginUI/Main OnChangeServer"));
    }

    [Fact]
    public void AccountListChoosesASavedAccountThatMustSignIn()
    {
        // Choosing a saved account makes it current but not signed in, so OnStartClick opens the
        // sign-in panel instead of entering.
        StartWithSaved("player1", "player2");
        string list = Run("send LoginUI/Main OnChangeAccount");
        Assert.Contains("LoginUI/AccountList/Grid/item1: \"player2\"", list);
        string chosen = Run("send LoginUI/AccountList OnSelectAccount player2");
        Assert.Contains("LoginUI/Main/Welcome: \"Not signed in", chosen);
        Assert.Equal("player2", Online.AccountManager.CurrentAccount.AccountName);
        Assert.Contains("AccountLogin/Title: \"Sign in\"", Run("send LoginUI/Main OnStartClick"));

        Run("send LoginUI/AccountLogin OnClose");
        Run("send LoginUI/Main OnChangeAccount");
        // Closing the account list returns to the main login panel.
        Assert.Contains("LoginUI/Main/Welcome", Run("send LoginUI/AccountList OnClose"));
    }
}
