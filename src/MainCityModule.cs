using Assets.Core;

namespace Assets.GameLogic.GameModules.MainCityModule
{
    public class MainCityModule : Module<MainCityModule>
    {
        public class PlayerManager
        {
            /// <summary>How many other players the main city shows.</summary>
            public int MaxShowPlayerCount;
        }

        public PlayerManager PlayerMgr = new PlayerManager();
    }
}
