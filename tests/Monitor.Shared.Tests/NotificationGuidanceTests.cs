/*
 * Checks NotificationGuidance.For, which builds advice for an alarm from the rule that raised it
 * and its host. The advice holds the rule's current fields and a runbook link that may be refused.
 * Its contact comes from the rule first, otherwise from a host in the same tenant.
 */
using Monitor.Shared.Alerting;
using Monitor.Shared.Notifications;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Tests;

public class NotificationGuidanceTests
{
    /// <summary>
    /// The tenant is padded and capitalised differently from the rule's, so matching the rule
    /// depends on tenant ids being normalised.
    /// </summary>
    private static readonly Notification Alarm = new() { NotificationID = 42, TenantId = "Acme ", AlertOrigin = new AlertOrigin { RuleId = "r1", ServerId = "s1" } };

    private static AlertRule Rule(string tenant = "acme", string runbook = "https://wiki.example.com/disk", string contact = "") =>
        new()
        {
            Id = "r1", TenantId = tenant, Name = "Disk low", ConditionType = AlertConditionType.DiskSpaceLow, Enabled = false,
            Description = "keeps logs writable", Remedy = "clear the temp folder", RunbookUrl = runbook, Contact = contact
        };

    [Fact]
    public void Guidance_reads_the_rule_as_it_is_now()
    {
        // Enabled false comes back as RuleEnabled false. The host contact is used, trimmed,
        // because the rule's contact is empty.
        var guidance = NotificationGuidance.For(Alarm, Rule(), new Server { TenantId = "acme", Contact = " ops@example.com " });

        Assert.NotNull(guidance);
        Assert.True(guidance.RuleExists);
        Assert.Equal((42L, "r1", "Disk low", AlertConditionType.DiskSpaceLow, false), (guidance.NotificationID, guidance.RuleId, guidance.RuleName, guidance.ConditionType, guidance.RuleEnabled));
        Assert.Equal(("keeps logs writable", "clear the temp folder", "https://wiki.example.com/disk"), (guidance.Description, guidance.Remedy, guidance.RunbookUrl));
        Assert.Equal(("ops@example.com", GuidanceContactSource.Host), (guidance.Contact, guidance.ContactSource));
    }

    [Fact]
    public void A_notification_no_rule_raised_has_no_guidance()
    {
        // A notification with no AlertOrigin gets null, even when a rule is supplied.
        Assert.Null(NotificationGuidance.For(new Notification { NotificationID = 1 }, Rule(), null));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void A_deleted_rule_or_one_of_another_tenant_gives_only_the_alarms_identity(bool otherTenant)
    {
        var guidance = NotificationGuidance.For(Alarm, otherTenant ? Rule(tenant: "globex") : null, null);

        Assert.NotNull(guidance);
        // Both cases keep the notification and rule ids but report RuleExists false and leave rule
        // text such as Remedy empty.
        Assert.Equal((42L, "r1", false, ""), (guidance.NotificationID, guidance.RuleId, guidance.RuleExists, guidance.Remedy));
    }

    [Fact]
    public void A_refused_runbook_link_is_left_empty()
    {
        Assert.Equal(string.Empty, NotificationGuidance.For(Alarm, Rule(runbook: "javascript:alert(1)"), null)!.RunbookUrl);
    }

    /// <summary>
    /// A trimmed rule contact wins, and a blank one falls back to the host. A host of another
    /// tenant, or a blank host contact, gives no contact.
    /// </summary>
    [Theory]
    [InlineData(" dba@example.com ", "acme", "ops@example.com", "dba@example.com", GuidanceContactSource.Rule)]
    [InlineData("  ", "acme", "ops@example.com", "ops@example.com", GuidanceContactSource.Host)]
    [InlineData("", "globex", "ops@example.com", "", GuidanceContactSource.None)]
    [InlineData("", "acme", " ", "", GuidanceContactSource.None)]
    public void The_rules_contact_comes_ahead_of_its_own_tenants_hosts(string ruleContact, string hostTenant, string hostContact, string expected, GuidanceContactSource source)
    {
        var guidance = NotificationGuidance.For(Alarm, Rule(contact: ruleContact), new Server { TenantId = hostTenant, Contact = hostContact });

        Assert.Equal((expected, source), (guidance!.Contact, guidance.ContactSource));
    }
}
