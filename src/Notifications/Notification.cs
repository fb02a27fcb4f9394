using Monitor.Shared.Alerting;
using System;

namespace Monitor.Shared.Notifications
{
    /// <summary>
    /// A notification as stored: one reported message for a process, open until handled.
    /// </summary>
    public class Notification
    {
        public long NotificationID { get; set; }
        public string TenantId { get; set; } = string.Empty;
        public string ProcessName { get; set; } = string.Empty;
        /// <summary>The message, already joined with the optional value.</summary>
        public string NotificationMessage { get; set; } = string.Empty;
        public DateTime FirstSeen { get; set; }
        public bool IsHandled { get; set; }
        /// <summary>The rule and host that raised it; null for a notification no alert rule raised.</summary>
        public AlertOrigin? AlertOrigin { get; set; }
    }

    /// <summary>
    /// The details of a notification change, handed to a <see cref="NotificationAction"/>.
    /// </summary>
    public class NotificationChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// What a setup says about a notification whose request left it open; see
    /// <see cref="NotificationSetup.ToDefaults"/>.
    /// </summary>
    public record NotificationDefaults(string Category, int Priority, int? ShowMinutesAfterHandled);
}
