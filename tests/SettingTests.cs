/*
 * Tests the main-city Setting panel: which saved preferences it shows, how the server's function
 * flags and the role decide which buttons appear and where, and what each control does. Each test
 * begins from Start, and OpenSetting enters the game and toggles the Setting block, returning the
 * screen text. Choices persist through PlayerPrefs keys such as set_video, set_push and
 * MaxScenePlayerCount, so tests restart or read those keys to prove values are kept.
 * RemoteGameServer.Instance is changed before Play to alter what the panel receives.
 */
using System.Linq;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.GameSettingModule;
using Assets.GameLogic.GameModules.MainCityModule;
using Assets.GameLogic.GameModules.TeachingModule;
using UnityEngine;
using Xunit;

public class SettingTests : GameTest
{
    public SettingTests()
    {
        Start();
    }

    private static string OpenSetting()
    {
        // The Setting block belongs to MainUI, so the game must be entered before it can be
        // toggled.
        Play();
        Run("send MainUI ToggleUIBlock Setting");
        return Run("screen");
    }

    [Fact]
    public void SettingShowsSavedValuesAndLaysButtonsOutByTheServerFlags()
    {
        // Start runs after saving so the panel is built from these values. Effects 0 shows an
        // empty box, music (not set here) shows checked, and video 1 shows slider 0.5 labelled
        // Normal.
        PlayerPrefs.SetInt("set_effect", 0);
        PlayerPrefs.SetInt("set_video", 1);
        PlayerPrefs.Save();
        Start();
        // With only the second flag on, BtnCode and btn_wechat sit at x 120 and -120 on one row,
        // BtnInviteCode and BtnAccount share the row at y 80, and QQGroup is absent.
        RemoteGameServer.Instance.OpenFunctions = new[] { 0, 1, 0 };
        string screen = OpenSetting();
        Assert.Contains("Setting/SoundEffect: (0, 0, 0) [ ]", screen);
        Assert.Contains("Setting/Music: (0, 0, 0) [x]", screen);
        Assert.Contains("VideoQuality/Slider: (0, 0, 0) 0.5", screen);
        Assert.Contains("VideoQuality/Label: (0, 0, 0) \"Normal\"", screen);
        Assert.Contains("PlayerCount/Label: (0, 0, 0) \"30\"", screen);
        Assert.Contains("Setting/BtnCode: (120, -30, 0)", screen);
        Assert.Contains("Setting/btn_wechat: (-120, -30, 0)", screen);
        Assert.Contains("Setting/BtnInviteCode: (238, 80, 0)", screen);
        Assert.Contains("Setting/BtnAccount: (4, 80, 0)", screen);
        Assert.DoesNotContain("QQGroup", screen);
    }

    [Fact]
    public void ClosedFlagsOldRolesAndBoundAccountsHideTheirButtons()
    {
        // With only the third flag on, BtnCode goes, btn_wechat keeps its place and QQGroup
        // appears. The nType 1 account has no BtnAccount.
        RemoteGameServer.Instance.OpenFunctions = new[] { 0, 0, 1 };
        RemoteGameServer.Instance.InviteCodeOn = true;
        Online.AccountManager.CurrentAccount = new GameAccount { AccountName = "player1", nType = 1 };
        Play();
        // The stored role version drops to 10 only after Play, so it applies at the next login,
        // where BtnInviteCode is gone.
        RemoteGameServer.Instance.GetRole(2, "player1").Attributes[CProto.CONSTANT.Version] = 10;
        Run("send MainUI ToggleUIBlock Setting");
        string screen = Run("screen");
        Assert.DoesNotContain("BtnCode", screen);
        Assert.Contains("Setting/btn_wechat: (-120, -30, 0)", screen);
        Assert.Contains("QQGroup", screen);
        Assert.Contains("BtnInviteCode", screen);
        Assert.DoesNotContain("BtnAccount", screen);

        Answer("MainUI/Setting", "OnLogOut", "OnYes");
        Play();
        Assert.DoesNotContain("BtnInviteCode", Run("send MainUI ToggleUIBlock Setting"));
    }

    [Fact]
    public void TogglesAreSavedAcrossARestart()
    {
        OpenSetting();
        // Both toggles read unchecked after a restart, so each change is saved without closing the
        // panel.
        Run("set MainUI/Setting/SoundEffect 0");
        Run("set MainUI/Setting/Music 0");
        Start();
        string screen = OpenSetting();
        Assert.Contains("Setting/SoundEffect: (0, 0, 0) [ ]", screen);
        Assert.Contains("Setting/Music: (0, 0, 0) [ ]", screen);
    }

    [Fact]
    public void QualityAppliesOnCloseAndSwitchesTheScene()
    {
        OpenSetting();
        Assert.DoesNotContain("City/Lights/Sun", Run("screen"));
        // The label changes as soon as the slider moves, but the quality level stays 0 until the
        // panel closes. It then becomes 2, is saved as set_video, and the city shows Sun and
        // Crowd.
        Assert.Contains("VideoQuality/Label: \"High\"", Run("set MainUI/Setting/VideoQuality/Slider 1"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        string closed = Run("send MainUI ToggleUIBlock Setting") + Run("screen");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(2, PlayerPrefs.GetInt("set_video"));
        Assert.Contains("City/Lights/Sun", closed);
        Assert.Contains("City/Others/Crowd", closed);

        var battle = new GameObject("Battle");
        var light = new GameObject("Light");
        // The object is inactive while the component is added, so the component only becomes
        // active after Lights is assigned.
        battle.SetActive(false);
        battle.AddComponent<BattleOptimization>().Lights = new[] { light };
        battle.SetActive(true);
        // Level 0 turns the lights off, and a disabled component ignores level 1. Re-enabling it
        // turns the light on, matching level 1. After Destroy, level 0 no longer reaches the
        // light.
        GameSettingModule.Instance.FireChangeEffectHandlerEvent(0);
        Assert.False(light.activeSelf);
        battle.GetComponent<BattleOptimization>().enabled = false;
        GameSettingModule.Instance.FireChangeEffectHandlerEvent(1);
        Assert.False(light.activeSelf);
        battle.GetComponent<BattleOptimization>().enabled = true;
        Assert.True(light.activeSelf);
        Object.Destroy(battle);
        GameSettingModule.Instance.FireChangeEffectHandlerEvent(0);
        Assert.True(light.activeSelf);
    }

    [Fact]
    public void VisiblePlayersAreSavedAndGivenToTheScene()
    {
        OpenSetting();
        // Slider 0.61 gives 30 players, saved and handed to the city's player manager. With the
        // city module cleared and a dungeon module created, 0.2 gives the dungeon 10 visible
        // players.
        Assert.Contains("PlayerCount/Label: \"30\"", Run("set MainUI/Setting/PlayerCount/Slider 0.61"));
        Assert.Equal(30, PlayerPrefs.GetInt("MaxScenePlayerCount"));
        Assert.Equal(30, MainCityModule.Instance.PlayerMgr.MaxShowPlayerCount);
        MainCityModule.Instance = null;
        new DungeonModule();
        Run("set MainUI/Setting/PlayerCount/Slider 0.2");
        Assert.Equal(10, DungeonModule.Instance.State.VisiblePlayers);
    }

    [Fact]
    public void LinksPanelsAndPushSwitch()
    {
        OpenSetting();
        // The link methods run inside Log so their OpenURL calls and platform-interface lines can
        // be read back.
        string log = Log(() =>
        {
            foreach (string method in new[] { "OpenWeb", "OpenBBS", "OnWeChat", "OnRealReg", "OnAnti" })
                Run("send MainUI/Setting " + method);
        });
        Assert.Contains("OpenURL: http://www.officialsite.example/game-detail-id-1010", log);
        Assert.Contains("OpenURL: http://bbs.officialsite.example/forum.php?gid=78", log);
        Assert.Contains("OpenURL: https://www.facebook.com/examplefanpage", log);
        Assert.Contains("[QH360Interface] real-name register", log);
        Assert.Contains("[QH360Interface] anti-addiction query", log);
        Assert.Contains("Notice: \"hint\"", Run("send MainUI/Setting HintTips hint"));

        // The push switch asks first. Yes logs notifications off and saves set_push as 0.
        Assert.Contains("MsgBox/BtnYes/Label: \"Yes\"", Run("send MainUI/Setting onPushSet"));
        Assert.Contains("notifications off", Log(() => Run("send Boot/MsgCenter/MsgBox OnYes")));
        Assert.Equal(0, PlayerPrefs.GetInt("set_push"));

        Assert.Contains("FeedBackUI/Title", Run("send MainUI/Setting FeedBack"));
        Run("send MainUI ToggleUIBlock Setting");
        Assert.Contains("InviteCode/Title", Run("send MainUI/Setting OnInviteCode"));
    }

    [Fact]
    public void WeChatTutorialPointsAtTheButtonWhileSettingIsOpen()
    {
        // With the WeChat prompt pending, opening Setting points it at btn_wechat. Toggling the
        // panel closed removes it.
        TeachingManager.Instance.Prompt = PromptType._weixin;
        Assert.Contains("prompt at btn_wechat: Click here", OpenSetting());
        Assert.DoesNotContain("prompt", Run("send MainUI ToggleUIBlock Setting"));
    }
}
