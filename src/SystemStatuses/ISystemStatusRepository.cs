/*
 * Declares async access to SystemStatus records keyed by application and system name: list, get,
 * check or ensure existence, update, set status, delete, add and import. UpdateAsync,
 * SetStatusAsync, DeleteAsync and AddAsync each have a Safe twin taking the same request type. The
 * Update, SetStatus and Add twins return a bare Task instead of the SystemStatus.
 */
namespace Monitor.Shared.SystemStatuses
{
    public interface ISystemStatusRepository
    {
        Task<List<SystemStatus>> ListAsync();
        Task<SystemStatus> GetAsync(string applicationName, string systemName);
        Task<bool> ExistsAsync(string applicationName, string systemName);
        Task EnsureExistsAsync(string applicationName, string systemName);
        Task<SystemStatus> UpdateAsync(UpdateRequest updateRequest);
        Task<SystemStatus> SetStatusAsync(SetStatusRequest setStatusRequest);
        Task DeleteAsync(DeleteRequest deleteRequest);
        Task<SystemStatus> AddAsync(AddRequest addRequest);
        Task ImportAsync(SystemStatus systemStatus);
        Task UpdateSafeAsync(UpdateRequest updateRequest);
        Task SetStatusSafeAsync(SetStatusRequest setStatusRequest);
        Task DeleteSafeAsync(DeleteRequest deleteRequest);
        Task AddSafeAsync(AddRequest addRequest);
    }
}
