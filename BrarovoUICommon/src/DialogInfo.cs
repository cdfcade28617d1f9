// The wait dialog of AsyncActionExecutor: InfoText and, when CancelEnabled, a Cancel button (DialogResult.Cancel);
// a close by the user in any other way gives DialogResult.Retry.
using System.Drawing;
using System.Windows.Forms;
using Brarovo.GuiCommon.Properties;

namespace Brarovo.UI.Common
{
    public class DialogInfo : Form
    {
        private readonly Label labelInfo = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Button buttonCancel = new Button { Dock = DockStyle.Bottom, Text = Resources.DialogInfoCancel, Visible = false };
        private bool cancelEnabled;
        /// <summary>
        /// Tells a close by the Cancel button apart from any other close.
        /// </summary>
        private bool cancelClicked;

        public DialogInfo()
        {
            Text = Resources.DialogInfoCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(320, 100);
            buttonCancel.Click += (sender, e) =>
            {
                cancelClicked = true;
                // Setting DialogResult on the modal dialog closes it; the flag set first keeps
                // OnFormClosing from replacing Cancel with Retry.
                DialogResult = DialogResult.Cancel;
            };
            Controls.Add(labelInfo);
            Controls.Add(buttonCancel);
        }

        public string InfoText
        {
            get { return labelInfo.Text; }
            set { labelInfo.Text = value; }
        }

        public bool CancelEnabled
        {
            get { return cancelEnabled; }
            // The button is shown only while cancelling is enabled.
            set { cancelEnabled = value; buttonCancel.Visible = value; }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A close that is neither OK nor the Cancel button, such as the title bar close which
            // would give Cancel, is reported as Retry; this runs before base.OnFormClosing, so
            // FormClosing handlers already see the final result.
            if (DialogResult != DialogResult.OK && !cancelClicked)
                DialogResult = DialogResult.Retry;
            base.OnFormClosing(e);
        }
    }
}
