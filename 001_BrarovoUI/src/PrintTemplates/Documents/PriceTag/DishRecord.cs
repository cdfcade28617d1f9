/*
 * One price tag: a dish in its size with its name, code, price and number within its department.
 */
using Brarovo.Data;

namespace Brarovo.UI.PrintTemplates.Documents.PriceTag
{
    /// <summary>
    /// Ценник блюда.
    /// </summary>
    public class DishRecord
    {
        public Product Product { get; set; }
        public ProductSize ProductSize { get; set; }
        public string ProductName { get; set; }
        /// <summary>The product code.</summary>
        public string Article { get; set; }
        public decimal? Price { get; set; }
        /// <summary>One-based number of the tag within its department.</summary>
        public int Number { get; set; }
    }
}
