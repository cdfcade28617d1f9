/*
 * Set replaces a list's contents by clearing it and refilling it through AddRange, which adds
 * items one at a time via IList.Add.
 */
using System.Collections.Generic;

namespace Brarovo.Common
{
    public static class CollectionExtensions
    {
        /// <summary>Makes the list hold exactly the given items.</summary>
        public static void Set<T>(this IList<T> list, IEnumerable<T> items)
        {
            // Copying first keeps items intact when it is a view of the list itself, since Clear
            // would empty it.
            var newItems = new List<T>(items);
            list.Clear();
            list.AddRange(newItems);
        }

        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items)
                list.Add(item);
        }
    }
}
