using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// The version part of the check for update: the address in Settings.UpdateVersionUrl
    /// answers with the latest version as text (e.g. "2.1.0.3").
    /// </summary>
    public static class UpdateCheck
    {
        /// <summary>
        /// Reads the latest version; null when the address answers with nothing.
        /// </summary>
        public static async Task<Version> GetLatestVersionAsync(HttpClient client, string url)
        {
            string result = await client.GetStringAsync(url);

            return String.IsNullOrWhiteSpace(result) ? null : new Version(result);
        }

        /// <summary>
        /// True when the latest version is more recent than the current one (compared field by
        /// field, so 2.10 is newer than 2.9).
        /// </summary>
        public static bool IsNewer(Version currentVersion, Version latestVersion)
        {
            return currentVersion.CompareTo(latestVersion) < 0;
        }
    }
}
