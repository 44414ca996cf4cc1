/*
 * Tests sign-in, registration, Facebook sign-in, binding a guest from the settings block, and the
 * device account's network retry, all against a local LoginServer. Each test starts that server on
 * a free port, makes it the default proxy of every HttpClient and boots the game. WWW requests
 * therefore reach the LoginServer. Dispose stops the server before the base class resets the
 * engine and deletes the prefs file.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Assets.Core.PAL;
using Xunit;

public class LoginTests : GameTest
{
    private readonly LoginServer _server = new LoginServer();

    public LoginTests()
    {
        // Port 0 lets the system choose a free port, which the server then reports through Port.
        _server.Start(0);
        // Every HttpClient made after this, including the one inside each WWW, sends its requests
        // through the LoginServer.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + _server.Port);
        Start();
    }

    public override void Dispose()
    {
        _server.Stop();
        base.Dispose();
    }

    /// <summary>Restarts with a saved account, which has no sign-in, then opens the account panel
    /// with Start.</summary>
    private string OpenPanel(bool register)
    {
        StartWithSaved("saved1");
        string panel = Run("send LoginUI/Main OnStartClick");
        // OnSwichLogin switches the open panel from sign-in to registration.
        return register ? Run("send LoginUI/AccountLogin OnSwichLogin") : panel;
    }

    private static string Submit(string name, string password, string email = null)
    {
        Run("set LoginUI/AccountLogin/Name " + name);
        Run("set LoginUI/AccountLogin/Password " + password);
        if (email != null) Run("set LoginUI/AccountLogin/Email " + email);
        return Run("send LoginUI/AccountLogin OnLogin");
    }

    [Fact]
    public void RegisteredAccountSignsInAgainAfterRestart()
    {
        string register = OpenPanel(true);
        Assert.Contains("AccountLogin/Title: \"Register\"", register);
        Assert.Contains("AccountLogin/Email/Tip: \"Enter your e-mail\"", register);
        Assert.Contains("AccountLogin/ShowPassword: [ ]", register);
        Run("set LoginUI/AccountLogin/Password secret1");
        // Ticking ShowPassword shows the typed password as plain text in the label.
        Assert.Contains("Password/Label: \"secret1\"", Run("set LoginUI/AccountLogin/ShowPassword 1"));
        Run("set LoginUI/AccountLogin/RememberPassword 1");
        Assert.Contains("Notice: \"Registered.\"", Submit("player1", "secret1", "p1@example.com"));

        // Restarting signs nobody in, but the registered account is still the current one.
        Start();
        Assert.Contains("Main/Welcome: \"Not signed in", Host.Screen(false));
        Assert.Equal("player1", Online.AccountManager.CurrentAccount.AccountName);
        string login = Run("send LoginUI/Main OnStartClick");
        Assert.Contains("AccountLogin/Title: \"Sign in\"", login);
        Assert.DoesNotContain("AccountLogin/Email", login);
        // After the restart the password label is masked again.
        Assert.True(Host.Find("LoginUI/AccountLogin/Password/Label").GetComponent<UILabel>().password);
        string wrong = Submit("player1", "secret2");
        Assert.Contains("Warning: \"Wrong account or password.\"", wrong);
        Assert.Contains("AccountLogin/Title", wrong);
        // A refused sign-in leaves nType at -1, the same value the registration refusals check.
        Assert.Equal(-1, Online.AccountManager.CurrentAccount.nType);

        string right = Submit("player1", "secret1");
        Assert.Contains("Notice: \"Signed in.\"", right);
        Assert.Contains("Main/Welcome: \"Welcome, player1\"", right);
        // After the sign-in, the SDK reports the id 10001.
        Assert.Equal("10001", ((TaiwanSDK)PlatformAbstractLayer.Instance.SDK).getBaobaoID());
        Assert.Contains("LoginUI/State/Text: \"Entering the game", Run("send LoginUI/Main OnStartClick"));
    }

    [Theory]
    [InlineData("", "secret1", "Please enter your account.")]
    [InlineData("player1", "", "Please enter your password.")]
    [InlineData("play er", "secret1", "The account may only hold letters, digits and symbols.")]
    [InlineData("player1", "sec ret", "The password may only hold letters, digits and symbols.")]
    public void SignInChecksTheFieldsBeforeSending(string name, string password, string warning)
    {
        OpenPanel(false);
        string screen = Submit(name, password);
        Assert.Contains("Warning: \"" + warning + "\"", screen);
        // These fields are checked before any request is made, so no Busy screen appears.
        Assert.DoesNotContain("Busy", screen);
    }

    [Theory]
    [InlineData("play", "secret1", "p@example.com", "The account must be 6 to 12 characters.")]
    [InlineData("player2", "sec", "p@example.com", "The password must be 6 to 12 characters.")]
    [InlineData("player2", "secret1", "", "Please enter your e-mail.")]
    [InlineData("player2", "secret1", "p@@example.com", "That is not an e-mail address.")]
    [InlineData("player2", "secret1", "p@examplecom", "That is not an e-mail address.")]
    [InlineData("player1", "secret1", "other@example.com", "That account name is taken.")]
    [InlineData("player2", "secret1", "p1@example.com", "That e-mail is already registered.")]
    public void RegistrationRefusals(string name, string password, string email, string warning)
    {
        OpenPanel(true);
        // Registers player1 first, so that the taken-name and taken-email rows have something to
        // clash with. The second OpenPanel restarts with a fresh panel.
        Submit("player1", "secret1", "p1@example.com");
        OpenPanel(true);
        Assert.Contains("Warning: \"" + warning + "\"", Submit(name, password, email));
        Assert.Equal(-1, Online.AccountManager.CurrentAccount.nType);
    }

    [Fact]
    public void FacebookSignInMakesItsAccountCurrent()
    {
        OpenPanel(false);
        string screen = Run("send LoginUI/AccountLogin OnLoginFacebook");
        GameAccount account = Online.AccountManager.CurrentAccount;
        // An account made by Facebook sign-in has a name starting with "fb" and becomes the
        // current account.
        Assert.StartsWith("fb", account.AccountName);
        Assert.Contains("Main/Welcome: \"Welcome, " + account.AccountName + "\"", screen);
    }

    [Fact]
    public void GuestBindsAnAccountFromSetting()
    {
        Play();
        Run("send MainUI ToggleUIBlock Setting");
        string panel = Run("send MainUI/Setting onBindAccount");
        Assert.Contains("AccountLogin/Title: \"Register\"", panel);
        // When opened from the settings block, the panel has no switch or Facebook button.
        Assert.DoesNotContain("BtnSwitch", panel);
        Assert.DoesNotContain("BtnFacebook", panel);
        // Moving LoginUI to its server list does not close the binding panel, which is still shown
        // after the wait.
        LoginUI.Instance.SetUIState(LoginUI.LoginUIState.ServerList);
        Assert.Contains("AccountLogin/Title", Run("wait 0.1"));

        Run("set LoginUI/AccountLogin/RememberPassword 1");
        Assert.Contains("Main/Welcome: \"Welcome, player1\"", Submit("player1", "secret1", "p1@example.com"));
        GameAccount bound = Online.AccountManager.GameAccounts[0];
        Assert.Equal("player1", bound.AccountName);
        // The bound account keeps the guest's recent server 2 and replaces the guest, so it is the
        // only account.
        Assert.Equal(2, bound.RecentServer);
        Assert.Single(Online.AccountManager.GameAccounts);

        Play();
        Run("send MainUI ToggleUIBlock Setting");
        Run("send MainUI/Setting onBindAccount");
        // Closing this panel returns to LoginUI/Main.
        Assert.Contains("LoginUI/Main", Run("send LoginUI/AccountLogin OnClose"));
    }

    [Fact]
    public void DeviceAccountRegistersThenSignsIn()
    {
        var device = new GameAccount { AccountName = "device1", Password = "pw" };
        device.RegisterAccount();
        device.Update();
        Assert.Equal(GameAccount.NetResult.Success, device.LastResult);
        var again = new GameAccount { AccountName = "device1", Password = "pw" };
        WebProxy server = (WebProxy)HttpClient.DefaultProxy;
        // The sign-in request goes to a closed port, so it fails. The real proxy is back before
        // the two Update calls, and the account still ends with success and nType 1.
        HttpClient.DefaultProxy = ClosedProxy();
        again.LoginAccount();
        HttpClient.DefaultProxy = server;
        again.Update();
        again.Update();
        Assert.Equal(GameAccount.NetResult.Success, again.LastResult);
        Assert.Equal(1, again.nType);
    }

    private static WebProxy ClosedProxy()
    {
        // Takes a free port and then stops listening, so connections to it are refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        return new WebProxy("http://127.0.0.1:" + port);
    }

    [Fact]
    public void DeviceRegistrationRetriesByIpOnceThenFails()
    {
        HttpClient.DefaultProxy = ClosedProxy();
        var device = new GameAccount { AccountName = "device1", Password = "pw" };
        string log = Log(() =>
        {
            device.RegisterAccount();
            device.Update();
            // After the first failure the account is still Registering, and the log shows a retry
            // by IP. The second failure ends it in Done with NetError.
            Assert.Equal(GameAccount.NetState.Registering, device.State);
            device.Update();
        });
        Assert.Contains("Registering ip:", log);
        Assert.Equal(GameAccount.NetState.Done, device.State);
        Assert.Equal(GameAccount.NetResult.NetError, device.LastResult);
    }
}
