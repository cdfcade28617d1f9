/*
 * A row of a menu changes document: a product size with its entries in the departments' price lists.
 */
using System.Collections.Generic;
using Brarovo.Data;

namespace Brarovo.UI.MenuManagement
{
    /// <summary>
    /// Строка документа изменения меню.
    /// </summary>
    public class MenuChangeRecord
    {
        /// <summary>Takes the key and the price list entries of a document row.</summary>
        public MenuChangeRecord(MenuRow row)
        {
            ProductSizeKey = row.ProductSizeKey;
            DepartmentPriceList = row.DepartmentPriceList;
        }

        public ProductSizeKey ProductSizeKey { get; private set; }
        public List<DepartmentPriceList> DepartmentPriceList { get; private set; }
    }
}
