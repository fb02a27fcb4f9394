namespace Monitor.Shared.SystemStatuses
{
    /// <summary>
    /// A system's status is recorded as one of a fixed set of named modes rather than a bare
    /// number, so the value carried on the wire (and shown in the UI) is self-describing - an
    /// application reports <c>Running</c> or <c>Batch</c> instead of the meaningless 0/1/2 it
    /// used to send. The stored number is unchanged, so existing rows read back without
    /// migration.
    /// </summary>
    public enum CurrentStatus
    {
        // The application program is not running. For a system this is a state to record and
        // monitor like any other; for a server it is the warning worth reporting on.
        Stopped = 0,

        // The application is running but only to process a file transfer, so lower activity is
        // expected and is not worrying.
        Batch = 1,

        // The application program is running and available.
        Running = 2,

        // The system has been deliberately withdrawn from monitoring: nothing checks it,
        // so no monitor event is created for its stopped state, and
        // its open notifications are acknowledged in one step. The level is the monitor's own
        // position; whether something emails about that is the separate Suppressed flag, so
        // "Disabled but suppressed" can stay carefully quiet while still being worked.
        Disabled = 9
    }
}
