using System;
using UnityEngine;
using System.Collections.Generic;

public class GameAccount 
{ 
    /// <summary>
    /// Request lifecycle that callers poll: Idle until a request starts, Registering or Logining
    /// while www is in flight, and Done once Update has handled a reply, an error or a timeout;
    /// Update uses the in-flight state to decide how to parse the reply.
    /// </summary>
    public enum NetState
    {
        Idle,
        Registering,
        Logining,
        Done,
    }

    /// <summary>
    /// Outcome of the last request; this file only ever assigns NetError, Success, AuthFailed and
    /// RegisteEmailRepeat, and Update presets NetError before parsing so that any parse failure
    /// keeps it.
    /// </summary>
    public enum NetResult
    {
        NetError = -1,

        Success = 0,
        ParamError = 1,
        AuthFailed = 2,
        RecordEmpty = 3,
        RecordOther = 4,
        RegisteFailed = 5,
        RegisteDuplicated = 6,

        RegisteEmailRepeat = 8,

        FacebookError = 9,
    }

    private const string SelsatixLoginUrl = "http://login.example/tmhx/webLogin.aspx";

    public int Index { get; set; }
    private string _displayName;
    /// <summary>
    /// Falls back to AccountName while no display name is set, so an account loaded with an empty
    /// act_disname_ key still shows its login name.
    /// </summary>
    public string DisplayName 
    {
        get
        {
            return string.IsNullOrEmpty(_displayName)
            ? AccountName : _displayName;
        }
        set
        {
            _displayName = value;
        }
    }
    private string _accountName;
    public string AccountName
    {
        get{return _accountName;}
        set
        {
            Debug.Log("set AccountName:" + value);
            _accountName = value;
        }
    }

    public string Email { get; set; }

    private string _password;

    public bool Binded { get; set; }//if log done and binded == false then you may send this account to log in normal_binded

    public bool Temp    { get; set; }

    protected int _nType = -1;
    public int nType
    {
        get
        {
            return _nType;
        }
        set
        {
            _nType = value;
        }
    }
    public string Uin { get; set; }
    public int RecentServer { get; set; }
    public int RecentRole { get; set; }
    public bool New { get; set; }
    public bool RememberPW { get; set; }
    public bool BindToTemp { get; set; }//if bind to temp

    private string _ticket;
    public int rank { get; set; }

    public NetState State = NetState.Idle;
    public NetResult LastResult = NetResult.NetError;
    /// <summary>
    /// The in-flight request; Update treats null as no request pending and sets it back to null
    /// once a reply or timeout has been handled.
    /// </summary>
    public WWW www;
    public string Password
    {
        get{return _password;}
        set{_password = value;}
    }
    public string Ticket
    {
        // Temp accounts get a ticket derived from AccountName on first read; other accounts return
        // only what was assigned, which may be null.
        get {
            if (Temp && string.IsNullOrEmpty(_ticket)) {
                GenerateTempTicket(AccountName);
            }
            return _ticket;
        }
        set { _ticket = value;}
    }
    private void GenerateTempTicket(string name) {
        // Encoding.Default depends on the platform, so the same name can give different bytes, and
        // so different tickets, on different systems. Each byte except the last is XORed in place
        // with its successor, left to right, so bytes [a, b, c] become [a^b, b^c, c]; an empty or
        // one-byte name leaves the buffer unchanged.
        byte[] buff = System.Text.Encoding.Default.GetBytes(name);
        for (int i = 0; i < buff.Length - 1; ++i) {
            buff[i] = (byte)(buff[i] ^ buff[i + 1]);
        }
        // Assigning through the Ticket setter stores the digest in _ticket, so later reads skip
        // regeneration.
        Ticket = Assets.Core.Helper.DRAVEVANHelper.Md5Sum(buff);
    }

    /// <summary>
    /// Seconds left before Update abandons the request; each start method sets it to 40 and only
    /// Update decrements it, so the IP retry shares whatever time the first attempt left.
    /// </summary>
    private float _loginTimeOut;
    /// <summary>
    /// Whether the single IP-based retry has been used; only RegisterAccount clears it, so after
    /// one fallback any later request that errors goes straight to Done until RegisterAccount runs
    /// again.
    /// </summary>
    private bool bUseIP;

    /// <summary>
    /// Index must be set before this call, since every key is suffixed with it. Missing keys read
    /// back as an empty string or 0, so an absent slot gives an unbound, non-temp account with an
    /// empty name.
    /// </summary>
    public void LoadFromPrefs() {
        _displayName = PlayerPrefs.GetString("act_disname_" + Index);
        Uin = PlayerPrefs.GetString("act_name_" + Index);
        Email = PlayerPrefs.GetString("act_email_" + Index);
        AccountName = PlayerPrefs.GetString("act_account_" + Index);
        _password = PlayerPrefs.GetString("act_pw_" + Index);
        Binded = PlayerPrefs.GetInt("act_binded_" + Index) > 0;
        Temp = PlayerPrefs.GetInt("act_temp_" + Index) > 0;
        RecentServer = PlayerPrefs.GetInt("act_svr_" + Index);
        RecentRole = PlayerPrefs.GetInt("act_role_" + Index);
        rank = PlayerPrefs.GetInt("act_rank_" + Index);


        if (string.IsNullOrEmpty(AccountName)) {
            Debug.LogError("error load account from player prefs, index: " + Index);
        }
        Debug.Log("DisplayName:" + _displayName
            + ",UIN:" + Uin
            + ",AccountName:" + AccountName
            + ",Email:" + Email
            + ",Binded:" + Binded
            + ",Temp:" + Temp
            + ",Bind:" + Binded
            + ",Temp:" + Temp
            );
    }

    /// <summary>
    /// Writes the same keys LoadFromPrefs reads, for the current Index. The password slot always
    /// receives an empty string, so a reloaded account has no password; New, RememberPW,
    /// BindToTemp, nType and the ticket are not written at all.
    /// </summary>
    public void SaveToPrefs() {
        PlayerPrefs.SetString("act_disname_" + Index, _displayName);
        PlayerPrefs.SetString("act_name_" + Index, Uin);
        PlayerPrefs.SetString("act_email_" + Index, Email);
        PlayerPrefs.SetString("act_account_" + Index, AccountName);
        PlayerPrefs.SetString("act_pw_" + Index, string.Empty);
        PlayerPrefs.SetInt("act_binded_" + Index, Binded ? 1 : 0);
        PlayerPrefs.SetInt("act_temp_" + Index, Temp ? 1 : 0);
        PlayerPrefs.SetInt("act_svr_" + Index, RecentServer);
        PlayerPrefs.SetInt("act_role_" + Index, RecentRole);
        PlayerPrefs.SetInt("act_rank_" + Index, rank);
    }

    /// <summary>
    /// Does nothing while www is null. A finished request with an error gets one retry through a
    /// fixed IP. A finished request without an error is parsed according to State. An unfinished
    /// request counts down the timeout.
    /// </summary>
    public void Update() {
        if (www != null) {
            if (www.isDone) {
                if (www.error != null) {
                    if (!bUseIP) {
                        bUseIP = true;
                        //fail, use ip try
                        if (State == NetState.Logining) {
                            // A failed login is retried with the same URL, its domain swapped for
                            // the IP, and State stays Logining.
                            www = new WWW(Assets.Core.ResMgr.UrlMgr.ReplaceDomainByIP(www.url, "203.0.113.94"));
                            return;
                        }
                        // Any state other than Logining falls through to a fresh reg request built
                        // as in RegisterAccount, whichever request actually failed, and the IP is
                        // swapped into the final URL.
                        State = NetState.Registering;
                        var dic = new Dictionary<string, string>() {
                            { "method", "reg" },
                            { "username", AccountName },
                            { "password", Password },
                            { "uuid", Assets.Core.Helper.DRAVEVANHelper.deviceUniqueIdentifier },
                            { "source", "device" },
                            { "v", Assets.GameLogic.GameDefines.GameVersionStr },
                            { "e", Assets.Core.Helper.DRAVEVANHelper.Md5Sum(
                                AccountName
                                + "REGISTER_SALT_PLACEHOLDER"
                                + Assets.Core.Helper.DRAVEVANHelper.deviceUniqueIdentifier
                                ) }
                        };

                        string url = Assets.Core.Helper.DRAVEVANHelper.DataToUrl(Assets.GameLogic.GameDefines.DRAVEVANAcountURL, dic);
                        Debug.Log("Registering ip: " + Assets.GameLogic.GameDefines.DRAVEVANAcountURL);
                        url = Assets.Core.ResMgr.UrlMgr.ReplaceDomainByIP(url, "203.0.113.94");
                        www = new WWW(url);

                        return;
                    }
                    // Reached on a second failure, or on a failure after the fallback was already
                    // spent.
                    State = NetState.Done;
                    LastResult = NetResult.NetError;
                } else if (State == NetState.Registering) {
                    // Done and NetError are set before parsing, so a missing field, a non-numeric
                    // code or malformed JSON caught below leaves that result in place.
                    State = NetState.Done;
                    LastResult = NetResult.NetError;

                    try {
                        // Spaces are stripped from the whole reply text before parsing, including
                        // any inside string values.
                        JSONObject jsObj = new JSONObject(www.text.Replace(" ", string.Empty));
                        int ret = int.Parse(jsObj.GetField("code").str);
                        string mes = jsObj.GetField("message").str;
                        // This early return skips clearing www at the end of Update; on the next
                        // Update the finished www matches neither state branch because State is
                        // Done, so it is cleared then.
                        if (mes.Equals("EMAIL_Repeat")) {
                            LastResult = NetResult.RegisteEmailRepeat;
                            Debug.Log("EMAIL_Repeat");
                            return;
                        }
                        // Any non-zero code other than the repeated-email case maps to AuthFailed.
                        LastResult = (ret == 0 ? NetResult.Success : NetResult.AuthFailed);

                        if (LastResult == NetResult.Success) {
                            string id = jsObj.GetField("id").str;
                            Debug.Log(id);
                            BindToTemp = true;

                            // Fields are joined as name^value pairs separated by &, with the
                            // server's id appended as baobaoid.
                            string para = "username^" + Uin + "&password^" + Password + "&email^" + Email + "&baobaoid^" + id;
                            DisplayName = Uin;

                            TaiwanInterface.U3D_JaguarTrackInfo(id, "0", "register", "0");
                            Debug.LogWarning("U3D_JaguarTrackInfo_register");

                            Assets.Core.PAL.TaiwanSDK sdk = Assets.Core.PAL.PlatformAbstractLayer.Instance.SDK as Assets.Core.PAL.TaiwanSDK;
                            if (sdk != null) {
                                sdk.setSelsatixID(id);
                                sdk.OnRegisterRsp(para, this);
                            }
                        }
                    } catch (System.Exception e) {
                        Debug.LogError("parse register result error.");
                    }
                } else if (State == NetState.Logining) {
                    //login response handling
                    State = NetState.Done;
                    // Parsed the same way as a registration but without the message check; a
                    // success here also ends in OnRegisterRsp.
                    LastResult = NetResult.NetError;

                    try {
                        JSONObject jsObj = new JSONObject(www.text.Replace(" ", string.Empty));
                        int ret = int.Parse(jsObj.GetField("code").str);

                        LastResult = (ret == 0 ? NetResult.Success : NetResult.AuthFailed);

                        if (LastResult == NetResult.Success) {

                            string id = jsObj.GetField("id").str;
                            Debug.Log(id);
                            BindToTemp = true;

                            string para = "username^" + Uin + "&password^" + Password + "&email^" + Email + "&baobaoid^" + id;
                            DisplayName = Uin;
                            Assets.Core.PAL.TaiwanSDK sdk = Assets.Core.PAL.PlatformAbstractLayer.Instance.SDK as Assets.Core.PAL.TaiwanSDK;
                            if (sdk != null) {
                                sdk.setSelsatixID(id);
                                sdk.OnRegisterRsp(para, this);
                            }
                        }
                    } catch (System.Exception e) {
                        Debug.LogError("parse register result error.");
                    }
                }

                www = null;
            } else {
                // Counts down by frame time, so the 40-second limit holds in elapsed time whatever
                // the frame rate, as long as Update keeps being called.
                _loginTimeOut -= Time.deltaTime;
                if (_loginTimeOut < 0) {
                    www = null;
                    State = NetState.Done;
                    LastResult = NetResult.NetError;
                }
            }
        }
    }

    /// <summary>
    /// Starts a login against the Selsatix web endpoint; the reply is handled by Update's Logining
    /// branch.
    /// </summary>
    public void LoginSelsatixAccount() {
        _loginTimeOut = 40f;
        State = NetState.Logining;
        string key = "YOUR_APP_KEY";
        string facid = "YOUR_FAC_ID";

        // ToFileTimeUtc gives the current time as 100-nanosecond intervals since 1601 UTC; the
        // value is sent as logincode and also goes into the hash.
        var logincode = DateTime.Now.ToFileTimeUtc().ToString();

        string server = "jaguar_tmhx";

        // The hash covers key, facid, logincode and the server name string, while the server
        // parameter actually sent is "1".
        string hash = Assets.Core.Helper.DRAVEVANHelper.Md5Sum(key + facid + logincode + server);

        var dic = new Dictionary<string, string>() {
                        { "key1", key },
                        { "facid", facid },
                        { "logincode", logincode },
                        { "id", Uin},
                        { "pw", Password },

                        { "hash", hash },
                        { "server", "1" },
                        { "email", String.Empty }
                    };

        string url = Assets.Core.Helper.DRAVEVANHelper.DataToUrl(SelsatixLoginUrl, dic);

        Debug.Log("Logining: " + SelsatixLoginUrl);
        www = new WWW(url);
    }

    /// <summary>
    /// Sends the same signed request as LoginSelsatixAccount plus the email. The reply goes through
    /// Update's Registering branch, which also checks for EMAIL_Repeat.
    /// </summary>
    public void RegisterSelsatixAccount() {
        _loginTimeOut = 40f;
        State = NetState.Registering;
        string key = "YOUR_APP_KEY";
        string facid = "YOUR_FAC_ID";

        var logincode = DateTime.Now.ToFileTimeUtc().ToString();
        string server = "jaguar_tmhx";

        string hash = Assets.Core.Helper.DRAVEVANHelper.Md5Sum(key + facid + logincode + server);

        var dic = new Dictionary<string, string>() {
                        { "key1", key },
                        { "facid", facid },
                        { "logincode", logincode },
                        { "id", Uin},
                        { "pw", Password },
                        { "email", Email },

                        { "hash",hash },
                        { "server", "1" }
                    };

        string url = Assets.Core.Helper.DRAVEVANHelper.DataToUrl(SelsatixLoginUrl, dic);

        Debug.Log("Logining: " + SelsatixLoginUrl);
        www = new WWW(url);
    }

    /// <summary>
    /// Logs in to the account URL; e is a digest of the account name, a fixed salt and the
    /// password, and bUseIP is left unchanged.
    /// </summary>
    public void LoginAccount() {
        _loginTimeOut = 40f;
        State = NetState.Logining;
        var dic = new Dictionary<string, string>() {
                        { "method", "login" },
                        { "username", AccountName},
                        { "password", Password },
                        { "v", Assets.GameLogic.GameDefines.GameVersionStr },
                        { "e", Assets.Core.Helper.DRAVEVANHelper.Md5Sum(
                            AccountName 
                            + "LOGIN_SALT_PLACEHOLDER" 
                            + Password
                            ) }
                    };
        string url = Assets.Core.Helper.DRAVEVANHelper.DataToUrl(Assets.GameLogic.GameDefines.DRAVEVANAcountURL, dic);
        Debug.Log("Logining: " + Assets.GameLogic.GameDefines.DRAVEVANAcountURL);
        www = new WWW(url);
    }

    /// <summary>
    /// Starts registration on the account URL and clears BindToTemp and the IP-retry flag; e is a
    /// digest of the account name, a fixed salt and the device identifier, the same request that
    /// Update's fallback rebuilds.
    /// </summary>
    public void RegisterAccount() {
        BindToTemp = false;
        _loginTimeOut = 40f;
        State = NetState.Registering;

        var dic = new Dictionary<string, string>() {
                        { "method", "reg" },
                        { "username", AccountName },
                        { "password", Password },
                        { "uuid", Assets.Core.Helper.DRAVEVANHelper.deviceUniqueIdentifier },
                        { "source", "device" },
                        { "v", Assets.GameLogic.GameDefines.GameVersionStr },
                        { "e", Assets.Core.Helper.DRAVEVANHelper.Md5Sum(
                             AccountName
                            + "REGISTER_SALT_PLACEHOLDER"
                            + Assets.Core.Helper.DRAVEVANHelper.deviceUniqueIdentifier  
                            ) }
                    };
        string url = Assets.Core.Helper.DRAVEVANHelper.DataToUrl(Assets.GameLogic.GameDefines.DRAVEVANAcountURL, dic);

        Debug.Log("Registering: " + Assets.GameLogic.GameDefines.DRAVEVANAcountURL);
        bUseIP = false;
        www = new WWW(url);
    }
}
