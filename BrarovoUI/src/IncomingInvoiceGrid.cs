// The incoming invoices of a period, as the server gives them, in a grid.
using System.Collections.Generic;
using System.Linq;
using Brarovo.Data;
using Brarovo.UI.Common;
using Brarovo.UI.Common.Helpers;
using Brarovo.UI.Properties;

namespace Brarovo.UI
{
    public class IncomingInvoiceGrid : PeriodGridControl
    {
        /// <summary>
        /// RefreshGrid fills the cells by position, so this column order must match the order of
        /// the values added there.
        /// </summary>
        public IncomingInvoiceGrid() : base("gridInvoices")
        {
            grid.Columns.Add("Number", Resources.GridColumnNumber);
            grid.Columns.Add("Date", Resources.GridColumnDate);
            grid.Columns.Add("Department", Resources.GridColumnDepartment);
            grid.Columns.Add("Supplier", Resources.GridColumnSupplier);
            grid.Columns.Add("Sum", Resources.GridColumnSum);
            // Date shows as a short date only, and Sum with two decimals and group separators.
            grid.Columns["Date"].DefaultCellStyle.Format = "d";
            grid.Columns["Sum"].DefaultCellStyle.Format = "N2";
        }

        /// <summary>Reloads the period's invoices, keepCurrent keeping the current one; false (error shown) on failure.</summary>
        public bool RefreshGrid(bool keepCurrent)
        {
            var helper = new AsyncCallHelper<List<IncomingDocument>>();
            // On failure the grid keeps its previous rows, because the rows are cleared only after
            // a successful call.
            if (!helper.Call(ServiceClientFactory.DocumentService.GetIncomingDocuments(From, To, DocumentType.INCOMING_INVOICE)))
            {
                GuiUtil.ShowErrorMessage(this, Resources.IncomingInvoiceGridLoadFailed, Resources.ErrorMessageCaption);
                return false;
            }
            // Each row's Tag holds its invoice, so the current invoice must be taken before the
            // rows are cleared.
            var current = keepCurrent && grid.CurrentRow != null ? (IncomingDocument)grid.CurrentRow.Tag : null;
            grid.Rows.Clear();
            // Sorted by date, then by number within a date.
            foreach (var invoice in helper.Value.OrderBy(invoice => invoice.Date).ThenBy(invoice => invoice.Number))
            {
                var row = grid.Rows[grid.Rows.Add(invoice.Number, invoice.Date, invoice.Department, invoice.Supplier, invoice.Sum)];
                row.Tag = invoice;
                // Matches by Id, so the reloaded invoice with the same id becomes current again;
                // if no reloaded invoice has that id, no row is chosen here.
                if (current != null && current.Id == invoice.Id)
                    grid.CurrentCell = row.Cells[0];
            }
            return true;
        }

        protected override void RefreshClicked()
        {
            // The returned flag is dropped; on failure the error has already been shown.
            RefreshGrid(true);
        }
    }
}
