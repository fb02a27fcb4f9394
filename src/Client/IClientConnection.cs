/*
 * Defines what a backend application calls to talk to Monitor. A connection carries an application
 * name, a system name, a default process and a default category. Its async calls raise
 * notifications, set the system's CurrentStatus, ensure the system exists, mark notifications
 * handled and report a watch result. Calls that return a bool or a count leave the meaning of that
 * value to the implementation.
 */
namespace Monitor.Shared.Client
{
    /// <summary>
    /// A convenience wrapper for backend applications.
    /// </summary>
    public interface IClientConnection
    {
        string ApplicationName { get; }
        string SystemName { get; }
        /// <summary>
        /// ForSystem takes a system name and returns another IClientConnection, so later calls can
        /// run against a different SystemName.
        /// </summary>
        IClientConnection ForSystem(string systemName);
        string DefaultProcessName { get; }
        string DefaultCategory { get; }
        Task<bool> NotifyAsync(string notificationMessage, object value = null, int? priority = null, string category = null, string processName = null, CancellationToken cancellationToken = default);
        Task<bool> SetStatusAsync(Shared.SystemStatuses.CurrentStatus currentStatus, string message = null, bool error = false, CancellationToken cancellationToken = default);
        Task<bool> EnsureSystemExistsAsync(CancellationToken cancellationToken = default);
        Task<long> HandleNotificationAsync(long notificationID, string handledMessage, string handledBy, CancellationToken cancellationToken = default);
        Task<int> HandleOwnNotificationsAsync(string notificationMessage, string handledMessage, string handledBy, object value = null, string category = null, string processName = null, CancellationToken cancellationToken = default);
        Task<int> HandleAllNotificationsForSystemAsync(string handledMessage, string handledBy, string category = null, CancellationToken cancellationToken = default);
        Task<bool> WatchReport(Guid watchId, DateTime reportTime, string result, CancellationToken cancellationToken = default);
    }
}
