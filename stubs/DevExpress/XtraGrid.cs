// Stand-in of DevExpress.XtraGrid: a GridControl showing the records of its DataSource in a DataGridView.
using System;
using System.Collections.Generic;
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

    /// <summary>Shows its MainView (a GridView) in an inner DataGridView, which is Controls[0].</summary>
    public class GridControl : Control, ISupportInitialize
    {
        internal readonly DataGridView Grid = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            BackgroundColor = SystemColors.Window, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
        };
        private object dataSource;
        private BaseView mainView;

        public GridControl()
        {
            Size = new Size(400, 200);
            Controls.Add(Grid);
            Grid.CellFormatting += (s, e) => View?.OnCellFormatting(e);
            Grid.CellPainting += (s, e) => PaintStrikeOut(e);
            Grid.CellClick += (s, e) => View?.OnCellClick(e);
            Grid.CellValueChanged += (s, e) => View?.OnCellValueChanged(e);
            Grid.DataError += (s, e) => { e.ThrowException = false; e.Cancel = true; };
        }

        private static void PaintStrikeOut(DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.CellStyle.Font == null || !e.CellStyle.Font.Strikeout) return;
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            RecordAccess.StrikeOut(e.Graphics, e.CellStyle.ForeColor, e.CellBounds);
            e.Handled = true;
        }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public GridControlNavigator EmbeddedNavigator { get; } = new GridControlNavigator();

        /// <summary>An IEnumerable of records; setting it (re)fills the grid.</summary>
        public virtual object DataSource { get => dataSource; set { dataSource = value; View?.Populate(); } }

        public BaseView MainView
        {
            get => mainView;
            set { mainView = value; if (value != null) value.GridControl = this; View?.Populate(); }
        }

        /// <summary>Re-reads the DataSource after the bound list changed.</summary>
        public void RefreshDataSource() => View?.Populate();

        internal GridView View => mainView as GridView;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() => View?.Populate();

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); View?.EnsurePopulated(); }
        protected override void OnVisibleChanged(EventArgs e) { base.OnVisibleChanged(e); if (Visible) View?.EnsurePopulated(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, Never }

    public abstract class BaseView : Component, ISupportInitialize
    {
        internal int InitCount;

        public string Name { get; set; }
        public GridControl GridControl { get; set; }

        internal abstract void Populate();
        void ISupportInitialize.BeginInit() => InitCount++;
        void ISupportInitialize.EndInit() { if (--InitCount <= 0) { InitCount = 0; Populate(); } }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CheckBoxRowSelect }

    // Appearances, menus and most options only style the real grid; they are kept but not used.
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
    }

    public class GridOptionsBehavior { public bool ReadOnly { get; set; } }

    public class GridOptionsSelection
    {
        public int CheckBoxSelectorColumnWidth { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; }
        public bool EnableAppearanceFocusedRow { get; set; }
        public bool EnableAppearanceHideSelection { get; set; }
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
    }

    public class GridOptionsView
    {
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        /// <summary>
        /// Defaults to false, and no group panel is ever shown here; in DevExpress ShowGroupPanel
        /// defaults to true and shows the group panel above the columns.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ColumnAutoWidth { get; set; } = true;
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
        public bool EnableGroupPanelMenu { get; set; }
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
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

        public GridView() { Columns = new ColumnCollection<GridColumn>(Populate); }

        public ColumnCollection<GridColumn> Columns { get; }
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        /// <summary>
        /// Not read in this stub, so no find panel ever appears; DevExpress can show one when
        /// AllowFindPanel is set.
        /// </summary>
        public FindOptions OptionsFind { get; } = new FindOptions();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public BorderStyles BorderStyle { get; set; }

        public event EventHandler<RowCellStyleEventArgs> RowCellStyle;

        private DataGridView Grid => GridControl?.View == this ? GridControl.Grid : null;

        public int RowCount { get { EnsurePopulated(); return Grid?.Rows.Count ?? 0; } }

        public object GetRow(int rowHandle)
        {
            if (!formatting) EnsurePopulated();
            var g = Grid;
            return g != null && rowHandle >= 0 && rowHandle < g.Rows.Count ? g.Rows[rowHandle].Tag : null;
        }

        public int[] GetSelectedRows()
        {
            EnsurePopulated();
            var rows = Grid?.Rows.Cast<DataGridViewRow>() ?? Enumerable.Empty<DataGridViewRow>();
            return rows.Where(r => checkColumn != null ? true.Equals(r.Cells[checkColumn.Index].Value) : r.Selected).Select(r => r.Index).ToArray();
        }

        public void SelectRow(int rowHandle)
        {
            EnsurePopulated();
            var g = Grid;
            if (g == null || rowHandle < 0 || rowHandle >= g.Rows.Count) return;
            if (checkColumn == null) { g.Rows[rowHandle].Selected = true; return; }
            g.Rows[rowHandle].Cells[checkColumn.Index].Value = true;
        }

        internal void EnsurePopulated()
        {
            if (Grid != null && !populating && !RecordAccess.Same(snapshot, RecordAccess.Records(GridControl.DataSource))) Populate();
        }

        /// <summary>Rebuilds columns and rows from the columns and the DataSource; keeps checked/selected records.</summary>
        internal override void Populate()
        {
            var g = Grid;
            if (g == null || populating || InitCount > 0) return;
            populating = true;
            try
            {
                var kept = snapshot == null ? new object[0] : GetSelectedRows().Select(h => g.Rows[h].Tag).ToArray();
                bool Keep(object record) => kept.Any(k => ReferenceEquals(k, record));
                var records = snapshot = RecordAccess.Records(GridControl.DataSource);
                g.Rows.Clear();
                g.Columns.Clear();
                g.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
                g.RowHeadersVisible = OptionsView.ShowIndicator;
                g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                bool checks = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect;
                g.MultiSelect = OptionsSelection.MultiSelect && !checks;
                checkColumn = null;
                if (checks)
                {
                    checkColumn = new DataGridViewCheckBoxColumn
                    {
                        ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                        Width = OptionsSelection.CheckBoxSelectorColumnWidth > 0 ? OptionsSelection.CheckBoxSelectorColumnWidth : 24,
                    };
                    g.Columns.Add(checkColumn);
                }
                var first = records.FirstOrDefault();
                foreach (var c in Columns.Shown())
                {
                    // Columns are never sortable here, so row handles stay equal to DataSource
                    // positions; in DevExpress a user can sort by clicking a header by default,
                    // and handles then follow the sorted order.
                    g.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        Tag = c, Name = c.Name, HeaderText = string.IsNullOrEmpty(c.Caption) ? c.FieldName : c.Caption,
                        Width = c.Width > 0 ? c.Width : 75, MinimumWidth = Math.Max(2, c.MinWidth),
                        ReadOnly = OptionsBehavior.ReadOnly || !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly,
                        SortMode = DataGridViewColumnSortMode.NotSortable, ValueType = RecordAccess.MemberType(first, c.FieldName),
                    });
                }
                var fields = g.Columns.Cast<DataGridViewColumn>().Select(col => (col.Tag as GridColumn)?.FieldName).ToArray();
                g.Rows.AddRange(records.Select(record =>
                {
                    var row = new DataGridViewRow { Tag = record };
                    row.CreateCells(g, fields.Select(f => f == null ? Keep(record) : RecordAccess.Get(record, f)).ToArray());
                    return row;
                }).ToArray());
                if (!checks) foreach (DataGridViewRow row in g.Rows) if (Keep(row.Tag)) row.Selected = true;
            }
            finally { populating = false; }
        }

        /// <summary>
        /// Only the font, fore colour and back colour that RowCellStyle sets are used; DevExpress
        /// also applies other appearance settings such as text alignment.
        /// </summary>
        internal void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (RowCellStyle == null || e.RowIndex < 0 || !(Grid.Columns[e.ColumnIndex].Tag is GridColumn)) return;
            var font = e.CellStyle.Font ?? Grid.Font;
            var appearance = new AppearanceObject { Font = font };
            formatting = true;
            try { RowCellStyle(this, new RowCellStyleEventArgs(e.RowIndex, appearance)); }
            finally { formatting = false; }
            if (appearance.Font != null && appearance.Font != font) e.CellStyle.Font = appearance.Font;
            if (!appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = appearance.ForeColor;
            if (!appearance.BackColor.IsEmpty) e.CellStyle.BackColor = appearance.BackColor;
        }

        internal void OnCellClick(DataGridViewCellEventArgs e)
        {
            if (checkColumn == null || e.RowIndex < 0 || e.ColumnIndex != checkColumn.Index) return;
            var cell = Grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            cell.Value = !true.Equals(cell.Value);
        }

        /// <summary>Writes an edited cell back to its record.</summary>
        internal void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            if (populating || e.RowIndex < 0 || e.ColumnIndex < 0 || !(Grid.Columns[e.ColumnIndex].Tag is GridColumn c)) return;
            var row = Grid.Rows[e.RowIndex];
            RecordAccess.Set(row.Tag, c.FieldName, row.Cells[e.ColumnIndex].Value);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        /// <summary>
        /// Defaults to false and is not read, and the DataGridView keeps its columns in place; in
        /// DevExpress AllowMove defaults to true and users can drag headers.
        /// </summary>
        public bool AllowMove { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class GridColumn : ColumnBase
    {
        public int MinWidth { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
    }
}
