namespace Common
{
    /// <summary>
    /// One instance of T for the whole game, created on first use.
    /// </summary>
    public class Singleton<T> where T : new()
    {
        private static T s_instance;

        public static T singleton
        {
            get
            {
                if (null == s_instance)
                {
                    s_instance = new T();
                }
                return s_instance;
            }
        }
    }
}
