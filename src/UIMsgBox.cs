/*
 * Shows a message box with one OK button or a YES and NO pair, and hands the answer back once.
 * Show stores a callback and a target and sets up the buttons and labels. OK and YES both answer
 * YES, and NO answers NO. Answer hides the box and delivers a Result to the callback, or else to
 * the target's OnMsgBoxResult.
 */
using UnityEngine;

/// <summary>
/// A message box with an OK button or YES and NO buttons.
/// </summary>
public class UIMsgBox : MonoBehaviour
{
    public enum ButtonType
    {
        OK,
        YESNO,
    }

    public enum ResultID
    {
        YES,
        NO,
    }

    public enum HideType
    {
        Auto,
        Manual,
    }

    public class Result
    {
        public ResultID ResultID;
    }

    public delegate void OnResult(Result result);

    public UILabel Text;
    public GameObject BtnOK;
    public GameObject BtnYes;
    public GameObject BtnNo;
    public UILabel YesLabel;
    public UILabel NoLabel;
    public HideType BoxHideType;

    private OnResult _callback;
    private GameObject _target;

    public void Show(string text, ButtonType type, OnResult callback, GameObject target, string yesText, string noText)
    {
        _callback = callback;
        _target = target;
        gameObject.SetActiveRecursively(true);
        Text.text = text;
        BtnOK.SetActiveRecursively(type == ButtonType.OK);
        BtnYes.SetActiveRecursively(type == ButtonType.YESNO);
        BtnNo.SetActiveRecursively(type == ButtonType.YESNO);
        // A null yesText or noText falls back to localized text, which is the key itself when the
        // file has no entry.
        YesLabel.text = yesText ?? Localization.GetString("msgbox_yes");
        NoLabel.text = noText ?? Localization.GetString("msgbox_no");
    }

    void OnOK()
    {
        Answer(ResultID.YES);
    }

    void OnYes()
    {
        Answer(ResultID.YES);
    }

    void OnNo()
    {
        Answer(ResultID.NO);
    }

    void Answer(ResultID id)
    {
        // The receivers are copied and cleared before the callback runs, so a callback that calls
        // Show again keeps its new receivers.
        OnResult callback = _callback;
        GameObject target = _target;
        _callback = null;
        _target = null;
        gameObject.SetActiveRecursively(false);
        Result result = new Result { ResultID = id };
        if (callback != null)
            callback(result);
        else if (target != null)
            target.SendMessage("OnMsgBoxResult", result);
    }
}
