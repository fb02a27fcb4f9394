/*
 * Declares an AgentUpdateStatus class that has no members of its own.
 */
namespace Monitor.Shared.AgentUpdates
{
    public class AgentUpdateStatus
    {
    }
}
