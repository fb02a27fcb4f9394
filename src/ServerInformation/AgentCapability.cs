namespace Monitor.Shared.ServerInformation
{
    /// <summary>
    /// The capability flags an agent advertises on its heartbeat so the platform can surface
    /// optional features and withhold server-driven actions from clients that could not carry them
    /// out.
    /// </summary>
    public static class AgentCapability
    {
        // The agent can run connectivity probes, so its dashboard shows and uses the probe setup.
        public const string Probes = "Probes";
    }
}
