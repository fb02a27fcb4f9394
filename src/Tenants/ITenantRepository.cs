namespace Monitor.Shared.Tenants
{
    public interface ITenantRepository
    {
        Task<List<Tenant>> GetAsync();
        Task<Tenant> GetAsync(string id);

        // Pre-tenant resolution path: the producer prefix on the key is the tenant handle, so
        // this lookup is the only place that consults the embedded producer secret directly.
        Task<Tenant> GetByEnrolmentTokenIdAsync(string keyId);
        /// <summary>
        /// Keys are string ids; enrolment token lookup is separate from Get by id.
        /// </summary>
        Task AddAsync(Tenant tenant);
        Task UpdateAsync(Tenant tenant);
        Task DeleteAsync(string id);
    }
}
