/*
 * Gives each record its own Id, the ServerId it belongs to, and a Timestamp.
 */
namespace Monitor.Shared.ServerInformation
{
    public interface IServerInfo
    {
        string Id { get; set; }
        string ServerId { get; set; }
        DateTime Timestamp { get; set; }
    }
}
