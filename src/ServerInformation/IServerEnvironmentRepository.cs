/*
 * Declares async storage for ServerEnvironment records: list all, and get, add, update or delete
 * by environment id.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface IServerEnvironmentRepository
    {
        Task<List<ServerEnvironment>> GetAsync();
        Task<ServerEnvironment> GetAsync(string environmentId);
        Task AddAsync(ServerEnvironment environment);
        Task UpdateAsync(ServerEnvironment environment);
        Task DeleteAsync(string environmentId);
    }
}
