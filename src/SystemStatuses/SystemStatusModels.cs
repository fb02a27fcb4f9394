/*
 * Declares a SystemStatus class and four change-request classes deriving from ChangeRequest, all
 * without members of their own.
 */
using Monitor.Shared.General;

namespace Monitor.Shared.SystemStatuses
{
    public class SystemStatus
    {
    }

    public class AddRequest : ChangeRequest
    {
    }

    public class UpdateRequest : ChangeRequest
    {
    }

    public class SetStatusRequest : ChangeRequest
    {
    }

    public class DeleteRequest : ChangeRequest
    {
    }
}
