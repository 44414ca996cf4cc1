using System.Collections.Generic;

namespace Assets.GameLogic.GameModules.CharacterModule
{
    /// <summary>
    /// A role, with the attributes the server gave it by id (CProto.CONSTANT).
    /// </summary>
    public class Player
    {
        private readonly Dictionary<int, uint> _attributes;

        public Player(Dictionary<int, uint> attributes)
        {
            _attributes = new Dictionary<int, uint>(attributes);
        }

        public uint GetAttribute(int id)
        {
            uint value;
            return _attributes.TryGetValue(id, out value) ? value : 0;
        }
    }
}
