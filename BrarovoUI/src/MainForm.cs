// The main window: a menu of the program's commands (some in MainForm.Tabs.cs, MainForm.Pricing.cs) over tabs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.Framework.UI.Common;
using Brarovo.UI.Common;
using Brarovo.UI.Common.Helpers;
using Brarovo.UI.MenuManagement;
using Brarovo.UI.MenuTemplates;
using Brarovo.UI.PriceTags;
using Brarovo.UI.Properties;
using Brarovo.UI.ReportUtils;

namespace Brarovo.UI
{
    public partial class MainForm : XtraForm
    {
        /// <summary>Hosts the tabs and owns the messages of the price tag commands.</summary>
        private readonly XtraUserControl tabHost = new XtraUserControl { Dock = DockStyle.Fill };
        /// <summary>
        /// Docked inside tabHost; OpenTab adds its pages here.
        /// </summary>
        private readonly XtraTabControl tabControl = new XtraTabControl { Dock = DockStyle.Fill };

        public MainForm()
        {
            Text = Resources.MainFormCaption;
            ClientSize = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;

            var menuProducts = new ToolStripMenuItem(Resources.MainFormMenuProducts);
            menuProducts.DropDownItems.Add(Resources.MainFormMenuAddByGroups, null,
                (sender, e) => ShowProducts(AddProductsDialog.ShowByGroupsDialog(this)));
            menuProducts.DropDownItems.Add(Resources.MainFormMenuAddByCategories, null,
                (sender, e) => ShowProducts(AddProductsDialog.ShowByCategoriesDialog(this)));
            var menuPriceTags = new ToolStripMenuItem(Resources.MainFormMenuPriceTags);
            menuPriceTags.DropDownItems.Add(Resources.MainFormMenuPriceTagsFromMenuReport, null, (sender, e) => PrintMenuReportPriceTags());
            menuPriceTags.DropDownItems.Add(Resources.MainFormMenuPriceTagsFromMenuChanges, null, (sender, e) => PrintMenuChangesPriceTags());
            var menuTabs = new ToolStripMenuItem(Resources.MainFormMenuTabs);
            // These partial methods fill the two menus from the class's other declarations.
            AddTabCommands(menuTabs);
            var menuPricing = new ToolStripMenuItem(Resources.MainFormMenuPricing);
            AddPricingCommands(menuPricing);

            var menuStrip = new MenuStrip();
            menuStrip.Items.AddRange(new ToolStripItem[] { menuProducts, menuPriceTags, menuTabs, menuPricing });
            tabHost.Controls.Add(tabControl);
            // The tab host is added before the menu strip because docking lays out later-added
            // controls first. The strip takes the top and the host fills what is left; in the
            // other order, the tabs would lie under the menu.
            Controls.Add(tabHost);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
        }

        partial void AddTabCommands(ToolStripMenuItem menu);
        partial void AddPricingCommands(ToolStripMenuItem menu);

        /// <summary>
        /// Each call opens a new page, with no check for an existing page of the same id. The page
        /// is selected before LoadData runs and stays open whatever LoadData returns.
        /// </summary>
        public void OpenTab(BaseTabPage tab)
        {
            var control = tab.CreateControl();
            control.Dock = DockStyle.Fill;
            var page = new XtraTabPage { Text = tab.GetTabPageName(), Name = tab.GetTabPageId() };
            page.Controls.Add(control);
            tabControl.TabPages.Add(page);
            tabControl.SelectedTabPage = page;
            tab.LoadData(control);
        }

        /// <summary>
        /// A modal list of the rows, each shown by its ToString; the method returns when the window
        /// is closed.
        /// </summary>
        internal void ShowResults(string caption, IEnumerable<object> rows)
        {
            using (var form = new XtraForm { Text = caption, ClientSize = new Size(500, 400), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, MinimizeBox = false })
            {
                var list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
                // ToArray runs the rows query here, so lazy queries passed by callers are
                // evaluated while the window is built.
                list.Items.AddRange(rows.ToArray());
                var buttonClose = new SimpleButton { Text = Resources.MainFormClose, Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
                form.Controls.Add(list);
                form.Controls.Add(buttonClose);
                // Making the Close button the cancel button lets Escape close the window.
                form.CancelButton = buttonClose;
                form.ShowDialog(this);
            }
        }

        /// <summary>The departments the user checks (EntityManager's, not the dialog's copies); none on Cancel.</summary>
        internal IList<DepartmentEntity> PickDepartments(string prompt, bool multiCheck = true)
        {
            using (var dialog = new CheckedCorporationDialog())
            {
                dialog.AvailableTypes = new[] { typeof(Department) };
                dialog.MultiCheckAllowed = multiCheck;
                dialog.PromptText = prompt;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return new List<DepartmentEntity>();
                }
                // Each checked entity is swapped for the cache's entity with the same id. An id
                // the cache lacks gives null, and OfType drops it along with anything that is not
                // a DepartmentEntity: three checked with one unknown id return two.
                return dialog.CheckedEntities.Select(entity => EntityManager.INSTANCE.Get(entity.Id)).OfType<DepartmentEntity>().ToList();
            }
        }

        private void ShowProducts(IList<Product> products)
        {
            // An empty selection opens no window.
            if (!products.IsEmpty())
            {
                ShowResults(Resources.MainFormSelectedProducts, products);
            }
        }

        /// <summary>Price tags of today's menu of a department the user picks.</summary>
        private void PrintMenuReportPriceTags()
        {
            // A single-check dialog; FirstOrDefault gives null on Cancel or when nothing is
            // checked, which ends the command.
            var department = PickDepartments(Resources.MainFormPickDepartment, false).FirstOrDefault();
            if (department == null)
            {
                return;
            }
            var date = DateTime.Today;
            // Each menu report row yields one record per price-list entry of the picked
            // department, so a row with no such entry adds nothing.
            var records = ServiceClientFactory.ReportService.GetMenuReport(department, date).CallSync()
                .SelectMany(row => row.DepartmentPriceList.Where(entry => entry.Department == department)
                    .Select(entry => new MenuReportRecord(row, entry)))
                .ToList();
            PriceTagsHelper.PrintPriceTags(tabHost, date, records, department);
        }

        /// <summary>Price tags of the latest menu changes document for the departments the user picks.</summary>
        private void PrintMenuChangesPriceTags()
        {
            // The newest document by Date is used; FirstOrDefault gives null when the server
            // returns none.
            var document = ServiceClientFactory.DocumentService.GetMenuChangesDocuments().CallSync()
                .OrderByDescending(doc => doc.Date).FirstOrDefault();
            if (document == null)
            {
                GuiUtil.ShowInfoMessage(this, Resources.MainFormNoMenuChangesDocument);
                return;
            }
            // Departments are asked for only once a document exists.
            var departments = PickDepartments(Resources.MainFormPickDepartments);
            if (departments.Count > 0)
            {
                // All rows of the document are printed, under the document's date rather than
                // today.
                PriceTagsHelper.PrintPriceTags(tabHost, document.Date, document.Rows.Select(row => new MenuChangeRecord(row)).ToList(), departments.ToList());
            }
        }
    }
}
