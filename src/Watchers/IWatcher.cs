/*
 * Describes a watcher: Guid id, description, int check interval, active flag, and an async Watch
 * taking a stopping token.
 */
namespace Monitor.Shared.Watchers
{
    public interface IWatcher
    {
        Guid Id { get; }
        string Description { get; }
        int CheckInterval { get; }
        bool IsActive { get; }
        Task Watch(CancellationToken stoppingToken);
    }
}
