// The order of product types in product completion.
using System.Collections.Generic;
using Brarovo.Data;

namespace Brarovo.UI.Common
{
    public interface IProductCompletionModelSortOrder
    {
        /// <summary>The rank of each product type: lower ranks are offered first.</summary>
        Dictionary<ProductType, int> SortOrder { get; }
    }
}
