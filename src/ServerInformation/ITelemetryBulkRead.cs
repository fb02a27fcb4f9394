/*
 * Reads the latest T for many servers in one call, keyed by string.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface ITelemetryBulkRead<T> where T : IServerInfo
    {
        Task<Dictionary<string, T>> GetLatestForServersAsync(IReadOnlyCollection<string> serverIds);
    }
}
