// Stand-in of the DevExpress.XtraTab part of the DevExpress suite: a TabControl whose pages can be
// disabled (PageEnabled), so the user cannot switch to them.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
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

    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly TabControl owner;
        internal XtraTabPageCollection(TabControl owner) { this.owner = owner; }

        public int Count => owner.TabPages.Count;
        public XtraTabPage this[int index] => (XtraTabPage)owner.TabPages[index];
        public void Add(XtraTabPage page) => owner.TabPages.Add(page);
        public void AddRange(XtraTabPage[] pages) => owner.TabPages.AddRange(pages);
        public void Remove(XtraTabPage page) => owner.TabPages.Remove(page);
        public void Clear() => owner.TabPages.Clear();
        public IEnumerator<XtraTabPage> GetEnumerator() => owner.TabPages.OfType<XtraTabPage>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private bool selectingFromCode;
        private XtraTabPage pendingPage;

        public XtraTabControl()
        {
            TabPages = new XtraTabPageCollection(this);
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        public new XtraTabPageCollection TabPages { get; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set
            {
                // A page that is not added yet gets selected when it is added.
                pendingPage = value != null && !base.TabPages.Contains(value) ? value : null;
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
            var page = base.TabPages[e.Index];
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
