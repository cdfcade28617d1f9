// Tests of RoundRulePanel: reading the rule and rejecting a precision that is not positive.
using Brarovo.Data;
using Brarovo.GuiCommon.Properties;
using Brarovo.UI.Common;
using Xunit;

namespace Brarovo.Tests.Common
{
    public class RoundRulePanelTests
    {
        [Fact]
        public void ValidateControl_ReadsRule_OrTellsWhyPrecisionIsWrong()
        {
            using (var panel = new RoundRulePanel())
            {
                panel.mode.SelectedItem = RoundMode.UP;
                panel.precision.Value = 0;
                var valid = true;
                // Precision 0 makes ValidateControl show exactly one message box with that text
                // and return false; Messages closes the box so that the call can return.
                Assert.Equal(new[] { Resources.RoundRulePanelWrongPrecision }, ModalDialogs.Messages(() => valid = panel.ValidateControl()));
                Assert.False(valid);

                panel.mode.SelectedItem = RoundMode.DOWN;
                panel.precision.Value = 5;
                // With precision 5, validation passes, and RoundRule carries the chosen mode and
                // the precision as a decimal.
                Assert.True(panel.ValidateControl());
                Assert.Equal(RoundMode.DOWN, panel.RoundRule.RoundMode);
                Assert.Equal(5m, panel.RoundRule.Precision);
            }
        }
    }
}
