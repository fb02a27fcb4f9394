/*
 * Checks DiskSpaceLowCondition through an AlertRule. Each reported disk becomes one observation,
 * which breaches when free space is at or below the percent or gigabyte threshold. A named disk
 * narrows the check to that disk, and Validate demands at least one threshold within range.
 */
using Monitor.Shared.Alerting;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Tests;

public class DiskSpaceLowConditionTests
{
    /// <summary>
    /// Evaluates what GetCondition returns after SetCondition, so a threshold lost in the rule's
    /// stored form would show as a wrong result. The server is named web-01 because that name
    /// appears in the expected messages.
    /// </summary>
    private static IReadOnlyList<ConditionObservation> Evaluate(DiskSpaceLowCondition condition, List<DiskInfo>? disks)
    {
        var rule = new AlertRule();
        rule.SetCondition(condition);
        var telemetry = new ServerTelemetrySnapshot { Resource = new ResourceInfo { Disks = disks } };
        return rule.GetCondition().Evaluate(new AlertEvaluationContext { Server = new Server { Name = "web-01" }, Telemetry = telemetry, NowUtc = DateTime.UtcNow });
    }

    [Fact]
    public void Each_disk_gives_one_observation_breaching_below_a_threshold()
    {
        var disks = new List<DiskInfo>
        {
            new() { DiskName = "C:", DiskSize = 250, DiskFreeSpace = 20 },
            new() { DiskName = "D:", DiskSize = 300, DiskFreeSpace = 123.4 },
        };

        var observations = Evaluate(new DiskSpaceLowCondition { MinFreePercent = 10 }, disks);

        // C: has 20 of 250 free, which is 8% and below 10%, so it breaches. D: has 123.4 of 300,
        // which is 41.13%, shown rounded to one decimal.
        Assert.Equal(new[]
        {
            new ConditionObservation("C:", true, "C:", "Disk C: on web-01 is below 10% free"),
            new ConditionObservation("D:", false, "D:", "Disk D: on web-01 has 41.1% (123.4 GB) free"),
        }, observations);
    }

    /// <summary>
    /// In row six, 40 of 1000 GB is 4%, above the 1% floor, but 40 GB is under 50 GB, so one
    /// threshold alone breaches. The last row expects an empty zero-size disk to breach.
    /// </summary>
    [Theory]
    [InlineData(10.0, null, 100.0, 10.0, true)]
    [InlineData(10.0, null, 100.0, 10.5, false)]
    [InlineData(null, 5.0, 1000.0, 5.0, true)]
    [InlineData(null, 5.0, 1000.0, 5.5, false)]
    [InlineData(10.0, 5.0, 100.0, 8.0, true)]
    [InlineData(1.0, 50.0, 1000.0, 40.0, true)]
    [InlineData(10.0, 5.0, 1000.0, 500.0, false)]
    [InlineData(10.0, null, 0.0, 0.0, true)]
    public void Either_threshold_breaches_alone_and_a_reading_equal_to_it_breaches(double? percent, double? gigabytes, double size, double free, bool breaching)
    {
        var disks = new List<DiskInfo> { new() { DiskName = "C:", DiskSize = size, DiskFreeSpace = free } };

        var observation = Assert.Single(Evaluate(new DiskSpaceLowCondition { MinFreePercent = percent, MinFreeGb = gigabytes }, disks));

        Assert.Equal(breaching, observation.Breaching);
    }

    [Fact]
    public void Naming_a_disk_watches_that_disk_alone_ignoring_case()
    {
        var disks = new List<DiskInfo> { new() { DiskName = "C:", DiskSize = 100, DiskFreeSpace = 1 }, new() { DiskName = "C:\\Data", DiskSize = 100, DiskFreeSpace = 1 } };

        // The lower-case name matches C: but not C:\Data, so the match ignores case yet is not a
        // prefix match.
        var observation = Assert.Single(Evaluate(new DiskSpaceLowCondition { DiskName = "c:", MinFreeGb = 5 }, disks));

        Assert.Equal("C:", observation.SubId);
    }

    [Fact]
    public void No_disk_list_gives_no_observations()
    {
        Assert.Empty(Evaluate(new DiskSpaceLowCondition { MinFreeGb = 5 }, null));
    }

    /// <summary>
    /// Percent must lie above 0 and at most 100, and gigabytes above 0. One out-of-range value
    /// fails the whole condition even when the other value is fine.
    /// </summary>
    [Theory]
    [InlineData(null, null, false)]
    [InlineData(0.0, null, false)]
    [InlineData(100.5, null, false)]
    [InlineData(null, 0.0, false)]
    [InlineData(10.0, -1.0, false)]
    [InlineData(100.0, null, true)]
    [InlineData(null, 0.5, true)]
    public void A_condition_needs_one_threshold_in_range(double? percent, double? gigabytes, bool valid)
    {
        var error = Record.Exception(new DiskSpaceLowCondition { MinFreePercent = percent, MinFreeGb = gigabytes }.Validate);

        Assert.Equal(valid, error is null);
    }
}
