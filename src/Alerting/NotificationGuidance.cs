using System.Linq;
using Monitor.Shared.Notifications;
using Monitor.Shared.ServerInformation;
using Monitor.Shared.Tenants;

namespace Monitor.Shared.Alerting;

/// <summary>
///     What to hand an operator about an alarm, read from the rule that raised it.
///     <para>
///         Guidance is current at the moment of the answer, so an operator is never handed a remedy the rule
///         no longer gives. Only <see cref="NotificationGuidance.NotificationID" /> and
///         <see cref="NotificationGuidance.RuleId" /> come from the notification itself.
///     </para>
///     <para>
///         The rule is looked up in the notification's own tenant, and a rule that has been deleted still
///         returns the alarm's identity: an alarm never loses its guidance because its rule went away, and
///         the caller is told the rule no longer exists rather than shown guidance for one.
///     </para>
/// </summary>
public sealed class NotificationGuidance
{
    /// <summary>The notification this answers for, for a caller that asked about several.</summary>
    public long NotificationID { get; set; }

    public string RuleId { get; set; } = string.Empty;

    /// <summary>Whether the rule was found in the notification's tenant.</summary>
    public bool RuleExists { get; set; }

    public string RuleName { get; set; } = string.Empty;

    /// <summary>The rule's kind.</summary>
    public AlertConditionType ConditionType { get; set; }

    /// <summary>Whether the rule is currently switched on.</summary>
    public bool RuleEnabled { get; set; }

    /// <summary>The rule's own reason for existing, written to say why this alarm is wanted.</summary>
    public string Description { get; set; } = string.Empty;

    /// <summary>What the rule asks of an operator, current rather than as written when the alarm fired.</summary>
    public string Remedy { get; set; } = string.Empty;

    /// <summary>For the full write-up, empty unless the rule's runbook URL is accepted as one.</summary>
    public string RunbookUrl { get; set; } = string.Empty;

    /// <summary>The effective contact, the rule's own ahead of the host's; empty when neither is set.</summary>
    public string Contact { get; set; } = string.Empty;

    /// <summary>Whether the contact is the rule's, the host's, or neither.</summary>
    public GuidanceContactSource ContactSource { get; set; }

    /// <returns>Null when the notification did not come from an alert rule.</returns>
    public static NotificationGuidance? For( Notification notification, AlertRule? rule, Server? server )
    {
        ArgumentNullException.ThrowIfNull( notification );

        AlertOrigin? origin = notification.AlertOrigin;
        // Notifications not raised by an alert rule carry no guidance at all.
        if ( origin is null )
            return null;

        NotificationGuidance guidance = new NotificationGuidance { NotificationID = notification.NotificationID, RuleId = origin.RuleId };
        // A deleted rule, or one from another tenant, returns only the alarm's identity with
        // RuleExists false, so guidance never crosses tenants.
        if ( rule is null || !SameTenant( rule.TenantId, notification.TenantId ) )
            return guidance;

        // A host of another tenant is never the one the contact reads from.
        if ( server is not null && !SameTenant( server.TenantId, notification.TenantId ) )
            server = null;

        // Everything from here on reads the rule as it is now, not as it was when the alarm fired.
        guidance.RuleExists = true;
        guidance.RuleName = rule.Name;
        guidance.ConditionType = rule.ConditionType;
        guidance.RuleEnabled = rule.Enabled;
        guidance.Description = rule.Description ?? string.Empty;
        guidance.Remedy = rule.Remedy ?? string.Empty;
        // A URL that IsRunbookUrl rejects is dropped, leaving the field empty rather than showing
        // the raw value.
        guidance.RunbookUrl = AlertRule.IsRunbookUrl( rule.RunbookUrl ) ? rule.RunbookUrl ?? string.Empty : string.Empty;
        (guidance.Contact, guidance.ContactSource) = EffectiveContact( rule, server );
        return guidance;
    }

    /// <summary>The contact a rule addresses anyone at on a host: its own ahead of the host's.</summary>
    /// <returns>
    ///     The effective contact and which of the two it is. Empty when neither is set, reported as
    ///     <see cref="GuidanceContactSource.None" />.
    /// </returns>
    public static (string Contact, GuidanceContactSource Source) EffectiveContact( AlertRule rule, Server? server )
    {
        ArgumentNullException.ThrowIfNull( rule );

        // A whitespace-only contact counts as unset. A set contact is returned trimmed.
        if ( !string.IsNullOrWhiteSpace( rule.Contact ) )
            return (rule.Contact.Trim(), GuidanceContactSource.Rule);
        if ( !string.IsNullOrWhiteSpace( server?.Contact ) )
            return (server!.Contact.Trim(), GuidanceContactSource.Host);

        return (string.Empty, GuidanceContactSource.None);
    }

    private static bool SameTenant( string? a, string? b )
    {
        // Compared after Tenant.NormaliseId, with a null id treated as an empty one.
        return Tenant.NormaliseId( a ?? string.Empty ) == Tenant.NormaliseId( b ?? string.Empty );
    }
}
