// A row of a menu changes document: a product size with its entries in the departments' price lists.
using System.Collections.Generic;
using Brarovo.Data;

namespace Brarovo.UI.MenuManagement
{
    public class MenuChangeRecord
    {
        public MenuChangeRecord(MenuRow row)
        {
            ProductSizeKey = row.ProductSizeKey;
            DepartmentPriceList = row.DepartmentPriceList;
        }

        public ProductSizeKey ProductSizeKey { get; private set; }
        public List<DepartmentPriceList> DepartmentPriceList { get; private set; }
    }
}
