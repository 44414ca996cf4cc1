using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The message box, warnings, notices and the busy mark, shown over every scene.
/// </summary>
public class UIMsgCenter : MonoBehaviour
{
    public static UIMsgCenter Instance;

    public UIMsgBox MessageBox;
    public UILabel WarningLabel;
    public UILabel NotifyLabel;
    public GameObject Busy;
    private readonly Dictionary<GameObject, float> _hideAt = new Dictionary<GameObject, float>();

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Update()
    {
        foreach (var pair in _hideAt.ToList())
        {
            if (Time.realtimeSinceStartup < pair.Value)
                continue;
            pair.Key.SetActive(false);
            _hideAt.Remove(pair.Key);
        }
    }

    /// <summary>Warnings, notices and the busy mark go by themselves after their time.</summary>
    static void ShowFor(GameObject go, float seconds)
    {
        Instance._hideAt[go] = Time.realtimeSinceStartup + seconds;
        go.SetActive(true);
    }

    /// <summary>The answer goes to the callback, or else to the target's OnMsgBoxResult.</summary>
    public static void MsgBox(string text, UIMsgBox.ButtonType type, GameObject target, UIMsgBox.OnResult callback = null)
    {
        Instance.MessageBox.Show(text, type, callback, target, null, null);
    }

    public static void Warning(string text)
    {
        Instance.WarningLabel.text = text;
        ShowFor(Instance.WarningLabel.gameObject, 3f);
    }

    public static void Notify(string text, bool important = true)
    {
        Instance.NotifyLabel.text = text;
        ShowFor(Instance.NotifyLabel.gameObject, 3f);
    }

    public static void ShowModuleState(float seconds)
    {
        ShowFor(Instance.Busy, seconds);
    }

    public static void HideModuleState()
    {
        Instance._hideAt.Remove(Instance.Busy);
        Instance.Busy.SetActive(false);
    }
}
