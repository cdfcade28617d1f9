// Tests of the profit and loss report tab (issue 11).
using System;
using System.Windows.Forms;
using Brarovo.UI;
using Brarovo.UI.Properties;
using Xunit;
using static Brarovo.Tests.UI.PricingTestHelper;

namespace Brarovo.Tests.UI
{
    public class PandLReportTabTests
    {
        public PandLReportTabTests()
        {
            Program.ConnectToServer(null);
        }

        [Fact]
        public void GivenPeriodGivesFiguresPerDepartmentAndTotal()
        {
            var tab = new PandLReportTab("P&L", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31));
            using (var control = tab.CreateControl())
            {
                Assert.True(tab.LoadData(control));
                // Central: sales 620 + 240 + 272 + 30; costs 2 × 200 + 3 × 40 + 4 × 35 (+ cheese without cost).
                // Riverside: sale 260, cost 2 × 60 (its April sale is outside).
                Assert.Equal(new[]
                {
                    "Central Restaurant|1162|660|502", "Riverside Cafe|260|120|140", Resources.PandLReportTotal + "|1422|780|642"
                }, Rows(Find<DataGridView>(control, "gridReport")));
            }
        }

        [Fact]
        public void NoPeriodGivesCurrentMonthUpToToday()
        {
            var tab = new PandLReportTab("P&L");
            using (var control = tab.CreateControl())
            {
                Assert.True(tab.LoadData(control));
                Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), Find<DateTimePicker>(control, "dateFrom").Value.Date);
                Assert.Equal(DateTime.Today, Find<DateTimePicker>(control, "dateTo").Value.Date);
                // The data holds no sales after April 2026.
                Assert.Equal(new[] { Resources.PandLReportTotal + "|0|0|0" }, Rows(Find<DataGridView>(control, "gridReport")));
            }
        }
    }
}
