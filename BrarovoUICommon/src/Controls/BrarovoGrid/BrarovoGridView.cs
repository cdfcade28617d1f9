// The grid view of the project's grids: typed row access and clipboard switches.
using DevExpress.XtraGrid.Views.Grid;

namespace Brarovo.UI.Common.Controls.BrarovoGrid
{
    public class BrarovoGridView : GridView
    {
        public bool AllowCopy { get; set; }
        public bool AllowCut { get; set; }
        public bool AllowPaste { get; set; }

        public T GetRow<T>(int rowHandle)
        {
            return GetRow(rowHandle) is T row ? row : default(T);
        }
    }
}
