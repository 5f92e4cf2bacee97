/*
 * Tests the owner-drawn listing control through real screen pixels and synthetic mouse and
 * keyboard input. Show builds a fixed-size form with three columns and five rows. Pixel reads
 * colours back from the screen, and ClickRow hits the middle of a row. The form must therefore be
 * shown, unobscured and at its set bounds while a test runs. The pixel coordinates assume rows 18
 * px high, and each test ends with XInput.Park.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torveTec.wdListingCtrl;
using Xunit;
using Listing = torveTec.wdListingCtrl.wdListingCtrl;

namespace torveTec.Tests.wdListingCtrl
{
    public class ListingTests : System.IDisposable
    {
        /// <summary>
        /// xUnit disposes the class after each test, so Park runs after every test, including
        /// failed ones.
        /// </summary>
        public void Dispose() { XInput.Park(); }

        // A shown listing with three columns and five rows, as the program builds one.
        static Listing Show(Form form, ListSelectionMode mode)
        {
            // Manual placement at a fixed 500×300 keeps the screen coordinates used by Pixel and
            // the synthetic clicks the same from run to run.
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle(20, 20, 500, 300);
            var list = new Listing { Dock = DockStyle.Fill, SelectionMode = mode, AllowHideColumns = true };
            form.Controls.Add(list);
            list.Columns.AddRange(new[] {
                new lvColumn { Text = "Name", Width = 120 }, new lvColumn { Text = "Qty", Width = 60 }, new lvColumn { Text = "Where", Width = 150 } });
            form.Show();
            // Reset is called after the form is shown and before rows are added, then Refresh and
            // Pump so the rows are painted before the test reads the screen.
            list.Reset();
            for (int i = 0; i < 5; i++)
                list.Items.Add(new ListItem("row " + i));
            list.Refresh();
            XInput.Pump();
            return list;
        }

        /// <summary>
        /// Copies one screen pixel at a point in the control's client coordinates. It sees whatever
        /// is actually on screen there, including any window covering the control.
        /// </summary>
        static Color Pixel(Control c, int x, int y)
        {
            using (var bmp = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(c.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
                return bmp.GetPixel(0, 0);
            }
        }

        static void ClickRow(Listing list, int row)
        {
            // Clicks at x 200, halfway down the given row: row 3 with 18 px rows is y 3 × 18 + 9 =
            // 63. Rows past the last item land on empty space.
            XInput.Click(list.ListControl, 200, row * list.ItemHeight + list.ItemHeight / 2);
        }

        [Fact]
        public void ListingPaintsHeaderRowsAndFooter()
        {
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Single);
                // The footer handler only fills with gold, so a gold pixel in the footer proves
                // PaintFooter was raised and its drawing reached the screen.
                list.PaintFooter += (s, e) => e.Graphics.Clear(Color.Gold);
                list.SelectItem(2);
                list.Refresh();
                XInput.Pump();

                Control header = list.Columns[0].Parent;
                // Column lefts run on from the previous one, starting at -1: -1 + 120 = 119, then
                // 119 + 60 = 179.
                Assert.Equal(new[] { -1, 119, 179 }, new[] { list.Columns[0].Left, list.Columns[1].Left, list.Columns[2].Left });
                // x 450 lies past the last column's right edge (179 + 150 = 329), so these pixels
                // show the header's own background. The top must be redder than the bottom, and
                // the bottom must be near Silver.
                Color top = Pixel(header, 450, 1), bottom = Pixel(header, 450, header.Height - 2);
                Assert.True(top.R > bottom.R && bottom.R >= Color.Silver.R - 2, top + " over " + bottom);
                // The first column's face must be at least 50 darker in red than the bare header
                // background at the same height.
                Color face = Pixel(list.Columns[0], 60, 24), behind = Pixel(header, 450, 24);
                Assert.True(face.R < behind.R - 50, face + " on " + behind);

                // Row 2 is selected, so its middle (2 × 18 + 9 = 45) must show the highlight
                // colour, while row 1 at y 27 stays white.
                Assert.Equal(SystemColors.Highlight.ToArgb(), Pixel(list.ListControl, 300, 2 * 18 + 9).ToArgb());
                Assert.Equal(Color.White.ToArgb(), Pixel(list.ListControl, 300, 18 + 9).ToArgb());
                Assert.Equal(Color.Gold.ToArgb(), Pixel(list.Footer, 300, 10).ToArgb());
            }
        }

        [Fact]
        public void ADrawItemHandlerGetsTheListsColoursForItsRows()
        {
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Single);
                // The handler only calls DrawBackground, so the white and highlight colours
                // checked below can only come from the event arguments the list supplies.
                list.DrawItem += (s, e) => e.DrawBackground();
                list.SelectItem(2);
                list.Refresh();
                XInput.Pump();

                Assert.Equal(Color.White.ToArgb(), Pixel(list.ListControl, 300, 18 + 9).ToArgb());
                Assert.Equal(SystemColors.Highlight.ToArgb(), Pixel(list.ListControl, 300, 2 * 18 + 9).ToArgb());
            }
        }

        [Fact]
        public void ClickingAHeaderSortsByItAndRaisesColumnHeaderClicked()
        {
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Single);
                var clicked = new List<int>();
                list.ColumnHeaderClicked += (s, e) => clicked.Add(e.Index);

                // A click inside the Qty header must both set the sort column and raise the event
                // once, with index 1.
                XInput.Click(list.Columns[1], 20, 10);

                Assert.Equal(1, list.SortColumn);
                Assert.Equal(new[] { 1 }, clicked);
            }
        }

        [Fact]
        public void DraggingADividerResizesTheColumnAndMovesTheNext()
        {
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Single);
                lvColumn name = list.Columns[0];

                // Local x 119 is the last pixel of the 120-wide Name column, where its divider is.
                // Moving 40 px in two steps and releasing makes the width 120 + 40 = 160.
                XInput.MoveTo(name, 119, 10);
                XInput.Button(true);
                XInput.MoveTo(name, 139, 10);
                XInput.MoveTo(name, 159, 10);
                XInput.Button(false);

                Assert.Equal(160, name.Width);
                Assert.Equal(158, list.Columns[1].Left); // the next column starts under the pointer
                // A divider drag must not count as a header click, so no sort column is set.
                Assert.Equal(-1, list.SortColumn);
            }
        }

        [Fact]
        public void SingleSelectionFollowsTheMouseAndTheArrowKeys()
        {
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Single);
                int changed = 0, after = 0;
                list.SelectionChanged += (s, e) => changed++;
                list.AfterSelect += (s, e) => after++;

                // Clicking row 1 selects just that row. SelectionChanged may fire more than once,
                // but AfterSelect fires exactly once per new selection.
                ClickRow(list, 1);
                Assert.Equal(new object[] { 1 }, list.SelectedIndices.ToArray());
                Assert.True(changed > 0 && after == 1);

                // Each key is sent as a press and a release. Down moves the single selection from
                // row 1 to row 2 and raises AfterSelect a second time.
                XInput.Key(XInput.Down, true);
                XInput.Key(XInput.Down, false);
                Assert.Equal(new object[] { 2 }, list.SelectedIndices.ToArray());
                Assert.Equal(2, after);
            }
        }

        [Fact]
        public void ControlClickAndControlArrowThenSpaceAddRowsInMultipleMode()
        {
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Multiple);
                ClickRow(list, 0);
                // Control is released in finally so a failing step cannot leave it held down for
                // the tests that follow.
                XInput.Key(XInput.Control, true);
                try
                {
                    ClickRow(list, 3);
                    XInput.Key(XInput.Down, true);
                    XInput.Key(XInput.Down, false);
                }
                finally { XInput.Key(XInput.Control, false); }
                XInput.Key(' ', true);
                XInput.Key(' ', false);

                // SelectedIndices keeps rows in the order they were added rather than sorted, as
                // the expected 0, 3, 1 shows.
                Assert.Equal(new object[] { 0, 3, 1 }, list.SelectedIndices.ToArray());
            }
        }

        [Fact]
        public void ClicksOffTheRowsAndSpaceWithNoFocusedRowSelectNoRow()
        {
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Multiple);
                ClickRow(list, 8);  // below the five rows: nothing is focused
                XInput.Press(' ');
                Assert.Empty(list.SelectedIndices);

                // A Control-click below the rows must leave the existing selection of row 1 as it
                // is.
                ClickRow(list, 1);
                XInput.Key(XInput.Control, true);
                try { ClickRow(list, 8); }
                finally { XInput.Key(XInput.Control, false); }
                Assert.Equal(new object[] { 1 }, list.SelectedIndices.ToArray());

                // A Shift-click below the rows must clear the selection.
                XInput.Key(XInput.Shift, true);
                try { ClickRow(list, 8); }
                finally { XInput.Key(XInput.Shift, false); }
                Assert.Empty(list.SelectedIndices);

                // The range runs from row 1, the last row clicked, to row 3. The click below the
                // rows does not move that starting row.
                ClickRow(list, 8);
                XInput.Key(XInput.Shift, true);
                try { ClickRow(list, 3); }
                finally { XInput.Key(XInput.Shift, false); }
                Assert.Equal(new object[] { 1, 2, 3 }, list.SelectedIndices.ToArray());

                // Row 4, the last row clicked, no longer exists after Reset, so the Shift-click
                // selects from row 0 to the clicked row 1.
                ClickRow(list, 4);
                list.Reset();
                list.Items.Add(new ListItem("again 0"));
                list.Items.Add(new ListItem("again 1"));
                list.Refresh();
                XInput.Key(XInput.Shift, true);
                try { ClickRow(list, 1); }
                finally { XInput.Key(XInput.Shift, false); }
                Assert.Equal(new object[] { 0, 1 }, list.SelectedIndices.ToArray());
            }
        }

        [Fact]
        public void HomeAndEndScrollToTheFirstAndLastRowsWithTheirGridLines()
        {
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Single);
                list.GridLinesHorizontal = true;
                for (int i = 5; i < 30; i++)
                    list.Items.Add(new ListItem("row " + i));
                list.Refresh();
                ClickRow(list, 0);
                // A wheel notch down (delta -120) scrolls away from the top, so Home must both
                // select row 0 and scroll back to position 0.
                Ui.Call(list.ListControl, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 50, -120));
                XInput.Press(XInput.Home);
                Assert.Equal(new object[] { 0 }, list.SelectedIndices.ToArray());
                Assert.Equal(0, list.ListControl.AutoScrollVPos);

                XInput.Press(XInput.End);
                Assert.Equal(new object[] { 29 }, list.SelectedIndices.ToArray());
                // rows counts whole 18 px rows in the client area, so y is the top edge of the
                // last fully shown row. With End at row 29, that is where a horizontal grid line
                // should be drawn.
                int rows = list.ListControl.ClientSize.Height / 18, y = (rows - 1) * 18;
                // Eight pixels from x 300 are tried, and Ui.Until repeats the check so painting
                // that lands after End returns is still seen.
                Assert.True(Ui.Until(() => Enumerable.Range(0, 8).Any(x => Pixel(list.ListControl, 300 + x, y).ToArgb() == Color.Gainsboro.ToArgb())),
                    "no grid line at y " + y);

                // On an empty list, Home, End and Page Up must select nothing, and a row added
                // afterwards must still be selectable by clicking.
                list.Reset();
                list.Refresh();
                XInput.Press(XInput.Home);
                XInput.Press(XInput.End);
                XInput.Press(XInput.PageUp);
                Assert.Empty(list.SelectedIndices);
                list.Items.Add(new ListItem("again"));
                list.Refresh();
                ClickRow(list, 0);
                Assert.Equal(new object[] { 0 }, list.SelectedIndices.ToArray());
            }
        }

        [Fact]
        public void SelectAllListsEachRowOnce()
        {
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Multiple);
                ClickRow(list, 1);
                // Row 1 is already selected, yet SelectAll must list it only once in index order,
                // 0 to 4.
                list.SelectAll();

                Assert.Equal(new object[] { 0, 1, 2, 3, 4 }, list.SelectedIndices.ToArray());
            }
        }

        [Fact]
        public void DoubleClickRaisesListDoubleClickWithTheRow()
        {
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Single);
                var rows = new List<int>();
                list.ListDoubleClick += (s, e) => rows.Add(e.Index);

                // Two quick clicks on row 3 form one double-click, which must raise
                // ListDoubleClick once with index 3.
                ClickRow(list, 3);
                ClickRow(list, 3);

                Assert.Equal(new[] { 3 }, rows);
            }
        }

        [Fact]
        public void AColumnHiddenFromTheHeaderMenuStaysHidden()
        {
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Single);
                var changed = new List<int>();
                list.ColumnVisibleChanged += (s, e) => changed.Add(e.Index);
                ContextMenuStrip menu = list.Columns[0].Parent.ContextMenuStrip;

                // The menu is shown before its item is clicked, and item 1 is the entry that
                // toggles the Qty column.
                menu.Show(list, new Point(10, 10));
                ((ToolStripMenuItem)menu.Items[1]).PerformClick();
                menu.Close();
                // Reset and a new row make the list rebuild, and the hidden column must survive
                // that.
                list.Reset();
                list.Items.Add(new ListItem("again"));
                list.Refresh();
                XInput.Pump();

                Assert.Equal(new[] { 1 }, changed);
                Assert.False(list.Columns[1].Visible);
                // With Qty hidden, Where moves left to 119, where Qty began.
                Assert.Equal(119, list.Columns[2].Left);
                // In a 400-wide row rectangle, column 2 now starts at x 120, right after Name's
                // 120 px, and keeps its 150 px width.
                Assert.Equal(new Rectangle(120, 0, 150, 18), list.GetColumnRectangle(2, new Rectangle(0, 0, 400, 18)));
            }
        }

        [Fact]
        public void DisplayOnlyListSelectsNothingAndKeysSkipSpecialRows()
        {
            using (var form = new Form())
            {
                var legend = Show(form, ListSelectionMode.None);
                // In ListSelectionMode.None a click selects nothing.
                ClickRow(legend, 1);
                Assert.Empty(legend.SelectedIndices);
            }
            using (var form = new Form())
            {
                var list = Show(form, ListSelectionMode.Single);
                // A row flagged Special and GroupHeader cannot be selected by clicking.
                list.Items[2].Flags = ItemFlag.Special | ItemFlag.GroupHeader;
                ClickRow(list, 2);
                Assert.Empty(list.SelectedIndices);
                ClickRow(list, 1);
                // Down from row 1 skips the special row 2 and lands on row 3.
                XInput.Key(XInput.Down, true);
                XInput.Key(XInput.Down, false);
                Assert.Equal(new object[] { 3 }, list.SelectedIndices.ToArray());
            }
        }
    }
}
