// CorporationObjectsControl with check boxes: loads itself when first shown; only AvailableTypes can be
// checked, one at a time unless MultiCheck.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Brarovo.UI.Common.Controls.Tree;

namespace Brarovo.UI.Common
{
    public class CheckedCorporationObjectControl : CorporationObjectsControl
    {
        /// <summary>
        /// Makes LoadData run once, the first time the control becomes visible; hiding and showing
        /// it again does not reload.
        /// </summary>
        private bool loaded;

        public CheckedCorporationObjectControl()
        {
            TreeList.OptionsView.ShowCheckBoxes = true;
            // Every check change passes through TreeList_AfterCheckNode, which enforces
            // AvailableTypes and single checking.
            TreeList.AfterCheckNode += TreeList_AfterCheckNode;
        }

        public bool MultiCheck { get; set; }

        public event Action SelectionSetChanged;

        public IEnumerable<CorporationControlRecord> CheckedItems
        {
            // Walks nodes at every depth and returns a new list, so later check changes do not
            // alter a result already taken.
            get { return TreeList.GetNodesByCheckState(CheckState.Checked).Select(ExtractCorporationControlRecordFrom).ToList(); }
        }

        /// <summary>Shows the names only.</summary>
        public void HideInfoColumns()
        {
            // Every column except the name column is hidden; ColumnType is hidden through its own
            // reference afterwards.
            foreach (var column in TreeList.Columns.Where(column => column.FieldName != ColumnName.FieldName))
                column.Visible = false;
            ColumnType.Visible = false;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible && !loaded)
            {
                // The flag is set before LoadData so a visibility change raised during loading
                // does not start a second load.
                loaded = true;
                LoadData();
            }
            base.OnVisibleChanged(e);
        }

        private void TreeList_AfterCheckNode(object sender, NodeEventArgs e)
        {
            // Only newly checked nodes are validated; an uncheck goes straight to the event.
            if (e.Node.Checked)
            {
                var record = ExtractCorporationControlRecordFrom(e.Node);
                // A node with no record, or whose entity fails AvailableTypesFilter, is unchecked
                // again and SelectionSetChanged is not raised.
                if (record == null || !AvailableTypesFilter(record.Entity))
                {
                    e.Node.Checked = false;
                    return;
                }
                if (!MultiCheck)
                {
                    // In single-check mode every other checked node anywhere in the tree is
                    // cleared, so at most one stays checked.
                    foreach (var node in TreeList.GetNodesByCheckState(CheckState.Checked).Where(node => node != e.Node))
                        node.Checked = false;
                }
            }
            SelectionSetChanged?.Invoke();
        }
    }
}
