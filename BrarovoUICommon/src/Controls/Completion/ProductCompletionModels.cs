// Completion of products by name, by barcode and by product code, and the factory of these models.
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Data;

namespace Brarovo.UI.Common.Controls.Completion
{
    /// <summary>Products by name (containing the typed text).</summary>
    public class ProductCompletionModel : CompletionModelBase<Product>
    {
        /// <summary>
        /// base(false) makes the name search a case-insensitive "contains" match in the current
        /// culture.
        /// </summary>
        public ProductCompletionModel(ProductType defaultProductType) : base(false) { }

        public void AddSoftFilter(string name, Predicate<Product> filter)
        {
            // Always enabled; a filter's name does not affect matching, and every added filter
            // must pass.
            AddSoftFilter(true, name, filter);
        }

        /// <summary>
        /// Returns this so hard filters can be chained, for example model.AddHardFilter(a,
        /// f).AddHardFilter(b, g).
        /// </summary>
        public ProductCompletionModel AddHardFilter(string name, Predicate<Product> filter)
        {
            AddHardFilter(true, name, filter);
            return this;
        }

        public void AddSortOrder(IProductCompletionModelSortOrder order)
        {
            // Replaces any earlier sort order; product types it does not rank sort last, with
            // int.MaxValue, and ties sort by name.
            sortOrder = order;
        }

        protected override IEnumerable<Product> CreateItems(Product product) { return new[] { product }; }
        protected override Product ProductOf(Product item) { return item; }
        /// <summary>
        /// A product with a null NameLocal is offered only for an empty typed text, because Matches
        /// accepts an empty text before it checks for null.
        /// </summary>
        protected override string TextOf(Product item) { return item.NameLocal; }
    }

    /// <summary>
    /// One barcode of a product, so a product with several barcodes yields several completion
    /// items.
    /// </summary>
    public class BarcodeCompletionData
    {
        public BarcodeCompletionData(Product product, string barcode)
        {
            Product = product;
            Barcode = barcode;
        }

        public Product Product { get; private set; }
        public string Barcode { get; private set; }
    }

    /// <summary>Products by barcode (starting with the typed text), one item per barcode.</summary>
    public class BarcodeProductCompletionModel : CompletionModelBase<BarcodeCompletionData>
    {
        /// <summary>
        /// base(true) makes barcodes match only when they start with the typed text.
        /// </summary>
        public BarcodeProductCompletionModel() : base(true) { }

        protected override IEnumerable<BarcodeCompletionData> CreateItems(Product product)
        {
            // A product with barcodes 4601 and 4602 gives two items, and both match the text 46; a
            // product with no barcodes gives none.
            return product.Barcodes.Select(barcode => new BarcodeCompletionData(product, barcode));
        }

        protected override Product ProductOf(BarcodeCompletionData item) { return item.Product; }
        protected override string TextOf(BarcodeCompletionData item) { return item.Barcode; }
    }

    public class ProductNumCompletionData
    {
        public ProductNumCompletionData(Product product)
        {
            Product = product;
        }

        public Product Product { get; private set; }
    }

    /// <summary>Products by product code (starting with the typed text).</summary>
    public class ProductNumCompletionModel : CompletionModelBase<ProductNumCompletionData>
    {
        public ProductNumCompletionModel() : base(true) { }

        protected override IEnumerable<ProductNumCompletionData> CreateItems(Product product)
        {
            // Products with no code give no item, so they never appear, not even for an empty
            // text, and TextOf never sees an empty code.
            return string.IsNullOrEmpty(product.Num) ? Enumerable.Empty<ProductNumCompletionData>() : new[] { new ProductNumCompletionData(product) };
        }

        protected override Product ProductOf(ProductNumCompletionData item) { return item.Product; }
        protected override string TextOf(ProductNumCompletionData item) { return item.Product.Num; }
    }

    public class BrarovoCompletionModels
    {
        /// <summary>
        /// The factory is shared, but each Create call returns a new model, so filters and sort
        /// orders added to one model do not reach another.
        /// </summary>
        public static readonly BrarovoCompletionModels INSTANCE = new BrarovoCompletionModels();

        public ProductCompletionModel CreateProduct(ProductType defaultProductType) { return new ProductCompletionModel(defaultProductType); }
        public BarcodeProductCompletionModel CreateProductBarcode() { return new BarcodeProductCompletionModel(); }
        public ProductNumCompletionModel CreateProductCode() { return new ProductNumCompletionModel(); }
    }
}
