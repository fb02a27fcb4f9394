namespace Monitor.Shared.Alerting;

/// <summary>Which of a target's selectors took a host in, or None when the target does not take it.</summary>
public enum AlertTargetMatch
{
    None,
    Host,
    Group,
    Environment,
    GroupAndEnvironment,
    EveryHost
}

/// <summary>How a rule stands on a host: judged, or why it was not.</summary>
public enum HostRuleJudgement
{
    Judged,
    NothingToJudge,
    NotYetEvaluated,
    NotJudgedStale,
    AlertingOff,
    NotWatched,
    Disabled
}

/// <summary>
///     Worst first: rows are sorted ascending on this value.
/// </summary>
public enum RuleInstanceStatus
{
    InAlarm,
    HandledStillBreaching,
    InGrace,
    Suppressed,
    Ok
}

/// <summary>Where an alarm's contact came from.</summary>
public enum GuidanceContactSource
{
    None,
    Rule,
    Host
}
