// The main window's pricing commands: new prices by delivery data, by a CSV invoice, by markup; product costs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brarovo.Common.Csv;
using Brarovo.Data;
using Brarovo.Framework.Common;
using Brarovo.Framework.Data;
using Brarovo.UI.Common.Helpers;
using Brarovo.UI.Pricing;
using Brarovo.UI.Properties;

namespace Brarovo.UI
{
    public partial class MainForm
    {
        /// <summary>
        /// Called from the MainForm constructor to fill the Pricing menu; each item runs one
        /// command when clicked.
        /// </summary>
        partial void AddPricingCommands(ToolStripMenuItem menu)
        {
            menu.DropDownItems.Add(Resources.MainFormFillByDeliveryData, null, (sender, e) => FillPricesByDeliveryData());
            menu.DropDownItems.Add(Resources.MainFormFillByCsvInvoice, null, (sender, e) => FillPricesByCsvInvoice());
            menu.DropDownItems.Add(Resources.MainFormPricesByMarkup, null, (sender, e) => CalculatePricesByMarkup());
            menu.DropDownItems.Add(Resources.MainFormProductCosts, null, (sender, e) => ShowProductCosts());
        }

        /// <summary>
        /// Cancel in the date dialog ends the command without opening the price dialog.
        /// </summary>
        private void FillPricesByDeliveryData()
        {
            var date = PickDate();
            if (date.HasValue)
                ShowNewPrices(new FillByDeliveryData(date.Value));
        }

        private void FillPricesByCsvInvoice()
        {
            string fileName;
            // The chosen path is copied out before the using block disposes the dialog.
            using (var dialog = new OpenFileDialog { Filter = Resources.MainFormCsvFilter })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                fileName = dialog.FileName;
            }
            List<ICsvProductRecord> records;
            try
            {
                // Only a BrarovoException is shown as a message; any other exception from the
                // conversion propagates.
                records = new CsvIncomingInvoiceConverter(fileName).Convert();
            }
            catch (BrarovoException e)
            {
                GuiUtil.ShowErrorMessage(this, e.Message, Resources.ErrorMessageCaption);
                return;
            }
            var prices = new Dictionary<Product, decimal>();
            // Assigns through the indexer, so a product that appears in several records keeps the
            // price of the last one: records A at 10 and A at 12 give A at 12.
            foreach (var record in records)
                prices[record.Product] = record.Price;
            // FillByInvoiceData is passed where a FillByDeliveryData is expected, so it goes
            // through the same OK check and ProductsPrices listing.
            ShowNewPrices(new FillByInvoiceData(prices));
        }

        /// <summary>
        /// Takes ownership of the dialog and disposes it. The prices are listed, sorted by the text
        /// of their keys, only when the dialog ends with OK.
        /// </summary>
        private void ShowNewPrices(FillByDeliveryData dialog)
        {
            using (dialog)
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ShowResults(Resources.MainFormNewPrices, dialog.ProductsPrices.OrderBy(price => price.Key.ToString())
                        .Select(price => (object)string.Format(Resources.MainFormPriceRow, price.Key, price.Value)));
            }
        }

        /// <summary>
        /// Asks for options, then a date, then departments; Cancel at any step ends the command
        /// with nothing calculated.
        /// </summary>
        private void CalculatePricesByMarkup()
        {
            PricingOptionsDialogModel options;
            using (var dialog = new PricingOptionsDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                // The model is read while the dialog still exists, before the using block disposes
                // it.
                options = dialog.Model;
            }
            var date = PickDate();
            if (!date.HasValue)
                return;
            var departments = PickDepartments(Resources.MainFormPickPricingDepartments);
            // PickDepartments returns an empty list on Cancel, so this check covers both Cancel
            // and an empty selection.
            if (departments.Count == 0)
                return;
            // The keys come from the non-deleted products in the cache, each product adding the
            // keys its WithSizes gives.
            var keys = EntityManager.INSTANCE.GetAllNotDeleted<Product>().SelectMany(product => product.WithSizes()).ToList();
            var calculator = new ProductPricesMarkupCalculator(options.PriceCategory, keys, date.Value, options);
            // Results appear only when TryCalculate reports success; this method shows nothing
            // otherwise.
            if (calculator.TryCalculate(departments))
                ShowDepartmentValues(Resources.MainFormNewPrices, calculator.DepartmentProductsPrices);
        }

        private void ShowProductCosts()
        {
            var date = PickDate();
            if (!date.HasValue)
                return;
            var costs = ProductPricesMarkupCalculator.GetCostsFromServer(date.Value);
            // A null result from GetCostsFromServer is treated as the failure case.
            if (costs == null)
                GuiUtil.ShowErrorMessage(this, Resources.MainFormProductCostsFailed, Resources.ErrorMessageCaption);
            else
                ShowDepartmentValues(Resources.MainFormProductCosts, ProductPricesMarkupCalculator.ReformatCalculatedPrices(costs));
        }

        /// <summary>
        /// Flattens the product-by-department values into one row per pair, with products in
        /// key-text order and departments in their dictionary order: two products with three
        /// departments each give six rows.
        /// </summary>
        private void ShowDepartmentValues<T>(string caption, Dictionary<ProductSizeKey, Dictionary<DepartmentEntity, T>> values)
        {
            ShowResults(caption, values.OrderBy(value => value.Key.ToString()).SelectMany(value => value.Value
                .Select(department => (object)string.Format(Resources.MainFormDepartmentPriceRow, value.Key, department.Key, department.Value))));
        }

        /// <summary>The date the user picks (today at first); null on Cancel.</summary>
        private DateTime? PickDate()
        {
            // A small dialog built in code and disposed when the using block ends.
            using (var form = new Form { Text = Resources.MainFormPickDate, FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(260, 75),
                       MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent })
            {
                var picker = new DateTimePicker { Name = "datePicker", Format = DateTimePickerFormat.Short, Location = new Point(12, 12), Width = 236 };
                var buttonOK = new Button { Text = Resources.DialogOK, DialogResult = DialogResult.OK, Location = new Point(92, 42) };
                var buttonCancel = new Button { Text = Resources.DialogCancel, DialogResult = DialogResult.Cancel, Location = new Point(173, 42) };
                form.Controls.AddRange(new Control[] { picker, buttonOK, buttonCancel });
                form.AcceptButton = buttonOK;
                form.CancelButton = buttonCancel;
                // Date drops the time of day the picker carries, so callers get midnight of the
                // chosen day.
                return form.ShowDialog(this) == DialogResult.OK ? picker.Value.Date : (DateTime?)null;
            }
        }
    }
}
