namespace Assets.Core
{
    /// <summary>
    /// Base of the game's modules; the module made last is the Instance.
    /// </summary>
    public class Module<T> where T : Module<T>
    {
        public static T Instance;

        protected Module()
        {
            Instance = (T)this;
        }
    }
}
