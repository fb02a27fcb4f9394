/*
 * Declares async storage for Kiosk records, looked up by id or setup token, with add, update and
 * delete.
 */
namespace Monitor.Shared.Kiosks
{
    public interface IKioskRepository
    {
        Task<List<Kiosk>> GetAsync();
        Task<Kiosk> GetAsync(string id);
        Task<Kiosk> GetBySetupTokenAsync(string setupToken);
        Task AddAsync(Kiosk kiosk);
        Task UpdateAsync(Kiosk kiosk);
        Task DeleteAsync(string id);
    }
}
