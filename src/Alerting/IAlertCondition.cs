using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting;

/// <summary>
///     One kind of condition a rule judges, with its own settings. A rule keeps it as its
///     <see cref="AlertConditionType" /> and the JSON of those settings, and reads it back to judge a host.
/// </summary>
public interface IAlertCondition
{
    AlertConditionType Type { get; }

    /// <summary>Whether a pass must skip the rule when the host's telemetry is not current.</summary>
    bool RequiresFreshTelemetry { get; }

    /// <summary>Throws an ArgumentException for settings the condition cannot judge with.</summary>
    void Validate();

    string Describe();

    /// <summary>Why the condition is never judged on this host, or null when it is.</summary>
    string? NotWatchedReason( Server server );

    /// <summary>What the condition looks like on the context's host, one observation per subject.</summary>
    IReadOnlyList<ConditionObservation> Evaluate( AlertEvaluationContext context );
}

/// <summary>
///     Stored as a number beside the condition's JSON, so the members keep their order.
/// </summary>
public enum AlertConditionType
{
    ServiceStopped,
    DiskSpaceLow,
    AgentSilent,
    PortCheck
}
