/*
 * Checks how a host's alert rule rows get their state. The state has a judgement saying why a rule
 * was or was not evaluated. It also has a list of instances, built by pairing engine snapshot
 * instances with open alarm notifications and ordered worst first with timing details. Fixtures
 * share one pass time, one host s1 and one rule r1, so the snapshot keys r1|s1 and the alarm
 * origins all point at the same row.
 */
using Monitor.Shared.Alerting;
using Monitor.Shared.Notifications;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Tests;

public class HostRuleStateTests
{
    private static readonly DateTime Pass = new(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc);
    private static readonly Server Host = new() { Id = "s1", TenantId = "acme", LastReportedUtc = Pass };

    /// <summary>
    /// A non-null notWatched marks the row as unable to watch this host.
    /// </summary>
    private static AlertRuleForHost Row(bool enabled = true, string? notWatched = null) =>
        new() { Rule = new AlertRule { Id = "r1", TenantId = "acme", Name = "rule", Enabled = enabled }, NotWatchedReason = notWatched };

    /// <summary>
    /// ForSeconds is 300, so a breach alarms five minutes after BreachingSince. LastSignalledUtc
    /// defaults to the pass time itself.
    /// </summary>
    private static AlertInstanceSnapshot Instance(string subject, DateTime? breachingSince = null, long? notificationId = null,
                                                  DateTime? suppressedUntil = null, DateTime? signalled = null) =>
        new()
        {
            RuleId = "r1", ServerId = "s1", Subject = subject, Detail = subject + " detail", BreachingSince = breachingSince, ForSeconds = 300,
            ActiveNotificationId = notificationId, SuppressedUntilUtc = suppressedUntil, LastSignalledUtc = signalled ?? Pass
        };

    /// <summary>
    /// Judged and SkippedStale hold rule|server keys, so r1|s1 marks this rule on this host.
    /// </summary>
    private static AlertEngineSnapshot Snapshot(bool judged = true, bool stale = false, params AlertInstanceSnapshot[] instances) =>
        new()
        {
            PassUtc = Pass, ObservingSinceUtc = Pass.AddHours(-1), Instances = instances,
            Judged = judged ? new HashSet<string> { "r1|s1" } : new HashSet<string>(),
            SkippedStale = stale ? new HashSet<string> { "r1|s1" } : new HashSet<string>()
        };

    /// <summary>
    /// FirstSeen is the pass time minus id minutes, so alarm 4 was first seen four minutes before
    /// the pass.
    /// </summary>
    private static Notification Alarm(long id, string process, string ruleId = "r1", bool handled = false) =>
        new() { NotificationID = id, TenantId = "acme", ProcessName = process, NotificationMessage = process + " alarm", FirstSeen = Pass.AddMinutes(-id), IsHandled = handled, AlertOrigin = new AlertOrigin { RuleId = ruleId, ServerId = "s1" } };

    [Fact]
    public void A_hosts_overview_fills_each_rows_state_from_the_snapshot_and_its_alarms()
    {
        var rule = new AlertRule { Id = "r1", TenantId = "acme", Name = "disks" };
        rule.SetCondition(new DiskSpaceLowCondition { MinFreePercent = 10 });
        var rows = AlertRuleForHost.For(new[] { rule }, Host);
        var snapshot = Snapshot(true, false, Instance("C:", breachingSince: Pass.AddMinutes(-1)), Instance("D:"));

        var overview = HostRuleOverview.For(rows, Host, snapshot, new[] { Alarm(7, "E:") }, alertingEnabled: true, intervalSeconds: 30);

        Assert.Equal(Pass, overview.LastPassUtc);
        var state = Assert.Single(overview.Rows).State;
        Assert.Equal(HostRuleJudgement.Judged, state.Judgement);
        // E: comes from an alarm with no matching instance, C: has breached for one minute of its
        // 300-second grace, and D: is clear. That makes two rows not ok, with the alarm as the
        // worst.
        Assert.Equal(new[] { "E:", "C:", "D:" }, state.Instances.Select(instance => instance.Subject));
        Assert.Equal(RuleInstanceStatus.InAlarm, state.Worst);
        Assert.Equal(2, state.NotOkCount);
    }

    /// <summary>
    /// Rows go in order of precedence, and each earlier row also meets later rows' conditions. For
    /// example, the disabled row is also not watched and has alerting off, yet it reports Disabled.
    /// </summary>
    [Theory]
    [InlineData(false, "off", false, true, true, true, HostRuleJudgement.Disabled)]
    [InlineData(true, "off", false, true, true, true, HostRuleJudgement.NotWatched)]
    [InlineData(true, null, false, true, true, true, HostRuleJudgement.AlertingOff)]
    [InlineData(true, null, true, false, true, true, HostRuleJudgement.NotYetEvaluated)]
    [InlineData(true, null, true, true, true, true, HostRuleJudgement.NotJudgedStale)]
    [InlineData(true, null, true, true, false, true, HostRuleJudgement.NotYetEvaluated)]
    [InlineData(true, null, true, true, true, false, HostRuleJudgement.NothingToJudge)]
    public void The_judgement_follows_the_first_reason_that_applies(bool enabled, string? notWatched, bool alerting, bool hasSnapshot,
                                                                     bool judged, bool hasInstance, HostRuleJudgement expected)
    {
        var instances = hasInstance ? new[] { Instance("C:") } : Array.Empty<AlertInstanceSnapshot>();
        var snapshot = hasSnapshot ? Snapshot(judged, stale: expected == HostRuleJudgement.NotJudgedStale, instances) : null;

        var state = HostRuleState.For(Row(enabled, notWatched), Host, snapshot, Array.Empty<Notification>(), alerting);

        Assert.Equal(expected, state.Judgement);
    }

    [Fact]
    public void An_instance_pairs_with_its_alarm_by_subject_and_unpaired_alarms_stand_alone()
    {
        // The instance subject has a leading space, and the alarm's process has a trailing one and
        // different case, so pairing trims and ignores case. The r2 alarm and the handled one are
        // left out.
        var snapshot = Snapshot(true, false, Instance(" Disk1", breachingSince: Pass.AddMinutes(-3), notificationId: 4));
        var alarms = new[] { Alarm(4, "disk1 "), Alarm(5, "Other"), Alarm(6, "Disk1", ruleId: "r2"), Alarm(8, "Disk1", handled: true) };

        var state = HostRuleState.For(Row(), Host, snapshot, alarms, alertingEnabled: true);

        Assert.Equal(new long?[] { 4, 5 }, state.Instances.Select(instance => instance.NotificationId));
        Assert.All(state.Instances, instance => Assert.Equal(RuleInstanceStatus.InAlarm, instance.Status));
        // A paired instance takes the alarm's message and its FirstSeen, four minutes back, not
        // its own breach start three minutes back.
        Assert.Equal("disk1  alarm", state.Instances[0].Detail);
        Assert.Equal(Pass.AddMinutes(-4), state.Instances[0].SinceUtc);
    }

    [Fact]
    public void Running_instances_show_in_grace_suppressed_handled_or_ok_worst_first()
    {
        var since = Pass.AddMinutes(-2);
        // Instances are given in the reverse of the expected order, so the result must be sorted
        // rather than kept in input order.
        var snapshot = Snapshot(true, false,
            Instance("ok"),
            Instance("suppressed", breachingSince: since, suppressedUntil: Pass.AddHours(1)),
            Instance("grace", breachingSince: since),
            Instance("handled", breachingSince: since, notificationId: 9));

        var instances = HostRuleState.For(Row(), Host, snapshot, Array.Empty<Notification>(), alertingEnabled: true).Instances;

        Assert.Equal(new[] { "handled", "grace", "suppressed", "ok" }, instances.Select(instance => instance.Subject));
        Assert.Equal(new[] { RuleInstanceStatus.HandledStillBreaching, RuleInstanceStatus.InGrace, RuleInstanceStatus.Suppressed, RuleInstanceStatus.Ok },
            instances.Select(instance => instance.Status));
        // A grace instance alarms at BreachingSince plus ForSeconds: two minutes before the pass
        // plus 300 seconds is three minutes after it.
        Assert.Equal(since.AddSeconds(300), instances[1].AlarmsAtUtc);
        Assert.Null(instances[2].AlarmsAtUtc);
        Assert.Equal(Pass.AddHours(1), instances[2].SuppressedUntilUtc);
        Assert.Equal(new DateTime?[] { since, since, since, null }, instances.Select(instance => instance.SinceUtc));
    }

    /// <summary>
    /// Only the first row holds: it was signalled at the pass and kept no notification while alarm
    /// 4 is open. A signal a minute before the pass, or an instance still holding notification 4,
    /// gives false.
    /// </summary>
    [Theory]
    [InlineData(0, null, true)]
    [InlineData(-1, null, false)]
    [InlineData(0, 4L, false)]
    public void Cleared_but_open_only_when_the_latest_pass_saw_it_clear_and_release_its_alarm(int signalledMinutes, long? notificationId, bool expected)
    {
        var snapshot = Snapshot(true, false, Instance("C:", notificationId: notificationId, signalled: Pass.AddMinutes(signalledMinutes)));

        var state = HostRuleState.For(Row(), Host, snapshot, new[] { Alarm(4, "C:") }, alertingEnabled: true);

        Assert.Equal(expected, Assert.Single(state.Instances).ClearedButOpen);
    }

    [Theory]
    [InlineData(false, new[] { "alarm" })]
    [InlineData(true, new[] { "alarm", "handled" })]
    public void A_rule_not_judged_keeps_only_what_its_notifications_stand_for(bool enabled, string[] expected)
    {
        // Alerting is off, so the grace instance drops in both rows. The handled one, holding
        // notification 9, stays only while the rule is enabled, and the unpaired alarm stays in
        // both rows.
        var snapshot = Snapshot(true, false, Instance("grace", breachingSince: Pass), Instance("handled", breachingSince: Pass, notificationId: 9));

        var state = HostRuleState.For(Row(enabled), Host, snapshot, new[] { Alarm(1, "alarm") }, alertingEnabled: false);

        Assert.Equal(expected, state.Instances.Select(instance => instance.Subject));
    }
}
