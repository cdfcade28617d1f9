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
                panel.precision.Value = 0.5m;
                panel.LoadData();
                Assert.Equal(RoundMode.UP, panel.RoundRule.RoundMode);
                Assert.Equal(0.5m, panel.RoundRule.Precision);

                panel.precision.Value = 0;
                string message = null;
                Assert.False(ModalDialogs.Handle(() => panel.ValidateControl(), form => { message = ModalDialogs.MessageText(form); form.Close(); }));
                Assert.Equal(Resources.RoundRulePanelWrongPrecision, message);
                Assert.Equal(0.5m, panel.RoundRule.Precision);

                panel.mode.SelectedItem = RoundMode.DOWN;
                panel.precision.Value = 5;
                Assert.True(panel.ValidateControl());
                Assert.Equal(RoundMode.DOWN, panel.RoundRule.RoundMode);
                Assert.Equal(5m, panel.RoundRule.Precision);
            }
        }
    }
}
