// Modal form showing the price tags of a date: the user picks a department and sees its tags.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Brarovo.Data;
using Brarovo.UI.Properties;

namespace Brarovo.UI.PrintTemplates.Documents.PriceTag
{
    /// <summary>
    /// A read-only grid of DishRecord rows; the department combo chooses which list from the
    /// dictionary the grid is bound to.
    /// </summary>
    public class PriceTagsForm : XtraForm
    {
        /// <summary>
        /// The caller's dictionary is kept by reference, not copied; a department with no entry
        /// shows an empty grid.
        /// </summary>
        private readonly Dictionary<DepartmentEntity, List<DishRecord>> priceTags;
        internal readonly ComboBoxEdit comboDepartments = new ComboBoxEdit { Dock = DockStyle.Top };
        internal readonly GridControl gridControl = new GridControl { Dock = DockStyle.Fill };

        public PriceTagsForm(DateTime date, Dictionary<DepartmentEntity, List<DishRecord>> priceTags, List<DepartmentEntity> departments)
        {
            this.priceTags = priceTags;
            Text = Resources.PriceTagsFormCaption;
            ClientSize = new Size(600, 400);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;

            var gridView = new GridView();
            gridControl.MainView = gridView;
            gridView.OptionsBehavior.ReadOnly = true;
            gridView.OptionsView.ShowGroupPanel = false;
            // FieldName values must equal DishRecord property names, because the grid binds
            // columns to row properties by name.
            gridView.Columns.AddRange(new[]
            {
                new GridColumn { FieldName = "Number", Caption = Resources.PriceTagsFormNumber },
                new GridColumn { FieldName = "ProductName", Caption = Resources.PriceTagsFormProductName },
                new GridColumn { FieldName = "Article", Caption = Resources.PriceTagsFormArticle },
                new GridColumn { FieldName = "ProductSize", Caption = Resources.PriceTagsFormSize },
                new GridColumn { FieldName = "Price", Caption = Resources.PriceTagsFormPrice }
            });

            // The department objects themselves are the items, so EditValue later holds the
            // DepartmentEntity used as the dictionary key.
            comboDepartments.Properties.Items.AddRange(departments);
            // The handler also runs for the SelectedIndex set below, so the grid is filled when
            // the form opens.
            comboDepartments.SelectedIndexChanged += (sender, e) => ShowDepartment();
            // Docking starts from the last-added control, so the date label ends up topmost, the
            // combo below it, and the grid, added first, fills what is left.
            Controls.Add(gridControl);
            Controls.Add(comboDepartments);
            Controls.Add(new LabelControl { Dock = DockStyle.Top, Text = string.Format(Resources.PriceTagsFormDate, date) });
            // With no departments nothing is selected, ShowDepartment never runs and the grid has
            // no data source.
            if (departments.Count > 0)
            {
                comboDepartments.SelectedIndex = 0;
            }
        }

        private void ShowDepartment()
        {
            List<DishRecord> records;
            var department = comboDepartments.EditValue as DepartmentEntity;
            // The lookup uses the dictionary's key equality; a null selection or a missing key
            // binds a fresh empty list so the grid is cleared.
            gridControl.DataSource = department != null && priceTags.TryGetValue(department, out records) ? records : new List<DishRecord>();
        }
    }
}
