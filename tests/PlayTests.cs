/*
 * Drives the game from the login screen into the main city and back out through the Setting panel,
 * checking the screen text each command returns. Run sends a message or waits and returns the
 * screen dump. Answer takes a panel, a method and a reply such as OnYes or OnNo. Log returns what
 * was written while its action ran. Current account, chosen server and master player are shared
 * between steps, so each test's later checks depend on the earlier commands in that test.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.MainCityModule;
using Xunit;

public class PlayTests : GameTest
{
    public PlayTests()
    {
        // xUnit builds a new instance for each test, so every test here begins on a newly started
        // login screen.
        Start();
    }

    [Fact]
    public void PlayEntersTheMainCityAndRemembersTheServer()
    {
        Assert.Contains("MainUI", Play());
        GameAccount guest = Online.AccountManager.CurrentAccount;
        Assert.Equal(2, guest.RecentServer);
        Assert.False(guest.New);
        Assert.Equal(11u, CharacterManager.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.Version));
        Assert.NotNull(MainCityModule.Instance);

        // Logging out and starting again must label server 2 as Recent rather than Recommended,
        // which shows RecentServer is kept across the restart.
        Run("send MainUI ToggleUIBlock Setting");
        Answer("MainUI/Setting", "OnLogOut", "OnYes");
        Assert.Contains("ServerList/Recent/Name: \"Azure Dragon\"", Run("send LoginUI/Main OnChangeServer"));
        Start();
        Assert.Contains("Main/Server: \"[Recent] Server 2", Host.Screen(false));
    }

    [Fact]
    public void LoginStateDotsCycleEachSecond()
    {
        // Right after ShowState, half a second shows no dots. Each further second adds one dot.
        LoginUI.Instance.LoginState.ShowState("Entering");
        Assert.Contains("State/Text: \"Entering\"", Run("wait 0.5"));
        Assert.Contains("State/Text: \"Entering.\"", Run("wait 1"));
        Assert.Contains("State/Text: \"Entering..\"", Run("wait 1"));
    }

    [Fact]
    public void StartNeedsAnOpenServer()
    {
        // A null server and the closed server 3 are refused with different messages. For the
        // closed one the Server panel is still there 0.1 seconds later, so the click stays on the
        // login screen.
        Online.ServerManager.SetCurrentServer((GameServer)null);
        Assert.Contains("MsgBox/Text: \"No server is chosen.\"", Run("send LoginUI/Main OnStartClick"));
        Online.ServerManager.SetCurrentServer(Online.ServerManager.GetServer(3));
        string closed = Run("send LoginUI/Main OnStartClick");
        Assert.Contains("Warning: \"This server is closed.\"", closed);
        Assert.Contains("LoginUI/Main/Server", Run("wait 0.1"));
    }

    [Fact]
    public void RefusedRoleLoginWarnsAndShowsTheLoginPanel()
    {
        // An account of nType 1 is refused at role login. The server's text becomes a warning and
        // the login panel stays visible.
        Online.AccountManager.CurrentAccount = new GameAccount { nType = 1 };
        string screen = Run("send LoginUI/Main OnStartClick");
        Assert.Contains("Warning: \"no such account\"", screen);
        Assert.Contains("LoginUI/Main/Server", screen);
    }

    [Fact]
    public void LogoutAsksThenTracksAndReturnsToLogin()
    {
        Play();
        Run("send MainUI ToggleUIBlock Setting");
        // OnNo leaves the Setting panel open. OnYes logs out, tracked with server tag s2 and an
        // empty id, returns to the welcome screen and clears the master player.
        Assert.Contains("MainUI/Setting", Answer("MainUI/Setting", "OnLogOut", "OnNo"));
        string screen = null;
        Assert.Contains("track logout id= server=s2", Log(() => screen = Answer("MainUI/Setting", "OnLogOut", "OnYes")));
        Assert.Contains("LoginUI/Main/Welcome", screen);
        Assert.Null(CharacterManager.Instance.MasterPlayer());

        Play();
        Run("send MainUI ToggleUIBlock Setting");
        // OnGameExit is sent a message-box result directly instead of going through Answer. A YES
        // result also ends on LoginUI/Main within 0.1 seconds.
        Host.Find("MainUI/Setting").SendMessage("OnGameExit", new UIMsgBox.Result { ResultID = UIMsgBox.ResultID.YES });
        Assert.Contains("LoginUI/Main", Run("wait 0.1"));
    }

    [Fact]
    public void RemoveRoleDeletesItUnlessInAGang()
    {
        Play();
        uint first = (uint)Online.AccountManager.CurrentAccount.RecentRole;
        Run("send MainUI ToggleUIBlock Setting");
        // With the gang attribute set to 5, removal only warns and no confirmation box opens.
        CharacterManager.Instance.SetMasterPlayer(new Player(new Dictionary<int, uint> { { CProto.CONSTANT.LIFEATT_GANG_ID, 5 } }));
        string gang = Run("send MainUI/Setting OnRemoveRole");
        Assert.Contains("Warning: \"A role in a legion", gang);
        Assert.DoesNotContain("MsgBox", gang);

        // An empty attribute table has no gang, so removal asks first. OnYes deletes the role for
        // this account on server 2 and returns to login.
        CharacterManager.Instance.SetMasterPlayer(new Player(new Dictionary<int, uint>()));
        Answer("MainUI/Setting", "OnLogOut", "OnNo");
        Assert.Contains("MsgBox/Text: \"Remove this role?", Run("send MainUI/Setting OnRemoveRole"));
        Run("send Boot/MsgCenter/MsgBox OnYes");
        Assert.Null(RemoteGameServer.Instance.GetRole(2, Online.AccountManager.CurrentAccount.AccountName));
        Assert.Contains("LoginUI/Main", Run("wait 0.1"));
        Play();
        // The next Play must enter with a role id other than the removed one.
        Assert.NotEqual(first, (uint)Online.AccountManager.CurrentAccount.RecentRole);
    }
}
