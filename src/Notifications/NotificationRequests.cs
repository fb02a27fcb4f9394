using Monitor.Shared.Alerting;
using Monitor.Shared.General;

namespace Monitor.Shared.Notifications
{
    /// <summary>
    /// Asks for a notification; <see cref="NotificationRules.Draft"/> decides what it becomes.
    /// </summary>
    public class AddRequest : ChangeRequest
    {
        public string TenantId { get; set; } = string.Empty;
        public string ApplicationName { get; set; } = string.Empty;
        /// <summary>
        /// Null is filed as "Unknown", blank as "Blank".
        /// </summary>
        public string? SystemName { get; set; }
        public string ProcessName { get; set; } = string.Empty;
        public string NotificationMessage { get; set; } = string.Empty;
        /// <summary>
        /// Quoted into the message when present.
        /// </summary>
        public string? Value { get; set; }
        /// <summary>
        /// Category and priority left null take the setup's defaults.
        /// </summary>
        public string? Category { get; set; }
        public int? Priority { get; set; }
        public AlertOrigin? AlertOrigin { get; set; }
    }

    public class HandleRequest : ChangeRequest
    {
    }

    public class HandleAllForSystemRequest : ChangeRequest
    {
    }

    /// <summary>
    /// Handles the notifications a client reported, named by their message and value rather than by id.
    /// </summary>
    public class HandleReportedRequest : ChangeRequest
    {
        public string NotificationMessage { get; set; } = string.Empty;
        public string? Value { get; set; }
        /// <summary>
        /// Null matches any process; empty matches only a blank one.
        /// </summary>
        public string? ProcessName { get; set; }

        /// <summary>
        /// The message as a notification stores it, composed the way
        /// <see cref="NotificationRules.ComposeMessage"/> does.
        /// </summary>
        public string WantedMessage() => NotificationRules.ComposeMessage(NotificationMessage, Value);
    }
}
