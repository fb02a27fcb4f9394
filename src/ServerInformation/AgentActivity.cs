namespace Monitor.Shared.ServerInformation
{
    /// <summary>
    /// Where a server sits in the client lifecycle: waiting for its first report, reporting
    /// normally, or deliberately switched off by the user - a first-class state the
    /// dashboard shows in its own right rather than as a synthesised alert.
    /// </summary>
    public enum AgentActivity
    {
        /// <summary>
        /// Numbers are explicit so stored values keep their meaning if members are reordered.
        /// </summary>
        Unknown = 0,
        Ok = 1,
        Stale = 2,
        /// <summary>
        /// Quiet is the user-chosen off state, distinct from Stale.
        /// </summary>
        Quiet = 3
    }
}
