using System.Text.Json.Serialization;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting;

/// <summary>
///     A named service is not running on a host.
///     <para>
///         Yields one observation for each reported service of that name, keyed on the service's name.
///     </para>
/// </summary>
public sealed class ServiceStoppedCondition : IAlertCondition
{
    /// <summary>The service to watch, matched case-insensitively against the whole service name.</summary>
    public string ServiceName { get; set; } = string.Empty;

    public AlertConditionType Type => AlertConditionType.ServiceStopped;

    /// <summary>
    /// A service's state must come from current telemetry; without it the pass leaves this rule not
    /// judged rather than trusting an old list.
    /// </summary>
    [JsonIgnore] public bool RequiresFreshTelemetry => true;

    /// <summary>
    /// Every host is watched; a host sending no service list simply yields no observations.
    /// </summary>
    public string? NotWatchedReason( Server server )
    {
        return null;
    }

    public void Validate()
    {
        if ( string.IsNullOrWhiteSpace( ServiceName ) )
            throw new ArgumentException( "A service condition must name the service to watch", nameof(ServiceName) );
    }

    public string Describe()
    {
        return $"service {ServiceName} stopped";
    }

    public IReadOnlyList<ConditionObservation> Evaluate( AlertEvaluationContext context )
    {
        ArgumentNullException.ThrowIfNull( context );

        List<ServiceState>? services = context.Telemetry.ServiceState?.Services;
        if ( services is null )
            return Array.Empty<ConditionObservation>();

        List<ConditionObservation> observations = new List<ConditionObservation>();
        foreach ( ServiceState service in services )
        {
            if ( !string.Equals( service.ServiceName, ServiceName, StringComparison.OrdinalIgnoreCase ) )
                continue;

            bool breaching = !service.Running;
            string detail = $"Service {service.ServiceName} on {context.Server.Name} is {( breaching ? "stopped" : "running" )}";
            observations.Add( new ConditionObservation( service.ServiceName, breaching, service.ServiceName, detail ) );
        }

        return observations;
    }
}
