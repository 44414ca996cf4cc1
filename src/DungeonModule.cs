/*
 * Module holding one dungeon state, whose visible-player count AdjustVisiblePlayer overwrites
 * without any range check.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.DungeonModule
{
    public class DungeonModule : Module<DungeonModule>
    {
        public class DungeonState
        {
            public int VisiblePlayers;

            public void AdjustVisiblePlayer(int count)
            {
                VisiblePlayers = count;
            }
        }

        public DungeonState State = new DungeonState();
    }
}
