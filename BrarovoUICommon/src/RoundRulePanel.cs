// Panel where the user picks how prices are rounded (mode, precision): LoadData reads the controls into RoundRule.
using System;
using System.Drawing;
using System.Windows.Forms;
using Brarovo.Data;
using Brarovo.GuiCommon.Properties;
using Brarovo.UI.Common.Helpers;

namespace Brarovo.UI.Common
{
    public class RoundRulePanel : UserControl
    {
        /// <summary>
        /// Minimum stays at the NumericUpDown default of 0, so 0 can be entered; LoadData and
        /// ValidateControl both guard against it.
        /// </summary>
        internal readonly ComboBox mode = new ComboBox { Name = "mode", DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, Location = new Point(110, 3), Width = 180 };
        internal readonly NumericUpDown precision = new NumericUpDown { Name = "precision", DecimalPlaces = 2, Maximum = 100000, Increment = 0.01m, Value = 0.01m, Location = new Point(110, 32), Width = 100 };

        public RoundRulePanel()
        {
            Size = new Size(360, 60);
            foreach (var value in Enum.GetValues(typeof(RoundMode)))
                mode.Items.Add(value);
            // Each item is shown by the resource named RoundRulePanelMode plus the value's name,
            // e.g. RoundMode.MATH reads RoundRulePanelModeMATH; the item itself stays the enum
            // value, so LoadData can cast SelectedItem back to RoundMode.
            mode.Format += (sender, e) => e.Value = Resources.ResourceManager.GetString("RoundRulePanelMode" + e.ListItem, Resources.Culture);
            mode.SelectedItem = RoundMode.MATH;
            Controls.Add(new Label { Text = Resources.RoundRulePanelMode, Location = new Point(0, 6), AutoSize = true });
            Controls.Add(mode);
            Controls.Add(new Label { Text = Resources.RoundRulePanelPrecision, Location = new Point(0, 35), AutoSize = true });
            Controls.Add(precision);
            // Reads the defaults at once, so RoundRule is MATH with precision 0.01 before the user
            // touches the controls.
            LoadData();
        }

        public RoundRule RoundRule { get; private set; }

        public void LoadData()
        {
            // At 0 no rule is built and the previous RoundRule is kept unchanged.
            if (precision.Value > 0)
                RoundRule = new RoundRule((RoundMode)mode.SelectedItem, precision.Value);
        }

        /// <summary>False, after telling the user, when the precision is not positive; else LoadData.</summary>
        public bool ValidateControl()
        {
            if (precision.Value <= 0)
            {
                GuiUtil.ShowErrorMessage(this, Resources.RoundRulePanelWrongPrecision, Resources.ErrorMessageCaption);
                precision.Focus();
                return false;
            }
            LoadData();
            return true;
        }
    }
}
