/*
 * Declares async storage for ServerGroup records: list all, and get, add, update or delete by
 * group id.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface IServerGroupRepository
    {
        Task<List<ServerGroup>> GetAsync();
        Task<ServerGroup> GetAsync(string serverGroupId);
        Task AddAsync(ServerGroup serverGroup);
        Task UpdateAsync(ServerGroup serverGroup);
        Task DeleteAsync(string serverGroupId);
    }
}
