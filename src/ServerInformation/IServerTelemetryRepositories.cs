/*
 * Declares two stores, for HardwareInfo and ProbeResultInfo, each with add, per-server list,
 * latest-per-server and by-id calls like the other info repositories. It also declares IInfo,
 * whose single method returns a string description.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface IHardwareInfoRepository
    {
        Task AddAsync(HardwareInfo hardwareInfo);
        Task<List<HardwareInfo>> GetForServerAsync(string serverId);
        Task<HardwareInfo> GetLatestAsync(string serverId);
        Task<HardwareInfo> GetAsync(string id);
    }

    public interface IInfo
    {
        string Describe();
    }

    public interface IProbeResultInfoRepository
    {
        Task AddAsync(ProbeResultInfo probeResultInfo);
        Task<List<ProbeResultInfo>> GetForServerAsync(string serverId);
        Task<ProbeResultInfo> GetLatestAsync(string serverId);
        Task<ProbeResultInfo> GetAsync(string id);
    }
}
