/*
 * Checks how rules are picked and ordered for one host and which selector of a target takes it in.
 * The host's tenant id " Acme " has spaces and capitals, so tenant ids must be normalised to match
 * the rules' "acme" and "ACME". For keeps the rules of the host's tenant whose target matches, and
 * puts enabled ones first, each part ordered by name. It also gives each row the condition's
 * not-watched reason. The target tests show that selector ids compare exactly, that group and
 * environment must both match when both are set, and that a server id excludes the other
 * selectors.
 */
using Monitor.Shared.Alerting;
using Monitor.Shared.ServerInformation;

namespace Monitor.Shared.Tests;

public class AlertTargetTests
{
    private static readonly Server Host = new() { Id = "s1", TenantId = " Acme ", ServerGroupId = "g1", ServerEnvironmentId = "e1" };

    private static AlertRule Rule(string name, string tenant = "acme", bool enabled = true, AlertTarget? target = null)
    {
        // Every rule gets an AgentSilentCondition, so a row's not-watched reason comes from the
        // host unless a test swaps the condition.
        var rule = new AlertRule { Id = name, Name = name, TenantId = tenant, Enabled = enabled, Target = target ?? new AlertTarget() };
        rule.SetCondition(new AgentSilentCondition());
        return rule;
    }

    [Fact]
    public void A_hosts_rule_list_holds_its_tenants_matching_rules_enabled_first_by_name()
    {
        var rules = new[]
        {
            Rule("beta", target: new AlertTarget { ServerGroupId = "g1" }),
            Rule("aardvark", enabled: false),
            Rule("Alpha", tenant: "ACME", target: new AlertTarget { ServerId = "s1" }),
            Rule("other tenant", tenant: "globex"),
            Rule("other group", target: new AlertTarget { ServerGroupId = "g2" }),
        };

        // "other tenant" is dropped for its tenant and "other group" for targeting g2. The
        // disabled "aardvark" matches every host and is kept, but sorts last despite its name.
        var rows = AlertRuleForHost.For(rules, Host);

        Assert.Equal(new[] { "Alpha", "beta", "aardvark" }, rows.Select(row => row.Rule.Name));
        Assert.Equal(new[] { AlertTargetMatch.Host, AlertTargetMatch.Group, AlertTargetMatch.EveryHost }, rows.Select(row => row.MatchedBy));
    }

    [Fact]
    public void A_rule_list_carries_each_conditions_not_watched_reason_and_survives_an_unreadable_one()
    {
        var probe = Rule("probe");
        probe.SetCondition(new PortCheckCondition { Host = "db", Port = 1433 });
        var unreadable = Rule("unreadable");
        unreadable.ConditionType = (AlertConditionType)99;

        // All three rules are enabled, so rows come back by name: probe, silent, unreadable. The
        // host advertises no capabilities and has never reported, which explains the first two
        // reasons. The unreadable type gives a reason instead of throwing.
        var rows = AlertRuleForHost.For(new[] { probe, unreadable, Rule("silent") }, Host);

        Assert.Equal("its agent cannot run connectivity probes", rows[0].NotWatchedReason);
        Assert.Equal("it has never reported, so there is no silence to measure yet", rows[1].NotWatchedReason);
        Assert.Equal("this Dashboard cannot read the rule's sensor", rows[2].NotWatchedReason);
    }

    [Theory]
    [InlineData("", "", "", AlertTargetMatch.EveryHost)]
    [InlineData("s1", "", "", AlertTargetMatch.Host)]
    [InlineData("", "g1", "", AlertTargetMatch.Group)]
    [InlineData("", "", "e1", AlertTargetMatch.Environment)]
    [InlineData("", "g1", "e1", AlertTargetMatch.GroupAndEnvironment)]
    [InlineData("S1", "", "", AlertTargetMatch.None)]
    [InlineData("", "G1", "", AlertTargetMatch.None)]
    [InlineData("", "g1", "e2", AlertTargetMatch.None)]
    [InlineData(" ", "", "", AlertTargetMatch.None)]
    public void MatchFor_names_the_selector_that_takes_the_host(string serverId, string groupId, string environmentId, AlertTargetMatch expected)
    {
        // Ids are not trimmed or case-folded: "S1", "G1" and a single space all miss. With both
        // group and environment set, a wrong environment misses even though the group matches.
        var target = new AlertTarget { ServerId = serverId, ServerGroupId = groupId, ServerEnvironmentId = environmentId };

        Assert.Equal(expected, target.MatchFor(Host));
        Assert.Equal(expected != AlertTargetMatch.None, target.Matches(Host));
    }

    [Theory]
    [InlineData("s1", "", "", true, "server s1")]
    [InlineData("", "g1", "e1", true, "group g1 and environment e1")]
    [InlineData("", "", "e1", true, "environment e1")]
    [InlineData("", "", "", true, "every server")]
    [InlineData("s1", "g1", "", false, null)]
    [InlineData("s1", "", "e1", false, null)]
    public void A_target_names_one_host_or_constrains_by_group_and_environment(string serverId, string groupId, string environmentId, bool valid, string? description)
    {
        // Naming a server together with a group or an environment is invalid. Group and
        // environment alone, or together, are allowed, and all-empty describes every server.
        var target = new AlertTarget { ServerId = serverId, ServerGroupId = groupId, ServerEnvironmentId = environmentId };

        var error = Record.Exception(target.Validate);

        Assert.Equal(valid, error is null);
        if (valid)
            Assert.Equal(description, target.Describe());
        else
            Assert.IsType<ArgumentException>(error);
    }
}
