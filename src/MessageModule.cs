/*
 * Module singleton that holds the MessageMgr through which text notices go.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.MessageModule
{
    public class MessageModule : Module<MessageModule>
    {
        public MessageMgr MessageMgr = new MessageMgr();
    }
}
