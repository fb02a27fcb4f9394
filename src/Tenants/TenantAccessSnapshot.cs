using System.Collections.Generic;
using System.Linq;

namespace Monitor.Shared.Tenants
{
    /// <summary>
    /// The access the caller holds for one request, resolved once by <see cref="ITenantContext"/>.
    /// </summary>
    public class TenantAccessSnapshot
    {
        /// <summary>
        /// A platform administrator administers every tenant.
        /// </summary>
        public bool IsPlatformAdmin { get; set; }

        /// <summary>
        /// The caller's role in each tenant it belongs to, keyed by tenant id.
        /// </summary>
        public Dictionary<string, TenantRole> Roles { get; set; } = new();

        /// <summary>
        /// Ids are compared after <see cref="Tenant.NormaliseId"/>.
        /// </summary>
        public bool CanAdminister(string tenantId)
        {
            if (IsPlatformAdmin)
                return true;

            var tenant = Tenant.NormaliseId(tenantId);
            return Roles.Any(role => role.Value == TenantRole.Administrator && Tenant.NormaliseId(role.Key) == tenant);
        }
    }
}
