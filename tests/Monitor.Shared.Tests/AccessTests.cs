/*
 * Checks the access rules for client registrations, kiosks and tenant administration. The
 * registration tests cover which application and system names a registration may report as, and
 * how its keys split into active ones and a summary listing. The kiosk tests turn a compact role
 * string into a TenantAccessSnapshot and check seeing against managing a kiosk. They also check
 * that a kiosk summary does not share its tenant list with the kiosk.
 */
using Monitor.Shared.ClientRegistrations;
using Monitor.Shared.Kiosks;
using Monitor.Shared.Security;
using Monitor.Shared.Tenants;

namespace Monitor.Shared.Tests;

public class AccessTests
{
    /// <summary>
    /// Any fixed UTC instant serves here, since it only has to read back unchanged through the
    /// summary.
    /// </summary>
    private static readonly DateTime Revoked = new(2026, 2, 1, 0, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void A_registration_reports_for_its_allowed_systems_and_summarises_every_key()
    {
        var registration = new ClientRegistration
        {
            Id = "c1", ApplicationName = "Billing", AllowedSystemNames = ["Prod"],
            Keys = [new IssuedKey { KeyId = "k1", Label = "current" }, new IssuedKey { KeyId = "k2", Label = "old", RevokedAt = Revoked }]
        };

        // Names compare ignoring case: "billing" matches "Billing" and "PROD" matches "Prod".
        // "Test" is outside the single allowed system.
        Assert.True(registration.CanReport("billing", "PROD"));
        Assert.False(registration.CanReport("billing", "Test"));
        // ActiveKeys drops k2 because it has a RevokedAt. The summary below keeps both keys in
        // their original order.
        Assert.Equal(new[] { "k1" }, registration.ActiveKeys.Select(key => key.KeyId));
        var summary = ClientRegistrationSummary.From(registration);
        Assert.Equal(new DateTime?[] { null, Revoked }, summary.Keys.Select(key => key.RevokedAt));
        Assert.Equal(new[] { "k1", "k2" }, summary.Keys.Select(key => key.KeyId));
    }

    [Theory]
    [InlineData(true, "Billing", "", false, true)]
    [InlineData(false, "Billing", "", false, false)]
    [InlineData(true, "Payroll", " payroll ", false, true)]
    [InlineData(true, "Payroll", "Ledger", false, false)]
    [InlineData(true, "Payroll", " * ", false, true)]
    [InlineData(false, "Payroll", "*", false, false)]
    [InlineData(true, "Billing", "", true, false)]
    public void Only_an_active_registration_reports_as_its_own_listed_or_any_name_when_a_relay(bool active, string application, string allowed, bool onlyProd, bool expected)
    {
        // The registration's own application is "billing". An empty allowed string gives an empty
        // list rather than a list holding one blank name.
        var registration = new ClientRegistration
        {
            ApplicationName = "billing", Active = active,
            AllowedApplicationNames = allowed.Length == 0 ? [] : [allowed],
            AllowedSystemNames = onlyProd ? ["Prod"] : []
        };

        // Worked cases: "Payroll" is allowed through " payroll " once trimmed and compared
        // ignoring case. A lone "*" after trimming makes a relay that may report as any name. An
        // inactive registration never reports, even as a relay. Limiting systems to "Prod" rejects
        // "Test" even for its own application.
        Assert.Equal(expected, registration.CanReport(application, "Test"));
        Assert.Equal(allowed.Trim() == "*", registration.IsRelay);
        Assert.Equal(registration.IsRelay, ClientRegistrationSummary.From(registration).IsRelay);
    }

    [Theory]
    [InlineData(true, "", "", true, true)]
    [InlineData(false, "", "a", false, false)]
    [InlineData(false, "a,b", "A ", true, false)]
    [InlineData(false, "a,b", "a,b", true, true)]
    [InlineData(false, "a", "", false, false)]
    [InlineData(false, "a", "viewer:a", false, false)]
    public void Kiosk_access_needs_one_administered_tenant_to_see_and_all_to_manage(bool platformAdmin, string kioskTenants, string roles, bool canSee, bool canAdminister)
    {
        // RemoveEmptyEntries turns an empty string into an empty tenant list, the case only a
        // platform administrator can see or manage.
        var kiosk = new Kiosk { AllowedTenantIds = kioskTenants.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList() };
        var scope = new TenantAccessSnapshot { IsPlatformAdmin = platformAdmin };
        // Each comma-separated role is a tenant id, or "viewer:" plus an id. The bare form grants
        // Administrator and the prefixed form grants Viewer.
        foreach (var role in roles.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            if (role.StartsWith("viewer:"))
                scope.Roles[role["viewer:".Length..]] = TenantRole.Viewer;
            else
                scope.Roles[role] = TenantRole.Administrator;
        }

        // Seeing needs one listed tenant the caller administers, and managing needs all of them.
        // With tenants a and b, administering "A " is enough to see, since ids are trimmed and
        // lower-cased, but not to manage. A Viewer role on the only tenant grants neither.
        Assert.Equal(canSee, KioskAccessRules.CanSee(kiosk, scope));
        Assert.Equal(canAdminister, KioskAccessRules.CanAdminister(kiosk, scope));
    }

    [Fact]
    public void A_kiosk_summary_holds_a_copy_of_its_tenant_list()
    {
        var kiosk = new Kiosk { Id = "k1", AllowedTenantIds = ["a"], SetupToken = "token" };

        // Adding "b" to the summary's list must leave the kiosk's list as it was, so the summary
        // holds its own copy.
        var summary = KioskSummary.From(kiosk, canAdminister: true);
        summary.AllowedTenantIds.Add("b");

        Assert.Equal(new[] { "a" }, kiosk.AllowedTenantIds);
        // A kiosk with a SetupToken is reported as setup pending.
        Assert.True(summary.SetupPending);
        Assert.True(summary.CanAdminister);
    }
}
