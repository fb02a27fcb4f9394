/*
 * Checks small shared helpers: clamped number parsing, date display and relative time text,
 * shallow edit copies, a pass that replaces null strings across an object graph, and select-item
 * lookup and copying.
 */
using System.Globalization;
using Monitor.Shared.Alerting;
using Monitor.Shared.ClientRegistrations;
using Monitor.Shared.Extensions;
using Monitor.Shared.General;
using Monitor.Shared.Security;

namespace Monitor.Shared.Tests;

public class HelperTests
{
    /// <summary>
    /// Fixes the culture to invariant so that separators and formats in the expected strings do not
    /// depend on the machine.
    /// </summary>
    public HelperTests() => CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

    /// <summary>
    /// Out-of-range numbers clamp to the nearer bound. Text that does not parse, and null, fall
    /// back to the lower bound 1.
    /// </summary>
    [Theory]
    [InlineData("50", 50)]
    [InlineData("250", 100)]
    [InlineData("-5", 1)]
    [InlineData("abc", 1)]
    [InlineData(null, 1)]
    public void Text_is_read_as_a_whole_number_clamped_into_the_interval(string? text, int expected)
    {
        Assert.Equal(expected, text!.AsIntInInterval(1, 100));
    }

    [Fact]
    public void Today_reads_Today_with_or_without_its_time()
    {
        var now = DateTime.Now;

        Assert.Equal("Today", now.Output(includeTime: false));
        Assert.Equal("Today " + now.ToString("HH:mm:ss"), now.Output());
    }

    [Fact]
    public void Another_day_shows_its_date_and_another_year_keeps_its_year()
    {
        var now = DateTime.Now;

        // With skipDayIfToday false, today prints day/month and time. A date in another year adds
        // the year between the date and the time.
        Assert.Equal(now.ToString("dd/MM HH:mm:ss"), now.Output(skipDayIfToday: false));
        Assert.Equal("03/02 2001 04:05:06", new DateTime(2001, 2, 3, 4, 5, 6).Output());
        Assert.Equal("03/02 2001", ((DateTime?)new DateTime(2001, 2, 3, 4, 5, 6)).Output(includeTime: false));
        Assert.Equal(string.Empty, ((DateTime?)null).Output());
    }

    /// <summary>
    /// Negative seconds lie in the past, and the +60 row shows that a time ahead still reads Just
    /// now. -90 seconds gives 1 minute and -150 minutes gives 2 hours, so counts are rounded down.
    /// </summary>
    [Theory]
    [InlineData(-30, "Just now")]
    [InlineData(60, "Just now")]
    [InlineData(-90, "1 minute ago")]
    [InlineData(-59 * 60, "59 minutes ago")]
    [InlineData(-61 * 60, "1 hour ago")]
    [InlineData(-150 * 60, "2 hours ago")]
    [InlineData(-23 * 3600, "23 hours ago")]
    public void Recent_times_read_relatively(int seconds, string expected)
    {
        Assert.Equal(expected, DateTime.Now.AddSeconds(seconds).Friendly());
    }

    [Fact]
    public void Times_older_than_a_day_read_as_their_date()
    {
        var old = new DateTime(2001, 2, 3, 4, 5, 6);

        Assert.Equal("03/02 2001 04:05:06", old.Friendly());
        Assert.Equal("??", ((DateTime?)null).Friendly());
    }

    [Fact]
    public void An_edit_copy_is_a_separate_object_with_the_same_values()
    {
        var rule = new AlertRule { Id = "r1", Name = "Disk low", Priority = 2, ChangedUtc = new DateTime(2026, 1, 1) };

        // Only the copy's name changes. Target is the same reference in both objects, so the copy
        // is shallow.
        var copy = rule.EditCopy();
        copy.Name = "changed";

        Assert.NotSame(rule, copy);
        Assert.Equal(("r1", 2, rule.ChangedUtc, rule.CreatedAt), (copy.Id, copy.Priority, copy.ChangedUtc, copy.CreatedAt));
        Assert.Same(rule.Target, copy.Target);
        Assert.Equal("Disk low", rule.Name);
    }

    [Fact]
    public void Null_strings_are_filled_through_nested_objects_and_lists()
    {
        var registration = new ClientRegistration { Description = null!, Keys = [new IssuedKey { Label = null! }] };
        var rule = new AlertRule { Name = null!, Target = new AlertTarget { ServerId = null! } };

        registration.CoalesceNullStrings();
        rule.CoalesceNullStrings();

        Assert.Equal(string.Empty, registration.Description);
        Assert.Equal(string.Empty, registration.Keys[0].Label);
        Assert.Equal((string.Empty, string.Empty), (rule.Name, rule.Target.ServerId));
    }

    [Fact]
    public void A_cycle_is_visited_once_and_a_read_only_string_left_alone()
    {
        var node = new Node();
        node.Next = node;
        // The child links back to the root and the list holds a null entry, so the walk must stop
        // at objects it has already seen and skip null items.
        node.Children.AddRange([new Node { Next = node }, null!]);

        node.CoalesceNullStrings();

        Assert.Equal(string.Empty, node.Name);
        Assert.Equal(string.Empty, node.Children[0].Name);
        // Fixed has no setter, so the walk must leave it null rather than fail on it.
        Assert.Null(node.Fixed);
    }

    public class Node
    {
        public string? Name { get; set; }
        public string? Fixed => null;
        public Node? Next { get; set; }
        public List<Node> Children { get; set; } = new();
    }

    [Fact]
    public void Select_items_are_named_by_exact_id_and_copied()
    {
        var items = new List<ISelectItem> { new SelectItem { Id = "a", Name = "Alpha" }, new SelectItem { Id = "b", Name = "Beta" } };

        Assert.Equal("Beta", items.GetName("b"));
        // Lookup is case sensitive, and an unknown id gives an empty string.
        Assert.Equal(string.Empty, items.GetName("B"));
        var list = new List<SelectItem> { SelectItem.Empty() };
        list.AddAsSelectItems(items);
        Assert.Equal(new[] { "--", "Alpha", "Beta" }, list.Select(item => item.Name));
        // The added items and the result of each AsSelectItems call are new instances, not the
        // originals.
        Assert.NotSame(items[0], list[1]);
        Assert.NotSame(items.AsSelectItems().First(), items.AsSelectItems().First());
    }
}
