namespace Monitor.Shared.Tenants
{
    public class Tenant
    {
        /// <summary>
        /// Trimmed and lower-cased, so ids that differ only in form compare equal.
        /// </summary>
        public static string NormaliseId(string id) => id.Trim().ToLowerInvariant();
    }

    public class TenantMembership
    {
    }
}
