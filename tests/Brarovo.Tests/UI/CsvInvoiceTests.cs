// Tests of the CSV invoice (issue 8): the converters and FillByInvoiceData's prices.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarovo.Common.Csv;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.UI;
using DevExpress.XtraEditors;
using Xunit;
using static Brarovo.Tests.UI.PricingTestHelper;

namespace Brarovo.Tests.UI
{
    public class CsvInvoiceTests
    {
        public CsvInvoiceTests()
        {
            Program.ConnectToServer(null);
        }

        private static string CsvFile(params string[] rows)
        {
            var path = Path.Combine(Path.GetTempPath(), "brarovo-" + Guid.NewGuid() + ".csv");
            File.WriteAllLines(path, new[] { "Code;Amount;Price" }.Concat(rows));
            return path;
        }

        private static string[] Describe(IEnumerable<ICsvProductRecord> records) =>
            records.Select(r => FormattableString.Invariant($"{r.Product} {r.Amount} {r.Price:0.##}")).ToArray();

        /// <summary>A converter with the base's preprocessing.</summary>
        private class MergingConverter : CsvProductConverter
        {
            public MergingConverter(string fileName) => fileNameDocument = fileName;
            protected override ICsvProductRecord CreateRecord() => new CsvProductRecord();
        }

        [Fact]
        public void SampleInvoicePricesAreRaisedByProductMarkupsAndRounded()
        {
            var records = new CsvIncomingInvoiceConverter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "invoice.csv")).Convert();
            using (var dialog = new FillByInvoiceData(records.ToDictionary(r => r.Product, r => r.Price)))
            {
                ModalDialogs.Handle(() => dialog.ShowDialog(), form =>
                {
                    SetRoundRule(form, RoundMode.DOWN, 1);
                    Find<SimpleButton>(form, "buttonOK").PerformClick();
                });
                // Steak 210.50 +50 % = 315.75, cola 31 +100 % = 62, water 19.90 +25 % = 24.875; rounded down.
                var expected = new Dictionary<ProductSizeKey, decimal> { { Key("Beef Steak"), 315 }, { Key("Cola 0.5"), 62 }, { Key("Mineral Water"), 24 } };
                Assert.Equal(expected.OrderBy(p => p.Key.ToString()), dialog.ProductsPrices.OrderBy(p => p.Key.ToString()));
            }
        }

        [Fact]
        public void InvoiceRowsAreKeptAsTheyAre()
        {
            var records = new CsvIncomingInvoiceConverter(CsvFile("102; 4; 210.50", "", "201;24;31", "102;1;200")).Convert();
            Assert.Equal(new[] { "Beef Steak 4 210.5", "Cola 0.5 24 31", "Beef Steak 1 200" }, Describe(records));
        }

        [Fact]
        public void BaseConverterMergesRowsOfTheSameProduct()
        {
            var records = new MergingConverter(CsvFile("102;4;210.50", "201;24;31", "102;1;200")).Convert();
            // (4 × 210.50 + 1 × 200) / 5
            Assert.Equal(new[] { "Beef Steak 5 208.4", "Cola 0.5 24 31" }, Describe(records));
        }

        [Theory]
        [InlineData("999;1;5", "\"999\"")]
        [InlineData("102;one;5", "Line 3")]
        [InlineData("102;1", "\";\"")]
        public void UnreadableRowIsReportedWithItsLine(string row, string detail)
        {
            var error = Assert.Throws<BrarovoException>(() => new CsvIncomingInvoiceConverter(CsvFile("201;24;31", row)).Convert());
            Assert.StartsWith("Line 3 ", error.Message);
            Assert.Contains(detail, error.Message);
        }
    }
}
