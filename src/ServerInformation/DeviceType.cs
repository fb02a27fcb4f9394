namespace Monitor.Shared.ServerInformation
{
    /// <summary>
    /// What sort of machine a device is. Monitor treats the same naming, planned
    /// and activity rules for every device, but a server warrants stronger alerting and more
    /// attention than a desktop: a planned server is always monitored and always dual-colour-coded,
    /// where a desktop is only strict and discovered if it was already set up.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// Server is the first member, so an unset value reads as Server, which draws the strictest
        /// alerting.
        /// </summary>
        Server,
        Desktop,
        Laptop
    }
}
