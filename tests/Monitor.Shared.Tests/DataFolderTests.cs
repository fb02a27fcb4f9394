/*
 * Checks that DataFolder.Resolve trims, normalises and expands a configured folder into an
 * absolute path, and refuses empty or relative values with an error that names the configuration
 * key.
 */
using Monitor.Shared.Configuration;

namespace Monitor.Shared.Tests;

public class DataFolderTests
{
    [Fact]
    public void An_absolute_folder_is_returned_normalised()
    {
        Environment.SetEnvironmentVariable("MONITOR_TEST_DATA_ROOT", "/srv/monitor");

        Assert.Equal("/var/b", DataFolder.Resolve(" /var/a/../b ", "DataFolder"));
        Assert.Equal("/srv/monitor/data", DataFolder.Resolve("%MONITOR_TEST_DATA_ROOT%/data", "DataFolder"));
    }

    [Theory]
    [InlineData("", false)]
    [InlineData("   ", false)]
    [InlineData("data/db", false)]
    [InlineData("%MONITOR_TEST_UNSET_ROOT%/data", true)]
    public void An_empty_or_relative_folder_is_refused_naming_the_key(string configured, bool hint)
    {
        var error = Assert.Throws<InvalidOperationException>(() => DataFolder.Resolve(configured, "Storage:DataFolder"));

        Assert.StartsWith("Storage:DataFolder is", error.Message);
        Assert.Contains(DataFolder.SuggestedDefault, error.Message);
        // Only the unset-variable row expects the did-not-expand hint; the empty, blank and
        // plainly relative rows must not get it.
        Assert.Equal(hint, error.Message.Contains("did not expand"));
    }
}
