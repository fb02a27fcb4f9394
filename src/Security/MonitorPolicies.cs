/*
 * Holds string constants for authorization policy names and role names, each value equal to its
 * constant's name. MonitorPolicies lists twelve policies covering viewing, notification work,
 * server information, ingestion by several producer kinds, status writes, and platform and tenant
 * administration. MonitorRoles lists Administrator and User.
 */
namespace Monitor.Shared.Security
{
    /// <summary>
    /// These are const fields, so their values are compiled into every caller; changing one means
    /// rebuilding the code that uses it.
    /// </summary>
    public static class MonitorPolicies
    {
        public const string ViewMonitor = "ViewMonitor";
        public const string ManageNotifications = "ManageNotifications";
        public const string HandleNotifications = "HandleNotifications";
        public const string ViewServerInformation = "ViewServerInformation";
        public const string Administration = "Administration";
        public const string IngestWatcherData = "IngestWatcherData";
        public const string IngestAgentPackage = "IngestAgentPackage";
        public const string IngestClientData = "IngestClientData";
        public const string WriteSystemStatus = "WriteSystemStatus";
        public const string IngestAnyProducer = "IngestAnyProducer";
        public const string PlatformAdministration = "PlatformAdministration";
        public const string AdministerTenant = "AdministerTenant";
    }

    public static class MonitorRoles
    {
        public const string Administrator = "Administrator";
        public const string User = "User";
    }
}
