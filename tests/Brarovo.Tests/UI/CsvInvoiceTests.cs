// Tests of the CSV invoice: CsvIncomingInvoiceConverter and FillByInvoiceData's prices.
using System;
using System.IO;
using System.Linq;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.UI;
using DevExpress.XtraEditors;
using Xunit;
using static Brarovo.Tests.UiHelper;

namespace Brarovo.Tests.UI
{
    public class CsvInvoiceTests
    {
        /// <summary>
        /// Connecting loads the server's products, so the product codes in the CSV resolve.
        /// </summary>
        public CsvInvoiceTests() => Program.ConnectToServer(null);

        private static string[] Convert(params string[] rows)
        {
            var path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "Code;Amount;Price" }.Concat(rows));
            // Each row reads as "product amount price", with the price shown without trailing
            // zeros.
            return new CsvIncomingInvoiceConverter(path).Convert().Select(r => FormattableString.Invariant($"{r.Product} {r.Amount} {r.Price:0.##}")).ToArray();
        }

        [Fact]
        public void ConverterKeepsRowsAsTheyAre_AndReportsAnUnreadableRowWithItsLine()
        {
            // Spaces around fields are trimmed, the blank line is skipped, and two rows for the
            // same product stay separate and in order.
            Assert.Equal(new[] { "Beef Steak 4 210.5", "Cola 0.5 24 31", "Beef Steak 1 200" }, Convert("102; 4; 210.50", "", "201;24;31", "102;1;200"));
            var error = Assert.Throws<BrarovoException>(() => Convert("201;24;31", "999;1;5"));
            Assert.StartsWith("Line 3 ", error.Message);
            Assert.Contains("\"999\"", error.Message);
        }

        [Fact]
        public void SampleInvoicePricesAreRaisedByProductMarkupsAndRounded()
        {
            var records = new CsvIncomingInvoiceConverter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "invoice.csv")).Convert();
            // ToDictionary needs each product only once, so this relies on the sample invoice
            // having no repeated product.
            using (var dialog = new FillByInvoiceData(records.ToDictionary(r => r.Product, r => r.Price)))
            {
                ModalDialogs.Handle(() => dialog.ShowDialog(), form =>
                {
                    SetRoundRule(form, RoundMode.DOWN, 1);
                    Find<SimpleButton>(form, "buttonOK").PerformClick();
                });
                // Steak 210.50 +50 % = 315.75, cola 31 +100 % = 62, water 19.90 +25 % = 24.875; rounded down.
                Assert.Equal("Beef Steak 315, Cola 0.5 62, Mineral Water 24", Prices(dialog.ProductsPrices));
            }
        }
    }
}
