using System;
using System.Collections.Generic;
using Assets.GameLogic.GameStates;

namespace Assets.Core
{
    /// <summary>
    /// Stack of game states by name; the state on top is updated each frame.
    /// </summary>
    public class StateManager
    {
        public static StateManager Instance = new StateManager();

        private readonly List<GameBaseState> _states = new List<GameBaseState>();

        public void PushState(string name)
        {
            Type type = Type.GetType("Assets.GameLogic.GameStates." + name, true);
            _states.Add((GameBaseState)Activator.CreateInstance(type));
        }

        public void PopAllState()
        {
            _states.Clear();
        }

        public void Update()
        {
            if (_states.Count > 0)
                _states[_states.Count - 1].Update();
        }
    }
}
