// Stand-in of DevExpress.XtraTreeList: a TreeList on a TreeView, one node per DataSource record, linked by key and parent key.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>Its value is shown in the node text when Visible.</summary>
    public class TreeListColumn : ColumnBase { }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : ReadOnlyCollection<TreeListNode>
    {
        internal TreeListNodes() : base(new List<TreeListNode>()) { }
        internal IList<TreeListNode> List => Items;
    }

    public class TreeListNode
    {
        internal readonly TreeList TreeList;
        internal readonly object Record, Key, ParentKey;
        internal TreeListNode ParentNode;
        internal TreeNode View;
        internal bool expanded;

        internal TreeListNode(TreeList treeList, object record)
        {
            TreeList = treeList; Record = record;
            Key = RecordAccess.Get(record, treeList.KeyFieldName);
            ParentKey = RecordAccess.Get(record, treeList.ParentFieldName);
        }

        public TreeListNodes Nodes { get; } = new TreeListNodes();
        public bool HasChildren => Nodes.Count > 0;

        public object GetValue(TreeListColumn column) => GetValue(column?.FieldName);
        public object GetValue(string fieldName) => RecordAccess.Get(Record, fieldName);

        public bool Expanded { get => expanded; set { expanded = value; TreeList.SyncViews(); } }
        public bool Selected => TreeList.Selection.Contains(this);
        public CheckState CheckState { get; internal set; }
        public bool Checked { get => CheckState == CheckState.Checked; set => TreeList.SetCheckState(this, value ? CheckState.Checked : CheckState.Unchecked); }
    }
}

namespace DevExpress.XtraTreeList
{
    public enum FilterMode { Default, Extended }

    // Options that only style the real tree list are kept but not used.
    public class TreeListOptionsBehavior
    {
        public bool AllowExpandOnDblClick { get; set; }
        public bool AllowRecursiveNodeChecking { get; set; }
        public bool EnableFiltering { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class TreeListOptionsFilter { public FilterMode FilterMode { get; set; } }

    public class TreeListOptionsSelection { public bool MultiSelect { get; set; } }

    public class TreeListOptionsView
    {
        public bool ShowCheckBoxes { get; set; }
        /// <summary>
        /// ShowColumns defaults to false, and no column header is ever drawn; in DevExpress column
        /// headers show by default.
        /// </summary>
        public bool ShowColumns { get; set; }
        public bool ShowHorzLines { get; set; }
        public bool ShowIndicator { get; set; }
        public bool ShowVertLines { get; set; }
        public bool AutoWidth { get; set; }
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode node) : base(node) { }
    }

    public class BeforeFocusNodeEventArgs : NodeEventArgs
    {
        public BeforeFocusNodeEventArgs(TreeListNode node) : base(node) { }
        public bool CanFocus { get; set; } = true;
    }

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node) : base(node) { }
    }

    public class GetStateImageEventArgs : NodeEventArgs
    {
        public GetStateImageEventArgs(TreeListNode node) : base(node) { }
        public int NodeImageIndex { get; set; } = -1;
    }

    public class CustomDrawNodeCellEventArgs : NodeEventArgs
    {
        public CustomDrawNodeCellEventArgs(TreeListNode node, AppearanceObject appearance) : base(node) { Appearance = appearance; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    /// <summary>
    /// Wraps a TreeView. Nodes are rebuilt when DataSource is set, on EndUpdate and EndInit, and when
    /// read or shown after the bound list's items changed; check, expanded and selected states stay by key.
    /// </summary>
    public class TreeList : Control, ISupportInitialize
    {
        private readonly TreeView tree = new StrikeOutTreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly TreeListNodes roots = new TreeListNodes();
        private object dataSource, stateImageList;
        private string keyFieldName = "ID", parentFieldName = "ParentID";
        private object[] snapshot = new object[0];
        private TreeListNode focused;
        private int initCount, updateCount;
        private bool building, syncing;

        public TreeList()
        {
            Size = new Size(200, 200);
            Columns = new ColumnCollection<TreeListColumn>(RefreshNodeTexts);
            Controls.Add(tree);
            tree.BeforeSelect += (s, e) => { if (User(e.Node) is TreeListNode n && n != focused) e.Cancel = !MayFocus(n); };
            tree.AfterSelect += (s, e) =>
            {
                // Only Ctrl+click adds to the selection; DevExpress multi-select also takes
                // Shift+click ranges.
                if (User(e.Node) is TreeListNode n) ChangeFocus(n, false, OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0);
            };
            tree.AfterCheck += (s, e) => { if (User(e.Node) is TreeListNode n) SetCheckState(n, e.Node.Checked ? CheckState.Checked : CheckState.Unchecked); };
            tree.AfterExpand += (s, e) => { if (User(e.Node) is TreeListNode n) n.expanded = true; };
            tree.AfterCollapse += (s, e) => { if (User(e.Node) is TreeListNode n) n.expanded = false; };
            tree.HandleCreated += (s, e) => SyncViews();
            tree.KeyUp += (s, e) => OnKeyUp(e);
        }

        public ColumnCollection<TreeListColumn> Columns { get; }
        public string KeyFieldName { get => keyFieldName; set { keyFieldName = value; Rebuild(); } }
        public string ParentFieldName { get => parentFieldName; set { parentFieldName = value; Rebuild(); } }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public FindOptions OptionsFind { get; } = new FindOptions();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        /// <summary>ShowCheckBoxes applies at the next build.</summary>
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListNodes Selection { get; } = new TreeListNodes();

        public event EventHandler<GetStateImageEventArgs> GetStateImage;
        public event EventHandler<CustomDrawNodeCellEventArgs> CustomDrawNodeCell;
        public event BeforeFocusNodeEventHandler BeforeFocusNode;
        public event NodeEventHandler AfterFocusNode;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        /// <summary>Never raised: the TreeView has no cell editing.</summary>
        public event CellValueChangedEventHandler CellValueChanged { add { } remove { } }
        public event NodeEventHandler AfterCheckNode;

        /// <summary>An IEnumerable of records; setting it rebuilds the nodes.</summary>
        public object DataSource { get => dataSource; set { dataSource = value; Rebuild(); } }

        /// <summary>An ImageCollection; GetStateImage picks each node's icon from it.</summary>
        public object StateImageList
        {
            get => stateImageList;
            set
            {
                stateImageList = value;
                var images = (value as ImageCollection)?.Images;
                tree.ImageList = null;
                if (images != null)
                {
                    // Plus a blank image for index -1.
                    var size = images.Count > 0 ? images[0].Size : new Size(16, 16);
                    tree.ImageList = new ImageList { ImageSize = size, ColorDepth = ColorDepth.Depth32Bit };
                    tree.ImageList.Images.AddRange(images.Append(new Bitmap(size.Width, size.Height)).ToArray());
                }
                Rebuild();
            }
        }

        public TreeListNodes Nodes { get { EnsureBuilt(); return roots; } }

        public TreeListNode FocusedNode { get => focused; set => ChangeFocus(value, true, false); }

        public object GetDataRecordByNode(TreeListNode node) => node?.Record;

        public TreeListNode FindNodeByKeyID(object keyID) { EnsureBuilt(); return AllNodes().FirstOrDefault(n => Equals(n.Key, keyID)); }

        public void ExpandAll()
        {
            EnsureBuilt();
            foreach (var n in AllNodes()) n.expanded = true;
            SyncViews();
        }

        public void BeginUpdate() { updateCount++; tree.BeginUpdate(); }
        public void EndUpdate()
        {
            if (updateCount == 0) return;
            tree.EndUpdate();
            if (--updateCount == 0) Rebuild();
        }

        void ISupportInitialize.BeginInit() => initCount++;
        void ISupportInitialize.EndInit() { if (initCount > 0 && --initCount == 0) Rebuild(); }

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); EnsureBuilt(); }
        protected override void OnVisibleChanged(EventArgs e) { base.OnVisibleChanged(e); if (Visible) EnsureBuilt(); }

        private bool CanBuild => initCount == 0 && updateCount == 0 && !building;

        private IEnumerable<TreeListNode> AllNodes() => Flatten(roots);

        /// <summary>The nodes and their descendants, depth first.</summary>
        private static IEnumerable<TreeListNode> Flatten(TreeListNodes nodes) => nodes.SelectMany(n => new[] { n }.Concat(Flatten(n.Nodes)));

        /// <summary>The node of a view the user changed, or null while the stand-in changes the views.</summary>
        private TreeListNode User(TreeNode view) => syncing || building ? null : view?.Tag as TreeListNode;

        private static Dictionary<object, TreeListNode> ByKey(IEnumerable<TreeListNode> nodes)
            => nodes.Where(n => n.Key != null).GroupBy(n => n.Key).ToDictionary(g => g.Key, g => g.First());

        private void EnsureBuilt()
        {
            if (!RecordAccess.Same(snapshot, RecordAccess.Records(dataSource))) Rebuild();
        }

        /// <summary>Builds the nodes and their views.</summary>
        private void Rebuild()
        {
            if (!CanBuild) return;
            building = true;
            try
            {
                var old = ByKey(AllNodes());
                var oldFocus = focused;
                var oldSelected = Selection.Where(n => n != focused && n.Key != null).Select(n => n.Key).ToList();
                snapshot = RecordAccess.Records(dataSource);
                var nodes = snapshot.Select(r => new TreeListNode(this, r)).ToList();
                var byKey = ByKey(nodes);
                roots.List.Clear();
                Selection.List.Clear();
                focused = null;
                foreach (var n in nodes)
                {
                    TreeListNode p = null;
                    if (n.ParentKey != null && byKey.TryGetValue(n.ParentKey, out p))
                        for (var a = p; a != null; a = a.ParentNode) if (a == n) { p = null; break; }
                    n.ParentNode = p;
                    (p?.Nodes ?? roots).List.Add(n);
                    if (n.Key != null && old.TryGetValue(n.Key, out var o)) { n.CheckState = o.CheckState; n.expanded = o.expanded; }
                }
                syncing = true;
                tree.BeginUpdate();
                try
                {
                    tree.CheckBoxes = OptionsView.ShowCheckBoxes;
                    tree.Nodes.Clear();
                    AddViews(tree.Nodes, roots);
                }
                finally { tree.EndUpdate(); syncing = false; }
                // The node of the old focus's key, else the first node, gets the focus; quietly for the same record.
                var newFocus = oldFocus?.Key != null && byKey.TryGetValue(oldFocus.Key, out var f) ? f : roots.List.FirstOrDefault();
                if (newFocus != null && oldFocus != null && ReferenceEquals(newFocus.Record, oldFocus.Record)) { focused = newFocus; Selection.List.Add(newFocus); }
                else ChangeFocus(newFocus, false, false);
                foreach (var key in oldSelected)
                    if (byKey.TryGetValue(key, out var s) && !s.Selected) Selection.List.Add(s);
                SyncViews();
            }
            finally { building = false; }
        }

        private void AddViews(TreeNodeCollection target, TreeListNodes nodes)
        {
            foreach (var n in nodes)
            {
                n.View = new TreeNode(NodeText(n)) { Tag = n, Checked = n.Checked };
                // GetStateImage and CustomDrawNodeCell are raised once per node while the views
                // are built, not at each paint as in DevExpress, and only the image index and font
                // are used; a changed record shows its new icon or font only after the next
                // rebuild.
                var ie = new GetStateImageEventArgs(n);
                GetStateImage?.Invoke(this, ie);
                int blank = tree.ImageList?.Images.Count - 1 ?? -1;
                if (blank >= 0) n.View.ImageIndex = n.View.SelectedImageIndex = ie.NodeImageIndex >= 0 && ie.NodeImageIndex < blank ? ie.NodeImageIndex : blank;
                var font = tree.Font;
                var a = new AppearanceObject { Font = font };
                CustomDrawNodeCell?.Invoke(this, new CustomDrawNodeCellEventArgs(n, a));
                n.View.NodeFont = a.Font != null && a.Font != font ? a.Font : null;
                target.Add(n.View);
                AddViews(n.View.Nodes, n.Nodes);
            }
        }

        private string NodeText(TreeListNode n)
        {
            var columns = Columns.Shown().ToList();
            // Visible columns are joined into one text with " | ", and with none the record's
            // ToString is shown; DevExpress shows each column's value in its own cell.
            return columns.Count == 0 ? Convert.ToString(n.Record) : string.Join(" | ", columns.Select(c => Convert.ToString(n.GetValue(c))));
        }

        private void RefreshNodeTexts()
        {
            if (building) return;
            foreach (var n in AllNodes()) if (n.View != null) n.View.Text = NodeText(n);
        }

        /// <summary>Shows the nodes' check, expanded and selected states in the TreeView.</summary>
        internal void SyncViews()
        {
            syncing = true;
            try
            {
                foreach (var n in AllNodes().Where(n => n.View != null))
                {
                    // A TreeView check box is only on or off, so an Indeterminate node shows
                    // unchecked here; DevExpress draws a third state for it.
                    n.View.Checked = n.Checked;
                    if (n.HasChildren) { if (n.expanded) n.View.Expand(); else n.View.Collapse(true); }
                    bool highlight = n != focused && n.Selected;
                    n.View.BackColor = highlight ? SystemColors.Highlight : Color.Empty;
                    n.View.ForeColor = highlight ? SystemColors.HighlightText : Color.Empty;
                }
                tree.SelectedNode = focused?.View;
            }
            finally { syncing = false; }
        }

        internal void SetCheckState(TreeListNode node, CheckState state)
        {
            node.CheckState = state;
            if (OptionsBehavior.AllowRecursiveNodeChecking)
            {
                foreach (var d in Flatten(node.Nodes)) d.CheckState = state;
                for (var p = node.ParentNode; p != null; p = p.ParentNode)
                {
                    var states = p.Nodes.Select(c => c.CheckState).Distinct().ToList();
                    p.CheckState = states.Count == 1 ? states[0] : CheckState.Indeterminate;
                }
            }
            SyncViews();
            AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
        }

        /// <summary>Focuses a node (raising the focus events); additive keeps the other selected nodes.</summary>
        private void ChangeFocus(TreeListNode node, bool askBefore, bool additive)
        {
            var old = focused;
            if (node == old && (node == null || node.Selected)) return;
            if (askBefore && node != old && !MayFocus(node)) { SyncViews(); return; }
            focused = node;
            if (!additive) Selection.List.Clear();
            if (node != null && !node.Selected) Selection.List.Add(node);
            SyncViews();
            if (node == old) return;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(node));
            if (node != null) AfterFocusNode?.Invoke(this, new NodeEventArgs(node));
        }

        private bool MayFocus(TreeListNode node)
        {
            var before = new BeforeFocusNodeEventArgs(node);
            BeforeFocusNode?.Invoke(this, before);
            return before.CanFocus;
        }

        private sealed class StrikeOutTreeView : TreeView
        {
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                for (var n = TopNode; n != null; n = n.NextVisibleNode)
                {
                    if (n.NodeFont == null || !n.NodeFont.Strikeout) continue;
                    RecordAccess.StrikeOut(e.Graphics, n.ForeColor.IsEmpty ? ForeColor : n.ForeColor, n.Bounds);
                }
            }
        }
    }
}
