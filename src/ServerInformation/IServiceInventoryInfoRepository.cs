/*
 * Stores ServiceInventoryInfo records: add one, list a server's records, get its latest, or fetch
 * one by id.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface IServiceInventoryInfoRepository
    {
        Task AddAsync(ServiceInventoryInfo serviceInventoryInfo);
        Task<List<ServiceInventoryInfo>> GetForServerAsync(string serverId);
        Task<ServiceInventoryInfo> GetLatestAsync(string serverId);
        Task<ServiceInventoryInfo> GetAsync(string id);
    }
}
