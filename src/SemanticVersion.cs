/*
 * Checks a version string once in the constructor and afterwards only returns it unchanged; no
 * parsed parts are kept.
 */
using System;
using System.Text.RegularExpressions;

namespace Renlerio.Core
{
    /// <summary>
    /// A semantic version text: major.minor.patch with an optional -prerelease and +build part.
    /// </summary>
    public class SemanticVersion
    {
        /// <summary>
        /// Numeric parts allow no leading zeros, so 1.02.0 fails, while 1.0.0-beta.1+build.5
        /// matches.
        /// </summary>
        private static readonly Regex VersionPattern = new Regex(
            @"^(0|[1-9]\d*)\.(0|[1-9]\d*)\.(0|[1-9]\d*)(?:-([0-9A-Za-z-]+(?:\.[0-9A-Za-z-]+)*))?(?:\+([0-9A-Za-z-]+(?:\.[0-9A-Za-z-]+)*))?$",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private readonly string _version;

        public SemanticVersion(string version)
        {
            // Null gets the same FormatException as a malformed string.
            if (version == null || !VersionPattern.IsMatch(version))
            {
                throw new FormatException($"'{version}' is not a semantic version.");
            }

            _version = version;
        }

        public override string ToString() => _version;
    }
}
