using System;
using System.IO;

namespace Monitor.Shared.Configuration
{
    /// <summary>
    /// Validates a settings value that names the folder a database file is
    /// written to.
    /// 
    /// There is no default to fall back on: an empty or relative value is
    /// refused rather than resolved against the process working directory.
    /// </summary>
    public static class DataFolder
    {
        /// <summary>
        /// The absolute folder the error messages suggest.
        /// </summary>
        public const string SuggestedDefault = @"%ProgramData%\Misadex.Monitor";

        /// <summary>
        /// Environment variables in the value are expanded; the result must be an
        /// absolute path, since a relative one would resolve against the process
        /// working directory - under IIS, one nobody would look in.
        /// </summary>
        public static string Resolve(string configured, string key)
        {
            if (string.IsNullOrWhiteSpace(configured))
                throw new InvalidOperationException(
                    $"{key} is empty. It names the folder a database file is written to, and empty means the process " +
                    $"working directory - under IIS, not a folder anyone would look in. Set it to an absolute path, " +
                    $"such as {SuggestedDefault}.");

            // Trimmed first. ExpandEnvironmentVariables leaves an unset variable as written, which
            // the hint below relies on.
            var expanded = Environment.ExpandEnvironmentVariables(configured.Trim());

            // This also refuses drive-relative forms such as \data or C:data on Windows, which
            // count as rooted but not fully qualified.
            if (!Path.IsPathFullyQualified(expanded))
                throw new InvalidOperationException(
                    $"{key} is '{expanded}', which is not an absolute path, so it resolves against the process working " +
                    $"directory - under IIS, not a folder anyone would look in. Set it to an absolute path, such as " +
                    $"{SuggestedDefault}.{UnexpandedHint(expanded)}");

            // Collapses . and .. segments, so C:\a\..\b becomes C:\b.
            return Path.GetFullPath(expanded);
        }

        static string UnexpandedHint(string expanded)
            => expanded.Contains('%') ? " (An environment variable in it did not expand - it is not set for this process.)" : string.Empty;
    }
}
