// Message boxes shown to the user.
using System.Windows.Forms;
using Brarovo.GuiCommon.Properties;

namespace Brarovo.UI.Common.Helpers
{
    /// <summary>
    /// Shows information and error messages.
    /// </summary>
    public static class GuiUtil
    {
        /// <summary>
        /// Shows an information message with the default caption.
        /// </summary>
        public static void ShowInfoMessage(IWin32Window owner, string text)
        {
            ShowInfoMessage(owner, text, Resources.InfoMessageCaption);
        }

        /// <summary>
        /// Shows an information message.
        /// </summary>
        public static void ShowInfoMessage(IWin32Window owner, string text, string caption)
        {
            MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Shows an error message.
        /// </summary>
        public static void ShowErrorMessage(IWin32Window owner, string text, string caption)
        {
            MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
