/*
 * Holds one rule/host alert instance as the engine saw it at a pass; every property shown is
 * init-only, so a built snapshot keeps its values.
 */
using System;

namespace Monitor.Shared.Alerting;

/// <summary>One alert instance as the engine held it at a pass.</summary>
public sealed partial record AlertInstanceSnapshot
{
    public required string RuleId { get; init; }
    public required string ServerId { get; init; }
    public required string Subject { get; init; }
    public required string Detail { get; init; }
    public DateTime? BreachingSince { get; init; }
    public int ForSeconds { get; init; }
    public DateTime? SuppressedUntilUtc { get; init; }
    public long? ActiveNotificationId { get; init; }
    public DateTime LastSignalledUtc { get; init; }
}
