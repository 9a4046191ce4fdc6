/*
 * Replaces both forward slashes and backslashes with the current platform's directory separator.
 */
using System.IO;

namespace Renlerio.Core.IO
{
    public static class PathEx
    {
        public static string Normalize(string path)
        {
            return path.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
