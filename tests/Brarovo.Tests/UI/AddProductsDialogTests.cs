// Tests of AddProductsDialog over the server's data: products by checked groups and by checked categories.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.Server;
using Brarovo.UI;
using Brarovo.UI.Common.Controls.Filter;
using Brarovo.UI.MenuTemplates;
using Brarovo.UI.Properties;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using Xunit;
using static Brarovo.Tests.UiHelper;

namespace Brarovo.Tests.UI
{
    public class AddProductsDialogTests
    {
        /// <summary>
        /// Each test instance connects to the stub server; the field keeps it so that a test can
        /// reload a subset of its entities.
        /// </summary>
        private readonly StubServer server = Program.ConnectToServer(null);

        [Fact]
        public void StartedMainWindowListsProductsOfCheckedGroups_WithSubgroups_TopGroupForNoGroup()
        {
            var rows = new List<string>();
            // The menu command opens several modal forms in turn: the date and results forms go to
            // AnswerMainWindowForm, and the rest is the add products dialog.
            using (var mainForm = new MainForm())
                ModalDialogs.Handle(() => MenuCommand(mainForm, Resources.MainFormMenuAddByGroups).PerformClick(), form =>
                {
                    // Fills in the date or collects the result rows; either way that form is done.
                    if (AnswerMainWindowForm(form, DateTime.Today, rows)) return;
                    var names = new[] { "Kitchen", Resources.AddProductsDialogTopProductGroup };
                    // Checks Kitchen and the top group node, which stands for products in no
                    // group, at any depth of the tree.
                    foreach (var node in Find<TreeList>(form, "treeListGroups").Nodes.GetAllRecursively(n => n.Nodes).Where(n => names.Contains(n.GetValue("NameLocal"))))
                        node.Checked = true;
                    Find<Button>(form, "buttonOk").PerformClick();
                });
            // Kitchen's and its subgroups' products with a cooking place (not the deleted one), and the one in no group.
            Assert.Equal(new[] { "Beef Steak", "House Salad", "Pizza Dough", "Tomato Soup" }, rows.OrderBy(r => r));
        }

        [Fact]
        public void CheckedCategoriesGiveTheirProductsWithACookingPlace()
        {
            var products = ModalDialogs.Handle(() => AddProductsDialog.ShowByCategoriesDialog(null), dialog =>
            {
                var view = (GridView)Find<GridControl>(dialog, "gridControlCategories").MainView;
                // The server data holds exactly two product categories.
                Assert.Equal(2, view.RowCount);
                // Selecting a category's row is what checks it.
                for (var row = 0; row < view.RowCount; row++)
                    if (((ProductCategory)view.GetRow(row)).NameLocal == "Food")
                        view.SelectRow(row);
                Find<Button>(dialog, "buttonOk").PerformClick();
            });
            Assert.Equal(new[] { "Beef Steak", "House Salad", "Pizza Dough", "Tomato Soup" }, products.Select(p => p.NameLocal).OrderBy(n => n));
        }

        [Fact]
        public void WithoutCategoriesTheMessageShowsAndNoProductsComeBack()
        {
            // Reloads every server entity except the categories.
            EntityManager.INSTANCE.Load(server.Entities.Where(entity => !(entity is ProductCategory)));
            IList<Product> products = null;
            // The message shows exactly once, and the dialog then returns an empty list rather
            // than null.
            Assert.Equal(new[] { Resources.AddProductsDialogEmptyProductCategories }, ModalDialogs.Messages(() => products = AddProductsDialog.ShowByCategoriesDialog(null)));
            Assert.Empty(products);
        }
    }
}
