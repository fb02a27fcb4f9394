/*
 * Stores MachineInfo records: add one, list a server's records, get its latest, or fetch one by
 * id.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface IMachineInfoRepository
    {
        Task AddAsync(MachineInfo machineInfo);
        Task<List<MachineInfo>> GetForServerAsync(string serverId);
        Task<MachineInfo> GetLatestAsync(string serverId);
        Task<MachineInfo> GetAsync(string id);
    }
}
