/*
 * Checks how an AlertRule stores its condition as a type number plus JSON and reads it back. It
 * also covers how unknown types and blank JSON are handled and what Validate checks. Round trips
 * run for one instance of each of the four condition kinds and compare serialised forms, because
 * the conditions do not compare by value. Further cases fix rule behaviour: a failed SetCondition
 * leaves the rule as it was, and Validate checks the runbook link and the target before the
 * condition.
 */
using Monitor.Shared.Alerting;

namespace Monitor.Shared.Tests;

public class AlertRuleTests
{
    public static TheoryData<IAlertCondition> Conditions => new()
    {
        new ServiceStoppedCondition { ServiceName = "Spooler" },
        new DiskSpaceLowCondition { DiskName = "C:", MinFreePercent = 12.5, MinFreeGb = 4 },
        new AgentSilentCondition { SilentForMinutes = 15 },
        new PortCheckCondition { Host = "db.internal", Port = 5432 },
    };

    [Theory]
    [MemberData(nameof(Conditions))]
    public void A_condition_set_on_a_rule_reads_back_with_its_type_and_settings(IAlertCondition condition)
    {
        var rule = new AlertRule { Name = "rule" };

        rule.SetCondition(condition);
        var back = rule.GetCondition();

        Assert.Equal(condition.Type, rule.ConditionType);
        Assert.IsType(condition.GetType(), back);
        // Equal serialised forms show every setting survived the JSON round trip.
        Assert.Equal(AlertConditions.Serialize(condition), AlertConditions.Serialize(back));
        rule.Validate();
    }

    [Fact]
    public void A_condition_that_fails_validation_leaves_the_rule_unchanged()
    {
        var rule = new AlertRule();
        rule.SetCondition(new AgentSilentCondition { SilentForMinutes = 5 });
        var json = rule.ConditionJson;

        // A DiskSpaceLowCondition with no thresholds fails validation. The assertions below show
        // SetCondition validates before storing, so the earlier type and JSON stay in place.
        Assert.ThrowsAny<ArgumentException>(() => rule.SetCondition(new DiskSpaceLowCondition()));

        Assert.Equal(AlertConditionType.AgentSilent, rule.ConditionType);
        Assert.Equal(json, rule.ConditionJson);
    }

    [Fact]
    public void An_unknown_condition_type_throws_an_argument_exception()
    {
        // No enum member has the value 99, so neither reading nor validating can build a
        // condition.
        var rule = new AlertRule { ConditionType = (AlertConditionType)99 };

        Assert.ThrowsAny<ArgumentException>(() => rule.GetCondition());
        Assert.ThrowsAny<ArgumentException>(() => rule.Validate());
    }

    [Theory]
    [InlineData(null)]
    [InlineData("")]
    [InlineData("  ")]
    [InlineData("null")]
    public void Blank_json_reads_as_the_defaults(string? json)
    {
        // Null, empty, whitespace and the JSON literal null all produce a condition with its
        // default settings instead of throwing.
        var condition = Assert.IsType<DiskSpaceLowCondition>(AlertConditions.Deserialize(AlertConditionType.DiskSpaceLow, json));

        Assert.Equal(string.Empty, condition.DiskName);
        Assert.Null(condition.MinFreePercent);
        Assert.Null(condition.MinFreeGb);
    }

    [Fact]
    public void Stored_property_names_are_read_ignoring_case()
    {
        var condition = Assert.IsType<AgentSilentCondition>(AlertConditions.Deserialize(AlertConditionType.AgentSilent, "{\"silentforminutes\":7}"));

        Assert.Equal(7, condition.SilentForMinutes);
    }

    [Theory]
    [InlineData("", true)]
    [InlineData("http://wiki.example.com/runbooks/spooler", true)]
    [InlineData(" https://wiki.example.com/runbooks/spooler ", true)]
    [InlineData("javascript:alert(1)", false)]
    [InlineData("file:///etc/passwd", false)]
    [InlineData("/runbooks/spooler", false)]
    [InlineData("runbooks/spooler", false)]
    public void Validate_allows_only_an_empty_or_web_runbook_link(string url, bool allowed)
    {
        // Only an empty link or an absolute http or https address, surrounding spaces ignored, is
        // accepted. Other schemes and relative paths are refused, and Validate agrees with
        // IsRunbookUrl.
        var rule = new AlertRule { RunbookUrl = url };
        rule.SetCondition(new AgentSilentCondition());

        var error = Record.Exception(rule.Validate);

        Assert.Equal(allowed, error is null);
        Assert.Equal(allowed, AlertRule.IsRunbookUrl(url));
    }

    [Fact]
    public void Validate_checks_the_target_before_the_condition()
    {
        // This rule never had a condition set, and its target combines a server with a group. The
        // error naming ServerId shows the target is rejected first.
        var rule = new AlertRule { Target = new AlertTarget { ServerId = "s1", ServerGroupId = "g1" } };

        var error = Assert.ThrowsAny<ArgumentException>(rule.Validate);

        Assert.Equal("ServerId", error.ParamName);
    }
}
