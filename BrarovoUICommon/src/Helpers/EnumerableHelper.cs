// Sequence helpers of the UI code.
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.UI.Common.Helpers
{
    public static class EnumerableHelper
    {
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }
    }
}
