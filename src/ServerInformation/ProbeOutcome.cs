namespace Monitor.Shared.ServerInformation
{
    /// <summary>
    /// The result of a single connectivity probe, recorded by the client against its server
    /// register. The client assesses whether each configured connection works
    /// and reports the outcome; the distinction between a service that is up (accepted) and one
    /// that refuses the connection is the same one used elsewhere in Monitor.
    /// </summary>
    public enum ProbeOutcome
    {
        /// <summary>
        /// Accepted means the service is up; Refused means the host answered but rejected the
        /// connection, a distinction kept across Monitor.
        /// </summary>
        Accepted,
        Refused,
        TimedOut,
        /// <summary>
        /// NameNotResolved separates DNS failure from network failure; Failed covers anything else.
        /// </summary>
        NameNotResolved,
        Failed
    }
}
