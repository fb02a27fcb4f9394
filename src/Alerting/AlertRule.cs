using System;
using Monitor.Shared.Notifications;

namespace Monitor.Shared.Alerting;

/// <summary>
/// A rule that judges one condition on every host its target selects.
/// </summary>
public class AlertRule
{
    public string Id { get; set; } = string.Empty;

    /// <summary>The tenant that owns this rule.</summary>
    public string TenantId { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;
    public bool Enabled { get; set; } = true;

    public AlertTarget Target { get; set; } = new();

    // The condition, stored apart from the shared columns as the type and the JSON of its own settings.
    public AlertConditionType ConditionType { get; set; }
    /// <summary>
    /// "{}" reads back as the default settings of whatever ConditionType holds.
    /// </summary>
    public string ConditionJson { get; set; } = "{}";

    /// <summary>The condition, read from its stored JSON according to the rule's condition type.</summary>
    public IAlertCondition GetCondition() => AlertConditions.Deserialize(ConditionType, ConditionJson);

    /// <summary>
    /// Validates before writing anything, so a rejected condition leaves ConditionType and
    /// ConditionJson unchanged. GetCondition deserialises a fresh object on every call, so edits to
    /// it persist only through here.
    /// </summary>
    public void SetCondition(IAlertCondition condition)
    {
        ArgumentNullException.ThrowIfNull(condition);

        condition.Validate();
        ConditionType = condition.Type;
        ConditionJson = AlertConditions.Serialize(condition);
    }

    /// <summary>How long the condition must hold before the rule opens a notification. 0 opens immediately.</summary>
    public int ForSeconds { get; set; }

    public string Category { get; set; } = string.Empty;

    public int Priority { get; set; } = NotificationRules.DefaultPriority;

    public string Description { get; set; } = string.Empty;
    public string Remedy { get; set; } = string.Empty;

    /// <summary>A link to the remediation runbook.</summary>
    public string RunbookUrl { get; set; } = string.Empty;

    public string Contact { get; set; } = string.Empty;
    /// <summary>
    /// Stamped at construction; LastSavedUtc falls back to it while ChangedUtc is null.
    /// </summary>
    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;

    /// <summary>
    /// When the rule's meaning last changed, or null if it never has.
    /// </summary>
    public DateTime? ChangedUtc { get; set; }

    /// <summary>The moment the definition last took effect - its edit time once it has one.</summary>
    public DateTime LastSavedUtc() => ChangedUtc ?? CreatedAt;

    /// <summary>
    /// Checks run in order (target, condition, then runbook link), and the first failure throws. An
    /// unreadable condition type throws from GetCondition.
    /// </summary>
    public void Validate()
    {
        Target.Validate();
        GetCondition().Validate();

        // The trimmed value is checked, but RunbookUrl is kept exactly as typed.
        if (!IsRunbookUrl(RunbookUrl))
        {
            throw new ArgumentException(
                "A runbook link must be a full web address starting with http:// or https://, such as https://wiki.example.com/runbooks/spooler");
        }
    }

    /// <summary>
    /// An empty link is allowed - the rule simply has no runbook yet - but anything typed is checked
    /// whole, not just by its first characters. The console renders this as an anchor when the user
    /// clicks, so a scheme other than http(s) would be a clickable javascript: or file: link for anyone
    /// opening the runbook; and a value that fails Uri construction would throw where the console reads it.
    /// </summary>
    public static bool IsRunbookUrl(string? value) =>
        string.IsNullOrWhiteSpace(value) ||
        (Uri.TryCreate(value.Trim(), UriKind.Absolute, out var uri) &&
         (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps) &&
         !string.IsNullOrEmpty(uri.Host));

    /// <summary>
    /// Shows the condition type only, not its settings.
    /// </summary>
    public override string ToString() => $"{Name} ({ConditionType} on {Target.Describe()})";
}
