// Helpers that build sequences for filtering: one item as a sequence, a sequence with all descendants.
using System;
using System.Collections.Generic;

namespace Brarovo.UI.Common.Controls.Filter
{
    public static class SequenceExtensions
    {
        public static IEnumerable<T> AsSequence<T>(this T item)
        {
            return new[] { item };
        }

        /// <summary>The items, each followed by all its descendants as given by children.</summary>
        public static IEnumerable<T> GetAllRecursively<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> children)
        {
            foreach (var item in items)
            {
                yield return item;
                foreach (var descendant in children(item).GetAllRecursively(children))
                    yield return descendant;
            }
        }
    }
}
