// Tests of the prices by fixed markup and threshold and of the product costs (issue 9).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Brarovo.Data;
using Brarovo.UI;
using Brarovo.UI.Common;
using Brarovo.UI.Pricing;
using Brarovo.UI.Properties;
using Xunit;
using static Brarovo.Tests.UI.PricingTestHelper;

namespace Brarovo.Tests.UI
{
    public class PricingMarkupTests
    {
        public PricingMarkupTests()
        {
            Program.ConnectToServer(null);
        }

        private static string[] Describe<T>(Dictionary<ProductSizeKey, Dictionary<DepartmentEntity, T>> values) => values
            .SelectMany(p => p.Value.Select(d => string.Format(CultureInfo.InvariantCulture, "{0} / {1}: {2:0.##}", p.Key, d.Key, d.Value))).OrderBy(s => s).ToArray();

        [Fact]
        public void MainWindowCommandAppliesMarkupRoundingThresholdAndCategory()
        {
            var rows = new List<string>();
            using (var mainForm = new MainForm())
            {
                ModalDialogs.Handle(() => MenuCommand(mainForm, Resources.MainFormPricesByMarkup).PerformClick(), form =>
                {
                    if (AnswerMainWindowForm(form, new DateTime(2026, 3, 31), rows))
                        return;
                    if (form is CheckedCorporationDialog)
                    {
                        var tree = form.Controls.OfType<CheckedCorporationObjectControl>().Single().TreeList;
                        tree.FindNodeByKeyID(Department("Central Restaurant").Id).Checked = true;
                        tree.FindNodeByKeyID(Department("Riverside Cafe").Id).Checked = true;
                        form.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                        return;
                    }
                    SetRoundRule(form, RoundMode.UP, 10);
                    Find<NumericUpDown>(form, "numericThreshold").Value = 5;
                    var categories = Find<ComboBox>(form, "comboBoxCategory");
                    categories.SelectedItem = categories.Items.Cast<ClientPriceCategory>().Single(c => c.NameLocal == "VIP");
                    Find<Button>(form, "buttonOK").PerformClick();
                });
            }
            // Costs × (1 + markup), up to 10; the VIP steak price 295 of Central stays (within 5 %).
            Assert.Equal(new[]
            {
                "Beef Steak — Central Restaurant: 295.00", "Beef Steak — Riverside Cafe: 330.00",
                "Cola 0.5 — Central Restaurant: 70.00", "Cola 0.5 — Riverside Cafe: 70.00", "Mineral Water — Central Restaurant: 30.00",
                "Tomato Soup (Large) — Central Restaurant: 80.00", "Tomato Soup (Large) — Riverside Cafe: 120.00",
                "Tomato Soup (Small) — Central Restaurant: 80.00", "Tomato Soup (Small) — Riverside Cafe: 120.00"
            }, rows.OrderBy(row => row, StringComparer.Ordinal));
        }

        [Fact]
        public void FailedCalculationShowsErrorAndKeepsNoPrices()
        {
            var messages = new List<string>();
            var options = new PricingOptionsDialogModel { RoundRule = new RoundRule(RoundMode.MATH, 1), ThresholdPercent = 5 };
            var calculator = new ProductPricesMarkupCalculator(null, Key("Beef Steak").Product.WithSizes().ToList(), new DateTime(2026, 3, 31), options);
            var unknown = new Department(Guid.NewGuid(), new Brarovo.Common.LocalizableValue("Unknown"));

            var success = ModalDialogs.Handle(() => calculator.TryCalculate(new[] { unknown }), form => { messages.Add(ModalDialogs.MessageText(form)); form.Close(); });
            Assert.False(success);
            Assert.Equal(new[] { Resources.CalculateByMarkupFailedToGetNewPrices }, messages);
            Assert.Null(calculator.DepartmentProductsPrices);
        }

        [Fact]
        public void CostsFromServerAreSpreadOverProductSizes()
        {
            var costs = ProductPricesMarkupCalculator.GetCostsFromServer(new DateTime(2026, 3, 15));
            // Latest invoice prices up to 15 March per department (Riverside's cola comes on the 20th).
            Assert.Equal(new[]
            {
                "Beef Steak / Central Restaurant: 200", "Beef Steak / Riverside Cafe: 220",
                "Cola 0.5 / Central Restaurant: 35", "Mineral Water / Central Restaurant: 20",
                "Tomato Soup (Large) / Central Restaurant: 40", "Tomato Soup (Large) / Riverside Cafe: 60",
                "Tomato Soup (Small) / Central Restaurant: 40", "Tomato Soup (Small) / Riverside Cafe: 60"
            }, Describe(ProductPricesMarkupCalculator.ReformatCalculatedPrices(costs)));
        }
    }
}
