/*
 * Ranks product types for product completion, with DISH 0, GOODS 1, MODIFIER 2, PREPARED 3, OUTER
 * 4, SERVICE 5 and RATE 7. Every get builds a new dictionary, so a caller that changes it affects
 * no one else.
 */
using System.Collections.Generic;
using Brarovo.Data;

namespace Brarovo.UI.Common
{
    public class DishGoodModifierPreparedSortOrder : IProductCompletionModelSortOrder
    {
        public Dictionary<ProductType, int> SortOrder
        {
            get
            {
                return new Dictionary<ProductType, int>
                {
                    { ProductType.DISH, 0 },
                    { ProductType.GOODS, 1},
                    { ProductType.MODIFIER, 2 },
                    { ProductType.PREPARED, 3 },
                    { ProductType.OUTER, 4 },
                    { ProductType.SERVICE, 5 },
                    { ProductType.RATE, 7 } 
                };
            }
        }
    }
}
