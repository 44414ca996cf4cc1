/*
 * Drives the gift-code and phone-binding dialogs of the settings block through host commands. send
 * calls a method on an object path, set fills a field, wait advances the clock, key presses a key
 * and screen lists what is shown. The tests check the notices, warnings and screen lines in the
 * answers. Replies from the server only show up after a short wait.
 */
using System.Text.RegularExpressions;
using Assets.GameLogic.GameModules.GameSettingModule;
using Xunit;

public class CodeTests : GameTest
{
    /// <summary>
    /// Runs before each test: boots the game, enters the main city and opens the Setting block.
    /// </summary>
    public CodeTests()
    {
        Start();
        Play();
        Run("send MainUI ToggleUIBlock Setting");
    }

    private static bool Selected(string path) { return Host.Find(path).GetComponent<UIInput>().selected; }

    [Fact]
    public void GiftCodeRedeemsOncePerRole()
    {
        Assert.Contains("GiftCode/BtnSubmit", Run("send MainUI/Setting OnGiftCode"));
        // An input holding only blank space is refused as empty.
        Run("set MainUI/GiftCode/Input  ");
        Assert.Contains("Notice: \"Please enter something first.\"", Run("send MainUI/GiftCode OnSubmitCode"));

        // The colour markup around the code does not stop it from matching. Success closes the
        // dialog and returns to Setting.
        Run("set MainUI/GiftCode/Input [ff0000]WELCOME2026[-]");
        Run("send MainUI/GiftCode OnSubmitCode");
        string done = Run("wait 0.1");
        Assert.Contains("Notice: \"Done!\"", done);
        Assert.Contains("MainUI/Setting", done);
        Assert.DoesNotContain("MainUI/GiftCode", done);

        Run("send MainUI/Setting OnGiftCode");
        Run("set MainUI/GiftCode/Input WELCOME2026");
        // The same code a second time is refused for this role, and the dialog stays open.
        Assert.Contains("Warning: \"code used\"", Run("send MainUI/GiftCode OnSubmitCode") + Run("wait 0.1"));
        Run("set MainUI/GiftCode/Input NOSUCHCODE");
        Assert.Contains("Warning: \"unknown code\"", Run("send MainUI/GiftCode OnSubmitCode") + Run("wait 0.1"));
        Assert.Contains("MainUI/GiftCode", Run("screen"));

        // The first Return leaves the input unselected and the second selects it.
        Run("key Return");
        Assert.False(Selected("MainUI/GiftCode/Input"));
        Run("key Return");
        Assert.True(Selected("MainUI/GiftCode/Input"));
    }

    [Fact]
    public void PhoneBindingSendsACodeAndCountsDown()
    {
        Run("send MainUI/Setting OnBindPhone");
        // The code button is off until a phone number has been submitted.
        Assert.Contains("RegPhone/BtnCode: (0, 0, 0) (off)", Run("screen"));
        Assert.Contains("Notice: \"Please enter something first.\"", Run("send MainUI/RegPhone OnSubmitPhone"));
        Run("key Return");
        Run("key Return");
        Assert.True(Selected("MainUI/RegPhone/Phone"));

        Run("set MainUI/RegPhone/Phone 0912345678");
        string log = Log(() => Run("send MainUI/RegPhone OnSubmitPhone"));
        // The six-digit code is read from the log, where the test's game server prints it.
        string code = Regex.Match(log, @"0912345678: your code is (\d{6})").Groups[1].Value;
        string counting = Run("wait 0.5");
        Assert.Contains("RegPhone/BtnPhone: (0, 0, 0) (off)", Run("screen"));
        // Half a second after sending, the countdown shows 59 and the phone button is off.
        Assert.Contains("RegPhone/CoolDown/Time: \"59\"", counting);
        Run("key Return");
        Run("key Return");
        Assert.True(Selected("MainUI/RegPhone/Code"));

        // Picks a six-digit value that cannot equal the real code.
        Run("set MainUI/RegPhone/Code " + (code == "000000" ? "111111" : "000000"));
        Assert.Contains("Warning: \"wrong code\"", Run("send MainUI/RegPhone OnSubmitCode") + Run("wait 0.1"));

        // After 60 simulated seconds the countdown is gone and no button is off any more.
        string ended = Run("wait 60") + Run("screen");
        Assert.DoesNotContain("CoolDown", ended);
        Assert.DoesNotContain("(off)", ended);

        // The real code is still accepted after the countdown has ended, and binding sets RegPhone
        // in the settings module.
        Run("set MainUI/RegPhone/Code " + code);
        string bound = Run("send MainUI/RegPhone OnSubmitCode") + Run("wait 0.1");
        Assert.Contains("Notice: \"Done!\"", bound);
        Assert.Contains("MainUI/Setting", bound);
        Assert.True(GameSettingModule.Instance.RegPhone);
    }
}
