/*
 * Stores TaskInfo records: add, list per server, get a server's latest, or fetch by id.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface ITaskInfoRepository
    {
        Task AddAsync(TaskInfo taskInfo);
        Task<List<TaskInfo>> GetForServerAsync(string serverId);
        Task<TaskInfo> GetLatestAsync(string serverId);
        Task<TaskInfo> GetAsync(string id);
    }
}
