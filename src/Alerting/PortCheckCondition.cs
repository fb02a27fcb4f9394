using System.Globalization;
using System.Text.Json.Serialization;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting;

/// <summary>
///     A host's agent cannot connect to a port: the agent probes the connection and reports the outcome.
///     <para>
///         Yields one observation for each reported probe of that host and port, keyed on "host:port".
///     </para>
/// </summary>
public sealed class PortCheckCondition : IAlertCondition
{
    /// <summary>The host probed, matched case-insensitively.</summary>
    public string Host { get; set; } = string.Empty;

    /// <summary>The port probed, 1 to 65535.</summary>
    public int Port { get; set; }

    public AlertConditionType Type => AlertConditionType.PortCheck;

    /// <summary>
    /// A probe's outcome must come from current telemetry; without it the pass leaves this rule not
    /// judged rather than trusting an old outcome.
    /// </summary>
    [JsonIgnore] public bool RequiresFreshTelemetry => true;

    /// <summary>
    /// Only a host whose agent advertises <see cref="AgentCapability.Probes" /> can report a probe.
    /// </summary>
    public string? NotWatchedReason( Server server )
    {
        ArgumentNullException.ThrowIfNull( server );

        return server.AgentCapabilities.Contains( AgentCapability.Probes ) ? null : "its agent cannot run connectivity probes";
    }

    public void Validate()
    {
        if ( string.IsNullOrWhiteSpace( Host ) )
            throw new ArgumentException( "A port check must name the host to probe", nameof(Host) );
        if ( Port is < 1 or > 65535 )
            throw new ArgumentException( "Port must be between 1 and 65535", nameof(Port) );
    }

    public string Describe()
    {
        return $"{Endpoint( Host, Port )} not accepting connections";
    }

    public IReadOnlyList<ConditionObservation> Evaluate( AlertEvaluationContext context )
    {
        ArgumentNullException.ThrowIfNull( context );

        List<ProbeResult>? probes = context.Telemetry.ProbeResult?.Probes;
        if ( probes is null )
            return Array.Empty<ConditionObservation>();

        List<ConditionObservation> observations = new List<ConditionObservation>();
        foreach ( ProbeResult probe in probes )
        {
            if ( probe.Port != Port || !string.Equals( probe.Host, Host, StringComparison.OrdinalIgnoreCase ) )
                continue;

            // Anything but Accepted - refused, timed out, unresolved or failed - breaches.
            bool breaching = probe.Outcome != ProbeOutcome.Accepted;
            string endpoint = Endpoint( probe.Host, probe.Port );
            string detail = $"Probe of {endpoint} from {context.Server.Name}: {probe.Outcome}";
            observations.Add( new ConditionObservation( endpoint, breaching, endpoint, detail ) );
        }

        return observations;
    }

    private static string Endpoint( string host, int port )
    {
        // Invariant culture, so the key reads the same whatever the server's locale.
        return host + ":" + port.ToString( CultureInfo.InvariantCulture );
    }
}
