using UnityEngine;

/// <summary>
/// A panel of the main city's screen that MainUI opens and closes.
/// </summary>
public class UIBlock : MonoBehaviour
{
    public bool Opened;
}
