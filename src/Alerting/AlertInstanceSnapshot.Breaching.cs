namespace Monitor.Shared.Alerting;

public sealed partial record AlertInstanceSnapshot
{
    /// <summary>True while the instance breaches; an instance that has cleared has no BreachingSince.</summary>
    public bool Breaching => BreachingSince is not null;
}
