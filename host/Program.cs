using System;

namespace Host
{
    /// <summary>
    /// The start: does Unity's part for the client or the dedicated server. The scenes are not built yet.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.Error.WriteLine("usage: host server|client (not built yet)");
            return 1;
        }
    }
}
