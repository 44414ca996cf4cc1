// Stand-ins for the native SDK bridges (Taiwan tracking, 360 real-name and anti-addiction,
// Facebook sign-in, the device's push switch): each logs what it is asked.
using UnityEngine;

public static class TaiwanInterface
{
    public static void U3D_JaguarTrackInfo(string id, string server, string eventName, string value)
    {
        Debug.Log("[TaiwanInterface] track " + eventName + " id=" + id + " server=" + server + " value=" + value);
    }
}

public static class QH360Interface
{
    public static void QH360RealNameRegister() { Debug.Log("[QH360Interface] real-name register"); }
    public static void QH360AntiAddictionQuery() { Debug.Log("[QH360Interface] anti-addiction query"); }
}

public static class FacebookInterface
{
    /// <summary>Signs the device's Facebook user in and answers its user id.</summary>
    public static string U3D_FacebookLogin()
    {
        string id = "fb" + SystemInfo.deviceUniqueIdentifier.Substring(0, 12);
        Debug.Log("[FacebookInterface] login " + id);
        return id;
    }
}

public static class AndroidInterface
{
    public static void U3D_SetNotification(bool open)
    {
        Debug.Log("[AndroidInterface] notifications " + (open ? "on" : "off"));
    }
}
