// Tests of CorporationObjectsControl and CheckedCorporationDialog over a small company's structure.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brarovo.Common;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.Framework.Data;
using Brarovo.UI.Common;
using Brarovo.UI.Common.Controls.Filter;
using Xunit;

namespace Brarovo.Tests.Common
{
    /// <summary>
    /// xUnit disposes each instance after its test, which frees the control and resets the static
    /// department ids that one test fills.
    /// </summary>
    public class CorporationObjectsControlTests : IDisposable
    {
        private static LocalizableValue Name(string name) => new LocalizableValue(name);

        private readonly Corporation corp = new Corporation(Guid.NewGuid(), Name("Chain"));
        private readonly Department cafe1 = new Department(Guid.NewGuid(), Name("Cafe 1")) { Code = "D1", Category1 = "North" };
        private readonly Department cafe2 = new Department(Guid.NewGuid(), Name("Cafe 2"));
        private readonly CorporationObjectsControl control = new CorporationObjectsControl();

        /// <summary>
        /// Builds Chain → Legal A → Cafe 1, Cafe 2 and the deleted Closed. Under Cafe 1 are two
        /// stores and Hall, with Terrace under Hall. A Region department category with index 0 is
        /// also loaded.
        /// </summary>
        public CorporationObjectsControlTests()
        {
            var jur = new JurPerson(Guid.NewGuid(), Name("Legal A")) { CEParent = corp };
            var closed = new Department(Guid.NewGuid(), Name("Closed")) { Deleted = true, CEParent = jur };
            cafe1.CEParent = cafe2.CEParent = jur;
            var hall = new Group(Guid.NewGuid(), Name("Hall")) { CEParent = cafe1 };
            EntityManager.INSTANCE.Load(new PersistedEntity[] { corp, jur, cafe1, cafe2, closed, new Store(Guid.NewGuid(), Name("Kitchen store")) { CEParent = cafe1 },
                new Store(Guid.NewGuid(), Name("Bar store")) { CEParent = cafe1 }, hall, new RestaurantSection(Guid.NewGuid(), Name("Terrace")) { CEParent = hall },
                new DepartmentCategory(Guid.NewGuid(), Name("Region"), 0) });
        }

        /// <summary>
        /// CurrentUserDepartmentIds is static, so it is cleared here so that one test's ids do not
        /// narrow another test's records.
        /// </summary>
        public void Dispose() { control.Dispose(); CompanySetup.CurrentUserDepartmentIds.Clear(); }

        private List<CorporationControlRecord> Shown => control.Records.Cast<CorporationControlRecord>().ToList();

        private List<string> ShownNames => Shown.Select(r => r.Name).ToList();

        /// <summary>
        /// Searches every level of the TreeView inside the TreeList. Node texts read "Name | Type",
        /// and the " |" suffix keeps the match to the exact name. Single fails if there are no
        /// matches or several.
        /// </summary>
        private TreeNode Node(string name) => control.TreeList.Controls.OfType<TreeView>().Single().Nodes.Cast<TreeNode>()
            .GetAllRecursively(n => n.Nodes.Cast<TreeNode>()).Single(n => n.Text.StartsWith(name + " |"));

        [Fact]
        public void LoadData_ShowsCopiesAsTreeWithIconsAndStruckOutDeleted()
        {
            control.ShowGroupsAndSections = true;
            control.LoadData();

            // Records follow the load order; the deleted Closed and the department category are
            // not listed.
            Assert.Equal(new[] { "Chain", "Legal A", "Cafe 1", "Cafe 2", "Kitchen store", "Bar store", "Hall", "Terrace" }, ShownNames);
            var store = (Store)Shown.Single(r => r.Name == "Kitchen store").Entity;
            // The records hold copies of the entities, not the EntityManager instances, and a
            // copy's parent link points to another copy.
            Assert.NotSame(EntityManager.INSTANCE.Get(store.Id), store);
            Assert.Same(Shown.Single(r => r.Name == "Cafe 1").Entity, store.CEParent);
            Assert.Equal("Cafe 1 | Department", Node("Cafe 1").Text);
            Assert.StartsWith("Legal A |", Node("Cafe 1").Parent.Text);
            // Each entity type gets its own icon index: both stores share one type, so Bar store
            // stands for them.
            Assert.Equal(new[] { 2, 1, 3, 7, 9, 10 }, new[] { "Chain", "Legal A", "Cafe 1", "Bar store", "Hall", "Terrace" }.Select(n => Node(n).ImageIndex));

            // Changing ShowDeletedEntities takes effect through FilterData without reloading; the
            // deleted node is struck out, and other nodes keep a null NodeFont.
            control.ShowDeletedEntities = true;
            control.FilterData();
            Assert.True(Node("Closed").NodeFont.Strikeout);
            Assert.Null(Node("Cafe 2").NodeFont);
        }

        [Fact]
        public void LoadData_WithAvailableTypes_AddsParents_AndThrowsOnTwoCorporations()
        {
            control.AvailableTypes = new List<Type> { typeof(Store) };
            control.LoadData();
            // Only stores are chosen, so Cafe 2 drops out. The chosen entities come first, then
            // their ancestors upward: Cafe 1, Legal A, Chain.
            Assert.Equal(new[] { "Kitchen store", "Bar store", "Cafe 1", "Legal A", "Chain" }, ShownNames);

            // Cafe 2's parent Legal A is not loaded now, so no ancestors are added, not even the
            // loaded Chain.
            EntityManager.INSTANCE.Load(new PersistedEntity[] { corp, cafe2 });
            control.AvailableTypes = new List<Type> { typeof(Department) };
            control.LoadData();
            Assert.Equal(new[] { "Cafe 2" }, ShownNames);

            control.AvailableTypes = null;
            EntityManager.INSTANCE.Load(new PersistedEntity[] { corp, new Corporation(Guid.NewGuid(), Name("Other")) });
            // With two corporations loaded, LoadData throws, and the message contains the count.
            Assert.Contains("2", Assert.Throws<BrarovoException>(() => control.LoadData()).Message);
        }

        [Fact]
        public void GridMode_ShowsDepartmentsWithInfoColumns_NarrowedByFlagsAndFilter()
        {
            control.LoadData();
            // Grid mode lists only the departments that are not deleted.
            control.SetMode(BrarovoDataViewState.GridView);

            Assert.Equal(new[] { "Cafe 1", "Cafe 2" }, ShownNames);
            var row = Shown[0];
            // DepartmentId comes from Code. The stores are joined by ", " in name order, so Bar
            // comes before Kitchen even though Kitchen was loaded first.
            Assert.Equal(new[] { "D1", "Legal A", "Bar store, Kitchen store", "North" }, new[] { row.DepartmentId, row.JurPerson, row.Stores, row.Category1 });
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)control.MainView;
            // The Category1 column takes its caption from the department category with index 0.
            Assert.Equal(new[] { "Name", "Type", "Description", "Legal person", "Stores", "Region" }, view.Columns.Where(c => c.Visible).Select(c => c.Caption));

            control.ShowDeletedEntities = true;
            // Setting RecordFilter refilters at once: Closed appears because deleted entities are
            // on, and Cafe 2 is filtered out.
            control.RecordFilter = r => r.Name != "Cafe 2";
            Assert.Equal(new[] { "Cafe 1", "Closed" }, ShownNames);

            CompanySetup.CurrentUserDepartmentIds.Add(cafe2.Id);
            control.RecordFilter = null;
            // OnlyWorkingDepartments keeps only the departments in CurrentUserDepartmentIds; tree
            // mode still shows their ancestors, and Cafe 1's stores, group and section go with
            // Cafe 1.
            control.OnlyWorkingDepartments = true;
            control.SetMode(BrarovoDataViewState.TreeList);
            Assert.Equal(new[] { "Chain", "Legal A", "Cafe 2" }, ShownNames);
        }

        [Fact]
        public void CustomCreateRecord_Add_Find_And_GetSelectedItem()
        {
            var custom = new List<CorporationControlRecord>();
            // The handler supplies records only for stores. Both store records are then used as
            // they are, while the other entities still get records.
            control.CustomCreateRecord += (s, e) => { if (e.Argument is Store) custom.Add(e.Result = new CorporationControlRecord(e.Argument)); };
            control.LoadData();
            Assert.Equal(2, Shown.Intersect(custom).Count());

            var added = new CorporationControlRecord(new Store(Guid.NewGuid(), Name("New store")) { CEParent = cafe1 });
            // Add makes the record visible to Find without putting it among Records.
            control.Add(added);
            Assert.Same(added, control.Find(r => r.Name == "New store"));
            Assert.DoesNotContain(added, Shown);

            // Tree nodes are keyed by entity Id.
            control.TreeList.FocusedNode = control.TreeList.FindNodeByKeyID(cafe2.Id);
            Assert.Equal("Cafe 2", control.GetSelectedItem().Name);
        }

        [Fact]
        public void CheckedCorporationDialog_ChecksOneAvailableObject_UnlessMultiCheck()
        {
            // The same checks run in single-check mode and then in multi-check mode.
            foreach (var multi in new[] { false, true })
                using (var dialog = new CheckedCorporationDialog { AvailableTypes = new[] { typeof(Department) }, MultiCheckAllowed = multi })
                {
                    Assert.Equal(DialogResult.OK, ModalDialogs.Handle(() => dialog.ShowDialog(), form =>
                    {
                        var ok = form.Controls.OfType<Button>().Single(b => b.Text == "OK");
                        var tree = form.Controls.OfType<CheckedCorporationObjectControl>().Single().TreeList;
                        // Under Chain → Legal A, only the two working departments are offered; the
                        // deleted Closed is not.
                        Assert.Equal(new[] { "Cafe 1", "Cafe 2" }, tree.Nodes.Single().Nodes.Single().Nodes.Select(n => n.GetValue("Name")));
                        Assert.False(ok.Enabled);
                        tree.FindNodeByKeyID(corp.Id).Checked = true;
                        // Checking the corporation, which is not an available type, is undone, and
                        // OK stays disabled.
                        Assert.False(ok.Enabled || tree.FindNodeByKeyID(corp.Id).Checked);
                        tree.FindNodeByKeyID(cafe1.Id).Checked = true;
                        Assert.True(ok.Enabled);
                        // In single-check mode, checking Cafe 2 unchecks Cafe 1, so only Cafe 2
                        // comes back; in multi-check mode both do.
                        tree.FindNodeByKeyID(cafe2.Id).Checked = true;
                        ok.PerformClick();
                    }));
                    Assert.Equal(multi ? new[] { "Cafe 1", "Cafe 2" } : new[] { "Cafe 2" }, dialog.CheckedEntities.Cast<NamedEntity>().Select(e => e.NameLocal));
                }
            // The constructor flag leaves one visible column, and IsSelectionNotRequired enables
            // OK with nothing checked.
            using (var dialog = new CheckedCorporationDialog(true) { IsSelectionNotRequired = true })
            {
                ModalDialogs.Handle(() => dialog.ShowDialog(), form =>
                {
                    Assert.Single(form.Controls.OfType<CheckedCorporationObjectControl>().Single().TreeList.Columns, c => c.Visible);
                    form.Controls.OfType<Button>().Single(b => b.Text == "OK" && b.Enabled).PerformClick();
                });
                Assert.Empty(dialog.CheckedEntities);
            }
        }
    }
}
