/*
 * Builds product code completion models. BaseModel creates a fresh model and, if a base predicate
 * was given, attaches it as a hard filter. GetFilteredModel adds a second hard filter keeping only
 * products of the listed types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Data;
using Brarovo.UI.Common.Controls.Completion;

namespace Brarovo.UI.Common
{
    public class ProductNumCompletionModelEngine : ICompletionModelEngine
    {
        private readonly Predicate<object> baseStrictFilter;

        public ProductNumCompletionModelEngine() { }

        public ProductNumCompletionModelEngine(Predicate<object> baseStrictFilter) 
            : this()
        {
            this.baseStrictFilter = baseStrictFilter;
        }

        public ICompletionDataModel BaseModel()
        {
            var model = BrarovoCompletionModels.INSTANCE.CreateProductCode();
            // Unlike the barcode engine, the base predicate here is a hard filter.
            if (baseStrictFilter != null)
                model.AddHardFilter(true, String.Empty, baseStrictFilter);
            return model;
        }

        public ICompletionDataModel GetFilteredModel(List<ProductType> productTypes)
        {
            // The cast expects BaseModel's result to be a ProductNumCompletionModel; any other
            // type throws InvalidCastException.
            var model = (ProductNumCompletionModel)BaseModel();
            // A null list adds no filter. With an empty list, Contains is always false, so the
            // predicate rejects every item.
            if (productTypes != null)
                model.AddHardFilter(true, "", product => productTypes.Contains(((ProductNumCompletionData)product).Product.Type));
            return model;
        }
    }    
}
