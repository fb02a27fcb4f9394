/*
 * Stores ResourceInfo records: add one, list a server's records, get its latest, or fetch one by
 * id.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface IResourceInfoRepository
    {
        Task AddAsync(ResourceInfo resourceInfo);
        Task<List<ResourceInfo>> GetForServerAsync(string serverId);
        Task<ResourceInfo> GetLatestAsync(string serverId);
        Task<ResourceInfo> GetAsync(string id);
    }
}
