/*
 * Decides whether a registered client may report for a given application and system. CanReport
 * first requires the registration to be active, then an application match through MayReportAs,
 * then a system-name match. IsRelay and ActiveKeys are recomputed from the lists on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Monitor.Shared.Security;

namespace Monitor.Shared.ClientRegistrations;

public class ClientRegistration
{
    public const string AnyApplication = "*";

    public string Id { get; set; } = string.Empty;
    public string TenantId { get; set; } = string.Empty;
    public string ApplicationName { get; set; } = string.Empty;
    public List<string> AllowedSystemNames { get; set; } = new();
    public List<string> AllowedApplicationNames { get; set; } = new();
    public List<IssuedKey> Keys { get; set; } = new();
    public bool Active { get; set; } = true;
    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
    public string Description { get; set; } = string.Empty;

    public bool CanReport(string applicationName, string systemName)
    {
        if (!Active)
        {
            return false;
        }

        if (!MayReportAs(applicationName))
        {
            return false;
        }

        // An empty system list allows every system. Otherwise names compare case-insensitively but
        // untrimmed, so "web01" matches "WEB01" but not " web01".
        return AllowedSystemNames.Count == 0 ||
               AllowedSystemNames.Any(allowed => string.Equals(allowed, systemName, StringComparison.OrdinalIgnoreCase));
    }

    public bool IsRelay =>
        AllowedApplicationNames.Any(allowed => allowed.Trim() == AnyApplication);

    /// <summary>
    /// Accepts the registration's own name, any relay wildcard, or a trimmed allowed name, all
    /// compared case-insensitively.
    /// </summary>
    private bool MayReportAs(string applicationName) =>
        string.Equals(ApplicationName, applicationName, StringComparison.OrdinalIgnoreCase) ||
        IsRelay ||
        AllowedApplicationNames.Any(allowed => string.Equals(allowed.Trim(), applicationName, StringComparison.OrdinalIgnoreCase));

    public IEnumerable<IssuedKey> ActiveKeys => Keys.Where(key => !key.RevokedAt.HasValue);
}
