using System.Globalization;
using System.Text.Json.Serialization;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Alerting;

/// <summary>
///     Free space on a disk has fallen below a threshold: a percentage of the disk free, free gigabytes, or both.
///     <para>
///         One rule watches every disk by default and yields one observation per disk, keyed on the disk's
///         name; naming a disk watches that disk alone.
///     </para>
///     <para>
///         Free space changes slowly, so the reading must come from the latest telemetry received rather than
///         from the store: a host that has stopped reporting its disks must not look like one with plenty of
///         free space. A reading not received recently makes the rule not judged on that pass.
///     </para>
/// </summary>
public sealed class DiskSpaceLowCondition : IAlertCondition
{
    /// <summary>The disk to watch, matched case-insensitively against the whole drive name; empty watches every disk.</summary>
    public string DiskName { get; set; } = string.Empty;

    /// <summary>Breach below this percentage of the disk free; at least one threshold must be set.</summary>
    public double? MinFreePercent { get; set; }

    /// <summary>Breach below this many gigabytes free; at least one threshold must be set.</summary>
    public double? MinFreeGb { get; set; }

    public AlertConditionType Type => AlertConditionType.DiskSpaceLow;

    /// <summary>
    /// A disk reading must come from current telemetry; without it the pass leaves this rule not
    /// judged rather than trusting old figures.
    /// </summary>
    [JsonIgnore] public bool RequiresFreshTelemetry => true;

    /// <summary>
    /// Every host is watched; a host sending no disk list simply yields no observations.
    /// </summary>
    public string? NotWatchedReason( Server server )
    {
        return null;
    }

    public void Validate()
    {
        // With neither threshold set the rule could never breach, so that is rejected. Any
        // threshold set must be in range: percent in (0, 100], gigabytes above 0.
        if ( MinFreePercent is null && MinFreeGb is null )
            throw new ArgumentException( "A disk-space condition must set a percentage threshold, a size threshold, or both", nameof(MinFreePercent) );

        if ( MinFreePercent is <= 0 or > 100 )
            throw new ArgumentException( "MinFreePercent must be between 0 and 100", nameof(MinFreePercent) );
        if ( MinFreeGb is <= 0 )
            throw new ArgumentException( "MinFreeGb must be greater than 0", nameof(MinFreeGb) );
    }

    public string Describe()
    {
        return ( string.IsNullOrWhiteSpace( DiskName ) ? "any disk" : $"disk {DiskName}" ) + " below " + Thresholds();
    }

    private string Thresholds()
    {
        List<string> parts = [];
        if ( MinFreePercent is { } percent )
            parts.Add( $"{percent}% free" );
        if ( MinFreeGb is { } gigabytes )
            parts.Add( $"{gigabytes} GB free" );
        return string.Join( " or ", parts );
    }

    public IReadOnlyList<ConditionObservation> Evaluate( AlertEvaluationContext context )
    {
        ArgumentNullException.ThrowIfNull( context );

        // No disk list means nothing to observe, so the rule yields no rows and no disk reads as
        // OK.
        List<DiskInfo>? disks = context.Telemetry.Resource?.Disks;
        if ( disks is null )
            return Array.Empty<ConditionObservation>();

        List<ConditionObservation> observations = new List<ConditionObservation>();
        foreach ( DiskInfo disk in disks )
        {
            // An empty name matches every disk; otherwise only an exact, case-insensitive match on
            // the whole name passes.
            if ( !string.IsNullOrWhiteSpace( DiskName ) &&
                 !string.Equals( disk.DiskName, DiskName, StringComparison.OrdinalIgnoreCase ) )
                continue;

            // A disk reporting no size counts as 0% free, so a percentage threshold breaches on
            // it. Example: 20 free of 250 is 8%, which breaches a 10% threshold.
            double percentFree = disk.DiskSize > 0 ? disk.DiskFreeSpace / disk.DiskSize * 100.0 : 0;
            double gbFree      = disk.DiskFreeSpace;
            // Either set threshold breaches on its own. A reading equal to a threshold counts as
            // breaching.
            bool breaching = MinFreePercent is { } percent && percentFree <= percent ||
                             MinFreeGb is { } gigabytes && gbFree <= gigabytes;

            string detail = breaching
                                ? $"Disk {disk.DiskName} on {context.Server.Name} is below {Thresholds()}"
                                : $"Disk {disk.DiskName} on {context.Server.Name} has {Number( percentFree )}% ({Number( gbFree )} GB) free";
            // Both the key and the subject are the disk name, so each disk stays its own instance
            // across passes.
            observations.Add( new ConditionObservation( disk.DiskName, breaching, disk.DiskName, detail ) );
        }

        return observations;
    }

    private static string Number( double value )
    {
        // Invariant culture with at most one decimal: 12.34 gives "12.3" and 40 gives "40".
        return value.ToString( "0.#", CultureInfo.InvariantCulture );
    }
}
