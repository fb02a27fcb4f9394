namespace Monitor.Shared.Alerting;

/// <summary>The rule and host an alert was raised for.</summary>
public sealed class AlertOrigin
{
    /// <summary>
    /// Both ids default to empty, never null.
    /// </summary>
    public string RuleId { get; set; } = string.Empty;
    public string ServerId { get; set; } = string.Empty;
}
