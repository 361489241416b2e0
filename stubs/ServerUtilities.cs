// Stand-in for TALVEREL.Networking.Server, the client side of the TALVEREL Data Server: only
// the server directory, taken from the environment variable TALVEREL_SERVER_DIR.
using System;
using System.IO;

namespace TALVEREL.Networking.Server
{
    public class Utilities
    {
        /// <summary>
        /// The server directory, ending with a directory separator; "" when TALVEREL_SERVER_DIR is
        /// unset.
        /// </summary>
        public static string getMRPathDirectory()
        {
            string dir = Environment.GetEnvironmentVariable("TALVEREL_SERVER_DIR");
            if (string.IsNullOrEmpty(dir))
                return "";
            return dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? dir : dir + Path.DirectorySeparatorChar;
        }
    }
}
