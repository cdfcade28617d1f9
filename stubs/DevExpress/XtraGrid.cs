// Stand-in of the DevExpress.XtraGrid part of the DevExpress suite: a GridControl hosting a
// DataGridView that shows the records of its DataSource as described by its GridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControlNavigator { public string Name { get; set; } }

    public class GridControlViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (var v in views) if (!Contains(v)) Add(v); }
    }

    /// <summary>Shows its MainView (a GridView) in an inner DataGridView, which is Controls[0].</summary>
    public class GridControl : Control, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        internal readonly DataGridView Grid = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            AllowUserToResizeRows = false, BackgroundColor = SystemColors.Window,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
        };
        private object dataSource;
        private BaseView mainView;
        private int initCount;

        public GridControl()
        {
            Size = new Size(400, 200);
            Controls.Add(Grid);
            Grid.CellFormatting += (s, e) => View?.OnCellFormatting(e);
            Grid.CellPainting += (s, e) => PaintStrikeOut(e);
            Grid.CellClick += (s, e) => View?.OnCellClick(e);
            Grid.CellValueChanged += (s, e) => View?.OnCellValueChanged(e);
            Grid.SelectionChanged += (s, e) => View?.OnGridSelectionChanged();
            Grid.DataError += (s, e) => { e.ThrowException = false; e.Cancel = true; };
            Grid.KeyDown += (s, e) => OnKeyDown(e); Grid.KeyUp += (s, e) => OnKeyUp(e); Grid.KeyPress += (s, e) => OnKeyPress(e);
            Grid.Click += (s, e) => OnClick(e); Grid.DoubleClick += (s, e) => OnDoubleClick(e);
            Grid.MouseDown += (s, e) => OnMouseDown(e); Grid.MouseUp += (s, e) => OnMouseUp(e);
        }

        /// <summary>Mono's DataGridView ignores a strike-out font, so the line is drawn over the cell.</summary>
        private static void PaintStrikeOut(DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.CellStyle.Font == null || !e.CellStyle.Font.Strikeout) return;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            var r = e.CellBounds;
            using (var pen = new Pen(e.CellStyle.ForeColor))
                e.Graphics.DrawLine(pen, r.Left + 2, r.Top + r.Height / 2, r.Right - 2, r.Top + r.Height / 2);
            e.Handled = true;
        }

        public GridControlViewCollection ViewCollection { get; } = new GridControlViewCollection();
        public GridControlNavigator EmbeddedNavigator { get; } = new GridControlNavigator();

        /// <summary>An IList or IEnumerable of records; setting it (re)fills the grid.</summary>
        [DefaultValue(null)]
        public virtual object DataSource
        {
            get => dataSource;
            set { dataSource = value; View?.Populate(); }
        }

        public BaseView MainView
        {
            get => mainView;
            set
            {
                mainView = value;
                if (value != null)
                {
                    if (value.GridControl != this) value.GridControl = this;
                    if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                }
                View?.Populate();
            }
        }

        /// <summary>Re-reads the DataSource (e.g. after the bound list was changed).</summary>
        public void RefreshDataSource() => View?.Populate();

        internal GridView View => mainView as GridView;
        internal bool Initializing => initCount > 0;

        void ISupportInitialize.BeginInit() => initCount++;
        void ISupportInitialize.EndInit() { if (--initCount <= 0) { initCount = 0; View?.Populate(); } }

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); View?.EnsurePopulated(); }
        protected override void OnVisibleChanged(EventArgs e) { base.OnVisibleChanged(e); if (Visible) View?.EnsurePopulated(); }
        protected override void OnContextMenuStripChanged(EventArgs e) { base.OnContextMenuStripChanged(e); Grid.ContextMenuStrip = ContextMenuStrip; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl gridControl;
        internal int InitCount;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get => gridControl;
            set { gridControl = value; if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this); }
        }

        /// <summary>Re-reads the data source.</summary>
        public virtual void RefreshData() { }

        void ISupportInitialize.BeginInit() => InitCount++;
        void ISupportInitialize.EndInit() { if (--InitCount <= 0) { InitCount = 0; RefreshData(); } }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }

    public class GridViewAppearances
    {
        public AppearanceObject FixedLine { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
    }

    public class GridOptionsBehavior { public bool ReadOnly { get; set; } public bool Editable { get; set; } = true; }

    // Style-only settings (find panel, menus, appearance switches) are kept but not used.
    public class GridOptionsFind
    {
        public bool AlwaysVisible { get; set; }
        public int FindDelay { get; set; } = 1000;
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowFindButton { get; set; } = true;
    }

    public class GridOptionsSelection
    {
        public int CheckBoxSelectorColumnWidth { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
    }

    public class GridOptionsView
    {
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public bool EnableAppearanceOddRow { get; set; }
        public bool ColumnAutoWidth { get; set; } = true;
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        { RowHandle = rowHandle; Column = column; Appearance = appearance; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> list = new List<GridColumn>();
        private readonly GridView view;
        internal GridColumnCollection(GridView view) { this.view = view; }

        public int Count => list.Count;
        public GridColumn this[int index] => list[index];
        /// <summary>The column with this FieldName, or null.</summary>
        public GridColumn this[string fieldName] => list.FirstOrDefault(c => c.FieldName == fieldName);
        public void Add(GridColumn column) { column.View = view; list.Add(column); view.Populate(); }
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) { c.View = view; list.Add(c); } view.Populate(); }
        public IEnumerator<GridColumn> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Row handles are row indexes of the inner DataGridView (= positions in the DataSource, the
    /// grid is not sortable). In CheckBoxRowSelect mode the checked rows are the selected rows.
    /// </summary>
    public class GridView : BaseView
    {
        private object[] snapshot;
        private bool populating, formatting;
        private DataGridViewCheckBoxColumn checkColumn;

        public GridView() { Columns = new GridColumnCollection(this); }

        public GridColumnCollection Columns { get; }
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public BorderStyles BorderStyle { get; set; }

        public event RowCellStyleEventHandler RowCellStyle;
        public event EventHandler SelectionChanged;

        private DataGridView Grid => GridControl?.View == this ? GridControl.Grid : null;
        private bool CheckMode => OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect;
        private bool Checks => checkColumn != null;

        public int RowCount { get { EnsurePopulated(); return Grid?.Rows.Count ?? 0; } }

        /// <summary>The record shown in the row, or null.</summary>
        public object GetRow(int rowHandle)
        {
            if (!formatting) EnsurePopulated();
            var g = Grid;
            return g != null && rowHandle >= 0 && rowHandle < g.Rows.Count ? g.Rows[rowHandle].Tag : null;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FocusedRowHandle
        {
            get { EnsurePopulated(); return Grid?.CurrentCell?.RowIndex ?? GridControl.InvalidRowHandle; }
            set
            {
                EnsurePopulated();
                var g = Grid;
                if (g == null || value < 0 || value >= g.Rows.Count) return;
                var cell = g.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (cell != null) g.CurrentCell = cell;
            }
        }

        public int[] GetSelectedRows()
        {
            EnsurePopulated();
            var g = Grid;
            if (g == null) return new int[0];
            if (Checks)
                return g.Rows.Cast<DataGridViewRow>().Where(r => true.Equals(r.Cells[checkColumn.Index].Value)).Select(r => r.Index).ToArray();
            if (g.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                return g.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
            return g.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Distinct().OrderBy(i => i).ToArray();
        }

        public void SelectRow(int rowHandle) => SetRowSelected(rowHandle, true);
        public void UnselectRow(int rowHandle) => SetRowSelected(rowHandle, false);

        public void ClearSelection()
        {
            var g = Grid;
            if (g == null) return;
            if (!Checks) { g.ClearSelection(); return; }
            foreach (DataGridViewRow r in g.Rows) r.Cells[checkColumn.Index].Value = false;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SetRowSelected(int rowHandle, bool selected)
        {
            EnsurePopulated();
            var g = Grid;
            if (g == null || rowHandle < 0 || rowHandle >= g.Rows.Count) return;
            if (!Checks) { g.Rows[rowHandle].Selected = selected; return; }
            g.Rows[rowHandle].Cells[checkColumn.Index].Value = selected;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public override void RefreshData() => Populate();

        internal void EnsurePopulated()
        {
            if (Grid != null && !populating && (snapshot == null || !snapshot.SequenceEqual(Records(), ReferenceComparer.Instance)))
                Populate();
        }

        private IEnumerable<object> Records()
            => (GridControl?.DataSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();

        /// <summary>Rebuilds columns and rows from the columns and the DataSource; keeps checked/selected records.</summary>
        internal void Populate()
        {
            var g = Grid;
            if (g == null || populating || InitCount > 0 || GridControl.Initializing) return;
            populating = true;
            try
            {
                var keep = new HashSet<object>(snapshot == null ? new object[0] : GetSelectedRows().Select(h => g.Rows[h].Tag), ReferenceComparer.Instance);
                var records = Records().ToArray();
                snapshot = records;
                g.Rows.Clear();
                g.Columns.Clear();
                bool readOnlyView = OptionsBehavior.ReadOnly || !OptionsBehavior.Editable;
                g.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
                g.RowHeadersVisible = OptionsView.ShowIndicator;
                g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                bool h = OptionsView.ShowHorizontalLines != DefaultBoolean.False, v = OptionsView.ShowVerticalLines != DefaultBoolean.False;
                g.CellBorderStyle = h && v ? DataGridViewCellBorderStyle.Single : h ? DataGridViewCellBorderStyle.SingleHorizontal
                    : v ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
                g.SelectionMode = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect
                    ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
                g.MultiSelect = OptionsSelection.MultiSelect && !CheckMode;
                checkColumn = null;
                if (CheckMode)
                {
                    checkColumn = new DataGridViewCheckBoxColumn
                    {
                        ReadOnly = true, HeaderText = "", SortMode = DataGridViewColumnSortMode.NotSortable,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                        Width = OptionsSelection.CheckBoxSelectorColumnWidth > 0 ? OptionsSelection.CheckBoxSelectorColumnWidth : 24,
                    };
                    g.Columns.Add(checkColumn);
                }
                var first = records.FirstOrDefault();
                foreach (var c in VisibleColumns())
                {
                    g.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        Tag = c, Name = c.Name, HeaderText = string.IsNullOrEmpty(c.Caption) ? c.FieldName : c.Caption,
                        Width = c.Width > 0 ? c.Width : 75, MinimumWidth = Math.Max(2, c.MinWidth),
                        ReadOnly = readOnlyView || !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly,
                        SortMode = DataGridViewColumnSortMode.NotSortable, ValueType = RecordAccess.MemberType(first, c.FieldName),
                    });
                }
                var fields = g.Columns.Cast<DataGridViewColumn>().Select(col => (col.Tag as GridColumn)?.FieldName).ToArray();
                g.Rows.AddRange(records.Select(record =>
                {
                    var row = new DataGridViewRow { Tag = record };
                    row.CreateCells(g, fields.Select(f => f == null ? keep.Contains(record) : RecordAccess.Get(record, f)).ToArray());
                    return row;
                }).ToArray());
                if (!Checks) foreach (DataGridViewRow row in g.Rows) if (keep.Contains(row.Tag)) row.Selected = true;
            }
            finally { populating = false; }
        }

        internal IEnumerable<GridColumn> VisibleColumns()
            => Columns.Where(c => c.Visible).Select((c, i) => (c, i))
                .OrderBy(p => p.c.VisibleIndex).ThenBy(p => p.i).Select(p => p.c);

        internal void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (RowCellStyle == null || e.RowIndex < 0 || !(Grid.Columns[e.ColumnIndex].Tag is GridColumn column)) return;
            var font = e.CellStyle.Font ?? Grid.Font;
            var appearance = new AppearanceObject { Font = font };
            formatting = true;
            try { RowCellStyle(this, new RowCellStyleEventArgs(e.RowIndex, column, appearance)); }
            finally { formatting = false; }
            if (appearance.Font != null && appearance.Font != font) e.CellStyle.Font = appearance.Font;
            if (appearance.Options.UseForeColor || !appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = appearance.ForeColor;
            if (appearance.Options.UseBackColor || !appearance.BackColor.IsEmpty) e.CellStyle.BackColor = appearance.BackColor;
        }

        internal void OnCellClick(DataGridViewCellEventArgs e)
        {
            if (checkColumn == null || e.RowIndex < 0 || e.ColumnIndex != checkColumn.Index) return;
            var cell = Grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            cell.Value = !true.Equals(cell.Value);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            if (populating || e.RowIndex < 0 || e.ColumnIndex < 0 || !(Grid.Columns[e.ColumnIndex].Tag is GridColumn c)) return;
            var row = Grid.Rows[e.RowIndex];
            RecordAccess.Set(row.Tag, c.FieldName, row.Cells[e.ColumnIndex].Value);
        }

        internal void OnGridSelectionChanged()
        {
            if (!populating && !Checks) SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    /// <summary>Shown when Visible (default true); VisibleIndex orders the shown columns.</summary>
    public class GridColumn : Component
    {
        private string caption = "", fieldName = "";
        private bool visible = true;
        private int visibleIndex = -1;

        internal GridView View;

        public string Name { get; set; }
        public int MinWidth { get; set; }
        public int Width { get; set; } = 75;
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public string Caption { get => caption; set { caption = value; View?.Populate(); } }
        public string FieldName { get => fieldName; set { fieldName = value; View?.Populate(); } }
        /// <summary>Showing a column with a negative VisibleIndex puts it after the other columns.</summary>
        public bool Visible
        {
            get => visible;
            set
            {
                if (value && !visible && visibleIndex < 0 && View != null) visibleIndex = View.Columns.Max(c => c.VisibleIndex) + 1;
                visible = value;
                View?.Populate();
            }
        }
        public int VisibleIndex { get => visibleIndex; set { visibleIndex = value; View?.Populate(); } }
    }
}
