/*
 * Checks the agent-silence condition: when a host counts as silent, how the limit is derived and
 * which hosts it ignores. Each evaluation goes through an AlertRule's SetCondition and
 * GetCondition, so the settings also survive the stored JSON form. The telemetry snapshot is
 * always empty, because silence depends only on the server's LastReportedUtc, the current time and
 * the optional observing-since time.
 */
using Monitor.Shared.Alerting;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Tests;

public class AgentSilentConditionTests
{
    /// <summary>
    /// The fixed last-report instant that the expected detail texts print.
    /// </summary>
    private static readonly DateTime Ten = new(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc);

    private static Server Host(DateTime? lastReported) => new() { Id = "s1", Name = "web-01", PingInterval = 60, LastReportedUtc = lastReported };

    private static IReadOnlyList<ConditionObservation> Evaluate(int? minutes, Server server, DateTime now, DateTime? observingSince = null)
    {
        var rule = new AlertRule();
        rule.SetCondition(new AgentSilentCondition { SilentForMinutes = minutes });
        var context = new AlertEvaluationContext { Server = server, Telemetry = new ServerTelemetrySnapshot(), NowUtc = now, ObservingSinceUtc = observingSince };
        return rule.GetCondition().Evaluate(context);
    }

    [Fact]
    public void A_host_silent_past_the_limit_breaches()
    {
        // Ten minutes of silence against a five-minute limit breaches. The observation is keyed
        // "agent" with subject "Agent".
        var observation = Assert.Single(Evaluate(5, Host(Ten), Ten.AddMinutes(10)));

        Assert.Equal(new ConditionObservation("agent", true, "Agent",
            "web-01 has not reported since 2026-03-01 10:00 UTC (silent for more than 5 min)"), observation);
    }

    [Theory]
    [InlineData(null, 120, 360)]
    [InlineData(null, 0, 3)]
    [InlineData(1, 60, 120)]
    [InlineData(1, 0, 60)]
    [InlineData(10, 60, 600)]
    public void The_limit_is_the_hosts_own_window_or_the_configured_one_floored_at_two_ping_intervals(int? minutes, int pingInterval, int expectedSeconds)
    {
        // Worked limits: with no minutes the limit is three ping intervals, so 120 s gives 360 s,
        // and 0 s is floored to 1 s, giving 3 s. One minute with a 60 s ping is raised to two
        // intervals, 120 s. Ten minutes (600 s) already exceeds 120 s and is kept.
        var condition = new AgentSilentCondition { SilentForMinutes = minutes };

        Assert.Equal(TimeSpan.FromSeconds(expectedSeconds), condition.ThresholdFor(new Server { PingInterval = pingInterval }));
    }

    [Fact]
    public void A_silence_exactly_at_the_limit_is_clear()
    {
        // Exactly five minutes against a five-minute limit does not breach; only a longer silence
        // does.
        var observation = Assert.Single(Evaluate(5, Host(Ten), Ten.AddMinutes(5)));

        Assert.False(observation.Breaching);
        Assert.Equal("web-01 last reported at 2026-03-01 10:00 UTC", observation.Detail);
    }

    [Fact]
    public void A_silence_is_measured_from_when_the_rule_began_observing_when_that_is_later()
    {
        var server = Host(Ten);

        // Observing began an hour after the last report, so at 80 minutes only 20 minutes count
        // and no observation is returned at all. At 91 minutes, 31 minutes count, which is over
        // 30. When observing began before the last report, the report time is used instead.
        Assert.Empty(Evaluate(30, server, Ten.AddMinutes(80), observingSince: Ten.AddHours(1)));
        Assert.True(Assert.Single(Evaluate(30, server, Ten.AddMinutes(91), observingSince: Ten.AddHours(1))).Breaching);
        Assert.True(Assert.Single(Evaluate(30, server, Ten.AddMinutes(31), observingSince: Ten.AddMinutes(-5))).Breaching);
    }

    public static TheoryData<Server> Unwatched => new()
    {
        new Server { DeviceType = DeviceType.Desktop, LastReportedUtc = Ten },
        new Server { Inactive = true, LastReportedUtc = Ten },
        new Server { LastReportedUtc = null },
    };

    [Theory]
    [MemberData(nameof(Unwatched))]
    public void Desktops_inactive_and_never_reported_hosts_are_not_watched(Server server)
    {
        // A desktop, an inactive host and a host that never reported each get a reason, and
        // evaluation yields nothing even a day later.
        Assert.NotNull(new AgentSilentCondition().NotWatchedReason(server));
        Assert.Empty(Evaluate(1, server, Ten.AddDays(1)));
    }

    [Theory]
    [InlineData(null, true)]
    [InlineData(1, true)]
    [InlineData(0, false)]
    [InlineData(-5, false)]
    public void Only_a_blank_or_positive_limit_is_valid(int? minutes, bool valid)
    {
        // Null means falling back to the host's own window; zero and negative limits are rejected.
        var error = Record.Exception(new AgentSilentCondition { SilentForMinutes = minutes }.Validate);

        Assert.Equal(valid, error is null);
    }
}
