/*
 * Controls the preload screen, which has a status label, a progress slider, and Retry, OK and
 * Cancel buttons, all reached through the static `Instance`. `Start` shows the init text with the
 * slider at zero and every button hidden. `SetShowState` switches between the slider and the
 * buttons for a given hint. Each button handler restores the slider, hides the buttons and passes
 * a code to the single registered callback: 0 for Retry, 1 for OK, 2 for Cancel.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.Core.ResMgr;

public class PreloadUI : MonoBehaviour
{
	public PreloadLabel stateLabel;
	public static PreloadUI Instance;
	public UISlider slider;
	public delegate void OnClickRetry(int Param);
	public GameObject goBtnRetry;
	public UILabel label;
	/// <summary>
	/// Holds at most one handler, since `SetClickCallBack` clears it before adding.
	/// </summary>
	public OnClickRetry onClickRetry;
    public GameObject goBtnCancel;
    public GameObject goBtnOK;

    public UILabel lbl_Cancel;
    public UILabel lbl_OK;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

	// Use this for initialization
	void Start ()
	{
		stateLabel.ShowState(Localization.GetString("preload_init"));
        Instance.slider.sliderValue = 0;
        Instance.slider.gameObject.SetActiveRecursively(true);
		Instance.goBtnRetry.SetActiveRecursively(false);
        Instance.goBtnCancel.SetActiveRecursively(false);
        Instance.goBtnOK.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void SetClickCallBack(OnClickRetry cb)
	{
		// Replaces any earlier callback. Passing null leaves none, so button presses then only
		// reset the screen.
		onClickRetry = null;
		if (cb != null)
			onClickRetry += cb;
	}

    /// <summary>
    /// Cancel, OK and Retry reset the screen before calling back, so the callback can set a new
    /// state with `SetShowState`.
    /// </summary>
    void OnCancel()
    {
        Instance.slider.gameObject.SetActiveRecursively(true);
        Instance.goBtnRetry.SetActiveRecursively(false);
        Instance.goBtnCancel.SetActiveRecursively(false);
        Instance.goBtnOK.SetActiveRecursively(false);
        if (onClickRetry != null)
            onClickRetry(2);
    }
	
    void OnRetryClick()
    {
        Instance.slider.gameObject.SetActiveRecursively(true);
        Instance.goBtnRetry.SetActiveRecursively(false);
        Instance.goBtnCancel.SetActiveRecursively(false);
        Instance.goBtnOK.SetActiveRecursively(false);
        if (onClickRetry != null)
            onClickRetry(0);
    }

    void OnOK()
    {
        Instance.slider.gameObject.SetActiveRecursively(true);
        Instance.goBtnRetry.SetActiveRecursively(false);
        Instance.goBtnCancel.SetActiveRecursively(false);
        Instance.goBtnOK.SetActiveRecursively(false);
        if (onClickRetry != null)
            onClickRetry(1);
    }

	public void SetShowState(string strHint, bool bOK, string strOKLabel)
	{
		// `strOKLabel`, or the retry text when it is null, goes to `label` only if `label` is
		// assigned.
		if (label != null)
		{
			if (strOKLabel == null)
				strOKLabel = Localization.GetString("preload_retry");

			label.text = strOKLabel;
		}

        // Four hint keys are replaced by localized text and show OK and Cancel with the slider
        // hidden. Each key sets its own button captions; for example, "wifi" gives continue and
        // quit. Any other hint is shown as given.
        if (strHint == "wifi")
        {
			strHint = Localization.GetString("preload_wifi");
            Instance.stateLabel.ShowState(strHint);
            Instance.goBtnRetry.SetActiveRecursively(false);
            Instance.slider.gameObject.SetActiveRecursively(false);
            Instance.goBtnOK.SetActiveRecursively(true);
            Instance.goBtnCancel.SetActiveRecursively(true);
			lbl_OK.text = Localization.GetString("preload_continue");
			lbl_Cancel.text = Localization.GetString("preload_reinstall_quit");
        }
        else if (strHint == "downpkg_err")
        {
			strHint = Localization.GetString("preload_downpkg_err");
            Instance.stateLabel.ShowState(strHint);
            Instance.goBtnRetry.SetActiveRecursively(false);
            Instance.slider.gameObject.SetActiveRecursively(false);
            Instance.goBtnOK.SetActiveRecursively(true);
            Instance.goBtnCancel.SetActiveRecursively(true);
			lbl_OK.text = Localization.GetString("preload_retry");
			lbl_Cancel.text = Localization.GetString("preload_downpkg_web");
        }
        else if (strHint == "preload_downpkg_ok")
        {
			strHint = Localization.GetString("preload_downpkg_ok");
            Instance.stateLabel.ShowState(strHint);
            Instance.goBtnRetry.SetActiveRecursively(false);
            Instance.slider.gameObject.SetActiveRecursively(false);
            Instance.goBtnOK.SetActiveRecursively(true);
			Instance.goBtnCancel.SetActiveRecursively(true);
			lbl_OK.text = Localization.GetString("preload_install");
			lbl_Cancel.text = Localization.GetString("preload_downpkg_web");
        }
        else if (strHint == "okcancel")
        {			
			strHint = Localization.GetString("preload_reinstall");
            Instance.stateLabel.ShowState(strHint);
            Instance.goBtnRetry.SetActiveRecursively(false);
            Instance.slider.gameObject.SetActiveRecursively(false);
            Instance.goBtnOK.SetActiveRecursively(true);
            Instance.goBtnCancel.SetActiveRecursively(true);
            lbl_OK.text = Localization.GetString("preload_reinstall_download");
			lbl_Cancel.text = Localization.GetString("preload_continue");
        }
        else
        {
            // Plain hints show the slider when `bOK` is true and the Retry button otherwise. The
            // OK and Cancel buttons keep whatever state they had.
            Instance.stateLabel.ShowState(strHint);
            Instance.goBtnRetry.SetActiveRecursively(!bOK);
            Instance.slider.gameObject.SetActiveRecursively(bOK);
        }
	}
}
