// Tests of PriceTagsHelper over the server's data: tags from a menu report and from menu changes,
// read from the PriceTagsForm it shows, and the message when there is nothing to show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.UI;
using Brarovo.UI.MenuManagement;
using Brarovo.UI.PriceTags;
using Brarovo.UI.PrintTemplates.Documents.PriceTag;
using Brarovo.UI.Properties;
using Brarovo.UI.ReportUtils;
using DevExpress.XtraEditors;
using Xunit;

namespace Brarovo.Tests.UI
{
    public class PriceTagsTests
    {
        private readonly DepartmentEntity central, riverside;

        public PriceTagsTests()
        {
            Program.ConnectToServer(null);
            var departments = EntityManager.INSTANCE.GetAll<DepartmentEntity>().ToList();
            central = departments.Single(d => d.NameLocal == "Central Restaurant");
            riverside = departments.Single(d => d.NameLocal == "Riverside Cafe");
        }

        /// <summary>The tags of each department of the form, as "number code name (size) price", then closes it.</summary>
        internal static Dictionary<string, string[]> ReadTags(Form form)
        {
            var tags = new Dictionary<string, string[]>();
            var priceTagsForm = (PriceTagsForm)form;
            for (var i = 0; i < priceTagsForm.comboDepartments.Properties.Items.Count; i++)
            {
                priceTagsForm.comboDepartments.SelectedIndex = i;
                tags[priceTagsForm.comboDepartments.EditValue.ToString()] = ((List<DishRecord>)priceTagsForm.gridControl.DataSource)
                    .Select(r => $"{r.Number} {r.Article} {new ProductSizeKey(r.Product, r.ProductSize)} {r.Price}").ToArray();
            }
            form.Close();
            return tags;
        }

        [Fact]
        public void MenuReportGivesTheIncludedDishesNumberedWithTheirPrices()
        {
            // Before the menu changes of 12 March the mineral water is not on the menu.
            var records = ServiceClientFactory.ReportService.GetMenuReport(central, new DateTime(2026, 3, 1)).CallSync()
                .Select(row => new MenuReportRecord(row, row.DepartmentPriceList.Single())).ToList();
            records.Add(new MenuReportRecord(new MenuRow(null), new DepartmentPriceList { Department = central, Included = true, Price = 1 }));
            Dictionary<string, string[]> tags = null;
            ModalDialogs.Handle(() => PriceTagsHelper.PrintPriceTags(new XtraUserControl(), DateTime.Today, records, central),
                form => tags = ReadTags(form));
            Assert.Equal(new[] { "Central Restaurant" }, tags.Keys);
            Assert.Equal(new[]
            {
                "1 101 Tomato Soup (Small) 75", "2 101 Tomato Soup (Large) 120", "3 102 Beef Steak 310", "4 201 Cola 0.5 60", "5 401 Extra Cheese 30"
            }, tags["Central Restaurant"]);
        }

        [Fact]
        public void MenuChangesGiveEachDepartmentItsTagsWithTheCategoryRule()
        {
            var document = ServiceClientFactory.DocumentService.GetMenuChangesDocuments().CallSync().Single();
            var records = document.Rows.Select(row => new MenuChangeRecord(row)).ToList();
            var rowWithoutKey = new MenuRow(null);
            rowWithoutKey.DepartmentPriceList.Add(document.Rows[0].DepartmentPriceList[0]);
            records.Insert(0, new MenuChangeRecord(rowWithoutKey));
            Dictionary<string, string[]> tags = null;
            ModalDialogs.Handle(() => PriceTagsHelper.PrintPriceTags(new XtraUserControl(), document.Date, records,
                new List<DepartmentEntity> { central, riverside }), form => tags = ReadTags(form));
            // The staff price list's category price counts; the VIP entry has no category inclusion
            // value, so its own price does.
            Assert.Equal(new[] { "1 201 Cola 0.5 68", "2 202 Mineral Water 27" }, tags["Central Restaurant"]);
            Assert.Equal(new[] { "1 201 Cola 0.5 66", "2 104 House Salad 90" }, tags["Riverside Cafe"]);
        }

        [Fact]
        public void WithoutRowsTheMessageShows()
        {
            string message = null;
            ModalDialogs.Handle(() => PriceTagsHelper.PrintPriceTags(new XtraUserControl(), DateTime.Today, new List<MenuReportRecord>(), central),
                form =>
                {
                    message = ModalDialogs.MessageText(form);
                    form.Close();
                });
            Assert.Equal(Resources.MenuChangesDocumentEditorSelectElements, message);
        }
    }
}
