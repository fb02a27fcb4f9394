/*
 * Declares async storage and lifecycle calls for Notification records. It can count them, list
 * unhandled ones or those for a system, and fetch one by its long id. It adds from an AddRequest
 * with optional NotificationDefaults, updates, handles one at a time, and handles in bulk for
 * reported ones or a whole system. It also deletes by id or tenant, and imports.
 */
namespace Monitor.Shared.Notifications
{
    public interface INotificationRepository
    {
        Task<int> GetNumberOfNotifications();
        Task<IEnumerable<Notification>> GetUnhandledNotificationsAsync();
        Task<IEnumerable<Notification>> GetNotificationsAsync(string systemName);
        Task<Notification> GetNotificationAsync(long notificationID);
        Task<Notification> AddNotificationAsync(AddRequest addRequest, NotificationDefaults defaults = null);
        Task<Notification> UpdateNotificationAsync(Notification notification);
        Task<Notification> HandleNotificationAsync(HandleRequest notification);
        Task<int> HandleReportedNotificationsAsync(HandleReportedRequest handleRequest);
        Task<int> HandleAllForSystemAsync(HandleAllForSystemRequest handleRequest);
        /// <summary>
        /// The Safe variants take the same request types but return a bare Task, not the resulting
        /// Notification.
        /// </summary>
        Task AddNotificationSafeAsync(AddRequest addRequest);
        Task HandleNotificationSafeAsync(HandleRequest notification);
        Task DeleteNotificationAsync(long notificationID);
        Task DeleteByTenantAsync(string tenantId);
        Task ImportAsync(Notification notification);
    }
}
