// The dialog where the user sets the rounding rule, threshold and price category of a price calculation by markup.
using System;
using System.Linq;
using System.Windows.Forms;
using Brarovo.Data;
using Brarovo.Framework.Data;
using Brarovo.UI.Common;
using Brarovo.UI.Properties;

namespace Brarovo.UI.Pricing
{
    /// <summary>
    /// A modal options dialog: OK validates the round rule panel, builds Model from the three
    /// inputs and closes with DialogResult.OK, while Cancel closes without touching Model, so
    /// callers should read Model only after an OK result.
    /// </summary>
    public class PricingOptionsDialog : Form
    {
        private readonly RoundRulePanel roundRulePanel = new RoundRulePanel { Name = "roundRulePanel" };
        /// <summary>
        /// NumericUpDown keeps its default Minimum of 0, so the threshold is a percent from 0 to
        /// 100 with two decimals.
        /// </summary>
        private readonly NumericUpDown numericThreshold = new NumericUpDown { Name = "numericThreshold", DecimalPlaces = 2, Maximum = 100 };
        private readonly ComboBox comboBoxCategory = new ComboBox { Name = "comboBoxCategory", DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };

        public PricingOptionsDialog()
        {
            Text = Resources.PricingOptionsDialogCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // OrderBy on the negated flag puts base price lists first because false sorts before
            // true; OrderBy is stable, so other categories keep the order EntityManager returns
            // them in.
            comboBoxCategory.Items.AddRange(EntityManager.INSTANCE.GetAllNotDeleted<ClientPriceCategory>()
                .OrderBy(category => !category.IsBasePriceList).ToArray<object>());
            // Index 0 is therefore a base price list whenever one exists.
            comboBoxCategory.SelectedIndex = 0;
            // The OK button has no DialogResult of its own, so a click does not close the form by
            // itself; buttonOK_Click decides whether to close.
            var buttonOK = new Button { Name = "buttonOK", Text = Resources.DialogOK };
            // DialogResult.Cancel closes the modal dialog directly, with no handler and no
            // validation.
            var buttonCancel = new Button { Text = Resources.DialogCancel, DialogResult = DialogResult.Cancel };
            buttonOK.Click += buttonOK_Click;
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { buttonOK, buttonCancel });
            // TopDown with WrapContents off keeps every control in one column, and AutoSize lets
            // the GrowAndShrink form size itself to this panel.
            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Padding = new Padding(8) };
            layout.Controls.AddRange(new Control[]
            {
                roundRulePanel, new Label { Text = Resources.PricingOptionsDialogThreshold, AutoSize = true }, numericThreshold,
                new Label { Text = Resources.PricingOptionsDialogCategory, AutoSize = true }, comboBoxCategory, buttons
            });
            Controls.Add(layout);
            // Enter goes through buttonOK, so it gets the same validation as a click, and Esc goes
            // through buttonCancel.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        public PricingOptionsDialogModel Model { get; private set; }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // On failed validation the dialog stays open and any earlier Model is left as it was.
            if (!roundRulePanel.ValidateControl())
                return;
            Model = new PricingOptionsDialogModel
            {
                RoundRule = roundRulePanel.RoundRule,
                ThresholdPercent = numericThreshold.Value,
                PriceCategory = (ClientPriceCategory)comboBoxCategory.SelectedItem
            };
            // Setting DialogResult on a modal form closes it and returns OK to ShowDialog.
            DialogResult = DialogResult.OK;
        }
    }
}
