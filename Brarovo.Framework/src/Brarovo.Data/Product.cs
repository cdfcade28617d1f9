using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common;

namespace Brarovo.Data
{
    public enum ProductType
    {
        DISH,
        GOODS,
        MODIFIER,
        PREPARED,
        OUTER,
        SERVICE,
        RATE
    }

    public enum ProductGroupType
    {
        PRODUCTS,
        MODIFIERS
    }

    /// <summary>A group of the product tree.</summary>
    public class ProductGroup : NamedEntity
    {
        public ProductGroup(Guid id, LocalizableValue name, ProductGroup parent, ProductGroupType type) : base(id, name)
        {
            Parent = parent;
            Type = type;
        }

        public ProductGroup Parent { get; private set; }

        /// <summary>The parent group's id; null at the top of the tree.</summary>
        public Guid? ParentId
        {
            get { return Parent == null ? (Guid?)null : Parent.Id; }
        }

        public ProductGroupType Type { get; private set; }
    }

    public class ProductCategory : NamedEntity
    {
        public ProductCategory(Guid id, LocalizableValue name) : base(id, name) { }
    }

    /// <summary>A size a product is sold in (a portion, a volume).</summary>
    public class ProductSize : NamedEntity
    {
        public ProductSize(Guid id, LocalizableValue name) : base(id, name) { }
    }

    public class Product : NamedEntity
    {
        public Product(Guid id, LocalizableValue name, ProductType type) : base(id, name)
        {
            Type = type;
            Sizes = new List<ProductSize>();
            Barcodes = new List<string>();
        }

        /// <summary>The product code.</summary>
        public string Num { get; set; }
        public ProductType Type { get; private set; }
        public ProductGroup Group { get; set; }
        public ProductCategory Category { get; set; }
        public bool HasCookingPlace { get; set; }
        public decimal? PriceMarkupPercent { get; set; }
        public List<ProductSize> Sizes { get; private set; }
        public List<string> Barcodes { get; private set; }

        /// <summary>The group's id; Guid.Empty for a product in no group.</summary>
        public Guid ParentId
        {
            get { return Group == null ? Guid.Empty : Group.Id; }
        }

        /// <summary>A key per size of the product, or one key without size when it has none.</summary>
        public IEnumerable<ProductSizeKey> WithSizes()
        {
            if (Sizes.Count == 0)
                return new[] { new ProductSizeKey(this, null) };
            return Sizes.Select(size => new ProductSizeKey(this, size)).ToList();
        }
    }

    /// <summary>A product in one of its sizes (or without size); equal keys name the same pair.</summary>
    public sealed class ProductSizeKey : IEquatable<ProductSizeKey>
    {
        public ProductSizeKey(Product product, ProductSize productSize)
        {
            Product = product;
            ProductSize = productSize;
        }

        public Product Product { get; private set; }
        public ProductSize ProductSize { get; private set; }

        public bool Equals(ProductSizeKey other)
        {
            return other != null && Equals(Product, other.Product) && Equals(ProductSize, other.ProductSize);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ProductSizeKey);
        }

        public override int GetHashCode()
        {
            return ((Product == null ? 0 : Product.GetHashCode()) * 397) ^ (ProductSize == null ? 0 : ProductSize.GetHashCode());
        }

        public override string ToString()
        {
            return ProductSize == null ? Product + "" : Product + " (" + ProductSize + ")";
        }
    }

    public static class ProductSizeKeyExtensions
    {
        /// <summary>True for a missing key or a key without product.</summary>
        public static bool IsEmpty(this ProductSizeKey key)
        {
            return key == null || key.Product == null;
        }
    }
}
