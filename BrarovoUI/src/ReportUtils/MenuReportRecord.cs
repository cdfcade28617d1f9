// A row of a department's menu report: a product size with its inclusion and price in that menu.
using Brarovo.Data;

namespace Brarovo.UI.ReportUtils
{
    public class MenuReportRecord
    {
        public MenuReportRecord(MenuRow row, DepartmentPriceList entry)
        {
            ProductSizeKey = row.ProductSizeKey;
            Product = row.ProductSizeKey == null ? null : row.ProductSizeKey.Product;
            Department = entry.Department;
            Included = entry.Included;
            Price = entry.Price;
        }

        public Product Product { get; private set; }
        public ProductSizeKey ProductSizeKey { get; private set; }
        public DepartmentEntity Department { get; private set; }
        public bool Included { get; private set; }
        public decimal? Price { get; private set; }
    }
}
