/*
 * Builds barcode completion models for product lookup. BaseModel creates a fresh model and, if a
 * base filter was given, attaches it as a soft filter. GetFilteredModel adds a hard filter keeping
 * only products of the listed types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Data;
using Brarovo.UI.Common.Controls.Completion;

namespace Brarovo.UI.Common
{
    public class ProductBarcodeCompletionModelEngine : ICompletionModelEngine
    {
        private readonly Predicate<object> baseStrictFilter;

        public ProductBarcodeCompletionModelEngine() { }

        public ProductBarcodeCompletionModelEngine(Predicate<object> baseStrictFilter)
            : this()
        {
            this.baseStrictFilter = baseStrictFilter;
        }

        public ICompletionDataModel BaseModel()
        {
            var model = BrarovoCompletionModels.INSTANCE.CreateProductBarcode();
            // Here the base predicate is a soft filter, unlike the product code engine, which adds
            // it as a hard filter.
            if (baseStrictFilter !=null)
                model.AddSoftFilter(true, String.Empty, baseStrictFilter);
            return model;
        }

        public ICompletionDataModel GetFilteredModel(List<ProductType> productTypes)
        {
            // The cast expects BaseModel's result to be a BarcodeProductCompletionModel; any other
            // type throws InvalidCastException.
            var model = (BarcodeProductCompletionModel)BaseModel();
            // A null list adds no type filter. With an empty list, Contains is always false, so
            // the predicate rejects every item.
            if (productTypes != null)
                model.AddHardFilter(true, "", product => productTypes.Contains(((BarcodeCompletionData)product).Product.Type));
            return model;
        }
    }
}
