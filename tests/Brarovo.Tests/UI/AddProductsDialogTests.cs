// Tests of AddProductsDialog over the server's data: products by checked groups and by checked categories.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.UI;
using Brarovo.UI.MenuTemplates;
using Brarovo.UI.Properties;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Brarovo.Tests.UI
{
    public class AddProductsDialogTests
    {
        public AddProductsDialogTests()
        {
            Program.ConnectToServer(null);
        }

        /// <summary>Checks the named groups in the dialog's tree, then presses OK.</summary>
        internal static void CheckGroupsAndOk(Form dialog, params string[] names)
        {
            var tree = (TreeList)dialog.Controls.Find("treeListGroups", true).Single();
            foreach (var node in AllNodes(tree.Nodes).Where(node => names.Contains(node.GetValue("NameLocal"))))
                node.Checked = true;
            ((Button)dialog.Controls.Find("buttonOk", true).Single()).PerformClick();
        }

        internal static IEnumerable<TreeListNode> AllNodes(IEnumerable<TreeListNode> nodes)
        {
            return nodes.SelectMany(node => new[] { node }.Concat(AllNodes(node.Nodes)));
        }

        private static IEnumerable<string> Names(IEnumerable<Product> products)
        {
            return products.Select(product => product.NameLocal).OrderBy(name => name);
        }

        [Fact]
        public void CheckedGroupsGiveTheirProductsWithSubgroupsAndTheTopGroupGivesThoseInNoGroup()
        {
            List<string> roots = null;
            var products = ModalDialogs.Handle(() => AddProductsDialog.ShowByGroupsDialog(null), dialog =>
            {
                var tree = (TreeList)dialog.Controls.Find("treeListGroups", true).Single();
                roots = tree.Nodes.Select(node => (string)node.GetValue("NameLocal")).ToList();
                Assert.All(AllNodes(tree.Nodes).Where(node => node.HasChildren), node => Assert.True(node.Expanded));
                CheckGroupsAndOk(dialog, "Kitchen", Resources.AddProductsDialogTopProductGroup);
            });
            Assert.Equal(new[] { "Additions", "Bar", "Kitchen", Resources.AddProductsDialogTopProductGroup }, roots);
            // Kitchen's own and its subgroups' dishes with a cooking place (the deleted one left out),
            // and the one such product in no group.
            Assert.Equal(new[] { "Beef Steak", "House Salad", "Pizza Dough", "Tomato Soup" }, Names(products));
        }

        [Fact]
        public void CancelGivesNoProducts()
        {
            var products = ModalDialogs.Handle(() => AddProductsDialog.ShowByGroupsDialog(null),
                dialog => ((Button)dialog.Controls.Find("buttonCancel", true).Single()).PerformClick());
            Assert.Empty(products);
        }

        [Fact]
        public void CheckedCategoriesGiveTheirProductsWithACookingPlace()
        {
            var products = ModalDialogs.Handle(() => AddProductsDialog.ShowByCategoriesDialog(null), dialog =>
            {
                var view = (GridView)((GridControl)dialog.Controls.Find("gridControlCategories", true).Single()).MainView;
                Assert.Equal(2, view.RowCount);
                for (var row = 0; row < view.RowCount; row++)
                    if (((ProductCategory)view.GetRow(row)).NameLocal == "Food")
                        view.SelectRow(row);
                ((Button)dialog.Controls.Find("buttonOk", true).Single()).PerformClick();
            });
            Assert.Equal(new[] { "Beef Steak", "House Salad", "Pizza Dough", "Tomato Soup" }, Names(products));
        }

        [Fact]
        public void WithoutCategoriesTheMessageShowsAndNoProductsComeBack()
        {
            var server = Program.ConnectToServer(null);
            EntityManager.INSTANCE.Load(server.Entities.Where(entity => !(entity is ProductCategory)));
            string message = null;
            var products = ModalDialogs.Handle(() => AddProductsDialog.ShowByCategoriesDialog(null), form =>
            {
                message = ModalDialogs.MessageText(form);
                form.Close();
            });
            Program.ConnectToServer(null);
            Assert.Equal(Resources.AddProductsDialogEmptyProductCategories, message);
            Assert.Empty(products);
        }
    }
}
