namespace Monitor.Shared.Alerting;

/// <summary>
///     One instance of one rule on one host, as the host detail page shows it.
/// </summary>
public class RuleInstanceState
{
    /// <summary>
    /// Rows are sorted ascending on this value to put the worst first, so the enum's order ranks
    /// severity.
    /// </summary>
    public RuleInstanceStatus Status { get; set; }

    /// <summary>The subject the rule matched -a process name, disk, or service- or the instance key for a host-wide condition.</summary>
    public string Subject { get; set; } = string.Empty;

    /// <summary>
    /// The condition's text for a running instance, or the notification's message for an alarm.
    /// </summary>
    public string Detail { get; set; } = string.Empty;

    /// <summary>When the instance first breached, absent once it has cleared.</summary>
    public DateTime? SinceUtc { get; set; }

    /// <summary>When a still-breaching instance starts alarming, absent once alarming or cleared.</summary>
    public DateTime? AlarmsAtUtc { get; set; }

    /// <summary>Until when a still-breaching instance stays quiet.</summary>
    public DateTime? SuppressedUntilUtc { get; set; }

    /// <summary>The notification raised, set only in an alarm.</summary>
    public long? NotificationId { get; set; }

    /// <summary>Cleared on the last pass while its notification is still open and unhandled.</summary>
    public bool ClearedButOpen { get; set; }
}
