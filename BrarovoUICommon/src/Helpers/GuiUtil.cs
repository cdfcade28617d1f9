// Message boxes shown to the user.
using System.Windows.Forms;
using Brarovo.GuiCommon.Properties;

namespace Brarovo.UI.Common.Helpers
{
    public static class GuiUtil
    {
        public static void ShowInfoMessage(IWin32Window owner, string text)
        {
            // Uses the default information caption from resources.
            ShowInfoMessage(owner, text, Resources.InfoMessageCaption);
        }

        public static void ShowInfoMessage(IWin32Window owner, string text, string caption)
        {
            // The box is modal to owner and has only an OK button, so its result is not returned.
            MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowErrorMessage(IWin32Window owner, string text, string caption)
        {
            // Same as ShowInfoMessage but with the error icon, and the caller must give the
            // caption.
            MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
