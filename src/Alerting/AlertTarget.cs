using System;
using System.Collections.Generic;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting;

/// <summary>
/// Which hosts a rule applies to. One host, every host of a group, every host of an environment, or
/// every host at all - a group or environment target follows whatever hosts it holds now.
/// </summary>
public class AlertTarget
{
    public string ServerId { get; set; } = string.Empty;
    public string ServerGroupId { get; set; } = string.Empty;
    public string ServerEnvironmentId { get; set; } = string.Empty;

    public bool Matches(Server server) => MatchFor(server) != AlertTargetMatch.None;

    /// <summary>Which selectors, if any, take this host in - see <see cref="AlertTargetMatch"/>.</summary>
    public AlertTargetMatch MatchFor(Server server)
    {
        ArgumentNullException.ThrowIfNull(server);

        var forHost = Set(ServerId);
        var forGroup = Set(ServerGroupId);
        var forEnvironment = Set(ServerEnvironmentId);

        // Ordinal comparison, so ids differing only in case do not match.
        if (forHost && !Same(server.Id, ServerId))
        {
            return AlertTargetMatch.None;
        }

        if (forGroup && !Same(server.ServerGroupId, ServerGroupId))
        {
            return AlertTargetMatch.None;
        }

        if (forEnvironment && !Same(server.ServerEnvironmentId, ServerEnvironmentId))
        {
            return AlertTargetMatch.None;
        }

        if (forHost)
        {
            return AlertTargetMatch.Host;
        }

        if (forGroup)
        {
            return forEnvironment ? AlertTargetMatch.GroupAndEnvironment : AlertTargetMatch.Group;
        }

        return forEnvironment ? AlertTargetMatch.Environment : AlertTargetMatch.EveryHost;
    }

    /// <summary>
    /// A target either names one host or constrains by group and environment - never both.
    /// </summary>
    public void Validate()
    {
        // Group and environment together are allowed; only a named host excludes the others.
        if (Set(ServerId) && (Set(ServerGroupId) || Set(ServerEnvironmentId)))
        {
            throw new ArgumentException(
                "An alert target names a specific server, so it cannot also constrain by group or environment",
                nameof(ServerId));
        }
    }

    public string Describe()
    {
        if (Set(ServerId))
        {
            return $"server {ServerId}";
        }

        var bits = new List<string>();
        if (Set(ServerGroupId))
        {
            bits.Add($"group {ServerGroupId}");
        }

        if (Set(ServerEnvironmentId))
        {
            bits.Add($"environment {ServerEnvironmentId}");
        }

        // With no selector set, the target takes every host, matching EveryHost in MatchFor.
        return bits.Count == 0 ? "every server" : string.Join(" and ", bits);
    }

    /// <summary>
    /// Null and "" count as unset, but whitespace counts as set and then has to match exactly.
    /// </summary>
    private static bool Set(string? value) => !string.IsNullOrEmpty(value);

    private static bool Same(string? a, string? b) => string.Equals(a, b, StringComparison.Ordinal);
}
