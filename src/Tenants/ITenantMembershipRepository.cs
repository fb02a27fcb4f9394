namespace Monitor.Shared.Tenants
{
    public interface ITenantMembershipRepository
    {
        /// <summary>
        /// User key identifies the principal; a user may belong to several tenants.
        /// </summary>
        Task<List<TenantMembership>> GetForUserAsync(string userKey);

        // Lazy resolution matches a synthetic Cognito code key against a saved email principal,
        // since the real email is not on the token until the first authenticated request.
        Task<List<TenantMembership>> GetForEmailAsync(string email);

        Task<List<TenantMembership>> GetForTenantAsync(string tenantId);
        /// <summary>
        /// Tenant id and user key together identify one membership.
        /// </summary>
        Task<TenantMembership> GetAsync(string tenantId, string userKey);
        Task AddAsync(TenantMembership membership);
        Task UpdateAsync(TenantMembership membership);
        Task DeleteAsync(string tenantId, string userKey);
        /// <summary>
        /// Deletes all memberships of a tenant.
        /// </summary>
        Task DeleteByTenantAsync(string tenantId);
    }
}
