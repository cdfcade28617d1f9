// Stand-in of DevExpress.XtraTab: a TabControl whose pages can be disabled (PageEnabled).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        private bool pageEnabled = true;

        /// <summary>False: the user cannot select the page, and its header and content show disabled.</summary>
        public bool PageEnabled
        {
            get => pageEnabled;
            set { pageEnabled = value; Enabled = value; Parent?.Invalidate(); }
        }
    }

    /// <summary>
    /// Unlike DevExpress's XtraTabControl, which is not a WinForms TabControl and paints its
    /// headers with skins, this stub owner-draws plain TabControl headers, with grey text for
    /// disabled pages and ControlText for the rest.
    /// </summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private bool selectingFromCode;
        private XtraTabPage pendingPage;

        public XtraTabControl() { DrawMode = TabDrawMode.OwnerDrawFixed; }

        /// <summary>A page that is not added yet gets selected when it is added.</summary>
        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set
            {
                pendingPage = value != null && !TabPages.Contains(value) ? value : null;
                if (pendingPage != null) return;
                selectingFromCode = true;
                try { SelectedTab = value; } finally { selectingFromCode = false; }
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control == pendingPage) SelectedTabPage = pendingPage;
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            if (!selectingFromCode && e.TabPage is XtraTabPage page && !page.PageEnabled) e.Cancel = true;
            base.OnSelecting(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            var page = TabPages[e.Index];
            bool enabled = !(page is XtraTabPage x) || x.PageEnabled;
            TextRenderer.DrawText(e.Graphics, page.Text, Font, e.Bounds,
                enabled ? SystemColors.ControlText : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            base.OnDrawItem(e);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
