/*
 * Holds the master player as module state; it is null until set, and logout sets it back to null.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.CharacterModule
{
    public class CharacterManager : Module<CharacterManager>
    {
        private Player _masterPlayer;

        public Player MasterPlayer()
        {
            return _masterPlayer;
        }

        public void SetMasterPlayer(Player player)
        {
            _masterPlayer = player;
        }
    }
}
