namespace Monitor.Shared.Tenants
{
    /// <summary>
    /// Resolves the access the caller is operating under for this request. Higher layers call
    /// this once and pass the snapshot down, rather than hitting the membership store per
    /// tenant scoped operation.
    /// </summary>
    public interface ITenantContext
    {
        /// <summary>
        /// Called once per request; the snapshot is passed down instead of re-reading memberships.
        /// </summary>
        Task<TenantAccessSnapshot> ResolveAsync();
    }
}
