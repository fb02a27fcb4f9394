/*
 * Names a telemetry kind and exposes its server ids and each server's latest id and timestamp. It
 * deletes records older than a UTC cutoff except one id, or all of a server's records.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface ITelemetryPruning
    {
        string TelemetryName { get; }
        Task<IReadOnlyList<string>> GetServerIdsAsync();
        Task<string> GetLatestIdAsync(string serverId);
        Task<DateTime?> GetLatestTimestampAsync(string serverId);
        Task<int> DeleteOlderThanAsync(string serverId, DateTime cutoffUtc, string exceptId);
        Task<int> DeleteForServerAsync(string serverId);
    }
}
