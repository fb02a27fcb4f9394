/*
 * Declares async access to NotificationSetup records keyed by application, system and process
 * name. GetAsync and ResolveAsync take the same three keys, alongside list, add, update and
 * delete.
 */
namespace Monitor.Shared.Notifications
{
    public interface INotificationSetupRepository
    {
        Task<List<NotificationSetup>> ListAsync();
        Task<NotificationSetup> GetAsync(string applicationName, string systemName, string processName);
        Task<NotificationSetup> ResolveAsync(string applicationName, string systemName, string processName);
        Task<NotificationSetup> AddAsync(NotificationSetup setup);
        Task<NotificationSetup> UpdateAsync(NotificationSetup setup);
        Task DeleteAsync(string applicationName, string systemName, string processName);
    }
}
