/*
 * Drives the in-game settings panel: it copies the values held by GameSettingModule into
 * checkboxes, sliders and labels, decides which service buttons show and where they sit, and
 * writes user changes back to the module, PlayerPrefs or the live scene. Awake and each opening of
 * the panel run InitialSetting, which rebuilds the whole layout from module state and ends in
 * TranPosition. The quality slider only records a pending level, which is applied when the panel
 * closes. Logout and role deletion share one YES/NO callback, told apart by two flags that each
 * request sets and clears.
 */
using UnityEngine;
using System;
using System.Text;
using Assets.Core;
using CProto;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.GameLogic.GameModules.GameSettingModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.InviteCodeModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.MainCityModule;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.MessageModule;
using Assets.GameLogic.GameStates;
using Assets.Core.Helper;
using Assets.Core.PAL;

public class GameSettingView : MonoBehaviour
{
    static public GameSettingView Instance;
    
    
    private const string _officialSite = "http://www.officialsite.example/game-detail-id-1010";
    private const string _bbs = "http://bbs.officialsite.example/forum.php?gid=78";
    public UISlider videoSlider;
    public UISlider personSlider;
    public GameObject videoQuality;
    public GameObject playerCount;
    public UILabel videoLabel;
    public UILabel countLabel;
    public UICheckbox SoundEffect;
    public UICheckbox Music;
    public UICheckbox ConsumeHint;
    public UICheckbox PushSet;
    public GameObject BtnPushSet;
    /// <summary>
    /// Quality level picked on the slider; it can differ from the running QualitySettings level
    /// until VideoSettingApply runs when the panel closes.
    /// </summary>
    private int _videoValue;
    /// <summary>
    /// Maximum number of other players shown in the scene; the slider covers 0 to 50, and the value
    /// is kept in PlayerPrefs under MaxScenePlayerCount.
    /// </summary>
    private int _screenPersons;
    private int _effectValue;
    private bool _isOpen;
    private bool _regPhone;
    private bool _isLogOut;
    private bool _isRemoveRole;
    private bool _openPhone;
    private bool _openGift;
    private bool _openWechat;
	private const string url = "http://chat16.live800.com/live800/chatClient/chatbox.jsp?companyID=YOUR_COMPANY_ID&jid=YOUR_JID&configID=YOUR_CONFIG_ID&lan=zh&chatType=1&accept=1&enterurl";

    //Forum
    public GameObject PP;
    public GameObject S91;
    public GameObject DravevanWeb;
    public GameObject BBS;
    public GameObject QQObj;

    //Btns
    public GameObject BtnCode;
    public GameObject BtnInviteCode;
    public GameObject BtnLogout;
    public GameObject BtnWechat;
    public GameObject BtnPhone;
    public GameObject BtnAccount;
    public GameObject BtnFeedBack;
    public GameObject BtnRealReg;
    public GameObject BtnAnti;
    public GameObject BtnRemoveRole;
    public GameObject BtnFaceBookUrl;

    //BackGround

    public UISprite SettingBG_Top;
    public UISprite SettingBG_Bottom;

    public GameObject ElmeroInfo;
    public UILabel elmero_ver;
    public UILabel elmero_server;
    public UILabel elmero_email;
    public UILabel elmero_thanks;

    public UILabel CusterLabel;
    public UILabel Lable_GUID;

    private bool _isShowSprite = false;

    void Awake()
    {
        Instance = this;
        // The load is requested before InitialSetting, so the first layout reads whatever the
        // module holds after that call.
        GameSettingModule.Instance.LoadFromServer();
        InitialSetting();

    }

    /// <summary>
    /// Called with the panel's UIBlock when it opens or closes: opening rebuilds the layout, and
    /// closing removes the tutorial arrow and commits a changed quality level.
    /// </summary>
    public void OnUIToggle(UIBlock ui)
    {
        GameObject wechatObj = null;
        // Looked up by name on every call; if no child is found, wechatObj stays null and is
        // passed to the prompt calls as it is.
        Transform childTransform = DRAVEVANHelper.GetChildRecursively(gameObject, "btn_wechat");
        if (childTransform != null)
        {
            wechatObj = childTransform.gameObject;
        }

        TeachingManager tmgr = Module<TeachingManager>.Instance;
        if (ui.Opened)
        {
            InitialSetting();
            // Only while the tutorial is on its _weixin step does an arrow appear below the
            // btn_wechat child, offset by -80.
            if (tmgr.Prompt == PromptType._weixin)
            {
                Module<TeachingManager>.Instance.showHorizonPrompt(wechatObj, 0,
                                    showMode._bottom, -80, ArrowLocation.noSpecify);
                tmgr.setHorizonText(Localization.GetString("teach_click"));
            }
        }
        else
        {
            tmgr.closeHorizonPrompt(wechatObj);
            // The slider changes only _videoValue, so on close the level is applied and saved only
            // if it differs from the running one; moving from level 1 to 2 and back to 1 leaves
            // nothing to apply.
            if (_videoValue != QualitySettings.GetQualityLevel())
            {
                VideoSettingApply();
            }
        }
    }

    /// <summary>
    /// Resets every widget from GameSettingModule and PlayerPrefs. Optional buttons are hidden
    /// first and then re-enabled by the checks below, so later steps override earlier ones.
    /// </summary>
    void InitialSetting()
    {
        Lable_GUID.gameObject.SetActive(false);
        InitQQObj();

        BtnInviteCode.SetActiveRecursively(false);
        ConsumeHint.gameObject.SetActiveRecursively(false);
        BtnPushSet.SetActiveRecursively(false);
        PushSet.gameObject.SetActiveRecursively(false);
        ElmeroInfo.SetActiveRecursively(false);
        BtnRealReg.SetActiveRecursively(false);
        BtnAnti.SetActiveRecursively(false);
        CusterLabel.gameObject.SetActiveRecursively(false);
        BtnFaceBookUrl.SetActive(false);

        SoundEffect.isChecked = GameSettingModule.Instance.Effect;
        Music.isChecked = GameSettingModule.Instance.Music;
        ConsumeHint.isChecked = GameSettingModule.Instance.ConsumeHint;
        PushSet.isChecked = GameSettingModule.Instance.PushSet;
        _videoValue = GameSettingModule.Instance.VideoValue;

        // Stored levels above High are clamped and written back, because the level also indexes
        // QualitySettings.names just below.
        if (_videoValue > (int)VideoQuality.High)
        {
            _videoValue = (int)VideoQuality.High;
            GameSettingModule.Instance.VideoValue = _videoValue;
        }

        // The slider holds the level times 0.5: level 0 gives 0, level 1 gives 0.5 and level 2
        // gives 1.0, matching the times-2 conversion in VideoQualitySetting.
        videoSlider.sliderValue = _videoValue * 0.5f;
        videoLabel.text = Localization.GetString(QualitySettings.names[_videoValue]);
        QualitySettings.SetQualityLevel(_videoValue);


        // -1 marks that no count was saved; the default then follows quality: Low shows 0 players,
        // Normal 30 and High 50.
        _screenPersons = PlayerPrefs.GetInt("MaxScenePlayerCount", -1);
        if (_screenPersons == -1)
        {
            if (_videoValue == (int)VideoQuality.Low)
            {
                _screenPersons = 0;
            }
            else if (_videoValue == (int)VideoQuality.Normal)
            {
                _screenPersons = 30;
            }
            else if (_videoValue == (int)VideoQuality.High)
            {
                _screenPersons = 50;
            }
        }
        // Covers a level that matched none of the three branches and so left -1; that case falls
        // back to 20.
        if (_screenPersons < 0)
        {
            _screenPersons = 20;
        }
        // The slider is the count over 50, so 30 players puts it at 0.6.
        personSlider.sliderValue = _screenPersons / 50f;
        countLabel.text = _screenPersons.ToString();

        _regPhone = GameSettingModule.Instance.RegPhone;

        //BBS
        UILabel bbsLabel = BBS.GetComponentInChildren<UILabel>();
        if (bbsLabel != null)
        {
            bbsLabel.text = Localization.GetString("bbs_apple");
        }
        BtnAccount.SetActiveRecursively(false);
        BtnPhone.SetActiveRecursively(false);
        BtnFeedBack.SetActiveRecursively(false);
        _openPhone = false;

        // An OpenFunction entry of 0 marks a switched-off feature. OpenPhone governs BtnWechat and
        // OpenGift governs BtnCode, so phone 0 and gift 1 shows only BtnCode.
        if (GameSettingModule.Instance.OpenFunction[(int)(GameSettingModule.OpenFuncIndex.OpenPhone)] == 0 || GameSettingModule.Instance.OpenFunction[(int)(GameSettingModule.OpenFuncIndex.OpenGift)] == 0)
        {
            if (GameSettingModule.Instance.OpenFunction[(int)GameSettingModule.OpenFuncIndex.OpenPhone] == 0 && GameSettingModule.Instance.OpenFunction[(int)GameSettingModule.OpenFuncIndex.OpenGift] == 0)
            {
                BtnWechat.SetActiveRecursively(false);
                BtnCode.SetActiveRecursively(false);
                TranPosition();
            }
            else if (GameSettingModule.Instance.OpenFunction[(int)GameSettingModule.OpenFuncIndex.OpenPhone] == 0 && GameSettingModule.Instance.OpenFunction[(int)GameSettingModule.OpenFuncIndex.OpenGift] != 0)
            {
                BtnWechat.SetActiveRecursively(false);
                BtnCode.SetActiveRecursively(true);
                TranPosition();
            }
            else if (GameSettingModule.Instance.OpenFunction[(int)GameSettingModule.OpenFuncIndex.OpenPhone] != 0 && GameSettingModule.Instance.OpenFunction[(int)GameSettingModule.OpenFuncIndex.OpenGift] == 0)
            {
                BtnWechat.SetActiveRecursively(true);
                BtnCode.SetActiveRecursively(false);
                TranPosition();
            }
        }
        else
        {
            BtnCode.SetActiveRecursively(true);
            BtnWechat.SetActiveRecursively(true);
            TranPosition();
        }

        Lable_GUID.gameObject.SetActive(false);

        // Feedback is shown whatever the checks above decided.
        BtnFeedBack.SetActiveRecursively(true);
        BtnFeedBack.transform.localPosition = new Vector3(-238, 80, 0);


        UILabel feedBackLabel = BtnFeedBack.GetComponentInChildren<UILabel>();
        if (feedBackLabel != null)
        {
            feedBackLabel.text = Localization.GetString("setting_feedback");
        }

        PP.SetActiveRecursively(false);
        S91.SetActiveRecursively(false);
        DravevanWeb.SetActiveRecursively(false);
        BBS.SetActiveRecursively(false);

        // The invite-code button appears only when the invite module is active and the master
        // player's Version attribute is at least 11; version 10 keeps it hidden.
        Player master = CharacterManager.Instance.MasterPlayer();
        uint version = master.GetAttribute(CProto.CONSTANT.Version);
        if (InviteCodeModule.Instance.isActiveInviteCode && version >= 11)
        {
            BtnInviteCode.SetActiveRecursively(true);
            BtnInviteCode.transform.localPosition = new Vector3(238, 80, 0);
        }

        //微信公众号
        BtnWechat.SetActiveRecursively(true);
        // BtnWechat has just been made visible regardless of the OpenFunction branch above, so the
        // final TranPosition call treats it as open.
        UILabel wechatBtnLabel = BtnWechat.GetComponentInChildren<UILabel>();
        wechatBtnLabel.text = Localization.GetString("setting_fans");
        BtnWechat.transform.localPosition = new Vector3(80, 80, 0);

        // Only a temporary account gets the bind-account button; other accounts keep it hidden.
        if (GameOnlineManager.Instance.AccountManager.CurrentAccount.Temp)
        {
            BtnAccount.SetActiveRecursively(true);
            UILabel bindAccountLabel = BtnAccount.GetComponentInChildren<UILabel>();
            if (bindAccountLabel != null)
            {
                bindAccountLabel.text = Localization.GetString("setting_bindaccount");
                BtnAccount.transform.localPosition = new Vector3(4, 80, 0);
            }
        }
        else
        {
            BtnAccount.SetActiveRecursively(false);
        }

        //在开放按钮改变后确定按钮的排位
        TranPosition();
    }
    //按钮自动排位
    void TranPosition()
    {
        // Lays out the gift-code, WeChat and phone buttons from their current active flags, so it
        // must run after their visibility is settled. When none of the three is active, nothing
        // moves.
        _openGift = BtnCode.active;
        _openWechat = BtnWechat.active;
        _openPhone = BtnPhone.active;
        // Two buttons share the lower row at x -120 and 120. A phone or gift button on its own
        // moves to (0, 80), as does WeChat when all three are on, while WeChat alone goes to
        // (-120, -30).
        if (_openWechat && _openGift && _openPhone)
        {
            //正常了都开启了
            BtnPhone.transform.localPosition = new Vector3(-120, -30, 0);
            BtnCode.transform.localPosition = new Vector3(120, -30, 0);
            BtnWechat.transform.localPosition = new Vector3(0, 80, 0);
        }
        else if (_openWechat && _openGift && !_openPhone)
        {
            //激活礼包和微信  没有玩家红包
            BtnCode.transform.localPosition = new Vector3(120, -30, 0);
            BtnWechat.transform.localPosition = new Vector3(-120, -30, 0);

        }
        else if (_openWechat && !_openGift && _openPhone)
        {
            //激活微信和红包，没有礼包码
            BtnPhone.transform.localPosition = new Vector3(-120, -30, 0);
            BtnWechat.transform.localPosition = new Vector3(120, -30, 0);
        }
        else if (_openWechat && !_openGift && !_openPhone)
        {
            BtnWechat.transform.localPosition = new Vector3(-120, -30, 0);
        }
        else if (!_openWechat && _openGift && _openPhone)
        {
            //激活红包和礼包
            BtnPhone.transform.localPosition = new Vector3(-120, -30, 0);
            BtnCode.transform.localPosition = new Vector3(120, -30, 0);
        }
        else if (!_openWechat && !_openGift && _openPhone)
        {
            BtnPhone.transform.localPosition = new Vector3(0, 80, 0);
        }
        else if (!_openWechat && _openGift && !_openPhone)
        {
            BtnCode.transform.localPosition = new Vector3(0, 80, 0);
        }
    }
    /// <summary>
    /// Reports the open state of the UIBlock on this same GameObject, which must carry one.
    /// </summary>
    public bool Opened()
    {
        UIBlock block = GetComponent<UIBlock>();
        return block.Opened;
    }

    void VideoQualitySetting()
    {
        // Slider 0..1 times 2, truncated: 0.74 gives 1, and only a full 1.0 gives 2. Only the
        // pending value and the label change here.
        _videoValue = (int)(videoSlider.sliderValue * 2);
        videoLabel.text = Localization.GetString(QualitySettings.names[_videoValue]);
        //落地事件改下次退出生效
    }
    /// <summary>
    /// Stores and saves the level, notifies ChangeEffectHandlerEvent listeners such as the scene
    /// optimizers, then switches Unity's quality level.
    /// </summary>
    void VideoSettingApply()
    {
        GameSettingModule.Instance.VideoValue = _videoValue;
        GameSettingModule.Instance.SaveToPrefs();
        GameSettingModule.Instance.FireChangeEffectHandlerEvent(_videoValue);
        QualitySettings.SetQualityLevel(_videoValue);
    }

    void PersonCountSetting()
    {
        // Slider times 50, truncated, so 0.61 gives 30. The value is saved at once and pushed to
        // whichever of the main city or dungeon module exists, main city first.
        _screenPersons = (int)(personSlider.sliderValue * 50);
        countLabel.text = _screenPersons.ToString();

        PlayerPrefs.SetInt("MaxScenePlayerCount", _screenPersons);
        PlayerPrefs.Save();

        if (MainCityModule.Instance != null)
        {
            MainCityModule.Instance.PlayerMgr.MaxShowPlayerCount = _screenPersons;
        }
        else if (DungeonModule.Instance != null)
        {
            DungeonModule.Instance.State.AdjustVisiblePlayer(_screenPersons);
        }
    }

    void OpenWeb()
    {
        Application.OpenURL(_officialSite);
    }
    void Open91()
    {
    }

    void OpenPP()
    {
    }
    void OpenBBS()
    {
        Application.OpenURL(_bbs);
    }

    /// <summary>
    /// Each toggle handler copies its checkbox into the module and saves straight away.
    /// </summary>
    void OnSoundEffect()
    {
        GameSettingModule.Instance.Effect = SoundEffect.isChecked;
        GameSettingModule.Instance.SaveToPrefs();
    }

    void OnMusic()
    {
        GameSettingModule.Instance.Music = Music.isChecked;
        GameSettingModule.Instance.SaveToPrefs();
    }

    void OnConsumeHint()
    {
        GameSettingModule.Instance.ConsumeHint = ConsumeHint.isChecked;
        GameSettingModule.Instance.SaveToPrefs();
    }

    void OnBindPhone()
    {
        MainUI.Instance.ToggleUIBlock("RegPhone");
    }

    /// <summary>
    /// Setting _isLogOut and clearing _isRemoveRole tells OnMsgBoxResult which of the two questions
    /// the answer belongs to.
    /// </summary>
    void OnLogOut()
    {
        UIMsgCenter.MsgBox(Localization.GetString("setting_logouthint"), UIMsgBox.ButtonType.YESNO, gameObject, null);
        _isLogOut = true;
        _isRemoveRole = false;
    }

    void OnGameExit(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultID.NO)
        {
            //no
        }
        else
        {
            GameOnlineManager.Instance.LogoutServer();
        }
    }

    void OnRealReg()
    {
        QH360Interface.QH360RealNameRegister();
    }

    void OnAnti()
    {
        QH360Interface.QH360AntiAddictionQuery();
    }

    void OnRemoveRole()
    {
        Player player = CharacterManager.Instance.MasterPlayer();
        if (player != null)
        {
            // A positive gang ID shows a warning instead of the confirmation box, so no deletion
            // request can follow.
            int gangId = (int)player.GetAttribute(CProto.CONSTANT.LIFEATT_GANG_ID);
            //军团中
            if (gangId > 0)
            {
                UIMsgCenter.Warning(Localization.GetString("armygroup_removerole"));
            }
            else
            {
                UIMsgCenter.MsgBox(Localization.GetString("setting_removerolehint"), UIMsgBox.ButtonType.YESNO, gameObject, null);
                _isRemoveRole = true;
                _isLogOut = false;
            }
        }
    }

    void OnGiftCode()
    {
        MainUI.Instance.ToggleUIBlock("GiftCode");
    }

    void OnInviteCode()
    {
        MainUI.Instance.ToggleUIBlock("InviteCode");
    }

	void OnWeChat(){
		Application.OpenURL("https://www.facebook.com/examplefanpage");
	}

    /// <summary>
    /// Acts only on YES. The flags set by OnLogOut or OnRemoveRole choose the action, and each flag
    /// is cleared once handled.
    /// </summary>
    public void OnMsgBoxResult(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultID.YES)
        {
            if (_isLogOut)
            {
                // The server ID is 's' plus the recent server number, so 12 gives s12. The logout
                // event is reported before LogoutServer runs.
                TaiwanSDK sdk = PlatformAbstractLayer.Instance.SDK as TaiwanSDK;
                int server = GameOnlineManager.Instance.AccountManager.CurrentAccount.RecentServer;
                string serverID = "s" + server;
                string baobao = sdk.getBaobaoID();

                TaiwanInterface.U3D_JaguarTrackInfo(baobao, serverID, "logout", "0");
                Debug.LogWarning("U3D_JaguarTrackInfo_logout");
                GameOnlineManager.Instance.LogoutServer();
                _isLogOut = false;
            }
            else if (_isRemoveRole)
            {
                GameSettingModule.Instance.DelRole();
                _isRemoveRole = false;
            }
        }
    }

    /// <summary>
    /// Wraps a plain string in a NotifyInfo and queues it with the message manager.
    /// </summary>
    public void HintTips(string tips)
    {
        NotifyInfo info = new NotifyInfo();
        info.type = NotifyType._string;
        info.notifyString = tips;
        MessageModule.Instance.MessageMgr.addNotifyString(info);
    }

    void FeedBack()
    {
        MainUI.Instance.ShowUIBlock("FeedBackUI", true);
    }

    /// <summary>
    /// Flags the login scene to show account login, loads it, then drops every game state and
    /// pushes GameBaseState as the only one.
    /// </summary>
    public void onBindAccount()
    {
        LoginState.bShowAccountLogin = true;
        SceneManager.Instance.LoadLevelScene("login", false);
        StateManager.Instance.PopAllState();
        StateManager.Instance.PushState("GameBaseState");
    }

    public void onPushSet()
    {
        // Switches the shared message box to manual hiding before showing it; the answer goes to
        // OnPushSetResult.
        UIMsgCenter.Instance.MessageBox.BoxHideType = UIMsgBox.HideType.Manual;
        UIMsgCenter.Instance.MessageBox.Show(Localization.GetString("elmero_pushset_title"),
        UIMsgBox.ButtonType.YESNO, OnPushSetResult, null, Localization.GetString("elmero_yes"), Localization.GetString("elmero_close"));
    }

    /// <summary>
    /// NO checks the push box and YES unchecks it. The result is then stored, passed to the Android
    /// notification switch and saved.
    /// </summary>
    void OnPushSetResult(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultID.NO)
        {
            PushSet.isChecked = true;
        }
        else
        {
            PushSet.isChecked = false;
        }
        GameSettingModule.Instance.PushSet = PushSet.isChecked;
        BootScript.OpenAndroidNotification(PushSet.isChecked);
        GameSettingModule.Instance.SaveToPrefs();
    }

    void InitQQObj()
    {
        // The QQ entry shows only when its OpenFunction entry equals exactly 1; any other value
        // hides it.
        bool btQQ = GameSettingModule.Instance.OpenFunction[(int)GameSettingModule.OpenFuncIndex.OpenQQGroup] == 1;
        QQObj.SetActive(btQQ);
    }
    void OnFaceBookUrl()
    {
      
    }
}
