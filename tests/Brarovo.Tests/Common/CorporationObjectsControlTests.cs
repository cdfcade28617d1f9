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
using Xunit;

namespace Brarovo.Tests.Common
{
    public class CorporationObjectsControlTests : IDisposable
    {
        private readonly Corporation corp = new Corporation(Guid.NewGuid(), new LocalizableValue("Chain"));
        private readonly JurPerson jur = new JurPerson(Guid.NewGuid(), new LocalizableValue("Legal A"));
        private readonly Department cafe1 = new Department(Guid.NewGuid(), new LocalizableValue("Cafe 1")) { Code = "D1", Category1 = "North" };
        private readonly Department cafe2 = new Department(Guid.NewGuid(), new LocalizableValue("Cafe 2"));
        private readonly Department closed = new Department(Guid.NewGuid(), new LocalizableValue("Closed")) { Deleted = true };
        private readonly Store kitchen = new Store(Guid.NewGuid(), new LocalizableValue("Kitchen store"));
        private readonly Store bar = new Store(Guid.NewGuid(), new LocalizableValue("Bar store"));
        private readonly Group hall = new Group(Guid.NewGuid(), new LocalizableValue("Hall"));
        private readonly RestaurantSection terrace = new RestaurantSection(Guid.NewGuid(), new LocalizableValue("Terrace"));
        private readonly CorporationObjectsControl control = new CorporationObjectsControl();

        public CorporationObjectsControlTests()
        {
            jur.CEParent = corp;
            cafe1.CEParent = cafe2.CEParent = closed.CEParent = jur;
            kitchen.CEParent = bar.CEParent = hall.CEParent = cafe1;
            terrace.CEParent = hall;
            EntityManager.INSTANCE.Load(new PersistedEntity[] { corp, jur, cafe1, cafe2, closed, kitchen, bar, hall, terrace,
                new DepartmentCategory(Guid.NewGuid(), new LocalizableValue("Region"), 0) });
        }

        public void Dispose()
        {
            control.Dispose();
            CompanySetup.CurrentUserDepartmentIds.Clear();
        }

        private List<CorporationControlRecord> Shown => control.Records.Cast<CorporationControlRecord>().ToList();

        private List<string> ShownNames => Shown.Select(r => r.Name).ToList();

        private TreeNode TreeNode(string name)
        {
            var tree = control.TreeList.Controls.OfType<TreeView>().Single();
            return Flatten(tree.Nodes).Single(n => n.Text.StartsWith(name + " |"));
        }

        private static IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
            => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Flatten(n.Nodes)));

        [Fact]
        public void LoadData_ShowsCopiesAsTreeWithIconsAndStruckOutDeleted()
        {
            control.ShowGroupsAndSections = true;
            control.LoadData();

            Assert.Equal(new[] { "Chain", "Legal A", "Cafe 1", "Cafe 2", "Kitchen store", "Bar store", "Hall", "Terrace" }, ShownNames);
            var store = Shown.Single(r => r.Name == "Kitchen store").Entity as Store;
            Assert.NotSame(kitchen, store);
            Assert.Same(Shown.Single(r => r.Name == "Cafe 1").Entity, store.CEParent);
            Assert.Equal("Cafe 1 | Department", TreeNode("Cafe 1").Text);
            Assert.Equal("Legal A", TreeNode("Cafe 1").Parent.Text.Split('|')[0].Trim());
            Assert.Equal(new[] { 2, 1, 3, 7, 9, 10 }, new[] { "Chain", "Legal A", "Cafe 1", "Bar store", "Hall", "Terrace" }.Select(n => TreeNode(n).ImageIndex));
            Assert.Contains(control.AllRecords.Cast<CorporationControlRecord>(), r => r.Name == "Closed");

            control.ShowDeletedEntities = true;
            control.FilterData();
            Assert.True(TreeNode("Closed").NodeFont.Strikeout);
            Assert.Null(TreeNode("Cafe 2").NodeFont);
        }

        [Fact]
        public void LoadData_WithAvailableTypes_AddsParents_AndThrowsOnTwoCorporations()
        {
            control.AvailableTypes = new List<Type> { typeof(Store) };
            control.LoadData();
            Assert.Equal(new[] { "Kitchen store", "Bar store", "Cafe 1", "Legal A", "Chain" }, ShownNames);

            control.AvailableTypes = null;
            EntityManager.INSTANCE.Load(new PersistedEntity[] { corp, new Corporation(Guid.NewGuid(), new LocalizableValue("Other")) });
            var error = Assert.Throws<BrarovoException>(() => control.LoadData());
            Assert.Contains("2", error.Message);
        }

        [Fact]
        public void GridMode_ShowsDepartmentsWithInfoColumns_NarrowedByFlagsAndFilter()
        {
            control.LoadData();
            control.SetMode(BrarovoDataViewState.GridView);

            Assert.Equal(new[] { "Cafe 1", "Cafe 2" }, ShownNames);
            var row = Shown[0];
            Assert.Equal(new[] { "D1", "Legal A", "Bar store, Kitchen store", "North" }, new[] { row.DepartmentId, row.JurPerson, row.Stores, row.Category1 });
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)control.MainView;
            var visible = view.Columns.Where(c => c.Visible).Select(c => c.Caption).ToList();
            Assert.Equal(new[] { "Name", "Type", "Description", "Legal person", "Stores", "Region" }, visible);

            control.ShowDeletedEntities = true;
            control.RecordFilter = r => r.Name != "Cafe 2";
            Assert.Equal(new[] { "Cafe 1", "Closed" }, ShownNames);

            CompanySetup.CurrentUserDepartmentIds.Add(cafe2.Id);
            control.RecordFilter = null;
            control.OnlyWorkingDepartments = true;
            control.SetMode(BrarovoDataViewState.TreeList);
            Assert.Equal(new[] { "Chain", "Legal A", "Cafe 2" }, ShownNames);
        }

        [Fact]
        public void CustomCreateRecord_Add_Find_And_GetSelectedItem()
        {
            control.CustomCreateRecord += (s, e) => { if (e.Argument is Store) e.Result = new StoreRecord(e.Argument); };
            control.LoadData();
            Assert.Equal(2, Shown.OfType<StoreRecord>().Count());

            var added = new CorporationControlRecord(new Store(Guid.NewGuid(), new LocalizableValue("New store")) { CEParent = cafe1 });
            control.Add(added);
            Assert.Same(added, control.Find(r => r.Name == "New store"));
            Assert.DoesNotContain(added, Shown);

            control.TreeList.FocusedNode = control.TreeList.FindNodeByKeyID(cafe2.Id);
            Assert.Equal("Cafe 2", control.GetSelectedItem().Name);
        }

        [Fact]
        public void CheckedCorporationDialog_ChecksOneAvailableObject_UnlessMultiCheck()
        {
            foreach (var multi in new[] { false, true })
            {
                using (var dialog = new CheckedCorporationDialog { AvailableTypes = new[] { typeof(Department) }, MultiCheckAllowed = multi })
                {
                    var result = ModalDialogs.Handle(() => dialog.ShowDialog(), form =>
                    {
                        var ok = form.Controls.OfType<Button>().Single(b => b.Text == "OK");
                        var tree = form.Controls.OfType<CheckedCorporationObjectControl>().Single().TreeList;
                        Assert.Equal(new[] { "Cafe 1", "Cafe 2" }, tree.Nodes.Single().Nodes.Single().Nodes.Select(n => n.GetValue("Name")));
                        Assert.False(ok.Enabled);
                        tree.FindNodeByKeyID(corp.Id).Checked = true;
                        Assert.False(ok.Enabled || tree.FindNodeByKeyID(corp.Id).Checked);
                        tree.FindNodeByKeyID(cafe1.Id).Checked = true;
                        Assert.True(ok.Enabled);
                        tree.FindNodeByKeyID(cafe2.Id).Checked = true;
                        ok.PerformClick();
                    });
                    Assert.Equal(DialogResult.OK, result);
                    var expected = multi ? new[] { "Cafe 1", "Cafe 2" } : new[] { "Cafe 2" };
                    Assert.Equal(expected, dialog.CheckedEntities.Cast<NamedEntity>().Select(e => e.NameLocal));
                }
            }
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

        private class StoreRecord : CorporationControlRecord
        {
            public StoreRecord(PersistedEntity entity) : base(entity) { }
        }
    }
}
