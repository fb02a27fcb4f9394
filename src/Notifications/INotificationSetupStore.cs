/*
 * Offers the notification setup calls with an explicit tenantId on every list, get, resolve and
 * delete. It adds DeleteByTenantAsync, while add and update take only the NotificationSetup
 * object.
 */
namespace Monitor.Shared.Notifications
{
    public interface INotificationSetupStore
    {
        Task<List<NotificationSetup>> ListAsync(string tenantId);
        Task<NotificationSetup> GetAsync(string tenantId, string applicationName, string systemName, string processName);
        Task<NotificationSetup> ResolveAsync(string tenantId, string applicationName, string systemName, string processName);
        Task<NotificationSetup> AddAsync(NotificationSetup setup);
        Task<NotificationSetup> UpdateAsync(NotificationSetup setup);
        Task DeleteAsync(string tenantId, string applicationName, string systemName, string processName);
        Task DeleteByTenantAsync(string tenantId);
    }
}
