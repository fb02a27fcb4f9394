/*
 * Declares async storage for ClientRegistration records: list all, fetch one by id, key id or
 * application name, and add, update or delete.
 */
namespace Monitor.Shared.ClientRegistrations
{
    public interface IClientRegistrationRepository
    {
        Task<List<ClientRegistration>> GetAsync();
        Task<ClientRegistration> GetAsync(string id);
        Task<ClientRegistration> GetByKeyIdAsync(string keyId);
        Task<ClientRegistration> GetByApplicationNameAsync(string applicationName);
        Task AddAsync(ClientRegistration registration);
        Task UpdateAsync(ClientRegistration registration);
        Task DeleteAsync(string id);
    }
}
