// Tests of the program's start: the main window over the server's data, its menu and its commands.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brarovo.UI;
using Brarovo.UI.MenuTemplates;
using Brarovo.UI.PrintTemplates.Documents.PriceTag;
using Brarovo.UI.Properties;
using DevExpress.XtraTreeList;
using Xunit;

namespace Brarovo.Tests.UI
{
    public class StartTests
    {
        [Fact]
        public void MainWindowHasItsCommandsAndListsTheProductsPickedByGroups()
        {
            Program.ConnectToServer(null);
            using (var form = new MainForm())
            {
                Assert.NotNull(Command(form, Resources.MainFormMenuAddByCategories));
                Assert.NotNull(Command(form, Resources.MainFormMenuPriceTagsFromMenuChanges));
                var listed = new List<string>();
                ModalDialogs.Handle(() => Command(form, Resources.MainFormMenuAddByGroups).PerformClick(), dialog =>
                {
                    if (dialog is AddProductsDialog)
                    {
                        AddProductsDialogTests.CheckGroupsAndOk(dialog, "Hot Dishes");
                        return;
                    }
                    listed.AddRange(dialog.Controls.OfType<ListBox>().Single().Items.Cast<object>().Select(item => item.ToString()));
                    dialog.Close();
                });
                Assert.Equal(new[] { "Beef Steak" }, listed);
            }
        }

        [Fact]
        public void PriceTagsOfTheMenuReportOfThePickedDepartment()
        {
            Program.ConnectToServer(null);
            using (var form = new MainForm())
            {
                Dictionary<string, string[]> tags = null;
                ModalDialogs.Handle(() => Command(form, Resources.MainFormMenuPriceTagsFromMenuReport).PerformClick(), dialog =>
                {
                    if (dialog is PriceTagsForm)
                    {
                        tags = PriceTagsTests.ReadTags(dialog);
                        return;
                    }
                    var tree = Descendants(dialog).OfType<TreeList>().Single();
                    AddProductsDialogTests.AllNodes(tree.Nodes).Single(node => (string)node.GetValue("Name") == "Riverside Cafe").Checked = true;
                    ((Button)dialog.Controls.Find("buttonOk", true).Single()).PerformClick();
                });
                // Today's menu: the price list as changed by the menu changes of 12 March.
                Assert.Equal(new[] { "Riverside Cafe" }, tags.Keys);
                Assert.Equal(new[]
                {
                    "1 101 Tomato Soup (Small) 110", "2 101 Tomato Soup (Large) 130", "3 102 Beef Steak 330", "4 201 Cola 0.5 66", "5 104 House Salad 90"
                }, tags["Riverside Cafe"]);
            }
        }

        private static ToolStripItem Command(MainForm form, string text)
        {
            return form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(menu => menu.DropDownItems.OfType<ToolStripItem>())
                .SingleOrDefault(item => item.Text == text);
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }
    }
}
