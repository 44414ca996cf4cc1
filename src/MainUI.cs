using Assets.Core.Helper;
using UnityEngine;

/// <summary>
/// The main city's screen: one of the UIBlocks under it is open at a time.
/// </summary>
public class MainUI : MonoBehaviour
{
    public static MainUI Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    UIBlock GetBlock(string name)
    {
        return DRAVEVANHelper.GetChildRecursively(gameObject, name).GetComponent<UIBlock>();
    }

    public void ToggleUIBlock(string name)
    {
        ShowUIBlock(name, !GetBlock(name).Opened);
    }

    /// <summary>Opening a block closes the one that was open; each change sends OnUIToggle to
    /// the block.</summary>
    public void ShowUIBlock(string name, bool show)
    {
        UIBlock block = GetBlock(name);
        if (block.Opened == show)
            return;
        if (show)
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                UIBlock other = transform.GetChild(i).GetComponent<UIBlock>();
                if (other != null && other.Opened)
                    SetOpened(other, false);
            }
        }
        SetOpened(block, show);
    }

    void SetOpened(UIBlock block, bool show)
    {
        block.Opened = show;
        if (show)
            block.gameObject.SetActiveRecursively(true);
        block.gameObject.SendMessage("OnUIToggle", block);
        if (!show)
            block.gameObject.SetActiveRecursively(false);
    }
}
