// A grid control that also holds a tree list (by Id/ParentId) and shows one or the other of the same data.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace Brarovo.UI.Common.Controls.BrarovoGrid
{
    public class BrarovoDataViewControl : GridControl
    {
        /// <summary>
        /// The child the grid already holds before the tree list is added; it is hidden in tree
        /// mode, so only one view shows at a time.
        /// </summary>
        private readonly Control gridHost;
        private BrarovoDataViewState dataViewState;
        private ControlAsyncResizeAssistant resizeAssistant;

        public BrarovoDataViewControl()
        {
            gridHost = Controls[0];
            // The tree builds its hierarchy from Id and ParentId, which match
            // CorporationControlRecord, where ParentId is Guid.Empty at the top.
            TreeList = new TreeList { Dock = DockStyle.Fill, KeyFieldName = "Id", ParentFieldName = "ParentId" };
            Controls.Add(TreeList);
            // The control starts in grid mode, with the tree hidden.
            DataViewState = BrarovoDataViewState.GridView;
        }

        public TreeList TreeList { get; private set; }

        public BrarovoDataViewState DataViewState
        {
            get { return dataViewState; }
            set
            {
                dataViewState = value;
                // Exactly one of the tree and the grid host is visible for either state.
                TreeList.Visible = value == BrarovoDataViewState.TreeList;
                gridHost.Visible = value == BrarovoDataViewState.GridView;
            }
        }

        public override object DataSource
        {
            get { return base.DataSource; }
            set
            {
                base.DataSource = value;
                // Both views are bound to the same object, so switching DataViewState needs no
                // rebinding.
                TreeList.DataSource = value;
            }
        }

        /// <summary>Gives the tree a column for each column of the grid's main view (by FieldName) not yet in it.</summary>
        public void InitDataView()
        {
            // Only a GridView main view is copied; any other view type leaves the tree unchanged.
            var view = MainView as GridView;
            if (view == null) return;
            // Columns whose FieldName the tree already has are skipped, so repeated calls add
            // nothing twice; for example, grid column colPrice with FieldName Price becomes tree
            // column treecolPrice with the same caption, width, visibility and position.
            TreeList.Columns.AddRange(view.Columns.Where(column => TreeList.Columns[column.FieldName] == null)
                .Select(column => new TreeListColumn
                {
                    Name = "tree" + column.Name, Caption = column.Caption, FieldName = column.FieldName,
                    Visible = column.Visible, VisibleIndex = column.VisibleIndex, Width = column.Width
                }).ToArray());
        }

        public bool ColumnsRemovingAvailable { get; set; }
        public BrarovoDataViewImageDirection ImageDirection { get; set; }
        public DefaultMenuItemsFactory MenuItemsFactory { get; set; }
        public bool NeedContextMenuBuild { get; set; }
        public bool RestoreLayout { get; set; }
        public bool ShowAddMenuItem { get; set; }
        public bool ShowClipboardMenu { get; set; }
        public bool ShowContextMenu { get; set; }
        public bool ShowDeleteMenuItem { get; set; }
        public bool ShowEditMenuItem { get; set; }
        public bool UseMultyColumnSortHelper { get; set; }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The assistant is created on the first size change and then reused.
            if (resizeAssistant == null)
                resizeAssistant = new ControlAsyncResizeAssistant(this);
            // The base size handling is handed to the assistant as a callback, so when it runs
            // depends on the assistant.
            resizeAssistant.OnSizeChanged(() => base.OnSizeChanged(e));
        }
    }

    public enum BrarovoDataViewImageDirection
    {
        Independent
    }

    /// <summary>The designer sets it; nothing reads it.</summary>
    public class DefaultMenuItemsFactory
    {
    }
}
