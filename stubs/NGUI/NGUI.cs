// Stand-in for the NGUI UI library: the widgets and helpers the game calls, as plain components.
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    /// <summary>Shown as asterisks.</summary>
    public bool password;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

/// <summary>A text field; its text is what its label shows.</summary>
public class UIInput : MonoBehaviour
{
    public UILabel label;
    public bool isPassword;
    private bool _selected;

    public delegate void OnSelected(bool isSelected);
    public event OnSelected onSelectedEvent;

    public string text
    {
        get { return label.text; }
        set
        {
            label.password = isPassword;
            label.text = value;
        }
    }

    public bool selected
    {
        get { return _selected; }
        set
        {
            if (_selected == value) return;
            _selected = value;
            onSelectedEvent?.Invoke(value);
        }
    }
}

/// <summary>A check box; the player's clicks send functionName with the new state to
/// eventReceiver.</summary>
public class UICheckbox : MonoBehaviour
{
    public bool isChecked;
    public GameObject eventReceiver;
    public string functionName;
}

/// <summary>A slider from 0 to 1; the player's moves send functionName to eventReceiver.</summary>
public class UISlider : MonoBehaviour
{
    public float sliderValue;
    public GameObject eventReceiver;
    public string functionName;
}

public static class UICamera
{
    /// <summary>The object under the pointer.</summary>
    public static GameObject hoveredObject;

    public static bool IsHighlighted(GameObject go) { return hoveredObject != null && hoveredObject == go; }
}

public static class NGUITools
{
    /// <summary>Drops the [rrggbb] and [-] colour codes.</summary>
    public static string StripSymbols(string text)
    {
        return text == null ? null : Regex.Replace(text, @"\[(?:[0-9a-fA-F]{6}|-)\]", string.Empty);
    }
}
