/*
 * Tests the sliding pout panels. Every test builds a 600×450 form holding a bottom pout and a
 * right pout, each on its own bar with two pages, and runs the same check on both. Expanded and
 * AtBar judge from geometry alone whether a pout sits fully slid out against its bar or lies
 * collapsed on it. The tests drive the controls in three ways: protected handlers invoked through
 * Ui.Call, the system cursor, and public methods such as SetActivePage and Pin. Until waits out
 * the slide animation; its result is asserted as whether the condition came true, and with an
 * always-false condition it serves as a plain wait.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torveTec.wdPout;
using Xunit;
using static torveTec.Tests.Ui;

namespace torveTec.Tests.wdPout
{
    public class PoutTests
    {
        static wdPoutPage Page(string title, bool vertical)
        {
            return new wdPoutPage { Title = title, TabTitle = title, IsVertical = vertical };
        }

        static bool Expanded(wdPoutBase pout)
        {
            // Expanded means not collapsed and with the pout's far edge touching the bar; for
            // example, with a right bar at Left 570 and a pout Width of 166, Left must be 404.
            wdPoutBar bar = pout.AnchorBar;
            return !pout.Collapsed && (bar.Dock == DockStyle.Right ? pout.Left == bar.Left - pout.Width : pout.Top == bar.Top - pout.Height);
        }

        static bool AtBar(wdPoutBase pout)
        {
            // Collapsed and lying on the bar, with the pout's leading edge equal to the bar's.
            return pout.Collapsed && (pout.AnchorBar.Dock == DockStyle.Right ? pout.Left == pout.AnchorBar.Left : pout.Top == pout.AnchorBar.Top);
        }

        /// <summary>A form with a wdPoutBottom on a bottom bar and a wdPoutRight on a right bar, two pages each; the job runs on each.</summary>
        static void OnBoth(Action<wdPoutBase> job)
        {
            // Manual placement at the screen origin keeps the screen points used by the tests on
            // the form.
            using (Form form = new Form { ClientSize = new Size(600, 450), StartPosition = FormStartPosition.Manual, Location = Point.Empty })
            {
                wdPoutBar barB = new wdPoutBar { Dock = DockStyle.Bottom }, barR = new wdPoutBar { Dock = DockStyle.Right };
                wdPoutBottom bottom = new wdPoutBottom { Size = new Size(600, 150), AnchorBar = barB };
                wdPoutRight right = new wdPoutRight { Size = new Size(166, 450), AnchorBar = barR };
                // The bottom pout gets its pages through Pages alone, while the right one gets
                // them through both Controls and Pages.
                bottom.Pages.AddRange(new[] { Page("Filter", false), Page("Totals", false) });
                wdPoutPage[] pages = { Page("Location", true), Page("Category", true) };
                // as the program's designer does: pages added to Controls and to Pages
                right.Controls.AddRange(pages);
                right.Pages.AddRange(pages);
                form.Controls.AddRange(new Control[] { barB, barR, right, bottom });
                // Keeps the pointer off the form so that no pout sees it hovering once the form is
                // shown.
                Cursor.Position = new Point(1000, 1000);
                form.Show();
                Application.DoEvents();
                // Both jobs run on the same shown form, bottom first, so the right pout starts
                // with whatever state the bottom job left on the form.
                job(bottom);
                job(right);
            }
        }

        [Fact]
        public void TabsShowOnEachBar()
        {
            OnBoth(pout =>
            {
                Control[] tabs = pout.AnchorBar.Controls.Cast<Control>().ToArray();
                Assert.Equal(new[] { pout.Pages[0].Title, pout.Pages[1].Title }, tabs.Select(t => t.Text));
                // Two pages plus the single pin Button: adding through Pages alone still places
                // the pages in Controls, and adding them twice on the right pout does not
                // duplicate them.
                Assert.Equal(3, pout.Controls.Count);
                // Right-bar tabs are 24 wide, taller than wide and stacked downward; bottom-bar
                // tabs are 24 high and laid out left to right.
                if (pout is wdPoutRight)
                    Assert.True(tabs[0].Width == 24 && tabs[0].Height > 24 && tabs[1].Top > tabs[0].Bottom);
                else
                    Assert.True(tabs[0].Height == 24 && tabs[0].Width > 24 && tabs[1].Left > tabs[0].Right);
            });
        }

        [Fact]
        public void HoveringOrClickingATabSlidesItsPageOut()
        {
            OnBoth(pout =>
            {
                Control[] tabs = pout.AnchorBar.Controls.Cast<Control>().ToArray();
                // Entering the second tab is enough to slide the pout out and make that page
                // active, with no click needed.
                Ui.Call(tabs[1], "OnMouseEnter", EventArgs.Empty);
                Assert.True(Until(() => Expanded(pout)));
                Assert.Same(pout.Pages[1], pout.ActivePage);
                Assert.Equal(pout.Pages[1].Title, pout.Caption);
                Ui.Call(tabs[0], "OnClick", EventArgs.Empty);
                Assert.Same(pout.Pages[0], pout.ActivePage);
                Assert.Equal(pout.Pages[0].Title, pout.Caption);
                // The active page is brought to the front, which gives it the lower child index in
                // z-order.
                Assert.True(pout.Controls.GetChildIndex(pout.Pages[0]) < pout.Controls.GetChildIndex(pout.Pages[1]));
            });
        }

        [Fact]
        public void LeavingCollapsesUnlessPinned()
        {
            OnBoth(pout =>
            {
                pout.SetActivePage(0);
                Assert.True(Until(() => Expanded(pout)));
                // Keeping the pointer over the pout's centre for 1300 ms must not collapse it.
                Cursor.Position = pout.PointToScreen(new Point(pout.Width / 2, pout.Height / 2));
                Until(() => false, 1300);
                Assert.True(Expanded(pout));
                Cursor.Position = new Point(1000, 1000);
                Assert.True(Until(() => AtBar(pout)));

                // Once pinned, the pout stays expanded when showing page 1 even though the pointer
                // is off the form.
                pout.Pin();
                pout.SetActivePage(1);
                Until(() => false, 1300);
                Assert.True(Expanded(pout));
            });
        }

        [Fact]
        public void DisposingStopsTheSlide()
        {
            OnBoth(pout =>
            {
                int ended = 0;
                pout.ExpandingEnd += (s, e) => ended++;
                pout.SetActivePage(0);
                pout.Dispose();
                // Disposing mid-slide must keep ExpandingEnd from ever firing; the test passes
                // when 2000 ms go by with no event.
                Assert.False(Until(() => ended > 0, 2000));
            });
        }

        [Fact]
        public void PinGlyphPinsAndUnpins()
        {
            OnBoth(pout =>
            {
                int raised = 0;
                pout.PinStateChanged += (s, e) => raised++;
                pout.SetActivePage(0);
                // The pin glyph is the pout's only Button child.
                Button pin = pout.Controls.OfType<Button>().Single();
                pin.PerformClick();
                Assert.True(pout.Pinned);
                pin.PerformClick();
                Assert.False(pout.Pinned);
                // Each click raises PinStateChanged once; after unpinning, with the pointer away,
                // the pout slides back to the bar.
                Assert.Equal(2, raised);
                Assert.True(Until(() => AtBar(pout)));
            });
        }

        [Fact]
        public void DraggingTheResizeEdgeResizesWithinLimits()
        {
            OnBoth(pout =>
            {
                bool right = pout is wdPoutRight;
                int ended = 0;
                pout.ResizerEnd += (s, e) => ended++;
                pout.SetActivePage(0);
                Assert.True(Until(() => Expanded(pout)));
                Func<int, int> drag = by =>
                {
                    // Grabs the edge facing away from the bar, 2 px inside it, and moves along the
                    // resize axis to offset by; negative values move outward and grow the pout.
                    Point from = right ? new Point(2, 10) : new Point(10, 2), to = right ? new Point(by, 10) : new Point(10, by);
                    Ui.Call(pout, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                    Ui.Call(pout, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
                    Ui.Call(pout, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
                    return right ? pout.Width : pout.Height;
                };
                int start = right ? pout.Width : pout.Height;
                // Growing by 40 must keep the pout expanded against its bar; -1000 and +1000 must
                // clamp to MaximumResize and MinimumResize, and each of the three drags raises
                // ResizerEnd once.
                Assert.Equal(start + 40, drag(-40));
                Assert.True(Expanded(pout));
                Assert.Equal(pout.MaximumResize, drag(-1000));
                Assert.Equal(pout.MinimumResize, drag(1000));
                Assert.Equal(3, ended);
            });
        }

        [Fact]
        public void SetActivePageShowsPageN()
        {
            OnBoth(pout =>
            {
                int raised = 0;
                pout.ActivePageChanged += (s, e) => raised++;
                pout.SetActivePage(1);
                Assert.Same(pout.Pages[1], pout.ActivePage);
                Assert.Equal(pout.Pages[1].Title, pout.Caption);
                Assert.Equal(1, raised);
                Assert.True(Until(() => Expanded(pout)));
                // Index 2 is past the two pages; Assert.Throws requires exactly System.Exception
                // here, not a subclass.
                Assert.Throws<Exception>(() => pout.SetActivePage(2));
            });
        }
    }
}
