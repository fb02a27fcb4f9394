using System;
using System.Collections.Generic;

namespace Monitor.Shared.ServerInformation
{
    /// <summary>
    /// A host the platform monitors, as its agent registered it.
    /// </summary>
    public class Server
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string TenantId { get; set; } = string.Empty;
        public string ServerGroupId { get; set; } = string.Empty;
        public string ServerEnvironmentId { get; set; } = string.Empty;
        /// <summary>
        /// Whom to address about this host when a rule names no contact of its own.
        /// </summary>
        public string Contact { get; set; } = string.Empty;
        public DeviceType DeviceType { get; set; }
        public bool Inactive { get; set; }
        /// <summary>
        /// Seconds between the agent's reports.
        /// </summary>
        public int PingInterval { get; set; } = 60;
        public DateTime? LastReportedUtc { get; set; }
        /// <summary>
        /// What the agent advertised, see <see cref="AgentCapability"/>.
        /// </summary>
        public List<string> AgentCapabilities { get; set; } = new();

        /// <summary>
        /// The host's own stale window: three ping intervals, with PingInterval taken as at least 1.
        /// </summary>
        public TimeSpan SilenceGrace() => TimeSpan.FromSeconds(Math.Max(PingInterval, 1) * 3);
    }

    public class ServerGroup
    {
    }

    public class ServerEnvironment
    {
    }

    /// <summary>
    /// The latest telemetry received from one host.
    /// </summary>
    public class ServerTelemetrySnapshot
    {
        public ResourceInfo? Resource { get; set; }
        public ServiceStateInfo? ServiceState { get; set; }
        public ProbeResultInfo? ProbeResult { get; set; }
    }
}
