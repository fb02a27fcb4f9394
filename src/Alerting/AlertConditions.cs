using System;
using System.Text.Json;

namespace Monitor.Shared.Alerting;

/// <summary>
/// Reads and writes the Condition column: the condition's own settings as JSON, stored beside the single
/// Type discriminator, so one column serves every condition shape and a new one simply arrives with its
/// own properties.
/// </summary>
public static class AlertConditions
{
    /// <summary>
    /// Property names are matched case-insensitively when a stored condition is read back.
    /// </summary>
    private static readonly JsonSerializerOptions Options = new()
    {
        PropertyNameCaseInsensitive = true
    };

    public static string Serialize(IAlertCondition condition)
    {
        ArgumentNullException.ThrowIfNull(condition);
        // Serialising by the runtime type writes the concrete condition's own properties, not just
        // the interface's.
        return JsonSerializer.Serialize(condition, condition.GetType(), Options);
    }

    public static IAlertCondition Deserialize(AlertConditionType type, string? json)
    {
        // An empty or blank column reads as "{}", which gives the condition's defaults.
        var text = string.IsNullOrWhiteSpace(json) ? "{}" : json;

        // JSON of "null" yields a default instance. An unknown type throws
        // ArgumentOutOfRangeException, which is an ArgumentException.
        return type switch
        {
            AlertConditionType.ServiceStopped => JsonSerializer.Deserialize<ServiceStoppedCondition>(text, Options) ?? new ServiceStoppedCondition(),
            AlertConditionType.DiskSpaceLow => JsonSerializer.Deserialize<DiskSpaceLowCondition>(text, Options) ?? new DiskSpaceLowCondition(),
            AlertConditionType.AgentSilent => JsonSerializer.Deserialize<AgentSilentCondition>(text, Options) ?? new AgentSilentCondition(),
            AlertConditionType.PortCheck => JsonSerializer.Deserialize<PortCheckCondition>(text, Options) ?? new PortCheckCondition(),
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, "Unknown alert condition type")
        };
    }
}
