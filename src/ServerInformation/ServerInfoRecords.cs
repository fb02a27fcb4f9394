/*
 * Declares the record classes a host's agent reports its telemetry in. Each class implementing
 * IServerInfo carries its own Id, the ServerId of the host it describes and a Timestamp. The
 * resource, service-state and probe records also hold a nullable list of plain entries: DiskInfo,
 * ServiceState or ProbeResult. ServerTelemetrySnapshot gathers one of each of those three records
 * per host, and the alert conditions read their lists from it. The port and service conditions
 * return no observations when their list is null.
 */
using System;
using System.Collections.Generic;

namespace Monitor.Shared.ServerInformation
{
    /// <summary>
    /// The telemetry records a host's agent reports, one kind per repository.
    /// </summary>
    public class CurrentInfo : IServerInfo
    {
        public string Id { get; set; } = string.Empty;
        /// <summary>
        /// Holds the Server.Id of the reporting host, as the example sets it with ServerId =
        /// server.Id.
        /// </summary>
        public string ServerId { get; set; } = string.Empty;
        public DateTime Timestamp { get; set; }
    }

    public class MachineInfo : IServerInfo
    {
        public string Id { get; set; } = string.Empty;
        public string ServerId { get; set; } = string.Empty;
        public DateTime Timestamp { get; set; }
    }

    public class HardwareInfo : IServerInfo
    {
        public string Id { get; set; } = string.Empty;
        public string ServerId { get; set; } = string.Empty;
        public DateTime Timestamp { get; set; }
    }

    public class ServiceInventoryInfo : IServerInfo
    {
        public string Id { get; set; } = string.Empty;
        public string ServerId { get; set; } = string.Empty;
        public DateTime Timestamp { get; set; }
    }

    public class SoftwareInfo : IServerInfo
    {
        public string Id { get; set; } = string.Empty;
        public string ServerId { get; set; } = string.Empty;
        public DateTime Timestamp { get; set; }
    }

    public class TaskInfo : IServerInfo
    {
        public string Id { get; set; } = string.Empty;
        public string ServerId { get; set; } = string.Empty;
        public DateTime Timestamp { get; set; }
    }

    public class ResourceInfo : IServerInfo
    {
        public string Id { get; set; } = string.Empty;
        public string ServerId { get; set; } = string.Empty;
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// Null when the agent sent no disk list.
        /// </summary>
        public List<DiskInfo>? Disks { get; set; }
    }

    public class DiskInfo
    {
        public string DiskName { get; set; } = string.Empty;
        /// <summary>
        /// Size and free space are both in GB.
        /// </summary>
        public double DiskSize { get; set; }
        /// <summary>
        /// In the same GB unit as DiskSize, so 12 free of 250 reads as 4.8% free.
        /// </summary>
        public double DiskFreeSpace { get; set; }
    }

    public class ServiceStateInfo : IServerInfo
    {
        public string Id { get; set; } = string.Empty;
        public string ServerId { get; set; } = string.Empty;
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// ServiceStoppedCondition yields one observation per entry whose name equals its
        /// ServiceName ignoring case. Two entries with the same name therefore give two
        /// observations.
        /// </summary>
        public List<ServiceState>? Services { get; set; }
    }

    public class ServiceState
    {
        public string ServiceName { get; set; } = string.Empty;
        /// <summary>
        /// False makes the matching entry breach under ServiceStoppedCondition.
        /// </summary>
        public bool Running { get; set; }
    }

    public class ProbeResultInfo : IServerInfo
    {
        public string Id { get; set; } = string.Empty;
        public string ServerId { get; set; } = string.Empty;
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// Null means no probe report. PortCheckCondition then returns no observations rather than
        /// a clear one.
        /// </summary>
        public List<ProbeResult>? Probes { get; set; }
    }

    public class ProbeResult
    {
        /// <summary>
        /// Compared with PortCheckCondition.Host ignoring case, while Port must equal exactly.
        /// </summary>
        public string Host { get; set; } = string.Empty;
        public int Port { get; set; }
        /// <summary>
        /// Only Accepted counts as clear. Every other outcome breaches.
        /// </summary>
        public ProbeOutcome Outcome { get; set; }
    }
}
