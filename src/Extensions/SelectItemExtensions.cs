/*
 * Converts ISelectItem values into SelectItem copies and finds names by id.
 */
using Monitor.Shared.General;
using System.Collections.Generic;
using System.Linq;

namespace Monitor.Shared.Extensions
{
    public static class SelectItemExtensions
    {
        /// <summary>
        /// The first item with an equal Id wins; no match, or a null Name, gives an empty string.
        /// </summary>
        public static string GetName(this IEnumerable<ISelectItem> items, string id) => items.FirstOrDefault(x => x.Id == id)?.Name ?? string.Empty;

        public static SelectItem AsSelectItem(this ISelectItem item) => new SelectItem { Id = item.Id, Name = item.Name };

        /// <summary>
        /// Lazy projection: each enumeration builds new copies.
        /// </summary>
        public static IEnumerable<SelectItem> AsSelectItems(this IEnumerable<ISelectItem> items) => items.Select(x => x.AsSelectItem());

        public static void AddAsSelectItems(this List<SelectItem> list, IEnumerable<ISelectItem> newItems) => list.AddRange(newItems.Select(x => x.AsSelectItem()));
    }
}
