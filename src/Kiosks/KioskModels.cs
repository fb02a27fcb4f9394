using System;
using System.Collections.Generic;
using System.Linq;

namespace Monitor.Shared.Kiosks
{
    /// <summary>
    /// A kiosk showing notifications at a site.
    /// 
    /// A device has no account, so the set of tenants it may read is held
    /// here instead of on a user.
    /// </summary>
    public class Kiosk
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The tenants this kiosk's page is scoped to. None is the whole tree -
        /// see <see cref="ShowsAllTenants"/>.
        /// </summary>
        public List<string> AllowedTenantIds { get; set; } = new();

        /// <summary>No tenants listed: the kiosk shows the whole tree.</summary>
        public bool ShowsAllTenants => AllowedTenantIds.Count == 0;

        /// <summary>
        /// The code that unlocks it, hashed, plus the salt it was hashed with.
        /// </summary>
        public string PinHash { get; set; } = string.Empty;
        public string Salt { get; set; } = string.Empty;

        /// <summary>
        /// Single-use authority to activate this kiosk on another browser.
        /// Cleared when activation is claimed.
        /// </summary>
        public string SetupToken { get; set; } = string.Empty;

        /// <summary>
        /// Set when the activation token is claimed.
        /// </summary>
        public DateTime? SetupTokenUsedAt { get; set; }

        /// <summary>
        /// When this kiosk's page last opened - for telling a kiosk in use
        /// from one that was set up and left.
        /// </summary>
        public DateTime? LastSeenAt { get; set; }

        /// <summary>
        /// Unused setup authority is the only state that should be recoverable.
        /// The token's presence records its issuance, not its usability.
        /// </summary>
        public bool SetupPending => SetupTokenUsedAt is null && !string.IsNullOrEmpty(SetupToken);
        public bool Active { get; set; } = true;

        /// <summary>
        /// When the kiosk was created.
        /// </summary>
        public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
    }

    public static class KioskAccessRules
    {
        /// <summary>
        /// Whether this scope may see the kiosk: a platform administrator always,
        /// anyone else when they administer at least one of its tenants. A kiosk
        /// showing every tenant is the platform administrators' alone.
        /// </summary>
        public static bool CanSee(Kiosk kiosk, Monitor.Shared.Tenants.TenantAccessSnapshot scope)
        {
            ArgumentNullException.ThrowIfNull(kiosk);
            ArgumentNullException.ThrowIfNull(scope);

            // This check comes before ShowsAllTenants, or an all-tenant kiosk would be hidden from
            // platform administrators too.
            if (scope.IsPlatformAdmin)
                return true;

            if (kiosk.ShowsAllTenants)
                return false;

            // Any: administering one tenant is enough to see the kiosk.
            return kiosk.AllowedTenantIds.Any(scope.CanAdminister);
        }

        /// <summary>
        /// Who may manage it: a platform administrator always, anyone else only
        /// when they administer every one of its tenants. A kiosk showing every
        /// tenant is the platform administrators' alone.
        /// </summary>
        public static bool CanAdminister(Kiosk kiosk, Monitor.Shared.Tenants.TenantAccessSnapshot scope)
        {
            ArgumentNullException.ThrowIfNull(kiosk);
            ArgumentNullException.ThrowIfNull(scope);

            if (scope.IsPlatformAdmin)
                return true;

            // Needed before the All below. All over an empty list is true, so without this check
            // any administrator could manage the all-tenant kiosk.
            if (kiosk.ShowsAllTenants)
                return false;

            // All: a single tenant outside the caller's reach blocks management.
            return kiosk.AllowedTenantIds.All(scope.CanAdminister);
        }
    }

    /// <summary>The roster's row - a kiosk without its secrets.</summary>
    public class KioskSummary
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public List<string> AllowedTenantIds { get; set; } = new();
        public bool CanAdminister { get; set; }
        public bool Active { get; set; }
        public bool SetupPending { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime? SetupTokenUsedAt { get; set; }
        public DateTime? LastSeenAt { get; set; }

        /// <summary>
        /// Copies the tenant list so that editing the summary leaves the kiosk unchanged. Hash,
        /// salt and token are left out. canAdminister is false unless passed.
        /// </summary>
        public static KioskSummary From(Kiosk kiosk, bool canAdminister = false)
            => new()
            {
                Id = kiosk.Id,
                Name = kiosk.Name,
                AllowedTenantIds = kiosk.AllowedTenantIds.ToList(),
                CanAdminister = canAdminister,
                Active = kiosk.Active,
                SetupPending = kiosk.SetupPending,
                CreatedAt = kiosk.CreatedAt,
                SetupTokenUsedAt = kiosk.SetupTokenUsedAt,
                LastSeenAt = kiosk.LastSeenAt
            };
    }

    /// <summary>
    /// What a kiosk is handed at creation - the setup URL is how the device is
    /// activated, the PIN unlocks it afterwards.
    /// </summary>
    public class KioskSetupDetails
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string SetupUrl { get; set; } = string.Empty;
        public string Pin { get; set; } = string.Empty;
    }

    public class KioskActivationRequest
    {
        public string SetupToken { get; set; } = string.Empty;
        public string Pin { get; set; } = string.Empty;
    }

    public class CreateKioskRequest
    {
        public string Name { get; set; } = string.Empty;
        public List<string> AllowedTenantIds { get; set; } = new();
    }
}
