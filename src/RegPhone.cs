/*
 * Runs the phone-binding panel as a three-state machine: Phone lets a number be sent, Code lets a
 * verification code be sent while a 60-second resend countdown runs, and Wait disables both
 * buttons. SwitchUI applies the current state to the buttons and the cooldown label. Update counts
 * down in real time and returns to Phone at zero, and the module's code-success event closes the
 * panel. Handlers stay attached only while the panel is open.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.GameSettingModule;
using System;
using CProto;

public class RegPhone : MonoBehaviour
{
    static public RegPhone Instance;

    public GameObject CoolDown;
    public UIDisableButton PhoneBtn;
    public UIDisableButton CodeBtn;
    public ChatUIInput inputPhone;
    public ChatUIInput inputCode;
    private bool mIgnoreNextEnter = false;
    public UILabel TimeLabel;
    /// <summary>
    /// True only while in the Code state; it also chooses which input the Enter key focuses.
    /// </summary>
    private bool _isCountDown = false;
    /// <summary>
    /// Seconds left in the countdown; a value of 0 lets SwitchUI start a new 60-second window.
    /// </summary>
    private int _currentTime;
    private float _startRunTime;
    /// <summary>
    /// Real-time deadline of the countdown, taken from Time.realtimeSinceStartup, so time scaling
    /// does not slow it.
    /// </summary>
    private float _lastRunTime;
    /// <summary>
    /// Becomes true once SwitchUI has run, so the code button is disabled only on the very first
    /// Phone state.
    /// </summary>
    private bool _isSend = false;

    public enum SendState
    {
        Phone,
        Wait,
        Code
    }

    public SendState CurrentState
    {
        get;
        set;
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CurrentState = SendState.Phone;
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            GameSettingModule.Instance.refreshPhoneHandler += new GameSettingModule.RefreshPhoneHandler(PhoneSuccess);
            GameSettingModule.Instance.refreshCodeHandler += new GameSettingModule.RefreshCodeHandler(CodeSuccess);
            // Opening reapplies the current state, so a countdown that is still running resumes
            // its layout.
            SwitchUI();

        }
        else
        {
            GameSettingModule.Instance.refreshPhoneHandler -= new GameSettingModule.RefreshPhoneHandler(PhoneSuccess);
            GameSettingModule.Instance.refreshCodeHandler -= new GameSettingModule.RefreshCodeHandler(CodeSuccess);

            
        }

    }

    public void CloseRegPhone()
    {
        MainUI.Instance.ToggleUIBlock("Setting");
    }

    public void OnSubmitPhone()
    {
        string content = NGUITools.StripSymbols(inputPhone.text);
        content = content.Trim();
        if (!System.String.IsNullOrEmpty(content))
        {
            GameSettingModule.Instance.SendPhone(content);
            // The state moves to Code right after sending, without waiting for PhoneSuccess, which
            // starts the resend countdown.
            CurrentState = SendState.Code;
            SwitchUI();
            inputPhone.selected = false;
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("chat_empty"), false);
        }
        mIgnoreNextEnter = true;
    }

    void CodeSuccess()
    {
        UIMsgCenter.Notify(Localization.GetString("setting_codesuccess"), false);
        CloseRegPhone();
    }

    void PhoneSuccess()
    {
    }

    public void OnSubmitCode()
    {
        string content = NGUITools.StripSymbols(inputCode.text);
        content = content.Trim();
        if (!System.String.IsNullOrEmpty(content))
        {
            GameSettingModule.Instance.SendCode(content);
            inputCode.selected = false;
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("chat_empty"), false);
        }
        mIgnoreNextEnter = true;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Return))
        {
            // During the countdown Enter focuses the code input, otherwise the phone input;
            // mIgnoreNextEnter skips the release that came with a submit.
            if (!_isCountDown)
            {
                if (!mIgnoreNextEnter && !inputPhone.selected)
                { 
                    inputPhone.selected = true;
                }
            }
            else
            {
                if (!mIgnoreNextEnter && !inputCode.selected)
                {
                    inputCode.selected = true;
                }
            }
            mIgnoreNextEnter = false;
        }

        if (_isCountDown)
        {
            // Whole seconds left, truncated: a deadline of 160.0 with the clock at 130.4 gives 29.
            // At 0 or below it clamps to 0 and falls back to the Phone state.
            _currentTime = (int)(_lastRunTime - Time.realtimeSinceStartup);

            if (_currentTime <= 0)
            {
                _currentTime = 0;
                CurrentState = SendState.Phone;
                SwitchUI();
            }
            TimeLabel.text = _currentTime.ToString();
        }
    }

    void SwitchUI()
    {
        switch (CurrentState)
        {
            case SendState.Phone:
                PhoneBtn.EnableButton(true);
                CoolDown.SetActiveRecursively(false);
                if (!_isSend)
                {
                    CodeBtn.EnableButton(false);
                }
                else
                {
                    CodeBtn.EnableButton(true);
                }
                _isSend = true;
                _isCountDown = false;

                break;
            case SendState.Wait:
                PhoneBtn.EnableButton(false);
                CodeBtn.EnableButton(false);
                CoolDown.SetActiveRecursively(false);

                _isCountDown = false;
                break;
            case SendState.Code:
                _isSend = true;
                PhoneBtn.EnableButton(false);
                CodeBtn.EnableButton(true);
                CoolDown.SetActiveRecursively(true);
                // A new deadline is set only when no countdown time remains, so re-entering Code
                // mid-countdown keeps the old deadline.
                if (_currentTime == 0)
                {
                    _startRunTime = Time.realtimeSinceStartup;
                    _lastRunTime = _startRunTime + 60;
                }
                _isCountDown = true;
                break;
            default:
                break;
        }

    }
    public bool Opened()
    {
        UIBlock block = GetComponent<UIBlock>();
        return block.Opened;
    }

}
