using UnityEngine;

/// <summary>
/// A button that can be switched off: its collider then takes no clicks.
/// </summary>
public class UIDisableButton : MonoBehaviour
{
    public void EnableButton(bool enable)
    {
        GetComponent<BoxCollider>().enabled = enable;
    }
}
