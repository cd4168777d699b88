// Stand-in for the host program's configuration library, which no registry serves: it holds
// only the member this project calls.
using System;
using System.IO;

namespace Sage.Configuration
{
    /// <summary>
    /// Resolves the host's path URLs to files under the running program's folder.
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// Turns a scheme://relative/path URL into the absolute path of relative/path under the
        /// running program's base folder, with the OS's path separators.
        /// </summary>
        /// <param name="url">string the URL to resolve</param>
        /// <returns>the absolute file path</returns>
        public static string ResolveUrl(string url)
        {
            string[] parts = url.Split(new[] { "://" }, 2, StringSplitOptions.None);
            string relative = parts[parts.Length - 1].Replace('/', Path.DirectorySeparatorChar);
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relative);
        }
    }
}
