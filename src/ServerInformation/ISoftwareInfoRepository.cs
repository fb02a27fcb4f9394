/*
 * Stores SoftwareInfo records: add one, list a server's records, get its latest, or fetch by id.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface ISoftwareInfoRepository
    {
        Task AddAsync(SoftwareInfo softwareInfo);
        Task<List<SoftwareInfo>> GetForServerAsync(string serverId);
        Task<SoftwareInfo> GetLatestAsync(string serverId);
        Task<SoftwareInfo> GetAsync(string id);
    }
}
