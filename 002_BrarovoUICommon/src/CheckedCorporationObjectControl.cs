// CorporationObjectsControl with check boxes: the user checks objects of the company's structure.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Brarovo.UI.Common.Controls.Tree;

namespace Brarovo.UI.Common
{
    /// <summary>
    /// Checkable tree of the company's structure; loads itself the first time it is shown. Only objects
    /// of AvailableTypes can be checked, and only one at a time unless MultiCheck.
    /// </summary>
    public class CheckedCorporationObjectControl : CorporationObjectsControl
    {
        private bool loaded;

        public CheckedCorporationObjectControl()
        {
            TreeList.OptionsView.ShowCheckBoxes = true;
            TreeList.AfterCheckNode += TreeList_AfterCheckNode;
        }

        /// <summary>
        /// Allows checking several objects.
        /// </summary>
        public bool MultiCheck { get; set; }

        /// <summary>
        /// Raised when the set of checked objects changes.
        /// </summary>
        public event Action SelectionSetChanged;

        /// <summary>
        /// The records of the checked objects.
        /// </summary>
        public IEnumerable<CorporationControlRecord> CheckedItems
        {
            get { return TreeList.GetNodesByCheckState(CheckState.Checked).Select(ExtractCorporationControlRecordFrom).ToList(); }
        }

        /// <summary>
        /// Shows the names only.
        /// </summary>
        public void HideInfoColumns()
        {
            foreach (var column in TreeList.Columns.Where(column => column.FieldName != ColumnName.FieldName))
                column.Visible = false;
            ColumnType.Visible = false;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible && !loaded)
            {
                loaded = true;
                LoadData();
                SelectionSetChanged?.Invoke();
            }
            base.OnVisibleChanged(e);
        }

        private void TreeList_AfterCheckNode(object sender, NodeEventArgs e)
        {
            if (e.Node.Checked)
            {
                var record = ExtractCorporationControlRecordFrom(e.Node);
                if (record == null || !AvailableTypesFilter(record.Entity))
                {
                    e.Node.Checked = false;
                    return;
                }
                if (!MultiCheck)
                {
                    foreach (var node in TreeList.GetNodesByCheckState(CheckState.Checked).Where(node => node != e.Node))
                        node.Checked = false;
                }
            }
            SelectionSetChanged?.Invoke();
        }
    }
}
