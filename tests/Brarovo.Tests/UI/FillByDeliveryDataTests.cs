// Tests of the new prices by delivery data (issue 7): the main window command, the dialog's OK paths, the rounding modes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brarovo.Common.Extensions;
using Brarovo.Data;
using Brarovo.Server;
using Brarovo.UI;
using Brarovo.UI.Properties;
using DevExpress.XtraEditors;
using Xunit;
using static Brarovo.Tests.UI.PricingTestHelper;

namespace Brarovo.Tests.UI
{
    public class FillByDeliveryDataTests : IDisposable
    {
        private static readonly DateTime documentsDate = new DateTime(2026, 3, 10);
        private readonly StubServer server = Program.ConnectToServer(null);

        public void Dispose() => ServiceClientFactory.Connect(server, server, server, server);

        /// <summary>Chooses the document, markup 10 %, rounded to 1 by MATH.</summary>
        private static void Fill(Form form, int documentIndex)
        {
            Find<ComboBoxEdit>(form, "comboBoxDocument").SelectedIndex = documentIndex;
            Find<NumericUpDown>(form, "numericPercent").Value = 10;
            SetRoundRule(form, RoundMode.MATH, 1);
        }

        private static void ClickOk(Form form) => Find<SimpleButton>(form, "buttonOK").PerformClick();

        /// <summary>
        /// Fills the dialog and clicks OK once the handler is free for the message boxes OK opens;
        /// checks that the dialog stays open, cancels it and gives the messages.
        /// </summary>
        private static List<string> MessagesOfOk(FillByDeliveryData dialog, Action<Form> fill)
        {
            var messages = new List<string>();
            var stayedOpen = false;
            ModalDialogs.Handle(() => dialog.ShowDialog(), form =>
            {
                if (form != dialog)
                {
                    messages.Add(ModalDialogs.MessageText(form));
                    form.Close();
                    return;
                }
                fill(form);
                form.BeginInvoke(new Action(() =>
                {
                    ClickOk(form);
                    stayedOpen = form.DialogResult == DialogResult.None;
                    form.DialogResult = DialogResult.Cancel;
                }));
            });
            Assert.True(stayedOpen);
            return messages;
        }

        [Fact]
        public void MainWindowCommandListsPricesOfChosenDocument()
        {
            var documents = new List<string>();
            var rows = new List<string>();
            using (var mainForm = new MainForm())
            {
                ModalDialogs.Handle(() => MenuCommand(mainForm, Resources.MainFormFillByDeliveryData).PerformClick(), form =>
                {
                    if (AnswerMainWindowForm(form, documentsDate, rows))
                        return;
                    documents.AddRange(Find<ComboBoxEdit>(form, "comboBoxDocument").Properties.Items.Cast<object>().Select(item => item.ToString()));
                    Fill(form, 1);
                    ClickOk(form);
                });
            }
            Assert.Equal(Resources.FillByDeliveryDataNoDocument, documents[0]);
            Assert.Equal(new[] { "PRD-001", "PRD-002" }, documents.Skip(1).Select(d => d.Split(' ')[0]));
            // PRD-001: pizza dough 15, small soup 45; +10 % = 16.5 and 49.5, halves rounded up.
            Assert.Equal(new[] { "Pizza Dough: 17.00", "Tomato Soup (Small): 50.00" }, rows);
        }

        [Fact]
        public void OkWithoutDocumentRaisesLatestCosts()
        {
            using (var dialog = new FillByDeliveryData(documentsDate))
            {
                ModalDialogs.Handle(() => dialog.ShowDialog(), form => { Fill(form, 0); ClickOk(form); });
                // Latest invoice prices anywhere: soup 60 (both sizes), steak 220, cola 32, water 20; +10 %.
                var expected = new Dictionary<ProductSizeKey, decimal>
                {
                    { Key("Tomato Soup", "Small"), 66 }, { Key("Tomato Soup", "Large"), 66 }, { Key("Beef Steak"), 242 },
                    { Key("Cola 0.5"), 35 }, { Key("Mineral Water"), 22 }
                };
                Assert.Equal(expected.OrderBy(p => p.Key.ToString()), dialog.ProductsPrices.OrderBy(p => p.Key.ToString()));
            }
        }

        [Fact]
        public void InvalidRoundingRuleStopsOk()
        {
            using (var dialog = new FillByDeliveryData(documentsDate))
            {
                Assert.Single(MessagesOfOk(dialog, form => SetRoundRule(form, RoundMode.UP, 0)));
                Assert.Empty(dialog.ProductsPrices);
            }
        }

        [Fact]
        public void FailingServerCallKeepsDialogOpen()
        {
            using (var dialog = new FillByDeliveryData(documentsDate))
            {
                var withoutDocuments = new StubServer(DataFileWithout("document"));
                ServiceClientFactory.Connect(withoutDocuments, withoutDocuments, withoutDocuments, withoutDocuments);
                Assert.Equal(new[] { Resources.CalculateByMarkupFailedToGetNewPrices }, MessagesOfOk(dialog, form => Fill(form, 1)));
            }
        }

        [Fact]
        public void RoundModesRoundToMultiplesOfPrecision()
        {
            Assert.Equal(12.4m, 12.31m.Round(RoundMode.UP, 0.1m));
            Assert.Equal(12.3m, 12.39m.Round(RoundMode.DOWN, 0.1m));
            Assert.Equal(12.4m, 12.35m.Round(RoundMode.MATH, 0.1m));
            Assert.Equal(12.3m, 12.34m.Round(RoundMode.MATH, 0.1m));
        }
    }
}
