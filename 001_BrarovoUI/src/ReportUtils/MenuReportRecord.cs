/*
 * A row of a department's menu report: a product size with its inclusion and price in that
 * department's menu.
 */
using Brarovo.Data;

namespace Brarovo.UI.ReportUtils
{
    /// <summary>
    /// Строка отчета по меню филиала.
    /// </summary>
    public class MenuReportRecord
    {
        /// <summary>Takes a report row's key and its entry of the department's price list.</summary>
        public MenuReportRecord(MenuRow row, DepartmentPriceList entry)
        {
            ProductSizeKey = row.ProductSizeKey;
            Product = row.ProductSizeKey == null ? null : row.ProductSizeKey.Product;
            Department = entry.Department;
            Included = entry.Included;
            Price = entry.Price;
        }

        /// <summary>The product of the row; null for a row without product.</summary>
        public Product Product { get; private set; }
        public ProductSizeKey ProductSizeKey { get; private set; }
        public DepartmentEntity Department { get; private set; }
        /// <summary>Whether the product size is on the department's menu.</summary>
        public bool Included { get; private set; }
        public decimal? Price { get; private set; }
    }
}
