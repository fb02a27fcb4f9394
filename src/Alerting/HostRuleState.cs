using System.Linq;
using Monitor.Shared.Notifications;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting;

/// <summary>
///     One rule as it stands on one host: its state there, worst first.
///     <para>
///         Arranges the engine's instance states, the notifications those instances raised, and the rule's and
///         host's own switches into what the host's detail page shows. A running instance and an alarm keyed
///         on the same subject are one row.
///     </para>
/// </summary>
public class HostRuleState
{
    /// <summary>The host's reason for judging this rule as it does.</summary>
    public HostRuleJudgement Judgement { get; set; }

    /// <summary>Every instance and alarm, worst first.</summary>
    public List<RuleInstanceState> Instances { get; set; } = new List<RuleInstanceState>();

    /// <summary>The worst status among the instances; absent when there are none.</summary>
    public RuleInstanceStatus? Worst => Instances.Count == 0 ? null : Instances.Min( instance => instance.Status );

    /// <summary>The instances that are not simply OK.</summary>
    public int NotOkCount => Instances.Count( instance => instance.Status != RuleInstanceStatus.Ok );

    /// <summary>
    ///     Everything the alert-rules page shows for one rule on one host, from the host's unhandled
    ///     notifications and the engine's snapshot of its state.
    ///     <para>
    ///         A disabled rule keeps only its open alarms; a rule not judged on this host keeps only the
    ///         instances its notifications stand for.
    ///     </para>
    ///     <para>
    ///         An instance pairs with an alarm whose subject is the same after trimming and case folding, so a
    ///         process cannot read as OK while its alarm is still open.
    ///     </para>
    /// </summary>
    public static HostRuleState For( AlertRuleForHost row, Server server, AlertEngineSnapshot? snapshot,
                                     IEnumerable<Notification> unhandled, bool alertingEnabled )
    {
        ArgumentNullException.ThrowIfNull( row );
        ArgumentNullException.ThrowIfNull( server );
        ArgumentNullException.ThrowIfNull( unhandled );

        AlertRule rule = row.Rule;
        // Only unhandled alarms for this rule on this host. The list is a copy, so removing paired
        // alarms leaves the caller's sequence untouched.
        List<Notification> alarms = unhandled.Where( notification => !notification.IsHandled &&
                                                                     notification.AlertOrigin is { } origin &&
                                                                     origin.RuleId == rule.Id &&
                                                                     origin.ServerId == server.Id ).ToList();

        List<RuleInstanceState> instances = new List<RuleInstanceState>();
        // A null snapshot yields no instances, so the snapshot! below is never reached with null.
        foreach ( AlertInstanceSnapshot instance in snapshot?.Instances.Where( instance => instance.RuleId == rule.Id && instance.ServerId == server.Id ) ??
                                                    Array.Empty<AlertInstanceSnapshot>() )
        {
            // Each alarm pairs with at most one instance. Removing it stops a second instance on
            // the same subject from claiming it and leaves only unpaired alarms for the next loop.
            Notification? alarm = alarms.FirstOrDefault( notification => SameSubject( notification.ProcessName, instance.Subject ) );
            if ( alarm is not null )
                alarms.Remove( alarm );
            // Only an instance signalled in the latest pass can report that it has cleared.
            bool signalledThisPass = instance.LastSignalledUtc == snapshot!.PassUtc;
            instances.Add( StateOf( instance, alarm, signalledThisPass ) );
        }

        // Alarms that no running instance matched still show as their own rows.
        foreach ( Notification alarm in alarms )
            instances.Add( InAlarm( alarm ) );

        HostRuleJudgement judgement = JudgementOf( row, server, snapshot, alertingEnabled );
        // A judged rule with no instances and no alarms reads as having nothing to judge rather
        // than as fine.
        if ( judgement == HostRuleJudgement.Judged && instances.Count == 0 )
            judgement = HostRuleJudgement.NothingToJudge;
        // Disabled keeps only open alarms. Any other unjudged state keeps only what notifications
        // stand for, both open and handled-but-breaching.
        if ( judgement == HostRuleJudgement.Disabled )
            instances.RemoveAll( instance => instance.Status != RuleInstanceStatus.InAlarm );
        else if ( judgement is not (HostRuleJudgement.Judged or HostRuleJudgement.NotYetEvaluated) )
            instances.RemoveAll( instance => instance.Status is not (RuleInstanceStatus.InAlarm or RuleInstanceStatus.HandledStillBreaching) );

        return new HostRuleState
               {
                   Judgement = judgement,
                   Instances = instances.OrderBy( instance => instance.Status ).ThenBy( instance => instance.Subject, StringComparer.OrdinalIgnoreCase ).ToList()
               };
    }

    private static HostRuleJudgement JudgementOf( AlertRuleForHost row, Server server, AlertEngineSnapshot? snapshot,
                                                  bool alertingEnabled )
    {
        // Checks run in priority order: a disabled rule reads Disabled even when it is also
        // unwatched or alerting is off.
        if ( !row.Rule.Enabled )
            return HostRuleJudgement.Disabled;
        if ( row.NotWatchedReason is not null )
            return HostRuleJudgement.NotWatched;
        if ( !alertingEnabled )
            return HostRuleJudgement.AlertingOff;
        if ( snapshot is null )
            return HostRuleJudgement.NotYetEvaluated;

        string pairKey = AlertEngineSnapshot.PairKey( row.Rule.Id, server.Id );
        // Stale is checked before judged, so a pair skipped as stale never reads as judged.
        if ( snapshot.SkippedStale.Contains( pairKey ) )
            return HostRuleJudgement.NotJudgedStale;
        if ( !snapshot.Judged.Contains( pairKey ) )
            return HostRuleJudgement.NotYetEvaluated;

        return HostRuleJudgement.Judged;
    }

    private static RuleInstanceState StateOf( AlertInstanceSnapshot instance, Notification? alarm,
                                              bool signalledThisPass )
    {
        if ( alarm is not null )
        {
            RuleInstanceState state = InAlarm( alarm );
            // Set only when this pass saw the instance clear and release its notification while
            // the alarm is still unhandled.
            state.ClearedButOpen = signalledThisPass && !instance.Breaching && instance.ActiveNotificationId is null;
            return state;
        }

        RuleInstanceState running = new RuleInstanceState { Subject = instance.Subject, Detail = instance.Detail };
        // The instance holds a notification, but no unhandled alarm matched it, so it still
        // breaches after handling.
        if ( instance.ActiveNotificationId is not null )
        {
            running.Status = RuleInstanceStatus.HandledStillBreaching;
            running.SinceUtc = instance.BreachingSince;
        }
        else if ( instance.BreachingSince is { } breachingSince )
        {
            running.SinceUtc = breachingSince;
            // Suppression outranks grace, so a suppressed instance shows no alarm time.
            if ( instance.SuppressedUntilUtc is { } until )
            {
                running.Status = RuleInstanceStatus.Suppressed;
                running.SuppressedUntilUtc = until;
            }
            else
            {
                running.Status = RuleInstanceStatus.InGrace;
                // Example: breaching since 10:00 with ForSeconds 300 alarms at 10:05.
                running.AlarmsAtUtc = breachingSince.AddSeconds( instance.ForSeconds );
            }
        }
        else
        {
            running.Status = RuleInstanceStatus.Ok;
        }

        return running;
    }

    private static RuleInstanceState InAlarm( Notification alarm )
    {
        return new RuleInstanceState
               {
                   Subject = alarm.ProcessName,
                   Status = RuleInstanceStatus.InAlarm,
                   Detail = alarm.NotificationMessage,
                   SinceUtc = alarm.FirstSeen,
                   NotificationId = alarm.NotificationID
               };
    }

    private static bool SameSubject( string processName, string subject )
    {
        // Trims and folds case on both sides, so " Disk1" pairs with "disk1".
        return string.Equals( processName.Trim(), subject.Trim(), StringComparison.OrdinalIgnoreCase );
    }
}
