// Tests of the incoming invoices tab and the profit and loss report tab over the server's data.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.Server;
using Brarovo.UI;
using Brarovo.UI.Properties;
using Xunit;
using static Brarovo.Tests.UiHelper;

namespace Brarovo.Tests.UI
{
    public class InvoiceAndReportTabTests
    {
        /// <summary>
        /// Kept so the failing test can reconnect the other three services to this same stub
        /// server.
        /// </summary>
        private readonly StubServer server = Program.ConnectToServer(null);

        /// <summary>
        /// Only GetIncomingDocuments gives a call; the other two members return null.
        /// </summary>
        private class FailingDocumentService : IDocumentService
        {
            /// <summary>
            /// The throw sits inside the lambda, so it happens only when the call's work runs, not
            /// when the call is built.
            /// </summary>
            public ServiceCall<List<IncomingDocument>> GetIncomingDocuments(DateTime from, DateTime to, DocumentType type) =>
                new ServiceCall<List<IncomingDocument>>(() => throw new BrarovoException("The server is down"));
            public ServiceCall<List<IncomingDocumentRecord>> GetIncomingDocumentsRecords(DateTime from, DateTime to, DocumentType type) => null;
            public ServiceCall<List<MenuChangesDocument>> GetMenuChangesDocuments() => null;
        }

        [Fact]
        public void InvoiceTabLoadsInvoicesOfThePeriod_OrShowsErrorWhenTheCallFails()
        {
            var tab = new IncomingInvoiceTab("Invoices");
            using (var control = tab.CreateControl())
            {
                // Both expected invoices are dated 10 March, inside this window.
                Find<DateTimePicker>(control, "dateFrom").Value = new DateTime(2026, 3, 5);
                Find<DateTimePicker>(control, "dateTo").Value = new DateTime(2026, 3, 15);
                // LoadData returns true on success; in the rows below, the last cell is the
                // invoice sum, 840 + 240 = 1080 for INV-002.
                Assert.True(tab.LoadData(control));
                // INV-002: 24 × 35 + 12 × 20; INV-003: 8 × 60 + 4 × 220.
                Assert.Equal(new[] { "INV-002|2026-03-10|Central Restaurant|Drinks Co|1080", "INV-003|2026-03-10|Riverside Cafe|Fresh Farm|1360" },
                    Rows(Find<DataGridView>(control, "gridInvoices")));

                // The tab and control are reused, so this load keeps the 5 to 15 March period and
                // goes through the failing service.
                ServiceClientFactory.Connect(new FailingDocumentService(), server, server, server);
                // Starts true so the false checked below can only come from LoadData.
                var loaded = true;
                // The failure must give exactly one modal message, the invoice load error text.
                Assert.Equal(new[] { Resources.IncomingInvoiceGridLoadFailed }, ModalDialogs.Messages(() => loaded = tab.LoadData(control)));
                Assert.False(loaded);
            }
        }

        [Fact]
        public void ReportTabGivesFiguresOfTheGivenPeriod_OrOfThisMonthUpToToday()
        {
            var tab = new PandLReportTab("P&L", new DateTime(2026, 3, 1), new DateTime(2026, 3, 31));
            using (var control = tab.CreateControl())
            {
                // The third figure is the first minus the second, as Central 1162 − 660 = 502; the
                // total row sums the departments, 1162 + 260 = 1422.
                Assert.True(tab.LoadData(control));
                // From stubs/Server/data.xml: Central 620 + 240 + 272 + 30 sold at 2 × 200 + 3 × 40 + 4 × 35 + 0; Riverside 260 at 2 × 60.
                Assert.Equal(new[] { "Central Restaurant|1162|660|502", "Riverside Cafe|260|120|140", Resources.PandLReportTotal + "|1422|780|642" },
                    Rows(Find<DataGridView>(control, "gridReport")));
            }
            // Without dates the tab takes the first of the current month up to today.
            tab = new PandLReportTab("P&L");
            using (var control = tab.CreateControl())
            {
                Assert.True(tab.LoadData(control));
                // .Date drops any time part of the picker's value, so only the day is compared.
                Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), Find<DateTimePicker>(control, "dateFrom").Value.Date);
                Assert.Equal(DateTime.Today, Find<DateTimePicker>(control, "dateTo").Value.Date);
                // The data holds no sales after April 2026.
                Assert.Equal(new[] { Resources.PandLReportTotal + "|0|0|0" }, Rows(Find<DataGridView>(control, "gridReport")));
            }
        }
    }
}
