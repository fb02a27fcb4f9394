using System;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting;

/// <summary>Everything evaluation needs that is not the condition itself.</summary>
public sealed class AlertEvaluationContext
{
    public required Server Server { get; init; }
    public required ServerTelemetrySnapshot Telemetry { get; init; }
    /// <summary>
    /// AgentSilentCondition measures silence against this value, never the system clock.
    /// </summary>
    public required DateTime NowUtc { get; init; }

    /// <summary>
    /// When the engine first began judging this rule/host pair. A silence that began before the rule
    /// existed is not the rule's to count, so measuring from an earlier stamp would overstate it. Null
    /// outside the engine.
    /// </summary>
    public DateTime? ObservingSinceUtc { get; init; }

    /// <summary>When the rule's definition last changed, if it has.</summary>
    public DateTime? RuleChangedUtc { get; init; }
}
