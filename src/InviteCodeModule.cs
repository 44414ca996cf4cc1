/*
 * Module singleton whose only state is the public isActiveInviteCode flag.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.InviteCodeModule
{
    public class InviteCodeModule : Module<InviteCodeModule>
    {
        public bool isActiveInviteCode;
    }
}
