/*
 * Requires a settable string Id and Name on any implementing type.
 */
namespace Monitor.Shared.General
{
    public interface ISelectItem
    {
        string Id { get; set; }
        string Name { get; set; }
    }
}
