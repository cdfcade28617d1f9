// Tests of the new prices by delivery data: the main window command, the dialog's OK paths, the rounding modes.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brarovo.Common.Extensions;
using Brarovo.Data;
using Brarovo.Server;
using Brarovo.UI;
using Brarovo.UI.Properties;
using DevExpress.XtraEditors;
using Xunit;
using static Brarovo.Tests.UiHelper;

namespace Brarovo.Tests.UI
{
    public class FillByDeliveryDataTests
    {
        /// <summary>
        /// One fixed date serves every test's date picker and dialog.
        /// </summary>
        private static readonly DateTime date = new DateTime(2026, 3, 10);

        public FillByDeliveryDataTests() => Program.ConnectToServer(null);

        /// <summary>Chooses the document, markup 10 %, rounding to 1 by MATH.</summary>
        private static void Fill(Form form, int document)
        {
            // Index 0 is the choice without a document; index 1 is the supplier invoice.
            Find<ComboBoxEdit>(form, "comboBoxDocument").SelectedIndex = document;
            Find<NumericUpDown>(form, "numericPercent").Value = 10;
            SetRoundRule(form, RoundMode.MATH, 1);
        }

        private static void Ok(Form form) => Find<SimpleButton>(form, "buttonOK").PerformClick();

        /// <summary>The messages of OK, clicked after fill outside the handler; checks the dialog stays open.</summary>
        private static List<string> MessagesOfOk(FillByDeliveryData dialog, Action<Form> fill)
        {
            var messages = new List<string>();
            var stayedOpen = false;
            ModalDialogs.Handle(() => dialog.ShowDialog(), form =>
            {
                // Any other modal form here is a message box raised by OK: record its text and
                // close it.
                if (form != dialog)
                {
                    messages.Add(ModalDialogs.MessageText(form));
                    form.Close();
                    return;
                }
                fill(form);
                form.BeginInvoke(new Action(() =>
                {
                    Ok(form);
                    // A DialogResult still at None means OK did not close the dialog. Setting
                    // Cancel then closes it, so ShowDialog returns.
                    stayedOpen = form.DialogResult == DialogResult.None;
                    form.DialogResult = DialogResult.Cancel;
                }));
            });
            Assert.True(stayedOpen);
            return messages;
        }

        [Fact]
        public void MainWindowCommandListsPricesOfTheChosenDocument()
        {
            var rows = new List<string>();
            using (var mainForm = new MainForm())
                ModalDialogs.Handle(() => MenuCommand(mainForm, Resources.MainFormFillByDeliveryData).PerformClick(), form =>
                {
                    if (AnswerMainWindowForm(form, date, rows)) return;
                    // Document 1 is the supplier invoice, so only its prices are used.
                    Fill(form, 1);
                    Ok(form);
                });
            // Supplier invoice INV-002, not production document PRD-001: cola 35, water 20; +10 % = 38.5 and 22, halves rounded up.
            Assert.Equal(new[] { "Cola 0.5: 39.00", "Mineral Water: 22.00" }, rows);
        }

        [Fact]
        public void OkWithoutDocumentRaisesLatestCosts()
        {
            using (var dialog = new FillByDeliveryData(date))
            {
                // Index 0 means no document, so the latest costs across all invoices are raised.
                ModalDialogs.Handle(() => dialog.ShowDialog(), form => { Fill(form, 0); Ok(form); });
                // Latest invoice prices anywhere: soup 60 (both sizes), steak 220, cola 32, water 20; +10 %.
                Assert.Equal("Beef Steak 242, Cola 0.5 35, Mineral Water 22, Tomato Soup (Large) 66, Tomato Soup (Small) 66", Prices(dialog.ProductsPrices));
            }
        }

        [Fact]
        public void InvalidRoundingRuleStopsOk_FailingServerCallKeepsDialogOpen()
        {
            using (var dialog = new FillByDeliveryData(date))
            {
                // Precision 0 stops OK with one message, and no prices are calculated.
                Assert.Single(MessagesOfOk(dialog, form => SetRoundRule(form, RoundMode.UP, 0)));
                Assert.Empty(dialog.ProductsPrices);
            }
            using (var dialog = new FillByDeliveryData(date))
            {
                // A stub server whose data has no document elements.
                var withoutDocuments = new StubServer(DataFileWithout("document"));
                // All four service clients go to the reduced server, so the price request fails
                // with the expected message while the dialog stays open.
                ServiceClientFactory.Connect(withoutDocuments, withoutDocuments, withoutDocuments, withoutDocuments);
                Assert.Equal(new[] { Resources.CalculateByMarkupFailedToGetNewPrices }, MessagesOfOk(dialog, form => Fill(form, 1)));
            }
        }

        [Fact]
        public void RoundModesRoundToMultiplesOfPrecision()
        {
            // Worked cases at precision 0.1: UP moves 12.31 to 12.4, DOWN moves 12.39 to 12.3, and
            // MATH sends 12.35 up to 12.4 and 12.34 down to 12.3.
            Assert.Equal(new[] { 12.4m, 12.3m, 12.4m, 12.3m }, new[] { 12.31m.Round(RoundMode.UP, 0.1m), 12.39m.Round(RoundMode.DOWN, 0.1m),
                12.35m.Round(RoundMode.MATH, 0.1m), 12.34m.Round(RoundMode.MATH, 0.1m) });
        }
    }
}
