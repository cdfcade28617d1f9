// Strike-out of the font of a drawn tree node or grid cell (deleted objects).
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;

namespace Brarovo.UI.Common.Utils
{
    public static class AppearanceExtensions
    {
        public static void StrikeOutIf(this AppearanceObject appearance, bool condition)
        {
            if (!condition) return;
            var font = appearance.Font ?? Control.DefaultFont;
            appearance.Font = new Font(font, font.Style | FontStyle.Strikeout);
            appearance.Options.UseFont = true;
        }

        public static void StrikeOutIf(this RowCellStyleEventArgs e, bool condition)
        {
            e.Appearance.StrikeOutIf(condition);
        }
    }
}
