/*
 * Modal dialog that lets the user pick products that have a cooking place, either by checking
 * nodes in a product group tree or by ticking rows in a category grid. Each static Show method
 * fills one of the bound lists, enables only its own tab and runs the dialog. The OK handler then
 * reads whichever tab is enabled, fills the products list and sets the dialog result. Callers get
 * that list on OK and a new empty list otherwise.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Brarovo.Common;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.Framework.Data;
using Brarovo.UI.Common.Controls.BrarovoGrid;
using Brarovo.UI.Common.Controls.Tree;
using Brarovo.UI.Common.Helpers;
using Brarovo.UI.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brarovo.UI.MenuTemplates
{
    /// <summary>
    /// Диалог выбора продуктов для изменения в рамках шаблона внесения изменений.
    /// </summary>
    public class AddProductsDialog : XtraForm
    {
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private XtraTabControl tabControl;
        private XtraTabPage tabPageSelectGroup;
        private XtraTabPage tabPageSelectCategories;
        private TreeList treeListGroups;
        private SimpleButton buttonOk;
        private SimpleButton buttonCancel;
        private GridControl gridControlCategories;
        private GridView gridView;
        private GridColumn columnCategoryName;
        private TreeListColumn columnGroupName;
        private TreeListColumn columnGroupId;

        /// <summary>
        /// Bound as data sources of the tree and grid in the constructor; the Show methods fill
        /// them afterwards.
        /// </summary>
        private readonly IList<ProductGroup> groups = new List<ProductGroup>();
        private readonly IList<ProductCategory> categories = new List<ProductCategory>();
        /// <summary>
        /// Filled by the OK handler and returned to the caller.
        /// </summary>
        private readonly IList<Product> products = new List<Product>();

        private AddProductsDialog()
        {
            InitializeComponent();
            // In the designer the lists are left unbound.
            if (VsHelper.IsDesigntime)
            {
                return;
            }
            treeListGroups.DataSource = groups;
            gridControlCategories.DataSource = categories;
        }

        public static IList<Product> ShowByGroupsDialog(IWin32Window owner)
        {
            using (var form = new AddProductsDialog())
            {
                var allGroups = EntityManager.INSTANCE.GetAllNotDeleted<ProductGroup>().ToList();
                // An extra group named from resources is added alongside the stored groups. The
                // tree links nodes through their Id and ParentId fields.
                allGroups.Add(new ProductGroup(Guid.Empty, new LocalizableValue(Resources.AddProductsDialogTopProductGroup), null, default(ProductGroupType)));

                form.groups.Set(allGroups.OrderBy(group => group.NameLocal));
                form.tabControl.SelectedTabPage = form.tabPageSelectGroup;
                form.tabPageSelectGroup.PageEnabled = true;
                form.tabPageSelectCategories.PageEnabled = false;
                form.treeListGroups.ExpandAll();

                return form.ShowDialog(owner) == DialogResult.OK ? form.products : new List<Product>(0);
            }
        }

        public static IList<Product> ShowByCategoriesDialog(IWin32Window owner)
        {
            using (var form = new AddProductsDialog())
            {
                var allCategories = EntityManager.INSTANCE.GetAllNotDeleted<ProductCategory>();
                // Without categories the dialog is never shown; the user sees an info message and
                // gets an empty list.
                if (allCategories.IsEmpty())
                {
                    GuiUtil.ShowInfoMessage(owner, Resources.AddProductsDialogEmptyProductCategories);
                    return new List<Product>(0);
                }

                form.categories.Set(allCategories.OrderBy(category => category.NameLocal));
                form.tabControl.SelectedTabPage = form.tabPageSelectCategories;
                form.tabPageSelectGroup.PageEnabled = false;
                form.tabPageSelectCategories.PageEnabled = true;

                return form.ShowDialog(owner) == DialogResult.OK ? form.products : new List<Product>(0);
            }
        }

        /// <summary>
        /// Only products with a cooking place can be chosen. The enabled tab decides the mode,
        /// since each Show method enables exactly one tab.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            products.Clear();
            var productsWithKitchen = EntityManager.INSTANCE.GetAllNotDeleted<Product>()
                .Where(product => product.HasCookingPlace).ToList();

            if (tabPageSelectCategories.PageEnabled)
            {
                // Selected categories are put into a set for the per-product membership check.
                var selectedCategories = gridView.GetSelectedRecords<ProductCategory>().ToHashSet();

                products.AddRange(productsWithKitchen.Where(product => selectedCategories.Contains(product.Category)));

                DialogResult = DialogResult.OK;
            }
            else if (tabPageSelectGroup.PageEnabled)
            {
                // With recursive checking on, checking a parent also checks its children. Each
                // checked node adds the products whose ParentId equals its Id, and since a product
                // has one ParentId, none is added twice.
                var groupNodes = treeListGroups.GetNodesByCheckState(CheckState.Checked);

                foreach (var groupNode in groupNodes)
                {
                    // Nodes whose Id column does not hold a Guid add nothing.
                    var groupId = groupNode.GetValue(columnGroupId) as Guid?;

                    if (groupId != null)
                    {
                        products.AddRange(productsWithKitchen.Where(product => product.ParentId == groupId));
                    }
                }

                DialogResult = DialogResult.OK;
            }
            else
            {
                // Reached only when neither tab is enabled.
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Disposes the designer components together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(AddProductsDialog));
            tableLayoutPanel = new TableLayoutPanel();
            tabControl = new XtraTabControl();
            tabPageSelectGroup = new XtraTabPage();
            treeListGroups = new TreeList();
            columnGroupName = new TreeListColumn();
            columnGroupId = new TreeListColumn();
            tabPageSelectCategories = new XtraTabPage();
            gridControlCategories = new GridControl();
            gridView = new GridView();
            columnCategoryName = new GridColumn();
            buttonOk = new SimpleButton();
            buttonCancel = new SimpleButton();
            tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)tabControl).BeginInit();
            tabControl.SuspendLayout();
            tabPageSelectGroup.SuspendLayout();
            ((ISupportInitialize)treeListGroups).BeginInit();
            tabPageSelectCategories.SuspendLayout();
            ((ISupportInitialize)gridControlCategories).BeginInit();
            ((ISupportInitialize)gridView).BeginInit();
            SuspendLayout();

            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(tabControl, 0, 0);
            tableLayoutPanel.Controls.Add(buttonOk, 0, 1);
            tableLayoutPanel.Controls.Add(buttonCancel, 1, 1);
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.SetColumnSpan(tabControl, 2);

            resources.ApplyResources(tabControl, "tabControl");
            tabControl.Name = "tabControl";
            tabControl.SelectedTabPage = tabPageSelectGroup;
            tabControl.TabPages.AddRange(new[] { tabPageSelectCategories, tabPageSelectGroup });

            tabPageSelectGroup.Controls.Add(treeListGroups);
            tabPageSelectGroup.Name = "tabPageSelectGroup";
            resources.ApplyResources(tabPageSelectGroup, "tabPageSelectGroup");

            treeListGroups.Columns.AddRange(new[] { columnGroupName, columnGroupId });
            resources.ApplyResources(treeListGroups, "treeListGroups");
            treeListGroups.KeyFieldName = "Id";
            treeListGroups.Name = "treeListGroups";
            treeListGroups.OptionsBehavior.AllowExpandOnDblClick = false;
            treeListGroups.OptionsBehavior.AllowRecursiveNodeChecking = true;
            treeListGroups.OptionsBehavior.EnableFiltering = true;
            treeListGroups.OptionsBehavior.ReadOnly = true;
            treeListGroups.OptionsFilter.FilterMode = FilterMode.Extended;
            treeListGroups.OptionsFind.AllowFindPanel = true;
            treeListGroups.OptionsFind.AlwaysVisible = true;
            treeListGroups.OptionsFind.FindDelay = 500;
            treeListGroups.OptionsFind.ShowCloseButton = false;
            treeListGroups.OptionsFind.ShowFindButton = false;
            treeListGroups.OptionsSelection.MultiSelect = true;
            treeListGroups.OptionsView.ShowCheckBoxes = true;
            treeListGroups.OptionsView.ShowColumns = false;
            treeListGroups.OptionsView.ShowHorzLines = false;
            treeListGroups.OptionsView.ShowIndicator = false;
            treeListGroups.OptionsView.ShowVertLines = false;
            treeListGroups.ParentFieldName = "ParentId";

            resources.ApplyResources(columnGroupName, "columnGroupName");
            columnGroupName.FieldName = "NameLocal";
            columnGroupName.Name = "columnGroupName";

            resources.ApplyResources(columnGroupId, "columnGroupId");
            columnGroupId.FieldName = "Id";
            columnGroupId.Name = "columnGroupId";

            tabPageSelectCategories.Controls.Add(gridControlCategories);
            tabPageSelectCategories.Name = "tabPageSelectCategories";
            resources.ApplyResources(tabPageSelectCategories, "tabPageSelectCategories");

            gridControlCategories.Cursor = Cursors.Default;
            resources.ApplyResources(gridControlCategories, "gridControlCategories");
            gridControlCategories.MainView = gridView;
            gridControlCategories.Name = "gridControlCategories";
            gridControlCategories.ViewCollection.AddRange(new BaseView[] { gridView });

            gridView.Appearance.SelectedRow.BackColor = (Color)resources.GetObject("gridView.Appearance.SelectedRow.BackColor");
            gridView.Appearance.SelectedRow.Options.UseBackColor = true;
            gridView.Columns.AddRange(new[] { columnCategoryName });
            gridView.GridControl = gridControlCategories;
            gridView.Name = "gridView";
            gridView.OptionsBehavior.ReadOnly = true;
            gridView.OptionsFind.AlwaysVisible = true;
            gridView.OptionsFind.FindDelay = 500;
            gridView.OptionsFind.ShowCloseButton = false;
            gridView.OptionsFind.ShowFindButton = false;
            gridView.OptionsSelection.CheckBoxSelectorColumnWidth = 20;
            gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            gridView.OptionsSelection.MultiSelect = true;
            gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            gridView.OptionsView.ShowColumnHeaders = false;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.OptionsView.ShowHorizontalLines = DefaultBoolean.False;
            gridView.OptionsView.ShowIndicator = false;
            gridView.OptionsView.ShowVerticalLines = DefaultBoolean.False;

            resources.ApplyResources(columnCategoryName, "columnCategoryName");
            columnCategoryName.FieldName = "NameLocal";
            columnCategoryName.Name = "columnCategoryName";

            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.Name = "buttonOk";
            buttonOk.Click += buttonOk_Click;

            buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.Name = "buttonCancel";

            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(tableLayoutPanel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddProductsDialog";
            ShowIcon = false;
            ShowInTaskbar = false;

            tableLayoutPanel.ResumeLayout(false);
            ((ISupportInitialize)tabControl).EndInit();
            tabControl.ResumeLayout(false);
            tabPageSelectGroup.ResumeLayout(false);
            ((ISupportInitialize)treeListGroups).EndInit();
            tabPageSelectCategories.ResumeLayout(false);
            ((ISupportInitialize)gridControlCategories).EndInit();
            ((ISupportInitialize)gridView).EndInit();
            ResumeLayout(false);
        }
    }
}
