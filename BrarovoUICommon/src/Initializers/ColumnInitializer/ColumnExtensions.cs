// Helper for setting up many columns at once.
using System;
using System.Collections.Generic;

namespace Brarovo.UI.Common.Initializers.ColumnInitializer
{
    public static class ColumnExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }
    }
}
