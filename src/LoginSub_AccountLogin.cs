/*
 * Drives the account panel, which switches between sign-in and registration on `_isRegister`;
 * every mode, tip and check reads that flag. The Show methods set the flag first, then reset the
 * fields, tips, title and buttons. `OnLogin` validates the name, the password and, when
 * registering, the email, copies them into a `GameAccount` and starts the request. `Update` then
 * polls that account each frame until it reports Done, and then stores it and returns to the main
 * login screen, retries a duplicate registration as a sign-in, or shows a warning. Focus events on
 * the inputs swap the hint labels, and the static `Instance` points at the live panel.
 */
using UnityEngine;
using System.Text;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.Core;
using Assets.Core.PAL;
using Assets.GameLogic.GameStates;

public class LoginSub_AccountLogin : MonoBehaviour
{
#region Unity Methods

	public UIInput NameInput;
	public UIInput PasswordInput;
	public UIInput EmailInput;
	public UILabel EmailInputLabel;

	public UILabel Title;
	public SwitchButton SwichLabel;

	public UICheckbox RemenberPW;
	public UICheckbox IsShowPwd;

	public UILabel ButtonLabel;
	
	public SwitchButton FacebookBtn;
	
	/// <summary>
	/// True while the panel is in registration mode. It selects the hint texts, enables the
	/// show-password toggle and turns on the 6 to 12 length rules.
	/// </summary>
	private bool _isRegister = false;
	/// <summary>
	/// The account with a pending request. `OnLogin` creates it and `Update` polls it. It is set
	/// back to null only after a success, so after a failure the next `OnLogin` reuses the same
	/// object.
	/// </summary>
	private GameAccount _account = null;

	public static LoginSub_AccountLogin Instance;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
		// Removes the handlers added in `Start`, so the inputs no longer call into this destroyed
		// panel.
		NameInput.onSelectedEvent -= nameSelected;
		EmailInput.onSelectedEvent -= emailSelected;
		PasswordInput.onSelectedEvent -= passwordSelected;
	}

	void Start ()
	{
		NameInput.onSelectedEvent += nameSelected;
		EmailInput.onSelectedEvent += emailSelected;
		PasswordInput.onSelectedEvent += passwordSelected;
	}

	public void OnActivate_IsPwd(bool isChecked)
	{
		// Only registration mode unmasks the password. In sign-in mode `ShowLogin` hides this
		// toggle and keeps the field masked.
		if( _isRegister )
		{
			if( isChecked )
			{
				PasswordInput.isPassword = false;				
				PasswordInput.label.password = false;
			}
			else
			{
				PasswordInput.isPassword = true;
				PasswordInput.label.password = true;
			}
		}
	}

	public void ShowUI(bool show)
	{
		// Returns when the panel already has the requested visibility, so `ShowLogin` resets the
		// fields only when the panel goes from hidden to shown.
		if (gameObject.active == show) return;
		gameObject.SetActiveRecursively(show);
		if (!show) return;
		ShowLogin();
	}

	public UILabel tip_name;
	public UILabel tip_password;
	public UILabel tip_email;

	void passwordSelected(bool isSelected)
	{
		// All three focus handlers work the same way: focus clears the hint, and losing focus
		// restores it only while the field is still empty.
		if( isSelected )
		{
			tip_password.text = string.Empty;
		}
		else
		{
			initPwdTip();
			if( PasswordInput.text.Length <= 0 )
			{
				initPwdTip();
			}
			else
			{
				tip_password.text = string.Empty;
			}
		}
	}

	void nameSelected(bool isSelected)
	{
		if( isSelected )
		{
			tip_name.text =  string.Empty;
		}
		else
		{
			initNameTip();
			if (NameInput.text.Length <= 0)
			{
				initNameTip();
			}
			else
			{
				tip_name.text =  string.Empty;
			}
		}
	}

	void emailSelected(bool isSelected)
	{
		if( isSelected )
		{
			tip_email.text =  string.Empty;
		}
		else
		{
			tip_email.text = Localization.GetString("login_email_intro");
			if (EmailInput.text.Length <= 0)
			{
				tip_email.text = Localization.GetString("login_email_intro");
			}
			else
			{
				tip_email.text =  string.Empty;
			}
		}
	}

	void initTip()
	{
		// Hint keys ending in 0 are for registration and those ending in 1 are for sign-in. The
		// email hint has a single text because the email field is shown only when registering.
		tip_email.text = Localization.GetString("login_email_intro");
		if( _isRegister )
		{
			tip_name.text = Localization.GetString("login_account_intro0");
			tip_password.text = Localization.GetString("login_pw_intro0");
		}
		else
		{
			tip_name.text = Localization.GetString("login_account_intro1");
			tip_password.text = Localization.GetString("login_pw_intro1");
		}
	}

	void initNameTip()
	{
		if( _isRegister )
		{
			tip_name.text = Localization.GetString("login_account_intro0");
		}
		else
		{
			tip_name.text = Localization.GetString("login_account_intro1");
		}
	}

	void initPwdTip()
	{
		if( _isRegister )
		{
			tip_password.text = Localization.GetString("login_pw_intro0");
		}
		else
		{
			tip_password.text = Localization.GetString("login_pw_intro1");
		}
	}

	/// <summary>
	/// switchLogin false hides the link back to sign-in, so the player cannot leave registration
	/// from here.
	/// </summary>
	public void ShowRegister(bool switchLogin = true)
	{
		// The flag is set before `initTip` so that the registration hints are chosen.
		_isRegister = true;
		EmailInput.gameObject.SetActiveRecursively(true);
		EmailInputLabel.enabled = true;
		IsShowPwd.gameObject.SetActiveRecursively(true);
		IsShowPwd.enabled = true;
		FacebookBtn.gameObject.SetActiveRecursively(true);
		FacebookBtn.enabled = true;

		// Registration starts with the password masked and the show-password box cleared, which
		// matches what `OnActivate_IsPwd` expects.
		IsShowPwd.isChecked = false;		
		PasswordInput.isPassword = true;
		PasswordInput.label.password = true;
		
		NameInput.label.text = string.Empty;
		PasswordInput.label.text = string.Empty;
		EmailInput.label.text = string.Empty;
		initTip();
		
		Title.text = (Localization.GetString("login_register") );
		if( switchLogin )
		{
			SwichLabel.text = (Localization.GetString("login_oldaccount") );
			SwichLabel.gameObject.SetActiveRecursively(true);
		}
		else
		{
			SwichLabel.gameObject.SetActiveRecursively(false);
		}
		
		ButtonLabel.text = (Localization.GetString("login_btn_register") );
		
	}
	
	private void HandlePasswordInputonSelectedEvent (bool isSelected)
	{
		
	}
	
	/// <summary>
	/// Registration without the link back to sign-in and with the Facebook button hidden. Unlike
	/// `ShowRegister`, it leaves the show-password box and the masking as they were.
	/// </summary>
	public void showTempAccountRegister()
	{
		_isRegister = true;
		EmailInput.gameObject.SetActiveRecursively(true);
		EmailInputLabel.enabled = true;
		IsShowPwd.gameObject.SetActiveRecursively(true);
		IsShowPwd.enabled = true;
		
		NameInput.label.text = string.Empty;
		PasswordInput.label.text = string.Empty;
		EmailInput.label.text = string.Empty;
		initTip();
		FacebookBtn.gameObject.SetActiveRecursively(false);
		FacebookBtn.enabled = false;
		
		Title.text = (Localization.GetString("login_register") );
		SwichLabel.gameObject.SetActiveRecursively(false);
		
		ButtonLabel.text = (Localization.GetString("login_btn_register") );
	}

	public void ShowLogin()
	{
		// Hides the email field and the show-password toggle, and clears the flag before `initTip`
		// so the sign-in hints are used.
		_isRegister = false;
		EmailInput.gameObject.SetActiveRecursively(false);
		EmailInputLabel.enabled = false;
		IsShowPwd.gameObject.SetActiveRecursively(false);
		IsShowPwd.enabled = false;
		
		NameInput.label.text = string.Empty;
		PasswordInput.label.text = string.Empty;
		EmailInput.label.text = string.Empty;
		initTip();
		
		IsShowPwd.isChecked = false;
		PasswordInput.isPassword = true;
		PasswordInput.label.password = true;
		FacebookBtn.gameObject.SetActiveRecursively(true);
		FacebookBtn.enabled = true;
		
		NameInput.label.text = string.Empty;
		PasswordInput.label.text = string.Empty;
		EmailInput.label.text = string.Empty;
		
		PasswordInput.label.password = true;
		
		Title.text =(Localization.GetString("login_login") );
		SwichLabel.text = (Localization.GetString("login_newaccount") );
		ButtonLabel.text = (Localization.GetString("login_btn_login") );
		SwichLabel.gameObject.SetActiveRecursively(true);
	}
	
	void OnLoginFacebook()
	{
		// Facebook sign-in runs only when the platform SDK is a `TaiwanSDK`; with any other SDK
		// the click does nothing.
		Assets.Core.PAL.TaiwanSDK taiwanSDK = Assets.Core.PAL.PlatformAbstractLayer.Instance.SDK as Assets.Core.PAL.TaiwanSDK;
        if (taiwanSDK != null)
        {
            taiwanSDK.LoginFacebook();
        }
	}

	public void OnClose()
	{
		// The flag is cleared first because `LoginUI.SetUIState` ignores every request while it is
		// set.
		LoginState.bShowAccountLogin = false;
		LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
	}

	void Update()
	{
		// There is nothing to poll until `OnLogin` has created an account.
		if (_account == null)
			return;

		if (_account.State == GameAccount.NetState.Registering || _account.State == GameAccount.NetState.Logining)
		{
			// `_account.Update` is called only while a register or login request is under way.
			_account.Update();

			if (_account.State == GameAccount.NetState.Done)
			{
				UIMsgCenter.HideModuleState();
				if (_account.LastResult == GameAccount.NetResult.Success)
				{
					// A successful account becomes the current one. It is kept and saved only when
					// remember-password was checked, going through `BindTempAccount` when
					// `BindToTemp` is set and through `AddAccount` otherwise.
					GameOnlineManager.Instance.AccountManager.CurrentAccount = _account;
					if (_account.RememberPW)
					{
						if (_account.BindToTemp)
                            GameOnlineManager.Instance.AccountManager.BindTempAccount(_account);
						else
							GameOnlineManager.Instance.AccountManager.AddAccount(_account);

						GameOnlineManager.Instance.AccountManager.Save();
					}
					
					// Clearing `_account` stops the polling, and the flag must drop before
					// `SetUIState` will be honoured.
					_account = null;
					LoginState.bShowAccountLogin = false;
					LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
					
					UIMsgCenter.Notify(Localization.GetString(_isRegister ?  "login_register_success" :"login_login_success" ));
				}
				else if (_account.LastResult == GameAccount.NetResult.RegisteDuplicated)
				{
					// A duplicate registration is retried as a sign-in with the same credentials,
					// and the progress display is shown again.
					_account.LoginAccount();
					UIMsgCenter.ShowModuleState(2.0f);
				}
				else
				{
					// In register mode an auth failure is shown with the duplicate-name message;
					// in sign-in mode each failure shows its own. The error text key is
					// "login_error" plus the numeric result.
					if (_account.LastResult == GameAccount.NetResult.AuthFailed && _isRegister == true)
					{
						_account.LastResult = GameAccount.NetResult.RegisteDuplicated;
						UIMsgCenter.Warning(Localization.GetString("login_error" + (int)_account.LastResult));
					}
					if (_account.LastResult == GameAccount.NetResult.RegisteEmailRepeat && _isRegister == true)
					{
						UIMsgCenter.Warning(Localization.GetString("login_error" + (int)_account.LastResult));
					}
					if (!_isRegister)
						UIMsgCenter.Warning(Localization.GetString("login_error" + (int)_account.LastResult));
				}
			}
		}
	}

	void OnSwichLogin()
	{
		// Each press flips the mode; `ShowRegister` is called with its default, so the link back
		// to sign-in stays visible.
		if (_isRegister)
			ShowLogin();
		else
			ShowRegister();
	}

	public void OnLogin()
	{
		// Checks run in order: name, then password, then email in register mode. Each failure
		// shows its own warning and stops, so only the first problem is reported.
		if (!CheckNameValid())
			return ;

		if (!CheckPassword())
			return ;

		if (_isRegister)
		{
			if (!checkEmailValid())
			{
				return ;
			}
		}

		if (_account == null)
			_account = new GameAccount();
		_account.Uin = NameInput.text;
		_account.Password = PasswordInput.text;
		// The email is read from the field's label, which `ShowLogin` clears and hides in sign-in
		// mode.
		_account.Email = EmailInput.label.text;
		_account.RememberPW = RemenberPW.isChecked;

		if (_isRegister)
		{
			_account.RegisterSelsatixAccount();
			UIMsgCenter.ShowModuleState(2.0f);
		}
		else
		{
			_account.LoginSelsatixAccount();
			UIMsgCenter.ShowModuleState(2.0f);
		}
	}

	private bool CheckPassword()
	{
		// Every byte of the label text must lie in 33 to 126, which is printable ASCII without the
		// space, so "ab cd" fails with `login_pw_badword`.
		ASCIIEncoding asciiEncoding = new ASCIIEncoding();
		byte[] byteArray = asciiEncoding.GetBytes(PasswordInput.label.text);

		if (PasswordInput.text.Length <= 0)
		{
			UIMsgCenter.Warning(Localization.GetString("login_pw_blankerror"));
			return false;
		}

		for (int i = 0; i < byteArray.Length; i++)
		{
			if (byteArray[i] >= 33 && byteArray[i] <= 126)
				continue;

			UIMsgCenter.Warning(Localization.GetString("login_pw_badword"));
			return false;
		}

		if (_isRegister)
		{
			// Length limits apply only when registering, at 6 to 12 characters: "abc12" (5) fails,
			// and so does a 13-character password. Sign-in accepts any non-blank length.
			if (PasswordInput.label.text.Length < 6 || PasswordInput.label.text.Length > 12)
			{
				UIMsgCenter.Warning(Localization.GetString("login_pwtooshort"));
				return false;
			}
		}

		return true;
	}

	private bool checkEmailValid()
	{
		ASCIIEncoding asciiEncoding = new ASCIIEncoding();
		byte[] byteArray = asciiEncoding.GetBytes(EmailInput.label.text);
		bool hasAt = false;
		bool hasDot = false;
		bool stateError =false;

		if (EmailInput.text.Length <= 0)
		{
			UIMsgCenter.Warning(Localization.GetString("login_email_blankerror"));
			return false;
		}

		for(int i = 0; i < byteArray.Length; i++)
		{
			if (byteArray[i] < 33 || byteArray[i] > 126)
			{
				UIMsgCenter.Warning(Localization.GetString("login_name_notemail"));
				return false;
			}
			if(byteArray[i] == 64)
			{
				if ( hasAt )
				{
					stateError = true;
				}
				hasAt = true;
			}
			if(byteArray[i] == 46)
			{
				hasDot = true;
			}
		}

		if( stateError || !hasAt || !hasDot )
		{
			UIMsgCenter.Warning(Localization.GetString("login_name_notemail"));
			return false;
		}
		return true;
	}
	
	private bool CheckNameValid()
	{
		ASCIIEncoding asciiEncoding = new ASCIIEncoding();
		// Uses the same printable-byte rule as `CheckPassword`, but shows the name-specific
		// warning.
		byte[] byteArray = asciiEncoding.GetBytes(NameInput.label.text);
		
		if (NameInput.text.Length <= 0)
		{
			UIMsgCenter.Warning(Localization.GetString("login_name_blankerror"));
			return false;
		}
		
		for(int i = 0; i < byteArray.Length; i++)
		{
			if (byteArray[i] < 33 || byteArray[i] > 126)
			{
				UIMsgCenter.Warning(Localization.GetString("login_name_badword"));
				return false;
			}
		}
		if (_isRegister)
		{
			// Registration names must be 6 to 12 characters long: "player01" (8) passes, while
			// "abc" (3) fails with `login_namelen_error`.
			if( NameInput.label.text.Length < 6 || NameInput.label.text.Length > 12 ) 
			{
				UIMsgCenter.Warning(Localization.GetString("login_namelen_error"));
				return false;
			}
		}
		return true;
	}

#endregion
}
