// Helper for setting up many columns at once.
using System;
using System.Collections.Generic;

namespace Brarovo.UI.Common.Initializers.ColumnInitializer
{
    public static class ColumnExtensions
    {
        /// <summary>
        /// Runs the action on each item (e.g. each column to set up).
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }
    }
}
