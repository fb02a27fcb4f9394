using System;
using System.Collections.Generic;

namespace Monitor.Shared.Alerting;

/// <summary>
/// What the engine judged on its last pass, in case a console asks why a host shows clear. The single
/// instance is replaced wholesale so a request never sees a half-updated picture.
/// </summary>
public sealed class AlertEngineSnapshot
{
    /// <summary>When that pass ran, so the UI can distinguish "clear" from "not judged yet".</summary>
    public required DateTime PassUtc { get; init; }

    /// <summary>When resident judgement began, which bounds how long an agent silence can be measured.</summary>
    public required DateTime ObservingSinceUtc { get; init; }

    /// <summary>The instances the engine held in state - i.e. everything that was breaching - at that pass.</summary>
    public required IReadOnlyList<AlertInstanceSnapshot> Instances { get; init; }

    /// <summary>Which rule/server pairs had their condition evaluated this pass.</summary>
    public required IReadOnlySet<string> Judged { get; init; }

    /// <summary>
    /// Which rule/server pairs were reading-based but skipped for stale telemetry, so the UI can show
    /// "could not judge" rather than a false all-clear.
    /// </summary>
    public required IReadOnlySet<string> SkippedStale { get; init; }

    /// <summary>
    /// Joins the ids with "|", e.g. rule "r1" on server "s2" gives "r1|s2". Judged and SkippedStale
    /// hold keys in this form.
    /// </summary>
    public static string PairKey(string ruleId, string serverId) => ruleId + "|" + serverId;
}
