/*
 * Runs the gift-code entry panel: while it is open it listens for the module's code-success event
 * and submits trimmed input through GameSettingModule, and on success it notifies the player and
 * returns to the settings panel.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.GameSettingModule;
using System;
using CProto;

public class GiftCode : MonoBehaviour
{
    public ChatUIInput inputCode;
    private bool mIgnoreNextEnter = false;

    void Start()
    {
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            // Subscribed only while the panel is open. Removing a new delegate built from the same
            // method and target detaches the one that was added.
            GameSettingModule.Instance.refreshCodeHandler += new GameSettingModule.RefreshCodeHandler(CodeSuccess);
        }
        else
        {
            GameSettingModule.Instance.refreshCodeHandler -= new GameSettingModule.RefreshCodeHandler(CodeSuccess);
        }

    }

    public void CloseGiftCode()
    {
        MainUI.Instance.ToggleUIBlock("GiftCode");
        MainUI.Instance.ToggleUIBlock("Setting");
    }

    void CodeSuccess()
    {
        UIMsgCenter.Notify(Localization.GetString("setting_codesuccess"), false);
        CloseGiftCode();
    }

    public void OnSubmitCode()
    {
        string content = NGUITools.StripSymbols(inputCode.text);
        content = content.Trim();

        if (!System.String.IsNullOrEmpty(content))
        {
            GameSettingModule.Instance.SendGiftCode(content);
            inputCode.text = string.Empty;
            inputCode.selected = false;
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("chat_empty"), false);
        }
        // Set after any submit so that the Enter release which triggered it does not refocus the
        // input at once in Update.
        mIgnoreNextEnter = true;
    }

    void Update()
    {
        // On Enter release the input is focused unless the flag is set; the flag lasts for one
        // release only.
        if (Input.GetKeyUp(KeyCode.Return))
        {
            if (!mIgnoreNextEnter && !inputCode.selected)
            { 
                inputCode.selected = true;
            }
            mIgnoreNextEnter = false;
        }
    }
}
