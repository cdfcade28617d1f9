// Stand-in of the DevExpress.XtraTreeList part of the DevExpress suite: a TreeList that wraps a
// WinForms TreeView and builds one node per record of its DataSource (key/parent-key linked).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    /// <summary>Shown in the node text when Visible (default true); VisibleIndex orders the shown columns.</summary>
    public class TreeListColumn : Component
    {
        private string fieldName = "";
        private bool visible = true;
        private int visibleIndex = -1;
        internal TreeList TreeList;

        public string Caption { get; set; } = "";
        public string Name { get; set; }
        public int Width { get; set; } = 50;
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public string FieldName { get => fieldName; set { fieldName = value; TreeList?.RefreshNodeTexts(); } }
        /// <summary>Showing a column with a negative VisibleIndex puts it after the other columns.</summary>
        public bool Visible
        {
            get => visible;
            set
            {
                if (value && !visible && visibleIndex < 0 && TreeList != null) visibleIndex = TreeList.Columns.Max(c => c.VisibleIndex) + 1;
                visible = value;
                TreeList?.RefreshNodeTexts();
            }
        }
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; TreeList?.RefreshNodeTexts(); } }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly List<TreeListColumn> list = new List<TreeListColumn>();
        private readonly TreeList owner;
        internal TreeListColumnCollection(TreeList owner) { this.owner = owner; }

        public int Count => list.Count;
        public TreeListColumn this[int index] => list[index];
        /// <summary>The column with this FieldName, or null.</summary>
        public TreeListColumn this[string fieldName] => list.FirstOrDefault(c => c.FieldName == fieldName);
        public void Add(TreeListColumn column) => AddRange(new[] { column });
        public void AddRange(TreeListColumn[] columns)
        {
            foreach (var c in columns) { c.TreeList = owner; list.Add(c); }
            owner.RefreshNodeTexts();
        }
        public IEnumerator<TreeListColumn> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        internal readonly List<TreeListNode> List = new List<TreeListNode>();
        public int Count => List.Count;
        public TreeListNode this[int index] => List[index];
        public IEnumerator<TreeListNode> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TreeListNode
    {
        internal readonly object Record, Key, ParentKey;
        internal TreeNode View;
        internal bool expanded;
        internal CheckState checkState;
        internal Color DrawFore, DrawBack;

        internal TreeListNode(TreeList treeList, int id, object record)
        {
            TreeList = treeList; Id = id; Record = record;
            Key = RecordAccess.Get(record, treeList.KeyFieldName);
            ParentKey = RecordAccess.Get(record, treeList.ParentFieldName);
        }

        public TreeList TreeList { get; }
        /// <summary>Position of the record in the DataSource.</summary>
        public int Id { get; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Nodes { get; } = new TreeListNodes();
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public bool HasChildren => Nodes.Count > 0;

        public object GetValue(TreeListColumn column) => column == null ? null : GetValue(column.FieldName);
        public object GetValue(string fieldName) => RecordAccess.Get(Record, fieldName);

        public bool Expanded { get => expanded; set { expanded = value; TreeList.ApplyExpansion(this); } }
        public bool Selected { get => TreeList.Selection.Contains(this); set => TreeList.SetSelected(this, value); }
        public CheckState CheckState { get => checkState; set => TreeList.SetCheckState(this, value); }
        /// <summary>True only for CheckState.Checked.</summary>
        public bool Checked { get => checkState == CheckState.Checked; set => CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
    }
}

namespace DevExpress.XtraTreeList
{
    public enum FilterMode { Default, Standard, Smart, Extended, EntireBranch, ParentBranch }

    public class TreeListOptionsBehavior
    {
        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool AllowRecursiveNodeChecking { get; set; }
        public bool EnableFiltering { get; set; }
        public bool ReadOnly { get; set; }
        public bool Editable { get; set; } = true;
    }

    public class TreeListOptionsFilter { public FilterMode FilterMode { get; set; } }

    public class TreeListOptionsFind
    {
        public bool AllowFindPanel { get; set; }
        public bool AlwaysVisible { get; set; }
        public int FindDelay { get; set; } = 1000;
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowFindButton { get; set; } = true;
    }

    public class TreeListOptionsSelection { public bool MultiSelect { get; set; } }

    public class TreeListOptionsView
    {
        private readonly Action changed;
        private bool showCheckBoxes;
        internal TreeListOptionsView(Action changed) { this.changed = changed; }

        public bool ShowCheckBoxes { get => showCheckBoxes; set { showCheckBoxes = value; changed(); } }
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool AutoWidth { get; set; } = true;
    }

    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        internal readonly List<TreeListNode> List = new List<TreeListNode>();
        public int Count => List.Count;
        public TreeListNode this[int index] => List[index];
        public bool Contains(TreeListNode node) => List.Contains(node);
        public IEnumerator<TreeListNode> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; }
    }

    public class BeforeFocusNodeEventArgs : NodeEventArgs
    {
        public BeforeFocusNodeEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; }
        public bool CanFocus { get; set; } = true;
    }

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; }
        public object Value { get; }
    }

    public class GetStateImageEventArgs : NodeEventArgs
    {
        public GetStateImageEventArgs(TreeListNode node) : base(node) { }
        public int NodeImageIndex { get; set; } = -1;
    }

    public class CustomDrawNodeCellEventArgs : NodeEventArgs
    {
        public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) : base(node)
        { Column = column; Appearance = appearance; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    /// <summary>
    /// Wraps a TreeView. Nodes are (re)built from DataSource when it is set, on RefreshDataSource,
    /// EndUpdate, EndInit, and lazily (Nodes, ExpandAll, FindNodeByKeyID, handle creation, becoming
    /// visible) when the bound list's items differ from the last build. Check, expanded and
    /// selection states are kept by key across a rebuild.
    /// </summary>
    public class TreeList : Control, ISupportInitialize
    {
        private readonly TreeView tree = new StrikeOutTreeView { Dock = DockStyle.Fill, HideSelection = false };
        private readonly TreeListNodes roots = new TreeListNodes();
        private object dataSource, stateImageList;
        private string keyFieldName = "ID", parentFieldName = "ParentID";
        private object[] snapshot = new object[0];
        private TreeListNode focused;
        private int initCount, updateCount, imageCount = -1;
        private bool dirty, building, syncing;

        public TreeList()
        {
            Size = new Size(200, 200);
            Columns = new TreeListColumnCollection(this);
            OptionsView = new TreeListOptionsView(() => tree.CheckBoxes = OptionsView.ShowCheckBoxes);
            Controls.Add(tree);
            tree.BeforeSelect += OnTreeBeforeSelect;
            tree.AfterSelect += OnTreeAfterSelect;
            tree.AfterCheck += (s, e) => { if (!syncing && !building && e.Node?.Tag is TreeListNode n) SetCheckState(n, e.Node.Checked ? CheckState.Checked : CheckState.Unchecked); };
            tree.AfterExpand += (s, e) => { if (!syncing && e.Node?.Tag is TreeListNode n) n.expanded = true; };
            tree.AfterCollapse += (s, e) => { if (!syncing && e.Node?.Tag is TreeListNode n) n.expanded = false; };
            tree.HandleCreated += (s, e) => { ApplyExpansion(null); SyncSelectedView(); };
            tree.KeyDown += (s, e) => OnKeyDown(e); tree.KeyUp += (s, e) => OnKeyUp(e); tree.KeyPress += (s, e) => OnKeyPress(e);
            tree.Click += (s, e) => OnClick(e); tree.DoubleClick += (s, e) => OnDoubleClick(e);
            tree.MouseDown += (s, e) => OnMouseDown(e); tree.MouseUp += (s, e) => OnMouseUp(e);
        }

        public TreeListColumnCollection Columns { get; }
        public string KeyFieldName { get => keyFieldName; set { keyFieldName = value; dirty = true; Rebuild(); } }
        public string ParentFieldName { get => parentFieldName; set { parentFieldName = value; dirty = true; Rebuild(); } }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; }
        [Browsable(false)] public TreeListMultiSelection Selection { get; } = new TreeListMultiSelection();

        public event GetStateImageEventHandler GetStateImage;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event BeforeFocusNodeEventHandler BeforeFocusNode;
        public event NodeEventHandler AfterFocusNode;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        /// <summary>Declared for callers; the TreeView has no cell editing, so it is not raised.</summary>
        public event CellValueChangedEventHandler CellValueChanged;
        public event NodeEventHandler AfterCheckNode;

        /// <summary>An IList or IEnumerable of records; setting it rebuilds the nodes.</summary>
        [DefaultValue(null)]
        public object DataSource { get => dataSource; set { dataSource = value; dirty = true; Rebuild(); } }

        /// <summary>An ImageCollection or ImageList; GetStateImage picks each node's icon from it.</summary>
        [DefaultValue(null)]
        public object StateImageList { get => stateImageList; set { stateImageList = value; imageCount = -1; dirty = true; Rebuild(); } }

        [Browsable(false)]
        public TreeListNodes Nodes { get { EnsureBuilt(); return roots; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeListNode FocusedNode { get => focused; set => ChangeFocus(value, true, false); }

        public object GetDataRecordByNode(TreeListNode node) => node?.Record;

        public TreeListNode FindNodeByKeyID(object keyID) { EnsureBuilt(); return AllNodes().FirstOrDefault(n => Equals(n.Key, keyID)); }

        public void ExpandAll() => SetAllExpanded(true);
        public void CollapseAll() => SetAllExpanded(false);
        public void RefreshDataSource() { dirty = true; Rebuild(); }
        public void BeginUpdate() { updateCount++; tree.BeginUpdate(); }
        public void EndUpdate()
        {
            if (updateCount == 0) return;
            tree.EndUpdate();
            if (--updateCount == 0) { dirty = true; Rebuild(); }
        }

        void ISupportInitialize.BeginInit() => initCount++;
        void ISupportInitialize.EndInit() { if (initCount > 0 && --initCount == 0) Rebuild(); }

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); EnsureBuilt(); }
        protected override void OnVisibleChanged(EventArgs e) { base.OnVisibleChanged(e); if (Visible) EnsureBuilt(); }
        protected override void OnContextMenuStripChanged(EventArgs e) { base.OnContextMenuStripChanged(e); tree.ContextMenuStrip = ContextMenuStrip; }

        private bool CanBuild => initCount == 0 && updateCount == 0 && !building;

        private IEnumerable<object> Records() => (dataSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();

        private IEnumerable<TreeListNode> AllNodes()
        {
            var stack = new Stack<TreeListNode>(roots.List.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var n = stack.Pop();
                yield return n;
                for (int i = n.Nodes.Count - 1; i >= 0; i--) stack.Push(n.Nodes[i]);
            }
        }

        private void EnsureBuilt()
        {
            if (CanBuild && (dirty || !snapshot.SequenceEqual(Records(), ReferenceComparer.Instance))) Rebuild();
        }

        private void Rebuild()
        {
            if (!CanBuild) return;
            building = true;
            try
            {
                var old = new Dictionary<object, TreeListNode>();
                foreach (var n in AllNodes()) if (n.Key != null && !old.ContainsKey(n.Key)) old[n.Key] = n;
                var oldFocus = focused;
                var oldSelected = Selection.Where(n => n != focused && n.Key != null).Select(n => n.Key).ToList();
                snapshot = Records().ToArray();
                dirty = false;
                var nodes = snapshot.Select((r, i) => new TreeListNode(this, i, r)).ToList();
                var byKey = new Dictionary<object, TreeListNode>();
                foreach (var n in nodes) if (n.Key != null && !byKey.ContainsKey(n.Key)) byKey[n.Key] = n;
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
                    if (n.Key != null && old.TryGetValue(n.Key, out var o)) { n.checkState = o.checkState; n.expanded = o.expanded; }
                }
                EnsureImageList();
                syncing = true;
                tree.BeginUpdate();
                try
                {
                    tree.Nodes.Clear();
                    AddViews(tree.Nodes, roots);
                }
                finally { tree.EndUpdate(); syncing = false; }
                ApplyExpansion(null);
                var newFocus = oldFocus?.Key != null && byKey.TryGetValue(oldFocus.Key, out var f) ? f
                    : nodes.FirstOrDefault(n => oldFocus != null && ReferenceEquals(n.Record, oldFocus.Record)) ?? roots.List.FirstOrDefault();
                if (newFocus != null && oldFocus != null && ReferenceEquals(newFocus.Record, oldFocus.Record))
                {
                    focused = newFocus;
                    Selection.List.Add(newFocus);
                    SyncSelectedView();
                }
                else ChangeFocus(newFocus, false, false);
                foreach (var key in oldSelected)
                    if (byKey.TryGetValue(key, out var s) && !Selection.Contains(s)) { Selection.List.Add(s); ApplyColors(s); }
            }
            finally { building = false; }
        }

        private void AddViews(TreeNodeCollection target, TreeListNodes nodes)
        {
            foreach (var n in nodes)
            {
                n.View = new TreeNode(NodeText(n)) { Tag = n, Checked = n.checkState == CheckState.Checked };
                var ie = new GetStateImageEventArgs(n);
                GetStateImage?.Invoke(this, ie);
                if (tree.ImageList != null)
                    n.View.ImageIndex = n.View.SelectedImageIndex = ie.NodeImageIndex >= 0 && ie.NodeImageIndex < imageCount ? ie.NodeImageIndex : imageCount;
                var font = tree.Font;
                var a = new AppearanceObject { Font = font };
                CustomDrawNodeCell?.Invoke(this, new CustomDrawNodeCellEventArgs(n, VisibleColumns().FirstOrDefault(), a));
                n.View.NodeFont = a.Font != null && a.Font != font ? a.Font : null;
                n.DrawFore = a.Options.UseForeColor || !a.ForeColor.IsEmpty ? a.ForeColor : Color.Empty;
                n.DrawBack = a.Options.UseBackColor || !a.BackColor.IsEmpty ? a.BackColor : Color.Empty;
                ApplyColors(n);
                target.Add(n.View);
                AddViews(n.View.Nodes, n.Nodes);
            }
        }

        /// <summary>Copies the images of StateImageList into the TreeView's ImageList, plus a blank one for index -1.</summary>
        private void EnsureImageList()
        {
            var images = (stateImageList as ImageCollection)?.Images ?? (stateImageList as ImageList)?.Images.Cast<Image>().ToList();
            if (images == null) { tree.ImageList = null; imageCount = -1; return; }
            if (imageCount == images.Count && tree.ImageList != null) return;
            var size = (stateImageList as ImageCollection)?.ImageSize ?? ((ImageList)stateImageList).ImageSize;
            var list = new ImageList { ImageSize = size, ColorDepth = ColorDepth.Depth32Bit };
            foreach (var image in images) list.Images.Add(image);
            list.Images.Add(new Bitmap(size.Width, size.Height));
            imageCount = images.Count;
            tree.ImageList = list;
        }

        private IEnumerable<TreeListColumn> VisibleColumns()
            => Columns.Where(c => c.Visible).Select((c, i) => (c, i))
                .OrderBy(p => p.c.VisibleIndex).ThenBy(p => p.i).Select(p => p.c);

        private string NodeText(TreeListNode n)
        {
            var columns = VisibleColumns().ToList();
            if (columns.Count == 0) return Convert.ToString(n.Record, CultureInfo.CurrentCulture);
            return string.Join(" | ", columns.Select(c => Convert.ToString(n.GetValue(c), CultureInfo.CurrentCulture)));
        }

        internal void RefreshNodeTexts()
        {
            if (building) return;
            foreach (var n in AllNodes()) if (n.View != null) n.View.Text = NodeText(n);
        }

        private void SetAllExpanded(bool expanded)
        {
            EnsureBuilt();
            foreach (var n in AllNodes()) n.expanded = expanded;
            ApplyExpansion(null);
        }

        /// <summary>Shows the model's expanded state of one node, or of all nodes (null).</summary>
        internal void ApplyExpansion(TreeListNode only)
        {
            syncing = true;
            try
            {
                foreach (var n in only != null ? new[] { only } : AllNodes())
                {
                    if (n.View == null || !n.HasChildren) continue;
                    if (n.expanded) n.View.Expand(); else n.View.Collapse(true);
                }
            }
            finally { syncing = false; }
        }

        internal void SetCheckState(TreeListNode node, CheckState state)
        {
            node.checkState = state;
            if (OptionsBehavior.AllowRecursiveNodeChecking)
            {
                if (state != CheckState.Indeterminate)
                {
                    var stack = new Stack<TreeListNode>(node.Nodes);
                    while (stack.Count > 0)
                    {
                        var d = stack.Pop();
                        d.checkState = state;
                        foreach (var c in d.Nodes) stack.Push(c);
                    }
                }
                for (var p = node.ParentNode; p != null; p = p.ParentNode)
                {
                    var states = p.Nodes.Select(c => c.checkState).Distinct().ToList();
                    p.checkState = states.Count == 1 ? states[0] : CheckState.Indeterminate;
                }
            }
            syncing = true;
            try
            {
                foreach (var n in AllNodes())
                    if (n.View != null && n.View.Checked != (n.checkState == CheckState.Checked)) n.View.Checked = n.checkState == CheckState.Checked;
            }
            finally { syncing = false; }
            AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
        }

        internal void SetSelected(TreeListNode node, bool selected)
        {
            if (selected == Selection.Contains(node)) return;
            if (selected && (!OptionsSelection.MultiSelect || focused == null)) { ChangeFocus(node, true, false); return; }
            if (selected) Selection.List.Add(node); else Selection.List.Remove(node);
            ApplyColors(node);
        }

        private void ApplyColors(TreeListNode n)
        {
            if (n.View == null) return;
            bool highlight = n != focused && Selection.Contains(n);
            n.View.BackColor = highlight ? SystemColors.Highlight : n.DrawBack;
            n.View.ForeColor = highlight ? SystemColors.HighlightText : n.DrawFore;
        }

        private void SyncSelectedView()
        {
            syncing = true;
            try { tree.SelectedNode = focused?.View; } finally { syncing = false; }
        }

        /// <summary>Focuses a node (raising the focus events); additive keeps the other selected nodes.</summary>
        private void ChangeFocus(TreeListNode node, bool askBefore, bool additive)
        {
            var old = focused;
            if (node == old && (node == null || Selection.Contains(node))) return;
            if (askBefore && node != old)
            {
                var before = new BeforeFocusNodeEventArgs(old, node);
                BeforeFocusNode?.Invoke(this, before);
                if (!before.CanFocus) { SyncSelectedView(); return; }
            }
            var previous = Selection.ToList();
            focused = node;
            if (!additive) Selection.List.Clear();
            if (node != null && !Selection.Contains(node)) Selection.List.Add(node);
            foreach (var n in previous) ApplyColors(n);
            if (node != null) ApplyColors(node);
            SyncSelectedView();
            if (node == old) return;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
            if (node != null) AfterFocusNode?.Invoke(this, new NodeEventArgs(node));
        }

        /// <summary>Mono's TreeView ignores a strike-out NodeFont, so the line is drawn over the text.</summary>
        private sealed class StrikeOutTreeView : TreeView
        {
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                for (var n = TopNode; n != null; n = n.NextVisibleNode)
                {
                    if (n.NodeFont == null || !n.NodeFont.Strikeout) continue;
                    var r = n.Bounds;
                    using (var pen = new Pen(n.ForeColor.IsEmpty ? ForeColor : n.ForeColor))
                        e.Graphics.DrawLine(pen, r.Left + 2, r.Top + r.Height / 2, r.Right - 2, r.Top + r.Height / 2);
                }
            }
        }

        private void OnTreeBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (syncing || building || !(e.Node?.Tag is TreeListNode node) || node == focused) return;
            var before = new BeforeFocusNodeEventArgs(focused, node);
            BeforeFocusNode?.Invoke(this, before);
            e.Cancel = !before.CanFocus;
        }

        private void OnTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (syncing || building || !(e.Node?.Tag is TreeListNode node)) return;
            ChangeFocus(node, false, OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0);
        }
    }
}
