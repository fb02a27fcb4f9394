/*
 * Declares a WatchReport class that has no members of its own.
 */
namespace Monitor.Shared.WatchReports
{
    public class WatchReport
    {
    }
}
