/*
 * Ranks product types for product completion, with GOODS 0, PREPARED 1, DISH 2, MODIFIER 3,
 * SERVICE 4, OUTER 5 and RATE 7. Every get builds a new dictionary, so changes a caller makes stay
 * local.
 */
using System.Collections.Generic;
using Brarovo.Data;

namespace Brarovo.UI.Common
{
    public class GoodPreparedDishModiferSortOrder : IProductCompletionModelSortOrder
    {
        public Dictionary<ProductType, int> SortOrder
        {
            get
            {
                return new Dictionary<ProductType, int>
                {
                    { ProductType.RATE, 7 }, 
                    { ProductType.OUTER, 5 },
                    { ProductType.SERVICE, 4 },
                    { ProductType.MODIFIER, 3 },
                    { ProductType.DISH, 2 },
                    { ProductType.PREPARED, 1},
                    { ProductType.GOODS, 0 } 
                };
            }
        }
    }
}
