/*
 * Tests the boot preload panel, a sprite-swapping button, and two script nodes. On the preload
 * panel, SetShowState decides between a progress slider and buttons, and a button click reports a
 * code through the click callback. The first node reads a GameObject's hit points, and the second
 * finds a named transform's position. The preload test drives the engine by hand with Reset,
 * LoadLevel and Frame instead of Start, so only the boot scene is on screen. The node tests build
 * GameObjects directly, call In and then read the node's result flags.
 */
using UnityEngine;
using Xunit;

public class PreloadAndNodeTests : GameTest
{
    [Fact]
    public void PreloadPromptsShowTheirButtonsAndCallBackTheLastCallback()
    {
        // Scene loads are routed to Scenes.Load before LoadLevel. One Frame is then enough for the
        // panel to show Loading... with the slider at 0 and no buttons.
        Engine.Reset(Prefs);
        Engine.SceneLoader = Scenes.Load;
        Application.LoadLevel("boot");
        Engine.Frame();
        string screen = Host.Screen(false);
        Assert.Contains("Preload/State/Text: \"Loading...\"", screen);
        Assert.Contains("Preload/Slider: 0", screen);
        Assert.DoesNotContain("Btn", screen);

        PreloadUI ui = PreloadUI.Instance;
        GameObject preload = ui.gameObject;
        int first = -1, last = -1;
        // Of the two callbacks, only the second is ever called, so SetClickCallBack replaces the
        // earlier one rather than adding to it.
        ui.SetClickCallBack(p => first = p);
        ui.SetClickCallBack(p => last = p);
        // The wifi key shows its prompt with Continue and Quit and hides the slider. OnOK then
        // reports 1 and brings the slider back.
        ui.SetShowState("wifi", true, null);
        screen = Host.Screen(false);
        Assert.Contains("Preload/State/Text: \"You are not on Wi-Fi. Download anyway?\"", screen);
        Assert.Contains("Preload/BtnOK/Label: \"Continue\"", screen);
        Assert.Contains("Preload/BtnCancel/Label: \"Quit\"", screen);
        Assert.DoesNotContain("Slider", screen);
        preload.SendMessage("OnOK");
        Assert.Equal(1, last);
        Assert.Equal(-1, first);
        Assert.Contains("Preload/Slider", Host.Screen(false));
        Assert.DoesNotContain("Btn", Host.Screen(false));

        // The okcancel key labels OK as Download, and OnCancel reports 2.
        ui.SetShowState("okcancel", true, null);
        Assert.Contains("Preload/BtnOK/Label: \"Download\"", Host.Screen(false));
        preload.SendMessage("OnCancel");
        Assert.Equal(2, last);

        // Plain text with false shows that text itself with a Retry button and no slider.
        // OnRetryClick reports 0.
        ui.SetShowState("Checking files", false, null);
        screen = Host.Screen(false);
        Assert.Contains("Preload/State/Text: \"Checking files\"", screen);
        Assert.Contains("Preload/BtnRetry/Label: \"Retry\"", screen);
        Assert.DoesNotContain("Slider", screen);
        preload.SendMessage("OnRetryClick");
        Assert.Equal(0, last);

        // Text with true shows the slider again and drops the Retry button.
        ui.SetShowState("Updating", true, "Go");
        Assert.Contains("Preload/Slider", Host.Screen(false));
        Assert.DoesNotContain("BtnRetry", Host.Screen(false));
    }

    [Fact]
    public void SwitchButtonSwapsSpritesOnlyWhileEnabled()
    {
        // A saved account must sign in, so Start opens AccountLogin, where this button lives.
        StartWithSaved("player1");
        Run("send LoginUI/Main OnStartClick");
        SwitchButton button = Host.Find("LoginUI/AccountLogin/BtnFacebook").GetComponent<SwitchButton>();
        Assert.Equal("Facebook", button.text);
        Run("hover LoginUI/AccountLogin/BtnFacebook");
        Assert.Equal("btn_hover", button.target.spriteName);
        Run("send LoginUI/AccountLogin/BtnFacebook OnPress true");
        Assert.Equal("btn_pressed", button.target.spriteName);
        Run("send LoginUI/AccountLogin/BtnFacebook OnPress false");
        Assert.Equal("btn_normal", button.target.spriteName);

        // Presses are ignored while the button is disabled. Re-enabling shows the hover sprite,
        // not the normal one left by the last release.
        button.enabled = false;
        Run("send LoginUI/AccountLogin/BtnFacebook OnPress true");
        Assert.Equal("btn_normal", button.target.spriteName);
        button.enabled = true;
        Assert.Equal("btn_hover", button.target.spriteName);
    }

    [Fact]
    public void GameObjectAliveReadsHitPointsAndKeepsTheLastAnswerWithoutThem()
    {
        // An object with no FightBase leaves Dead or Alive as the previous call set it. A null
        // object counts as dead.
        var node = new uScriptAct_GameObjectAlive();
        var fighter = new GameObject("fighter").AddComponent<FightBase>();
        fighter.CurrentHP = 0;
        node.In(fighter.gameObject);
        Assert.True(node.Dead);
        node.In(new GameObject("prop"));
        Assert.True(node.Dead);
        fighter.CurrentHP = 5;
        node.In(fighter.gameObject);
        Assert.True(node.Alive);
        node.In(new GameObject("prop"));
        Assert.True(node.Alive);
        node.In(null);
        Assert.True(node.Dead);
    }

    [Fact]
    public void GetChildRecursivelyUsesBindPointsElseChildrenAtAnyDepth()
    {
        var node = new uScriptAct_GetChildRecursively();
        var root = new GameObject("root");
        root.transform.localPosition = new Vector3(1, 0, 0);
        var arm = new GameObject("arm");
        arm.transform.parent = root.transform;
        var hand = new GameObject("hand");
        hand.transform.parent = arm.transform;
        hand.transform.localPosition = new Vector3(0, 2, 0);
        // Without bind points the name is searched among children at any depth, and the result is
        // the world position. Root (1,0,0) plus hand (0,2,0) under an arm at the origin gives
        // (1,2,0). A missing name gives the zero vector and Failed.
        Assert.Equal(new Vector3(1, 2, 0), node.In(root, "hand"));
        Assert.True(node.Success);
        Assert.Equal(new Vector3(), node.In(root, "foot"));
        Assert.True(node.Failed);

        // Once the root has FightBase and an AnimationEventHandler, only BindPoints are searched.
        // So weapon is found though it is not a child, and the real child hand now fails.
        root.AddComponent<FightBase>();
        var weapon = new GameObject("weapon");
        weapon.transform.localPosition = new Vector3(0, 0, 3);
        root.AddComponent<AnimationEventHandler>().BindPoints = new[] { weapon.transform };
        Assert.Equal(new Vector3(0, 0, 3), node.In(root, "weapon"));
        Assert.True(node.Success);
        node.In(root, "hand");
        Assert.True(node.Failed);
    }
}
