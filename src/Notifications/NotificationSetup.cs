using System;
using System.Collections.Generic;
using System.Linq;

namespace Monitor.Shared.Notifications
{
    /// <summary>
    /// The defaults a notification takes when the request that created it did not
    /// say, configured per application, system and process, together with how
    /// fast its gate loosens per priority.
    /// </summary>
    public class NotificationSetup
    {
        public const string PathWildcard = "-";

        public int? ShowMinutesAfterHandled { get; set; }

        public int? Priority4AfterMinutes { get; set; }
        public int? Priority3AfterMinutes { get; set; }
        public int? Priority2AfterMinutes { get; set; }
        public int? Priority1AfterMinutes { get; set; }
        public int? Priority4AfterCount { get; set; }
        public int? Priority3AfterCount { get; set; }
        public int? Priority2AfterCount { get; set; }
        public int? Priority1AfterCount { get; set; }

        public string Id { get; set; } = string.Empty;
        public string TenantId { get; set; } = string.Empty;
        public string ApplicationName { get; set; } = string.Empty;
        public string SystemName { get; set; } = string.Empty;
        public string ProcessName { get; set; } = string.Empty;

        /// <summary>
        /// The category a notification keeps when the request did not name one.
        /// A request that did still wins.
        /// </summary>
        public string DefaultCategory { get; set; } = string.Empty;

        /// <summary>
        /// Same value as NotificationRules.DefaultPriority.
        /// </summary>
        public int DefaultPriority { get; set; } = NotificationRules.DefaultPriority;

        public NotificationDefaults ToDefaults()
            => new(DefaultCategory, DefaultPriority, ShowMinutesAfterHandled);

        /// <summary>
        /// "any application", "any system" or "any process" for a part the
        /// setup leaves open.
        /// </summary>
        public string Scope()
        {
            var parts = new List<string>
            {
                string.IsNullOrWhiteSpace(ApplicationName) ? "any application" : ApplicationName,
                string.IsNullOrWhiteSpace(SystemName) ? "any system" : SystemName,
                string.IsNullOrWhiteSpace(ProcessName) ? "any process" : ProcessName,
            };

            return string.Join(" / ", parts);
        }

        public override string ToString()
            => $"{Scope()} -> {DefaultCategory}/{DefaultPriority}";

        /// <summary>
        /// Same escaping as the dedup key, and lowercased so lookups ignore case. Unlike the other
        /// parts, the tenant id is not trimmed before this.
        /// </summary>
        public static string KeyFor(string tenantId, string applicationName, string systemName, string processName)
            => $"{Escape(tenantId)}|{Escape(applicationName)}|{Escape(systemName)}|{Escape(processName)}".ToLowerInvariant();

        /// <summary>
        /// More specific first - a setup that names the process, else one for the
        /// system and application, else the application's own default, else the
        /// system's, else the tenant-wide default.
        /// </summary>
        public static IReadOnlyList<string> ResolutionOrder(string tenantId, string applicationName, string systemName, string processName)
        {
            // Trimmed so a padded name finds the same key as a stored one.
            var application = (applicationName ?? string.Empty).Trim();
            var system = (systemName ?? string.Empty).Trim();
            var process = (processName ?? string.Empty).Trim();

            // For tenant t, application a, system s and process p, the order is t|a|s|p, t|a|s|,
            // t|a||, t||s|, t|||. Distinct drops repeats, so with no process the first two
            // collapse into one.
            return new[]
            {
                KeyFor(tenantId, application, system, process),
                KeyFor(tenantId, application, system, string.Empty),
                KeyFor(tenantId, application, string.Empty, string.Empty),
                KeyFor(tenantId, string.Empty, system, string.Empty),
                KeyFor(tenantId, string.Empty, string.Empty, string.Empty),
            }.Distinct().ToList();
        }

        static string Escape(string part) => (part ?? string.Empty).Replace("\\", "\\\\").Replace("|", "\\|");
    }
}
