// Grid view helpers: records of the selected rows.
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;

namespace Brarovo.UI.Common.Controls.BrarovoGrid
{
    public static class GridViewExtensions
    {
        public static IEnumerable<T> GetSelectedRecords<T>(this GridView view)
        {
            return view.GetSelectedRows().Select(view.GetRow).OfType<T>().ToList();
        }
    }
}
