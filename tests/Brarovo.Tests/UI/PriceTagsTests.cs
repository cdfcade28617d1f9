// Tests of PriceTagsHelper over the server's data: the tags it shows from a menu report and from menu changes.
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Data;
using Brarovo.UI;
using Brarovo.UI.MenuManagement;
using Brarovo.UI.PriceTags;
using Brarovo.UI.PrintTemplates.Documents.PriceTag;
using Brarovo.UI.Properties;
using Brarovo.UI.ReportUtils;
using DevExpress.XtraEditors;
using Xunit;
using static Brarovo.Tests.UiHelper;

namespace Brarovo.Tests.UI
{
    public class PriceTagsTests
    {
        private readonly DepartmentEntity central;

        public PriceTagsTests()
        {
            Program.ConnectToServer(null);
            central = Department("Central Restaurant");
        }

        /// <summary>The tags print shows, as "department: number code product (size) price, ...; ...".</summary>
        private static string Print(Action print)
        {
            var tags = new List<string>();
            ModalDialogs.Handle(print, form =>
            {
                var tagsForm = (PriceTagsForm)form;
                for (var i = 0; i < tagsForm.comboDepartments.Properties.Items.Count; i++)
                {
                    tagsForm.comboDepartments.SelectedIndex = i;
                    tags.Add(tagsForm.comboDepartments.EditValue + ": " + string.Join(", ", ((List<DishRecord>)tagsForm.gridControl.DataSource)
                        .Select(r => $"{r.Number} {r.Article} {new ProductSizeKey(r.Product, r.ProductSize)} {r.Price}")));
                }
                form.Close();
            });
            return string.Join("; ", tags);
        }

        [Fact]
        public void MenuReportGivesTheIncludedDishesNumberedWithTheirPrices()
        {
            // Before the menu changes of 12 March the mineral water is not on the menu; a row without product is left out.
            var records = ServiceClientFactory.ReportService.GetMenuReport(central, new DateTime(2026, 3, 1)).CallSync()
                .Select(row => new MenuReportRecord(row, row.DepartmentPriceList.Single())).ToList();
            records.Add(new MenuReportRecord(new MenuRow(null), new DepartmentPriceList { Department = central, Included = true, Price = 1 }));
            Assert.Equal("Central Restaurant: 1 101 Tomato Soup (Small) 75, 2 101 Tomato Soup (Large) 120, 3 102 Beef Steak 310, 4 201 Cola 0.5 60, 5 401 Extra Cheese 30",
                Print(() => PriceTagsHelper.PrintPriceTags(new XtraUserControl(), DateTime.Today, records, central)));
        }

        [Fact]
        public void MenuChangesGiveEachDepartmentItsTagsWithTheCategoryRule()
        {
            var document = ServiceClientFactory.DocumentService.GetMenuChangesDocuments().CallSync().Single();
            var records = document.Rows.Select(row => new MenuChangeRecord(row)).ToList();
            var rowWithoutKey = new MenuRow(null);
            rowWithoutKey.DepartmentPriceList.Add(document.Rows[0].DepartmentPriceList[0]);
            records.Insert(0, new MenuChangeRecord(rowWithoutKey));
            // The staff price list's category price counts; the VIP entry has no category inclusion value, so its own price does.
            Assert.Equal("Central Restaurant: 1 201 Cola 0.5 68, 2 202 Mineral Water 27; Riverside Cafe: 1 201 Cola 0.5 66, 2 104 House Salad 90",
                Print(() => PriceTagsHelper.PrintPriceTags(new XtraUserControl(), document.Date, records,
                    new List<DepartmentEntity> { central, Department("Riverside Cafe") })));
        }

        [Fact]
        public void WithoutRowsTheMessageShows()
        {
            Assert.Equal(new[] { Resources.MenuChangesDocumentEditorSelectElements }, ModalDialogs.Messages(() =>
                PriceTagsHelper.PrintPriceTags(new XtraUserControl(), DateTime.Today, new List<MenuReportRecord>(), central)));
        }
    }
}
