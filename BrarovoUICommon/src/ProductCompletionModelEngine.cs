/*
 * Builds product completion models from optional settings: a default product type passed to the
 * model factory, a sort order, and a base soft filter. BaseModel creates a fresh model each time
 * and applies whichever of these were supplied. GetFilteredModel adds a hard filter on product
 * type on top of that.
 */
using System;
using System.Collections.Generic;
using Brarovo.Data;
using Brarovo.UI.Common.Controls.Completion;

namespace Brarovo.UI.Common
{
    public class ProductCompletionModelEngine : ICompletionModelEngine
    {
        private readonly ProductType defaultProductTypeInEditorForm;
        private readonly IProductCompletionModelSortOrder sortOrder;
        private readonly Predicate<Product> baseSoftFilter;

        /// <summary>
        /// Leaves the default type at default(ProductType) and sets no sort order or filter; every
        /// other constructor chains through here.
        /// </summary>
        public ProductCompletionModelEngine() { }

        public ProductCompletionModelEngine(IProductCompletionModelSortOrder sortOrder) : this()
        {
            this.sortOrder = sortOrder;
        }

        /// <summary>
        /// Sets the type passed to CreateProduct; this overload has no base filter.
        /// </summary>
        public ProductCompletionModelEngine(ProductType defaultProductTypeInEditorForm, IProductCompletionModelSortOrder sortOrder):this(sortOrder)
        {
            this.defaultProductTypeInEditorForm = defaultProductTypeInEditorForm;
        }

        /// <summary>
        /// Adds a base soft filter; the default product type stays at its default value.
        /// </summary>
        public ProductCompletionModelEngine(IProductCompletionModelSortOrder sortOrder, Predicate<Product> baseSoftFilter) : this(sortOrder)
        {
            this.baseSoftFilter = baseSoftFilter;
        }

        public ICompletionDataModel BaseModel()
        {
            var productCompletionModel = BrarovoCompletionModels.INSTANCE.CreateProduct(defaultProductTypeInEditorForm);
            // Soft filter and sort order are added only when supplied; with neither, the model is
            // the factory's plain product model.
            if (baseSoftFilter != null)
                productCompletionModel.AddSoftFilter(string.Empty, baseSoftFilter);
            if (sortOrder != null)
                productCompletionModel.AddSortOrder(sortOrder);

            return productCompletionModel;
        }

        public ICompletionDataModel GetFilteredModel(List<ProductType> productTypes)
        {
            // The cast expects BaseModel's result to be a ProductCompletionModel; any other type
            // throws InvalidCastException.
            var model = (ProductCompletionModel)BaseModel();
            // A null list means no type restriction.
            if (productTypes == null) return model;

            // Returns whatever AddHardFilter returns. With an empty list, Contains is always
            // false, so the predicate rejects every product.
            return model.AddHardFilter("", product => productTypes.Contains(product.Type));
        }
    }
}
