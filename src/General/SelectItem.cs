/*
 * A mutable id and name pair; Empty gives a blank-Id placeholder shown as "--".
 */
namespace Monitor.Shared.General
{
    public class SelectItem : ISelectItem
    {
        public static SelectItem Empty() => new SelectItem() { Id = "", Name = "--" };

        public string Id { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;
    }
}
