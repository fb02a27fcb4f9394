// A caller's view of the library: one host reporting two disks, one of them nearly full, judged by a
// low-disk-space rule.
using Monitor.Shared.Alerting;
using Monitor.Shared.ServerInformation;

// The host's TenantId has to match the rule's TenantId below, or AlertRuleForHost.For leaves the
// rule out for this host.
var server = new Server { Id = "srv-1", Name = "web-01", TenantId = "acme", LastReportedUtc = DateTime.UtcNow };

var telemetry = new ServerTelemetrySnapshot
{
    Resource = new ResourceInfo
    {
        ServerId = server.Id,
        Disks =
        [
            new DiskInfo { DiskName = "/var", DiskSize = 250, DiskFreeSpace = 12 },
            new DiskInfo { DiskName = "/data", DiskSize = 500, DiskFreeSpace = 320 }
        ]
    }
};

var rule = new AlertRule { Id = "rule-1", TenantId = "acme", Name = "Disk space low" };
// For the disk data above, /var has 12 of 250 GB free, which is 4.8%, under both limits. /data has
// 320 of 500 GB free, which is 64%.
rule.SetCondition(new DiskSpaceLowCondition { MinFreePercent = 10, MinFreeGb = 20 });

// Each row pairs a rule with the selector of its target that took this host in.
foreach (var row in AlertRuleForHost.For([rule], server))
{
    var condition = row.Rule.GetCondition();
    Console.WriteLine($"{row.Rule.Name} on {server.Name} ({row.MatchedBy}): {condition.Describe()}");

    // A fresh context is built per rule. ObservingSinceUtc is left unset, so silence is measured
    // from the host's last report alone.
    var context = new AlertEvaluationContext { Server = server, Telemetry = telemetry, NowUtc = DateTime.UtcNow };
    // Each observation is one subject, such as one disk. Its leading key field is discarded here.
    foreach (var (_, breaching, subject, detail) in condition.Evaluate(context))
    {
        Console.WriteLine($"  {subject}: {(breaching ? "BREACHING" : "clear")} - {detail}");
    }
}
