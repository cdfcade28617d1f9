// The profit and loss report of a period: revenue, cost of sales and gross profit per department.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brarovo.Data;
using Brarovo.UI.Common;
using Brarovo.UI.Common.Helpers;
using Brarovo.UI.Properties;

namespace Brarovo.UI
{
    public class PandLReport : PeriodGridControl
    {
        public PandLReport() : base("gridReport")
        {
            grid.Columns.Add("Department", Resources.GridColumnDepartment);
            grid.Columns.Add("Revenue", Resources.GridColumnRevenue);
            grid.Columns.Add("CostOfSales", Resources.GridColumnCostOfSales);
            grid.Columns.Add("GrossProfit", Resources.GridColumnGrossProfit);
            // Skip(1) leaves out the Department column, so every amount column shows two decimals.
            foreach (var column in grid.Columns.Cast<DataGridViewColumn>().Skip(1))
                column.DefaultCellStyle.Format = "N2";
        }

        public void SetFocus()
        {
            grid.Focus();
        }

        public bool SetData()
        {
            // The current month up to today: on the 17th, the period runs from the 1st to the
            // 17th.
            return SetData(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), DateTime.Today);
        }

        public bool SetData(DateTime from, DateTime to)
        {
            SetPeriod(from, to);
            // The period is set first because LoadReport reads it back from the date pickers
            // through From and To.
            return LoadReport();
        }

        protected override void RefreshClicked()
        {
            // The result is dropped; a failure has already been shown.
            LoadReport();
        }

        private bool LoadReport()
        {
            var helper = new AsyncCallHelper<List<PandLRecord>>();
            if (!helper.Call(ServiceClientFactory.ReportService.GetPandLReport(From, To)))
            {
                GuiUtil.ShowErrorMessage(this, Resources.PandLReportLoadFailed, Resources.ErrorMessageCaption);
                return false;
            }
            // Cleared only after the call succeeds, so a failed load keeps the previous rows.
            grid.Rows.Clear();
            // Departments are in NameLocal order; the list is kept for the totals.
            var records = helper.Value.OrderBy(record => record.Department.NameLocal).ToList();
            foreach (var record in records)
                grid.Rows.Add(record.Department, record.Revenue, record.CostOfSales, record.GrossProfit);
            // The total row is added as an ordinary last row and sums the loaded records; with no
            // records it shows zeros.
            grid.Rows.Add(Resources.PandLReportTotal, records.Sum(r => r.Revenue), records.Sum(r => r.CostOfSales), records.Sum(r => r.GrossProfit));
            return true;
        }
    }
}
