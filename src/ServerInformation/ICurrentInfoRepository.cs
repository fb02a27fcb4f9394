/*
 * Stores CurrentInfo records: add one, list a server's records, get its latest, or fetch one by
 * id.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface ICurrentInfoRepository
    {
        Task AddAsync(CurrentInfo currentInfo);
        Task<List<CurrentInfo>> GetForServerAsync(string serverId);
        Task<CurrentInfo> GetLatestAsync(string serverId);
        Task<CurrentInfo> GetAsync(string id);
    }
}
