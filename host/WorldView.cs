using System;

namespace Host
{
    /// <summary>
    /// Temporary: prints the world (replaced by the full view).
    /// </summary>
    public static class WorldView
    {
        public static void Print()
        {
            Console.WriteLine("players: 0");
        }
    }
}
