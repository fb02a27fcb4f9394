/*
 * Stores WatchReport entries and lists them by the Guid of their watch.
 */
namespace Monitor.Shared.WatchReports
{
    public interface IWatchReportRepository
    {
        Task AddAsync(WatchReport watchReport);
        Task<List<WatchReport>> GetForWatchAsync(Guid watchId);
    }
}
