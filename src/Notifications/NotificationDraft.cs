using Monitor.Shared.Alerting;
using System.Diagnostics.CodeAnalysis;

namespace Monitor.Shared.Notifications
{
    /// <summary>
    /// What an Add turns into once its identity is decided: everything
    /// <see cref="INotifications.AddOrUpdate"/> needs from its caller, and nothing
    /// of how that request arrived.
    /// 
    /// A record, so equality is by value.
    /// </summary>
    public record NotificationDraft
    {
        public required string TenantId { get; init; }
        public required string ApplicationName { get; init; }
        public required string SystemName { get; init; }
        public required string ProcessName { get; init; }

        /// <summary>The message, already joined with the optional value.</summary>
        public required string NotificationMessage { get; init; }
        public required string Category { get; init; }
        /// <summary>
        /// Never below 1 once drafted. A value of 0 or less from the request or the defaults is
        /// raised to 1.
        /// </summary>
        public required int Priority { get; init; }
        /// <summary>
        /// Tenant, application, system, process, category and message, joined and lowercased.
        /// Priority is not part of it, so the same report at another priority gives the same key.
        /// </summary>
        public required string DedupKey { get; init; }

        /// <summary>
        /// What the per-application default said about this notification, as
        /// distinct from what the client asked.
        /// </summary>
        public int? ShowMinutesAfterHandled { get; init; }

        /// <summary>
        /// The view whose page produced this. Stored as-is, with no fallback -
        /// unlike the classification fields, an absent view stays absent.
        /// <c>null</c> for a client that does not send one.
        /// </summary>
        public AlertOrigin? AlertOrigin { get; init; }
    }
}
