/*
 * Stores ServiceStateInfo records: add one, list a server's records, get its latest, or fetch by
 * id.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface IServiceStateInfoRepository
    {
        Task AddAsync(ServiceStateInfo serviceStateInfo);
        Task<List<ServiceStateInfo>> GetForServerAsync(string serverId);
        Task<ServiceStateInfo> GetLatestAsync(string serverId);
        Task<ServiceStateInfo> GetAsync(string id);
    }
}
