using System;
using System.Windows.Forms;
using torveTec.wdTabs;
using Xunit;

namespace torveTec.Tests.wdTabs
{
    public class TabCtrlTests
    {
        [Fact]
        public void ClickingATabShowsItsPageAndArrowKeysWrapRound()
        {
            using (var form = new Form())
            {
                var tabs = new wdTabCtrl { Dock = DockStyle.Fill };
                var first = new wdTabPage { Title = "Detail" };
                var second = new wdTabPage { Title = "Images" };
                var firstChild = new Label();
                var secondChild = new Label();
                first.Controls.Add(firstChild);
                second.Controls.Add(secondChild);
                tabs.Pages.AddRange(new[] { first, second });
                form.Controls.Add(tabs);
                int raised = 0;
                tabs.SelectedTabIndexChanged += (s, e) => raised++;
                form.Show();
                Application.DoEvents();
                Assert.Equal(0, tabs.SelectedPageIndex);

                Ui.Call(second, "OnClick", EventArgs.Empty);
                Assert.Equal(1, tabs.SelectedPageIndex);
                Assert.True(secondChild.Visible);
                Assert.False(firstChild.Visible);
                Assert.True(raised >= 1);

                Ui.Call(second, "ProcessDialogKey", Keys.Right);
                Assert.Equal(0, tabs.SelectedPageIndex);
                Assert.True(firstChild.Visible);
                Assert.False(secondChild.Visible);
            }
        }
    }
}
