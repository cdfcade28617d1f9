/*
 * Ranks product types for product completion, with OUTER 0, GOODS 1, PREPARED 2, DISH 3, MODIFIER
 * 4, SERVICE 5 and RATE 7. Every get builds a new dictionary, so changes a caller makes stay
 * local.
 */
using System.Collections.Generic;
using Brarovo.Data;

namespace Brarovo.UI.Common
{
    public class OuterGoodPreparedDishSortOrder : IProductCompletionModelSortOrder
    {
        public Dictionary<ProductType, int> SortOrder
        {
            get
            {
                return new Dictionary<ProductType, int>
                {
                    { ProductType.RATE, 7 }, 
                    { ProductType.SERVICE, 5 },
                    { ProductType.MODIFIER, 4 },
                    { ProductType.DISH, 3},
                    { ProductType.PREPARED, 2 },
                    { ProductType.GOODS, 1},
                    { ProductType.OUTER, 0 }
                };
            }
        }
    }
}
