using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Serialization;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting;

/// <summary>
/// The one condition that judges nothing from telemetry - the telemetry being absent is the finding itself.
/// </summary>
public sealed class AgentSilentCondition : IAlertCondition
{
    /// <summary>Agent silence is a host-level fact with one reading per host, not a per-sensor one.</summary>
    public const string InstanceId = "agent";

    public AlertConditionType Type => AlertConditionType.AgentSilent;

    /// <summary>A silent agent is exactly what this condition is judging, so it must never be stale-skipped.</summary>
    [JsonIgnore]
    public bool RequiresFreshTelemetry => false;

    /// <summary>
    /// The longest acceptable silence, in minutes. Blank - the default - measures the host's own stale
    /// window, so one rule means "silent" for a frequent reporter and a daily one alike.
    /// </summary>
    public int? SilentForMinutes { get; set; }

    public void Validate()
    {
        // A null value does not match "<= 0", so blank passes and only zero or negatives throw.
        if (SilentForMinutes is <= 0)
        {
            throw new ArgumentException(
                "SilentForMinutes must be greater than 0, or blank for the host's own stale window",
                nameof(SilentForMinutes));
        }
    }

    public string Describe() => SilentForMinutes is { } minutes
        ? $"host has not reported for {minutes} min"
        : "host has not reported within its stale window";

    /// <summary>
    /// How long this host may stay silent before the rule opens. The configured value where there is one,
    /// floored at two poll intervals so a short limit does not open between ordinary reports; otherwise
    /// the host's own stale window.
    /// </summary>
    public TimeSpan ThresholdFor(Server server)
    {
        ArgumentNullException.ThrowIfNull(server);

        // Blank means the host's own window, with no floor applied.
        if (SilentForMinutes is not { } minutes)
        {
            return server.SilenceGrace();
        }

        // PingInterval is in seconds and is treated as at least 1. With PingInterval 60 and
        // SilentForMinutes 1, the floor is 120s, which beats the configured 60s, so the limit is 2
        // min.
        var floor = TimeSpan.FromSeconds(Math.Max(server.PingInterval, 1) * 2);
        var configured = TimeSpan.FromMinutes(minutes);
        return configured > floor ? configured : floor;
    }

    /// <summary>
    /// Why this host is never judged, or null when it is watchable. Off hosts are quiet on purpose,
    /// inactive ones are retired, and a host with no reading at all has nothing to be overdue for.
    /// </summary>
    public string? NotWatchedReason(Server server)
    {
        ArgumentNullException.ThrowIfNull(server);

        if (server.DeviceType != DeviceType.Server)
        {
            return $"a {server.DeviceType.ToString().ToLowerInvariant()} that is off is quiet, not a fault - only servers are watched";
        }

        if (server.Inactive)
        {
            return "an inactive host is expected to be silent";
        }

        return server.LastReportedUtc is null ? "it has never reported, so there is no silence to measure yet" : null;
    }

    public IReadOnlyList<ConditionObservation> Evaluate(AlertEvaluationContext context)
    {
        ArgumentNullException.ThrowIfNull(context);

        var server = context.Server;
        // The second test only binds lastReported; NotWatchedReason has already ruled out a null.
        if (NotWatchedReason(server) is not null || server.LastReportedUtc is not { } lastReported)
        {
            return Array.Empty<ConditionObservation>();
        }

        // How long the silence has been THIS condition's to measure. A grown silence begins where the
        // reports stopped; a rule saved during one began where the rule did, because its limit was not
        // theirs to enforce before it existed.
        var silenceFrom = context.ObservingSinceUtc is { } since && since > lastReported ? since : lastReported;

        var threshold = ThresholdFor(server);
        // Strictly greater, so a silence exactly equal to the threshold is still clear. For
        // example, last report 10:00, observing since 11:00, threshold 30 min, now 11:20: 80 min
        // since the report but only 20 min since 11:00, so nothing is returned until after 11:30.
        var breaching = context.NowUtc - silenceFrom > threshold;

        // Silent past the limit since the last report, but not yet past it since this rule began
        // watching: no reading either way until the rule's own measure runs out.
        if (!breaching && context.NowUtc - lastReported > threshold)
        {
            return Array.Empty<ConditionObservation>();
        }

        // Invariant culture keeps the text identical whatever the server's locale.
        var at = lastReported.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        var detail = breaching
            ? $"{server.Name} has not reported since {at} UTC (silent for more than {Minutes(threshold)} min)"
            : $"{server.Name} last reported at {at} UTC";

        // There is always at most one observation, keyed by InstanceId, whether it is breaching or
        // clear.
        return new[] { new ConditionObservation(InstanceId, breaching, "Agent", detail) };
    }

    /// <summary>
    /// One decimal at most: 150 seconds reads "2.5", 120 seconds reads "2".
    /// </summary>
    private static string Minutes(TimeSpan span) => span.TotalMinutes.ToString("0.#", CultureInfo.InvariantCulture);
}
