/*
 * Declares async storage for Server records. They can be fetched all at once, singly by id or
 * name, or filtered by environment id or server group id, plus add, update and delete.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface IServerRepository
    {
        Task<List<Server>> GetAsync();
        Task<Server> GetAsync(string serverId);
        Task AddAsync(Server server);
        Task UpdateAsync(Server server);
        Task DeleteAsync(string serverId);
        Task<List<Server>> GetByEnvironmentAsync(string environmentId);
        Task<List<Server>> GetByServerGroupAsync(string serverGroupId);
        Task<Server> GetByNameAsync(string serverName);
    }
}
