// A panel where the user enters a percent (the markup of the new prices).
using System.Drawing;
using System.Windows.Forms;
using Brarovo.UI.Properties;

namespace Brarovo.UI
{
    public class PercentPanel : UserControl
    {
        /// <summary>
        /// Accepts values from -100 to 10000 with two decimals.
        /// </summary>
        private readonly NumericUpDown numericPercent = new NumericUpDown
        {
            Name = "numericPercent", Location = new Point(110, 3), Width = 80, DecimalPlaces = 2, Minimum = -100, Maximum = 10000
        };

        public PercentPanel()
        {
            Controls.Add(new Label { Text = Resources.PercentPanelLabel, Location = new Point(0, 5), AutoSize = true });
            Controls.Add(numericPercent);
            Size = new Size(200, 28);
        }

        /// <summary>
        /// Changes only when LoadData copies the box's value, so it lags edits until LoadData is
        /// called; FillByDeliveryData calls it before reading Percent.
        /// </summary>
        public decimal Percent { get; private set; }

        public void LoadData()
        {
            Percent = numericPercent.Value;
        }
    }
}
