/*
 * Declares calls that record a server's report at a UTC time, optionally with public IP, logged-in
 * user, agent version and capabilities. A second call records an AgentUpdateStatus for a server.
 */
using Monitor.Shared.AgentUpdates;

namespace Monitor.Shared.ServerInformation
{
    public interface IServerActivityRepository
    {
        Task RecordReportAsync(string serverId, DateTime whenUtc, string publicIp = null, string loggedInUser = null, string agentVersion = null, IReadOnlyCollection<string> agentCapabilities = null);
        Task RecordUpdateStatusAsync(string serverId, AgentUpdateStatus status);
    }
}
