// The host's part: builds the objects each scene would hold and fills their public fields, since
// the scenes themselves are not written.
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Host sets this as Engine.SceneLoader, so Application.LoadLevel("login") arrives here. Level
    /// names other than the three below build nothing.
    /// </summary>
    public static void Load(string level)
    {
        switch (level)
        {
            case "boot": Boot(); break;
            case "login": Login(); break;
            case "maincity": MainCity(); break;
        }
    }

    /// <summary>
    /// The parent is set before SetActive, so a child made under an inactive root stays out of the
    /// hierarchy until that root is activated.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The text defaults to empty; Print still shows such a label as "".
    /// </summary>
    static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
    {
        UILabel label = Make(name, parent, active).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The collider sits on the button itself and its text on the child "Label". Host's send check
    /// and the "(off)" mark apply at "Name", and the text prints at "Name/Label".
    /// </summary>
    static GameObject Button(string name, GameObject parent, string text)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<BoxCollider>();
        Label("Label", button, text);
        return button;
    }

    /// <summary>
    /// Generic so ChatUIInput fields are built the same way as plain UIInput ones. The text label
    /// becomes the child "Label" and is assigned to input.label.
    /// </summary>
    static T Input<T>(string name, GameObject parent) where T : UIInput, new()
    {
        T input = Make(name, parent).AddComponent<T>();
        input.label = Label("Label", input.gameObject);
        return input;
    }

    /// <summary>
    /// The receiver and function are what Host.Set calls with the new state. Passing null for both
    /// gives a box that notifies nobody.
    /// </summary>
    static UICheckbox Checkbox(string name, GameObject parent, GameObject receiver, string function)
    {
        UICheckbox box = Make(name, parent).AddComponent<UICheckbox>();
        box.eventReceiver = receiver;
        box.functionName = function;
        return box;
    }

    static UISlider Slider(string name, GameObject parent, GameObject receiver, string function)
    {
        UISlider slider = Make(name, parent).AddComponent<UISlider>();
        slider.eventReceiver = receiver;
        slider.functionName = function;
        return slider;
    }

    /// <summary>
    /// GetComponentInChildren runs before the Sprite child exists, so Label is the button's "Label"
    /// child. The three sprite names are fixed strings set on every switch.
    /// </summary>
    static SwitchButton Switch(string name, GameObject parent, string text)
    {
        SwitchButton button = Button(name, parent, text).AddComponent<SwitchButton>();
        button.Label = button.GetComponentInChildren<UILabel>();
        button.target = Make("Sprite", button.gameObject).AddComponent<UISprite>();
        button.normalSprite = "btn_normal";
        button.hoverSprite = "btn_hover";
        button.pressedSprite = "btn_pressed";
        return button;
    }

    /// <summary>
    /// Both roots are made inactive and activated only at the end, so their components start with
    /// every field already filled in. Boot is activated before Preload.
    /// </summary>
    static void Boot()
    {
        GameObject boot = Make("Boot", null, false);
        boot.AddComponent<BootScript>();
        GameObject center = Make("MsgCenter", boot);
        UIMsgCenter msg = center.AddComponent<UIMsgCenter>();
        // The message box starts hidden; only its children are built here.
        msg.MessageBox = Make("MsgBox", center, false).AddComponent<UIMsgBox>();
        GameObject box = msg.MessageBox.gameObject;
        msg.MessageBox.Text = Label("Text", box);
        msg.MessageBox.BtnOK = Button("BtnOK", box, "OK");
        msg.MessageBox.BtnYes = Button("BtnYes", box, "");
        msg.MessageBox.YesLabel = msg.MessageBox.BtnYes.GetComponentInChildren<UILabel>();
        msg.MessageBox.BtnNo = Button("BtnNo", box, "");
        msg.MessageBox.NoLabel = msg.MessageBox.BtnNo.GetComponentInChildren<UILabel>();
        // Warning, Notice and Busy start inactive, so Screen lists none of them until they are
        // activated.
        msg.WarningLabel = Label("Warning", center, "", false);
        msg.NotifyLabel = Label("Notice", center, "", false);
        msg.Busy = Label("Busy", center, "Please wait...", false).gameObject;

        GameObject preloadObj = Make("Preload", null, false);
        PreloadUI preload = preloadObj.AddComponent<PreloadUI>();
        preload.stateLabel = Make("State", preloadObj).AddComponent<PreloadLabel>();
        preload.stateLabel.MsgLabel = Label("Text", preload.stateLabel.gameObject);
        preload.slider = Make("Slider", preloadObj).AddComponent<UISlider>();
        preload.goBtnRetry = Button("BtnRetry", preloadObj, "");
        preload.label = preload.goBtnRetry.GetComponentInChildren<UILabel>();
        preload.goBtnOK = Button("BtnOK", preloadObj, "");
        preload.lbl_OK = preload.goBtnOK.GetComponentInChildren<UILabel>();
        preload.goBtnCancel = Button("BtnCancel", preloadObj, "");
        preload.lbl_Cancel = preload.goBtnCancel.GetComponentInChildren<UILabel>();

        boot.SetActive(true);
        preloadObj.SetActive(true);
    }

    /// <summary>
    /// The item gets a "Name" label and a "BG" sprite child. An item made inactive serves as a grid
    /// template.
    /// </summary>
    static ServerItem ServerEntry(string name, GameObject parent, bool active = true)
    {
        ServerItem item = Make(name, parent, active).AddComponent<ServerItem>();
        item.NameLabe = Label("Name", item.gameObject);
        item.BG = Make("BG", item.gameObject).AddComponent<UISprite>();
        return item;
    }

    /// <summary>
    /// Templates is a root that is never activated, so template objects stay invisible. Every panel
    /// under LoginUI starts inactive; only the root is activated at the end, and which panel shows
    /// is left to the login code.
    /// </summary>
    static void Login()
    {
        GameObject templates = Make("Templates", null, false);
        GameObject root = Make("LoginUI", null, false);
        LoginUI ui = root.AddComponent<LoginUI>();

        GameObject main = Make("Main", root, false);
        ui.MainLogin = main.AddComponent<LoginSub_Main>();
        ui.MainLogin.StartButton = Button("BtnStart", main, "Start");
        ui.MainLogin.ServerInfo = Label("Server", main);
        ui.MainLogin.WelcomeInfo = Label("Welcome", main);
        // The welcome label gets a disabled collider, so "send LoginUI/Main/Welcome ..." answers
        // "takes no clicks".
        ui.MainLogin.WelcomeInfo.gameObject.AddComponent<BoxCollider>().enabled = false;
        ui.MainLogin.VersionInfo = Label("Version", main);
        ui.MainLogin.Logomain = Make("Logomain", main);
        ui.MainLogin.Logooversea = Make("Logooversea", main);

        GameObject account = Make("AccountLogin", root, false);
        LoginSub_AccountLogin login = ui.AccountLogin = account.AddComponent<LoginSub_AccountLogin>();
        login.Title = Label("Title", account);
        login.NameInput = Input<UIInput>("Name", account);
        // Each input gets a separate "Tip" label beside its "Label" child, e.g.
        // LoginUI/AccountLogin/Name/Tip.
        login.tip_name = Label("Tip", login.NameInput.gameObject);
        login.PasswordInput = Input<UIInput>("Password", account);
        login.tip_password = Label("Tip", login.PasswordInput.gameObject);
        login.EmailInputLabel = Label("EmailTitle", account, "E-mail");
        login.EmailInput = Input<UIInput>("Email", account);
        login.tip_email = Label("Tip", login.EmailInput.gameObject);
        // RememberPassword notifies nobody. ShowPassword calls OnActivate_IsPwd on the
        // AccountLogin object itself.
        login.RemenberPW = Checkbox("RememberPassword", account, null, null);
        login.IsShowPwd = Checkbox("ShowPassword", account, account, "OnActivate_IsPwd");
        // Only the login button's label is stored; the button is reached by the path
        // LoginUI/AccountLogin/BtnLogin.
        login.ButtonLabel = Button("BtnLogin", account, "").GetComponentInChildren<UILabel>();
        login.SwichLabel = Switch("BtnSwitch", account, "");
        login.FacebookBtn = Switch("BtnFacebook", account, "Facebook");
        // Close buttons are stored in no field; they are reached only by path.
        Button("BtnClose", account, "Close");

        GameObject list = Make("ServerList", root, false);
        ui.ServerList = list.AddComponent<LoginSub_SvrList>();
        ui.ServerList.RecommendServer = ServerEntry("Recommend", list);
        ui.ServerList.RecentServer = ServerEntry("Recent", list);
        ui.ServerList.Grid = Make("Grid", list).AddComponent<UIItemGrid>();
        // The grid template is itself inactive and lives under the inactive Templates root.
        ui.ServerList.Grid.Template = ServerEntry("Server", templates, false).gameObject;
        Button("BtnClose", list, "Close");

        GameObject accounts = Make("AccountList", root, false);
        ui.AccountList = accounts.AddComponent<LoginSub_AccountList>();
        ui.AccountList.Grid = Make("Grid", accounts).AddComponent<UIItemGrid>();
        // Account rows are templated from a bare inactive label.
        ui.AccountList.Grid.Template = Label("Account", templates, "", false).gameObject;
        Button("BtnClose", accounts, "Close");

        GameObject state = Make("State", root, false);
        ui.LoginState = state.AddComponent<LoginSub_State>();
        ui.LoginState.MsgLabel = Label("Text", state);

        root.SetActive(true);
    }

    /// <summary>
    /// MainUI gets a title label and five inactive panels, each with a UIBlock; City holds the
    /// optimisation groups. Both roots are activated last, MainUI first.
    /// </summary>
    static void MainCity()
    {
        GameObject root = Make("MainUI", null, false);
        root.AddComponent<MainUI>();
        Label("Title", root, "Main city");

        GameObject setting = Make("Setting", root, false);
        setting.AddComponent<UIBlock>();
        GameSettingView view = setting.AddComponent<GameSettingView>();
        view.videoQuality = Make("VideoQuality", setting);
        // Both sliders report to the Setting object: VideoQualitySetting and PersonCountSetting
        // receive the float that Host.Set applies.
        view.videoSlider = Slider("Slider", view.videoQuality, setting, "VideoQualitySetting");
        view.videoLabel = Label("Label", view.videoQuality);
        view.playerCount = Make("PlayerCount", setting);
        view.personSlider = Slider("Slider", view.playerCount, setting, "PersonCountSetting");
        view.countLabel = Label("Label", view.playerCount);
        view.SoundEffect = Checkbox("SoundEffect", setting, setting, "OnSoundEffect");
        view.Music = Checkbox("Music", setting, setting, "OnMusic");
        view.ConsumeHint = Checkbox("ConsumeHint", setting, setting, "OnConsumeHint");
        // PushSet has no receiver, so setting it notifies nobody.
        view.PushSet = Checkbox("PushSet", setting, null, null);
        view.BtnPushSet = Button("BtnPushSet", setting, "Push");
        view.PP = Button("PP", setting, "PP");
        view.S91 = Button("S91", setting, "91");
        view.DravevanWeb = Button("Web", setting, "Official site");
        view.BBS = Button("BBS", setting, "");
        view.QQObj = Button("QQGroup", setting, "QQ group");
        view.BtnCode = Button("BtnCode", setting, "Gift code");
        view.BtnInviteCode = Button("BtnInviteCode", setting, "Invite code");
        view.BtnLogout = Button("BtnLogout", setting, "Log out");
        // This object's path is Setting/btn_wechat, not a name built from its field.
        view.BtnWechat = Button("btn_wechat", setting, "");
        view.BtnPhone = Button("BtnPhone", setting, "Bind phone");
        view.BtnAccount = Button("BtnAccount", setting, "");
        view.BtnFeedBack = Button("BtnFeedBack", setting, "");
        view.BtnRealReg = Button("BtnRealReg", setting, "Real name");
        view.BtnAnti = Button("BtnAnti", setting, "Anti-addiction");
        view.BtnRemoveRole = Button("BtnRemoveRole", setting, "Remove role");
        view.BtnFaceBookUrl = Button("BtnFaceBookUrl", setting, "Facebook");
        view.SettingBG_Top = Make("BGTop", setting).AddComponent<UISprite>();
        view.SettingBG_Bottom = Make("BGBottom", setting).AddComponent<UISprite>();
        view.ElmeroInfo = Make("ElmeroInfo", setting);
        view.elmero_ver = Label("Version", view.ElmeroInfo);
        view.elmero_server = Label("Server", view.ElmeroInfo);
        view.elmero_email = Label("Email", view.ElmeroInfo);
        view.elmero_thanks = Label("Thanks", view.ElmeroInfo);
        view.CusterLabel = Label("Custom", setting);
        view.Lable_GUID = Label("GUID", setting);

        GameObject gift = Make("GiftCode", root, false);
        gift.AddComponent<UIBlock>();
        // The gift panel's input is a ChatUIInput; the Redeem button beside it is not stored in
        // any field.
        gift.AddComponent<GiftCode>().inputCode = Input<ChatUIInput>("Input", gift);
        Button("BtnSubmit", gift, "Redeem");

        GameObject phone = Make("RegPhone", root, false);
        phone.AddComponent<UIBlock>();
        RegPhone reg = phone.AddComponent<RegPhone>();
        reg.inputPhone = Input<ChatUIInput>("Phone", phone);
        // Both phone buttons also get a UIDisableButton on the same object as their collider.
        reg.PhoneBtn = Button("BtnPhone", phone, "Send code").AddComponent<UIDisableButton>();
        reg.inputCode = Input<ChatUIInput>("Code", phone);
        reg.CodeBtn = Button("BtnCode", phone, "Bind").AddComponent<UIDisableButton>();
        reg.CoolDown = Make("CoolDown", phone);
        reg.TimeLabel = Label("Time", reg.CoolDown);

        // The AddComponent call returns the UIBlock, not the object, so transform.Find locates the
        // panel again to give it a title.
        Make("InviteCode", root, false).AddComponent<UIBlock>();
        Label("Title", root.transform.Find("InviteCode").gameObject, "Invite code");
        Make("FeedBackUI", root, false).AddComponent<UIBlock>();
        Label("Title", root.transform.Find("FeedBackUI").gameObject, "Feedback");

        GameObject city = Make("City", null, false);
        MainCityOptimization optimization = city.AddComponent<MainCityOptimization>();
        // Each group object is created under City by the inner Make, and its single entry under
        // the group, e.g. City/Lights/Sun.
        optimization.Lights = new[] { Make("Sun", Make("Lights", city)) };
        optimization.Particles = new[] { Make("Fountain", Make("Particles", city)) };
        optimization.Others = new[] { Make("Crowd", Make("Others", city)) };

        root.SetActive(true);
        city.SetActive(true);
    }
}
