/*
 * Carries text notices: addNotifyString passes the string of a NotifyInfo of type _string to
 * UIMsgCenter.Notify, which shows it for three seconds.
 */
namespace Assets.GameLogic.GameModules.MessageModule
{
    public enum NotifyType
    {
        _string,
    }

    public class NotifyInfo
    {
        public NotifyType type;
        public string notifyString;
    }

    public class MessageMgr
    {
        /// <summary>Shows a text notice.</summary>
        public void addNotifyString(NotifyInfo info)
        {
            if (info.type == NotifyType._string)
                UIMsgCenter.Notify(info.notifyString);
        }
    }
}
