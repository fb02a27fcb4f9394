using System;
using System.Collections.Generic;
using System.Linq;
using Monitor.Shared.ServerInformation;
using Monitor.Shared.Tenants;

namespace Monitor.Shared.Alerting;

/// <summary>
/// A rule as it landed on one host - which selector took it there, and whether its condition
/// applies to that class of host at all.
/// </summary>
public class AlertRuleForHost
{
    public AlertRule Rule { get; set; } = new();
    public AlertTargetMatch MatchedBy { get; set; }

    /// <summary>Why the condition is never judged on this host, or null when it is judged.</summary>
    public string? NotWatchedReason { get; set; }
    /// <summary>
    /// For never sets this, so rows it builds carry the default value.
    /// </summary>
    public HostRuleState State { get; set; }

    /// <summary>
    /// Disabled rules are still listed, after the enabled ones, each group ordered by name ignoring
    /// case.
    /// </summary>
    public static List<AlertRuleForHost> For(IEnumerable<AlertRule> rules, Server server)
    {
        ArgumentNullException.ThrowIfNull(rules);
        ArgumentNullException.ThrowIfNull(server);

        // Both sides go through the same normalisation, so tenant ids that differ only in form
        // still compare equal.
        var tenant = Tenant.NormaliseId(server.TenantId);

        return rules
            // Tenant decides which rules can reach the row at all. The selectors still decide what each
            // matching rule governs.
            .Where(rule => Tenant.NormaliseId(rule.TenantId) == tenant)
            .Select(rule => (Rule: rule, Match: rule.Target.MatchFor(server)))
            .Where(pair => pair.Match != AlertTargetMatch.None)
            .Select(pair => new AlertRuleForHost
            {
                Rule = pair.Rule,
                MatchedBy = pair.Match,
                NotWatchedReason = ReasonFor(pair.Rule, server)
            })
            .OrderByDescending(row => row.Rule.Enabled)
            .ThenBy(row => row.Rule.Name, StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    /// <summary>
    /// Defensive against a condition this build cannot read - a row written by a newer console must
    /// not knock this host's list over; the row says it cannot be read instead.
    /// </summary>
    private static string? ReasonFor(AlertRule rule, Server server)
    {
        try
        {
            // The catch also takes the ArgumentOutOfRangeException that an unknown condition type
            // raises.
            return rule.GetCondition().NotWatchedReason(server);
        }
        catch (ArgumentException)
        {
            return "this Dashboard cannot read the rule's sensor";
        }
    }
}
