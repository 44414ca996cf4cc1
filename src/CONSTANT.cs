namespace CProto
{
    /// <summary>Attribute ids of the game protocol.</summary>
    public static class CONSTANT
    {
        public const int Version = 1;
        public const int LIFEATT_GANG_ID = 2;
    }
}
