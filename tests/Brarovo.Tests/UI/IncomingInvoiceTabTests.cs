// Tests of the incoming invoices tab (issue 10).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.Server;
using Brarovo.UI;
using Brarovo.UI.Properties;
using Xunit;
using static Brarovo.Tests.UI.PricingTestHelper;

namespace Brarovo.Tests.UI
{
    public class IncomingInvoiceTabTests : IDisposable
    {
        private readonly StubServer server = Program.ConnectToServer(null);

        public void Dispose() => ServiceClientFactory.Connect(server, server, server, server);

        /// <summary>A document service whose calls fail.</summary>
        private class FailingDocumentService : IDocumentService
        {
            private static ServiceCall<T> Fail<T>() => new ServiceCall<T>(() => throw new BrarovoException("The server is down"));

            public ServiceCall<List<IncomingDocumentRecord>> GetIncomingDocumentsRecords(DateTime from, DateTime to, DocumentType type) => Fail<List<IncomingDocumentRecord>>();
            public ServiceCall<List<IncomingDocument>> GetIncomingDocuments(DateTime from, DateTime to, DocumentType type) => Fail<List<IncomingDocument>>();
            public ServiceCall<List<MenuChangesDocument>> GetMenuChangesDocuments() => Fail<List<MenuChangesDocument>>();
        }

        [Fact]
        public void LoadDataFillsGridWithInvoicesOfThePeriod()
        {
            var tab = new IncomingInvoiceTab("Invoices");
            using (var control = tab.CreateControl())
            {
                Find<DateTimePicker>(control, "dateFrom").Value = new DateTime(2026, 3, 5);
                Find<DateTimePicker>(control, "dateTo").Value = new DateTime(2026, 3, 15);

                Assert.True(tab.LoadData(control));
                // INV-002: 24 × 35 + 12 × 20; INV-003: 8 × 60 + 4 × 220.
                Assert.Equal(new[]
                {
                    "INV-002|2026-03-10|Central Restaurant|Drinks Co|1080",
                    "INV-003|2026-03-10|Riverside Cafe|Fresh Farm|1360"
                }, Rows(Find<DataGridView>(control, "gridInvoices")));
            }
        }

        [Fact]
        public void FailedCallShowsErrorAndReturnsFalse()
        {
            var messages = new List<string>();
            ServiceClientFactory.Connect(new FailingDocumentService(), server, server, server);
            var tab = new IncomingInvoiceTab("Invoices");
            using (var control = tab.CreateControl())
            {
                var loaded = ModalDialogs.Handle(() => tab.LoadData(control), form => { messages.Add(ModalDialogs.MessageText(form)); form.Close(); });
                Assert.False(loaded);
                Assert.Equal(new[] { Resources.IncomingInvoiceGridLoadFailed }, messages);
            }
        }
    }
}
