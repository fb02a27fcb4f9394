/*
 * Offers the system status calls with a tenantId on list, get, exists and ensure-exists, and adds
 * DeleteByTenantAsync. The request-based calls (update, set status, delete, add), import and their
 * Safe twins take no separate tenant argument.
 */
namespace Monitor.Shared.SystemStatuses
{
    public interface ISystemStatusStore
    {
        Task<List<SystemStatus>> ListAsync(string tenantId);
        Task<SystemStatus> GetAsync(string tenantId, string applicationName, string systemName);
        Task<bool> ExistsAsync(string tenantId, string applicationName, string systemName);
        Task EnsureExistsAsync(string tenantId, string applicationName, string systemName);
        Task<SystemStatus> UpdateAsync(UpdateRequest updateRequest);
        Task<SystemStatus> SetStatusAsync(SetStatusRequest setStatusRequest);
        Task DeleteAsync(DeleteRequest deleteRequest);
        Task DeleteByTenantAsync(string tenantId);
        Task<SystemStatus> AddAsync(AddRequest addRequest);
        Task ImportAsync(SystemStatus systemStatus);
        Task UpdateSafeAsync(UpdateRequest updateRequest);
        Task SetStatusSafeAsync(SetStatusRequest setStatusRequest);
        Task DeleteSafeAsync(DeleteRequest deleteRequest);
        Task AddSafeAsync(AddRequest addRequest);
    }
}
