/*
 * Checks NotificationRules, which turns an add request into a draft with trimmed fields, filled
 * defaults and a dedup key. It also matches reported notifications, filters by tenant and merges
 * repeats. The tests also cover how NotificationSetup orders the keys it resolves defaults from.
 */
using Monitor.Shared.Alerting;
using Monitor.Shared.Notifications;

namespace Monitor.Shared.Tests;

public class NotificationRulesTests
{
    /// <summary>
    /// Application and process names are padded, so each draft test also checks trimming.
    /// </summary>
    private static AddRequest Request(string? system = "Sys", string message = "Disk full", string? value = null, string? category = null, int? priority = null) =>
        new() { TenantId = "acme", ApplicationName = " App ", SystemName = system, ProcessName = " Backup ", NotificationMessage = message, Value = value, Category = category, Priority = priority };

    [Fact]
    public void A_request_is_drafted_with_its_setups_defaults()
    {
        var setup = new NotificationSetup { DefaultCategory = "Storage", DefaultPriority = 2, ShowMinutesAfterHandled = 15 };
        var origin = new AlertOrigin { RuleId = "r1", ServerId = "s1" };
        var request = Request(value: " 91% ");
        request.AlertOrigin = origin;

        var draft = NotificationRules.Draft(request, setup.ToDefaults());

        // The value is trimmed and appended to the message in double quotes. The key joins tenant,
        // application, system, process, category and message in lower case with pipes.
        Assert.Equal(new NotificationDraft
        {
            TenantId = "acme", ApplicationName = "App", SystemName = "Sys", ProcessName = "Backup", NotificationMessage = "Disk full\"91%\"",
            Category = "Storage", Priority = 2, DedupKey = "acme|app|sys|backup|storage|disk full\"91%\"", ShowMinutesAfterHandled = 15, AlertOrigin = origin
        }, draft);
    }

    [Theory]
    [InlineData("")]
    [InlineData("  ")]
    public void A_request_with_no_message_drafts_nothing(string message)
    {
        // The result is null even though a value is present: a value alone does not make a
        // message.
        Assert.Null(NotificationRules.Draft(Request(message: message, value: "91%"), new NotificationDefaults("x", 1, null)));
    }

    [Theory]
    [InlineData(null, "Unknown")]
    [InlineData(" ", "Blank")]
    [InlineData(" Sys ", "Sys")]
    public void A_missing_system_is_unknown_and_a_blank_one_blank(string? system, string expected)
    {
        Assert.Equal(expected, NotificationRules.Draft(Request(system: system))!.SystemName);
    }

    /// <summary>
    /// Defaults apply only to null, so an empty category is kept, and without defaults Default and
    /// 3 are used. A set priority below 1, such as 0 or -2, is raised to 1 rather than replaced by
    /// the default 2.
    /// </summary>
    [Theory]
    [InlineData(null, null, false, "Default", 3)]
    [InlineData(null, null, true, "Storage", 2)]
    [InlineData("", 5, true, "", 5)]
    [InlineData(" Ops ", 0, false, "Ops", 1)]
    [InlineData(null, -2, true, "Storage", 1)]
    public void Defaults_fill_only_what_the_request_left_null(string? category, int? priority, bool withDefaults, string expectedCategory, int expectedPriority)
    {
        var draft = NotificationRules.Draft(Request(category: category, priority: priority), withDefaults ? new NotificationDefaults("Storage", 2, null) : null)!;

        Assert.Equal((expectedCategory, expectedPriority), (draft.Category, draft.Priority));
    }

    [Fact]
    public void The_dedup_key_ignores_priority_and_escapes_pipes()
    {
        Assert.Equal(NotificationRules.Draft(Request(priority: 1))!.DedupKey, NotificationRules.Draft(Request(priority: 4))!.DedupKey);
        Assert.NotEqual(NotificationRules.DedupKeyFor("t", "a|b", "c", "p", "x", "m"), NotificationRules.DedupKeyFor("t", "a", "b|c", "p", "x", "m"));
        // A pipe becomes \| and a backslash becomes \\, so fields cannot run together, as the a|b
        // versus b|c pair shows. Tenant and message are lowercased.
        Assert.Equal("t|a\\|b|c\\\\|p|x|m", NotificationRules.DedupKeyFor("T", "a|b", "c\\", "p", "x", "M"));
    }

    [Fact]
    public void Setups_resolve_most_specific_first_without_repeats()
    {
        // Keys narrow from tenant, application, system and process down to tenant alone, each
        // trimmed and lowercased. With no process the full key equals the next one, so it appears
        // once.
        Assert.Equal(new[] { "t|a|s|p", "t|a|s|", "t|a||", "t||s|", "t|||" }, NotificationSetup.ResolutionOrder("T", " A ", "s", "P"));
        Assert.Equal(new[] { "t|a|s|", "t|a||", "t||s|", "t|||" }, NotificationSetup.ResolutionOrder("t", "a", "s", null!));
        // KeyFor lowercases and escapes the pipe yet keeps the leading space, and an empty process
        // leaves a trailing empty field.
        Assert.Equal(" t\\|x|a|s|", NotificationSetup.KeyFor(" T|x", "a", "s", ""));
        Assert.Equal("App / any system / any process", new NotificationSetup { ApplicationName = "App", SystemName = " " }.Scope());
    }

    [Theory]
    [InlineData(null, new long[] { 1, 2, 3 })]
    [InlineData("", new long[] { 3 })]
    [InlineData(" backup ", new long[] { 1 })]
    public void Reported_notifications_match_on_message_and_value_and_the_named_process(string? process, long[] expected)
    {
        var candidates = new List<Notification>
        {
            new() { NotificationID = 1, ProcessName = "Backup", NotificationMessage = "Disk full\"91%\"" },
            new() { NotificationID = 2, ProcessName = "Web", NotificationMessage = "disk FULL\"91%\"" },
            new() { NotificationID = 3, ProcessName = "", NotificationMessage = "Disk full\"91%\"" },
            new() { NotificationID = 4, ProcessName = "", NotificationMessage = "Disk full\"80%\"" },
            new() { NotificationID = 5, ProcessName = "", NotificationMessage = "Disk full" },
        };

        // The request's message is trimmed, the value is appended in quotes, and the result is
        // compared ignoring case. A null process matches any process, an empty one matches only an
        // empty process, and a named one is trimmed and compared ignoring case.
        var matched = NotificationRules.Matching(candidates, new HandleReportedRequest { NotificationMessage = " Disk full ", Value = "91%", ProcessName = process });

        Assert.Equal(expected, matched.Select(notification => notification.NotificationID));
    }

    [Theory]
    [InlineData(null, new long[] { 1, 2, 3 })]
    [InlineData(" ACME", new long[] { 1, 2 })]
    [InlineData("", new long[] { 3 })]
    public void The_tenant_filter_compares_normalised_ids(string? tenant, long[] expected)
    {
        // Null means no filter. Otherwise ids are trimmed and compared ignoring case, and an empty
        // filter matches the null tenant.
        var notifications = new[]
        {
            new Notification { NotificationID = 1, TenantId = "acme" },
            new Notification { NotificationID = 2, TenantId = "Acme " },
            new Notification { NotificationID = 3, TenantId = null! },
        };

        Assert.Equal(expected, NotificationRules.InTenant(notifications, tenant).Select(notification => notification.NotificationID));
    }

    [Fact]
    public void Merging_keeps_the_higher_priority_and_the_existing_origin()
    {
        var existing = new AlertOrigin { RuleId = "r1" };
        var incoming = new AlertOrigin { RuleId = "r2" };

        // The larger number wins in either order. The existing origin is kept unless it is null.
        Assert.Equal(4, NotificationRules.MergePriority(4, 2));
        Assert.Equal(4, NotificationRules.MergePriority(2, 4));
        Assert.Same(existing, NotificationRules.MergeOrigin(existing, incoming));
        Assert.Same(incoming, NotificationRules.MergeOrigin(null, incoming));
    }
}
