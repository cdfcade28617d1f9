// One price tag: a dish in its size with its name, code (Article), price and number within its department.
using Brarovo.Data;

namespace Brarovo.UI.PrintTemplates.Documents.PriceTag
{
    public class DishRecord
    {
        public Product Product { get; set; }
        public ProductSize ProductSize { get; set; }
        public string ProductName { get; set; }
        public string Article { get; set; }
        public decimal? Price { get; set; }
        public int Number { get; set; }
    }
}
