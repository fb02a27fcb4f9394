/*
 * Checks the service-stopped and port-check conditions. Each yields one observation for the
 * reported service or probe it names, breaching unless the service runs or the probe was accepted.
 * Each yields nothing when the telemetry lacks that data. The tests also check which hosts a port
 * check can watch and which settings Validate refuses.
 */
using Monitor.Shared.Alerting;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Tests;

public class ServiceAndPortConditionTests
{
    /// <summary>
    /// The host declares the Probes capability, so port checks count as watched on it. Its name
    /// appears in the expected messages.
    /// </summary>
    private static readonly Server Host = new() { Name = "web-01", AgentCapabilities = [AgentCapability.Probes] };

    private static IReadOnlyList<ConditionObservation> Evaluate(IAlertCondition condition, ServerTelemetrySnapshot telemetry)
    {
        var rule = new AlertRule();
        rule.SetCondition(condition);
        return rule.GetCondition().Evaluate(new AlertEvaluationContext { Server = Host, Telemetry = telemetry, NowUtc = DateTime.UtcNow });
    }

    private static ServerTelemetrySnapshot Services(params ServiceState[] services) => new() { ServiceState = new ServiceStateInfo { Services = services.ToList() } };

    private static ServerTelemetrySnapshot Probes(params ProbeResult[] probes) => new() { ProbeResult = new ProbeResultInfo { Probes = probes.ToList() } };

    [Fact]
    public void A_stopped_service_breaches_and_a_running_one_is_clear()
    {
        // Spooler2 is also stopped, so the name match must be exact, though case is ignored. The
        // observation keeps the reported spelling.
        var telemetry = Services(
            new ServiceState { ServiceName = "Spooler", Running = false },
            new ServiceState { ServiceName = "W3SVC", Running = true },
            new ServiceState { ServiceName = "Spooler2", Running = false });

        Assert.Equal(new ConditionObservation("Spooler", true, "Spooler", "Service Spooler on web-01 is stopped"),
            Assert.Single(Evaluate(new ServiceStoppedCondition { ServiceName = "spooler" }, telemetry)));
        Assert.False(Assert.Single(Evaluate(new ServiceStoppedCondition { ServiceName = "w3svc" }, telemetry)).Breaching);
        Assert.Empty(Evaluate(new ServiceStoppedCondition { ServiceName = "Spooler" }, new ServerTelemetrySnapshot()));
    }

    [Fact]
    public void A_probe_not_accepted_breaches_and_an_accepted_one_is_clear()
    {
        // The first probe differs from the filter only in host case and the second only in port,
        // while cache.internal matches neither host. The breach message names the outcome.
        var telemetry = Probes(
            new ProbeResult { Host = "DB.internal", Port = 5432, Outcome = ProbeOutcome.TimedOut },
            new ProbeResult { Host = "db.internal", Port = 5433, Outcome = ProbeOutcome.Accepted },
            new ProbeResult { Host = "cache.internal", Port = 5432, Outcome = ProbeOutcome.Refused });

        Assert.Equal(new ConditionObservation("DB.internal:5432", true, "DB.internal:5432", "Probe of DB.internal:5432 from web-01: TimedOut"),
            Assert.Single(Evaluate(new PortCheckCondition { Host = "db.internal", Port = 5432 }, telemetry)));
        Assert.False(Assert.Single(Evaluate(new PortCheckCondition { Host = "db.internal", Port = 5433 }, telemetry)).Breaching);
        Assert.Empty(Evaluate(new PortCheckCondition { Host = "db.internal", Port = 5432 }, new ServerTelemetrySnapshot()));
    }

    [Fact]
    public void A_port_check_watches_only_hosts_whose_agent_runs_probes()
    {
        var condition = new PortCheckCondition { Host = "db.internal", Port = 5432 };

        Assert.Null(condition.NotWatchedReason(Host));
        // A server with no declared capabilities gets a reason for port checks, while a service
        // condition needs none.
        Assert.Equal("its agent cannot run connectivity probes", condition.NotWatchedReason(new Server()));
        Assert.Null(new ServiceStoppedCondition().NotWatchedReason(new Server()));
    }

    /// <summary>
    /// Ports 1 and 65535 pass while 0 and 65536 fail, the bounds of a TCP port number. A blank
    /// service name or empty host also fails.
    /// </summary>
    public static TheoryData<IAlertCondition, bool> Validity => new()
    {
        { new ServiceStoppedCondition { ServiceName = " " }, false },
        { new ServiceStoppedCondition { ServiceName = "Spooler" }, true },
        { new PortCheckCondition { Host = "", Port = 80 }, false },
        { new PortCheckCondition { Host = "db", Port = 0 }, false },
        { new PortCheckCondition { Host = "db", Port = 65536 }, false },
        { new PortCheckCondition { Host = "db", Port = 65535 }, true },
        { new PortCheckCondition { Host = "db", Port = 1 }, true },
    };

    [Theory]
    [MemberData(nameof(Validity))]
    public void Service_and_port_conditions_refuse_missing_settings(IAlertCondition condition, bool valid)
    {
        var error = Record.Exception(condition.Validate);

        Assert.Equal(valid, error is null);
        // IsType checks the exact type, so a subclass of ArgumentException thrown by Validate
        // would fail the test.
        if (!valid)
            Assert.IsType<ArgumentException>(error);
    }
}
