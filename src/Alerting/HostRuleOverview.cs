using System.Linq;
using Monitor.Shared.Notifications;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting;

/// <summary>
///     A host's alert rules as its detail page shows them: every rule with its state there, and the
///     details explaining what the host is doing with the whole set.
/// </summary>
public class HostRuleOverview
{
    /// <summary>Each rule with its state on this host alongside it.</summary>
    public List<AlertRuleForHost> Rows { get; set; } = new List<AlertRuleForHost>();

    /// <summary>
    /// Absent until the engine has produced a snapshot.
    /// </summary>
    public DateTime? LastPassUtc { get; set; }

    public DateTime? ObservingSinceUtc { get; set; }

    public int IntervalSeconds { get; set; }

    public bool AlertingEnabled { get; set; }

    /// <summary>
    ///     Fills each row's state and returns the overview, from a pass's snapshot and the host's
    ///     unhandled notifications.
    /// </summary>
    public static HostRuleOverview For( List<AlertRuleForHost> rows, Server server, AlertEngineSnapshot? snapshot,
                                        IEnumerable<Notification> unhandled, bool alertingEnabled, int intervalSeconds )
    {
        ArgumentNullException.ThrowIfNull( rows );

        // Materialised once so the sequence is enumerated only once. Each row filters this list
        // without changing it, so every rule sees all the host's notifications.
        List<Notification> heldNotifications = unhandled.ToList();
        // Every row gets its state filled, including disabled and unwatched rules.
        foreach ( AlertRuleForHost row in rows )
            row.State = HostRuleState.For( row, server, snapshot, heldNotifications, alertingEnabled );

        return new HostRuleOverview
               {
                   Rows = rows, LastPassUtc = snapshot?.PassUtc, ObservingSinceUtc = snapshot?.ObservingSinceUtc,
                   IntervalSeconds = intervalSeconds, AlertingEnabled = alertingEnabled
               };
    }
}
