/*
 * Shows the tips dialog modally and drives it from a Modal.WhenShown callback. The callback steps
 * through the tips until the first one comes back, then unticks the start-up box and closes, and
 * AtStartUp must reflect that afterwards.
 */
using System;
using System.Windows.Forms;
using torveTec.wdCtrl;
using Xunit;

namespace torveTec.Tests.wdCtrl
{
    public class TipsTests
    {
        [Fact]
        public void ShowsATipStepsRoundTheTipsAndHandsBackAtStartUpAsTheUserLeftIt()
        {
            using (var tips = new wdTips())
            {
                // Starts true so the checkbox click must turn it off.
                tips.AtStartUp = true;
                string first = null, second = null, last = null;
                Modal.WhenShown<wdTips>(f =>
                {
                    var tip = Modal.Find<Label>(f, "lblTip");
                    var next = Modal.Find<Button>(f, "btnNext");
                    first = tip.Text;
                    next.PerformClick();
                    second = tip.Text;
                    // Stops when the first tip comes round again, or after 50 clicks so a list
                    // that never wraps cannot loop forever. In that case the first == last
                    // assertion fails.
                    for (int i = 0; i < 50 && tip.Text != first; i++)
                        next.PerformClick();
                    last = tip.Text;
                    // OnClick is called by name to toggle the check box as a user click would.
                    Ui.Call(Modal.Find<CheckBox>(f, "cbStartUp"), "OnClick", EventArgs.Empty);
                    Modal.Find<Button>(f, "btnClose").PerformClick();
                });
                tips.ShowDialog();

                Assert.False(string.IsNullOrEmpty(first));
                Assert.NotEqual(first, second);
                Assert.Equal(first, last);
                Assert.False(tips.AtStartUp);
            }
        }
    }
}
