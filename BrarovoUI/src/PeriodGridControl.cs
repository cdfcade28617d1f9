// Base of the invoice and report tab controls: a period bar (two dates, a refresh button) over a grid.
using System;
using System.Windows.Forms;
using Brarovo.UI.Properties;

namespace Brarovo.UI
{
    public abstract class PeriodGridControl : UserControl
    {
        private readonly DateTimePicker dateFrom = new DateTimePicker { Name = "dateFrom", Format = DateTimePickerFormat.Short, Width = 110 };
        private readonly DateTimePicker dateTo = new DateTimePicker { Name = "dateTo", Format = DateTimePickerFormat.Short, Width = 110 };

        /// <summary>
        /// Shared with the derived classes, which add its columns and rows.
        /// </summary>
        protected readonly DataGridView grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        protected PeriodGridControl(string gridName)
        {
            grid.Name = gridName;
            var buttonRefresh = new Button { Name = "buttonRefresh", Text = Resources.PeriodGridRefresh, AutoSize = true };
            // The button only calls RefreshClicked; each derived class decides what a refresh
            // does.
            buttonRefresh.Click += (sender, e) => RefreshClicked();
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            bar.Controls.AddRange(new Control[]
            {
                new Label { Text = Resources.PeriodGridFrom, AutoSize = true, Anchor = AnchorStyles.Left }, dateFrom,
                new Label { Text = Resources.PeriodGridTo, AutoSize = true, Anchor = AnchorStyles.Left }, dateTo, buttonRefresh
            });
            // The grid is added before the bar, so the bar docks on top and the grid fills the
            // rest.
            Controls.Add(grid);
            Controls.Add(bar);
            // The default period is the current month up to today, set in the base constructor
            // before any derived constructor body runs.
            SetPeriod(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), DateTime.Today);
        }

        /// <summary>
        /// Date drops the time of day a picker may hold, so From and To are always midnight.
        /// </summary>
        protected DateTime From
        {
            get { return dateFrom.Value.Date; }
        }

        protected DateTime To
        {
            get { return dateTo.Value.Date; }
        }

        /// <summary>
        /// No order between from and to is enforced here; the pickers keep whatever is set.
        /// </summary>
        protected void SetPeriod(DateTime from, DateTime to)
        {
            dateFrom.Value = from;
            dateTo.Value = to;
        }

        protected abstract void RefreshClicked();
    }
}
