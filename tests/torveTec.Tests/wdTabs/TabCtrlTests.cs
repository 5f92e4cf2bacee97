using System;
using System.Drawing;
using System.Reflection;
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
                var tabs = new wdTabCtrl { Dock = DockStyle.Fill, Tabstyle = TabStyle.Rounded };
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

                // Mono hands a click on the second tab to the front page, whose window covers it.
                var tab = (Rectangle)typeof(wdTabPage).GetField("_tabRectangle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(second);
                Ui.Call(first, "OnClick", new MouseEventArgs(MouseButtons.Left, 1, tab.X + tab.Width / 2, tab.Height / 2, 0));
                Assert.Equal(1, tabs.SelectedPageIndex);

                // A page put in place of another through the indexer takes its place on the control.
                var third = new wdTabPage { Title = "Policies" };
                var thirdChild = new Label();
                third.Controls.Add(thirdChild);
                tabs.Pages[1] = third;
                // Mono still paints the replaced page, which had the focus, once it is off the control.
                Application.DoEvents();
                Assert.Same(tabs, third.Parent);
                Assert.Null(second.Parent);
                tab = (Rectangle)typeof(wdTabPage).GetField("_tabRectangle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(third);
                Ui.Call(first, "OnClick", new MouseEventArgs(MouseButtons.Left, 1, tab.X + tab.Width / 2, tab.Height / 2, 0));
                Assert.Equal(1, tabs.SelectedPageIndex);
                Assert.True(thirdChild.Visible);
                Assert.False(firstChild.Visible);

                // Removing the selected last page selects the one before it; clearing takes every page off.
                tabs.Pages.Remove(third);
                form.Width += 20;
                Assert.Equal(0, tabs.SelectedPageIndex);
                Assert.True(firstChild.Visible);
                tabs.Pages.Clear();
                Assert.Empty(tabs.Controls);
                Assert.Equal(-1, tabs.SelectedPageIndex);
            }
        }

        [Fact]
        public void SquareTabsOfPagesWithoutANameTakeClicksOnTheirWholeTab()
        {
            using (var form = new Form())
            {
                // Pages made in code have no Name unless one is given; the designer gives each one.
                var tabs = new wdTabCtrl { Dock = DockStyle.Fill, Tabstyle = TabStyle.Square };
                var first = new wdTabPage { Title = "Detail" };
                var second = new wdTabPage { Title = "Images" };
                tabs.Pages.AddRange(new[] { first, second });
                form.Controls.Add(tabs);
                form.Show();
                Application.DoEvents();
                Ui.Call(second, "OnClick", EventArgs.Empty);
                Assert.Equal(1, tabs.SelectedPageIndex);

                // A click low on the first tab, left of the front page's tab, selects the first page.
                var tab = (Rectangle)typeof(wdTabPage).GetField("_tabRectangle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(first);
                Ui.Call(second, "OnClick", new MouseEventArgs(MouseButtons.Left, 1, tab.X + 3, tab.Bottom - 2, 0));
                Assert.Equal(0, tabs.SelectedPageIndex);
            }
        }
    }
}
