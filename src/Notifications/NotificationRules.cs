using Monitor.Shared.Alerting;
using Monitor.Shared.Tenants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Monitor.Shared.Notifications
{
    public static class NotificationRules
    {
        public const int DefaultPriority = 3;
        public const int MinimumPriority = 1;

        /// <summary>
        /// The category an Add with no category still files under.
        /// </summary>
        public const string DefaultCategory = "Default";

        public const string UnknownSystemName = "Unknown";
        public const string BlankSystemName = "Blank";

        /// <summary>Builds the notification a request asks for, or null when it asks
        /// for nothing.</summary>
        public static NotificationDraft? Draft(AddRequest request, NotificationDefaults? defaults = null)
        {
            ArgumentNullException.ThrowIfNull(request);

            var application = Trim(request.ApplicationName);
            var process = Trim(request.ProcessName);

            // A missing system becomes "Unknown" and a present but blank one becomes "Blank", so
            // the two stay apart in the key.
            var system = Trim(request.SystemName ?? UnknownSystemName);
            if (system.Length == 0)
                system = BlankSystemName;

            // A value with no message still composes to empty. No message means no notification,
            // and the defaults are never consulted.
            var message = ComposeMessage(request.NotificationMessage, request.Value);
            if (message.Length == 0)
                return null;

            var category = request.Category;
            int? priority = request.Priority;

            if (defaults is not null)
            {
                // Defaults fill only what the request left null. An empty category from the
                // request counts as given and stays empty after trimming.
                category ??= defaults.Category;
                priority ??= defaults.Priority;
            }

            // For example, priority 0 or -2 becomes 1, and no priority from the request or the
            // defaults becomes 3.
            priority = Math.Max(priority ?? DefaultPriority, MinimumPriority);
            category = Trim(category ?? DefaultCategory);

            return new NotificationDraft
            {
                TenantId = request.TenantId,
                ApplicationName = application,
                SystemName = system,
                ProcessName = process,
                NotificationMessage = message,
                Category = category,
                Priority = priority.Value,
                DedupKey = DedupKeyFor(request.TenantId, application, system, process, category, message),
                ShowMinutesAfterHandled = defaults?.ShowMinutesAfterHandled,
                AlertOrigin = request.AlertOrigin,
            };
        }

        /// <summary>Joins the message and its optional value for the way a
        /// notification stores a message.</summary>
        /// <remarks>
        /// A value is optional, and when present it is written quoted, so a
        /// <see cref="HandleReportedRequest"/> can take the message apart again.
        /// </remarks>
        public static string ComposeMessage(string? notificationMessage, string? value)
        {
            var message = Trim(notificationMessage);
            if (message.Length == 0)
                return message;

            // For example, "Disk full" with value " 91% " gives Disk full"91%". An empty value
            // still appends a pair of quotes.
            return value is null
                ? message
                : $"{message}\"{Trim(value)}\"";
        }

        /// <summary>
        /// The candidates a <see cref="HandleReportedRequest"/> may resolve.
        /// 
        /// Filtered on the message, and on the process when the request names one.
        /// </summary>
        public static List<Notification> Matching(List<Notification> candidates, HandleReportedRequest request)
        {
            ArgumentNullException.ThrowIfNull(request);

            var wanted = request.WantedMessage();

            // Both comparisons ignore case. A null process name matches any process, but an empty
            // one matches only processes with a blank name.
            return candidates
                .Where(notification => string.Equals(notification.NotificationMessage, wanted, StringComparison.OrdinalIgnoreCase)
                    && (request.ProcessName is null || string.Equals(notification.ProcessName, Trim(request.ProcessName), StringComparison.OrdinalIgnoreCase)))
                .ToList();
        }

        /// <summary>
        /// Each part escapes backslash before pipe, so a pipe inside a part cannot move a boundary:
        /// "a|b","c" and "a","b|c" give different keys.
        /// </summary>
        public static string DedupKeyFor(string tenantId, string applicationName, string systemName, string processName, string category, string notificationMessage)
        {
            const char separator = '|';
            string[] escaped =
            [
                Escape(tenantId),
                Escape(applicationName),
                Escape(systemName),
                Escape(processName),
                Escape(category),
                Escape(notificationMessage),
            ];

            return string.Join(separator, escaped).ToLowerInvariant();
        }

        public static int MergePriority(int existing, int incoming) => Math.Max(existing, incoming);

        /// <summary>
        /// The existing row's view wins, the incoming one only fills an absence -
        /// unlike priority, which keeps the larger of the two.
        /// </summary>
        /// <remarks>
        /// A notification is only ever about one page, so the two cannot
        /// meaningfully disagree.
        /// </remarks>
        public static AlertOrigin? MergeOrigin(AlertOrigin? existing, AlertOrigin? incoming)
            => existing ?? incoming;

        public static List<Notification> InTenant(IEnumerable<Notification> notifications, string? tenantId)
        {
            ArgumentNullException.ThrowIfNull(notifications);

            // A null tenant means no filter. Otherwise both sides are normalised, and a
            // notification with no tenant compares as the empty id.
            if (tenantId is null)
                return notifications.ToList();

            var tenant = Tenant.NormaliseId(tenantId);
            return notifications
                .Where(n => Tenant.NormaliseId(n.TenantId ?? string.Empty) == tenant)
                .ToList();
        }

        static string Trim(string? value) => (value ?? string.Empty).Trim();

        static string Escape(string part) => (part ?? string.Empty).Replace("\\", "\\\\").Replace("|", "\\|");
    }
}
