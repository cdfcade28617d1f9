// Tests of the product completion engines over the products in EntityManager.
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Common;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.UI.Common;
using Brarovo.UI.Common.Controls.Completion;
using Xunit;

namespace Brarovo.Tests.Common
{
    public class CompletionTests
    {
        /// <summary>
        /// Builds a product with the given name, type, code and barcodes.
        /// </summary>
        private static Product Make(string name, ProductType type, string num, params string[] barcodes)
        {
            var product = new Product(Guid.NewGuid(), new LocalizableValue(name), type) { Num = num };
            product.Barcodes.AddRange(barcodes);
            return product;
        }

        private readonly Product tomato = Make("Tomato", ProductType.GOODS, "102", "4602", "2200");
        private readonly List<ProductType> dishAndGoods = new List<ProductType> { ProductType.DISH, ProductType.GOODS };

        /// <summary>
        /// Each test instance reloads the shared EntityManager with six products. The deleted
        /// "Tomato old" (code 106, barcode 4606) matches the queries below but never appears in a
        /// result. Ketchup and juice have no barcode.
        /// </summary>
        public CompletionTests()
        {
            var old = Make("Tomato old", ProductType.GOODS, "106", "4606");
            old.Deleted = true;
            EntityManager.INSTANCE.Load(new PersistedEntity[] { Make("Tomato soup", ProductType.DISH, "101", "4601"), tomato,
                Make("Tomato sauce", ProductType.PREPARED, "203", "4603"), Make("Ketchup (tomato)", ProductType.MODIFIER, "104"),
                Make("Tomato juice", ProductType.OUTER, "105"), old });
        }

        /// <summary>
        /// Maps each kind of completion item to its product name: a Product directly, a
        /// BarcodeCompletionData or a ProductNumCompletionData through its Product. Any other item
        /// type fails the cast.
        /// </summary>
        private static List<string> Names(IEnumerable<object> items) => items.Select(item =>
            (item as Product ?? (item as BarcodeCompletionData)?.Product ?? ((ProductNumCompletionData)item).Product).NameLocal).ToList();

        [Fact]
        public void Engines_OfferProductsByNameBarcodeAndCode_NarrowedByBaseAndTypeFilters()
        {
            // Name search ignores case, matches inside the name ("Ketchup (tomato)"), sorts by
            // name and skips the deleted product.
            Assert.Equal(new[] { "Ketchup (tomato)", "Tomato", "Tomato juice", "Tomato sauce", "Tomato soup" },
                Names(new ProductCompletionModelEngine().BaseModel().GetItems("TOMATO")));
            var barcodes = new ProductBarcodeCompletionModelEngine().BaseModel().GetItems("460");
            // The barcode prefix "460" matches 4601 to 4603 in barcode order; 4606 belongs to the
            // deleted product, and 2200 does not start with 460.
            Assert.Equal(new[] { "4601", "4602", "4603" }, barcodes.Cast<BarcodeCompletionData>().Select(b => b.Barcode));
            // Code prefix "10" gives 101, 102, 104 and 105 in code order; the deleted 106 is left
            // out.
            Assert.Equal(new[] { "Tomato soup", "Tomato", "Ketchup (tomato)", "Tomato juice" }, Names(new ProductNumCompletionModelEngine().BaseModel().GetItems("10")));

            Assert.Equal(new[] { "Tomato", "Tomato soup" }, Names(new ProductCompletionModelEngine().GetFilteredModel(dishAndGoods).GetItems("tom")));
            // The product predicate and the type filter must both pass: the soup passes both,
            // while the sauce passes the predicate but is PREPARED.
            Assert.Equal(new[] { "Tomato soup" }, Names(new ProductCompletionModelEngine(null, p => p.Name.Local.Contains("soup") || p.Type == ProductType.PREPARED)
                .GetFilteredModel(dishAndGoods).GetItems("")));
            // The item filter drops both of tomato's barcodes (4602, 2200), so only the soup's
            // barcode is left among the DISH and GOODS products.
            Assert.Equal(new[] { "Tomato soup" }, Names(new ProductBarcodeCompletionModelEngine(item => ((BarcodeCompletionData)item).Product != tomato)
                .GetFilteredModel(dishAndGoods).GetItems("")));
            // Codes starting with "1" among DISH and GOODS are 101 (soup) and 102 (tomato), kept
            // in code order.
            Assert.Equal(new[] { "Tomato soup", "Tomato" }, Names(new ProductNumCompletionModelEngine(item => ((ProductNumCompletionData)item).Product.Num.StartsWith("1"))
                .GetFilteredModel(dishAndGoods).GetItems("")));
            // An empty type list gives no items rather than all of them.
            Assert.Empty(new ProductCompletionModelEngine().GetFilteredModel(new List<ProductType>()).GetItems(""));
        }

        [Fact]
        public void EachSortOrder_RanksTheProductTypes()
        {
            foreach (var order in new IProductCompletionModelSortOrder[] { new DishGoodModifierPreparedSortOrder(), new GoodPreparedDishModiferSortOrder(),
                new GoodPreparedModiferSortOrder(), new OuterGoodPreparedDishSortOrder(), new PreparedDishGoodModiferSortOrder() })
            {
                // "tomato" matches five products of five different types, one per type, so the
                // list of types shows exactly how the order ranks them.
                var items = new ProductCompletionModelEngine(ProductType.GOODS, order).BaseModel().GetItems("tomato").Cast<Product>().ToList();
                // Expected: the order's types sorted by rank value, keeping only the types present
                // among the results.
                Assert.Equal(order.SortOrder.OrderBy(p => p.Value).Select(p => p.Key).Where(type => items.Any(p => p.Type == type)), items.Select(p => p.Type));
            }
        }
    }
}
