/*
 * Tests the tree list control by adding nodes, expanding and collapsing them through their glyphs,
 * dragging rows onto each other, and calling its move, demote, promote and delete methods. Rows
 * lists the node text of each row shown, so collapsed children are absent from it, and most checks
 * compare that list. As in the listing tests, clicks assume rows 18 px high, and XInput.Park runs
 * after every test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torveTec.wdListingCtrl;
using Xunit;

namespace torveTec.Tests.wdListingCtrl
{
    public class TreeListTests : System.IDisposable
    {
        public void Dispose() { XInput.Park(); }

        /// <summary>
        /// A 400×300 form at a fixed place with one 200 px column. Reset runs after Show and before
        /// any node is added.
        /// </summary>
        static wdTreeListCtrl Show(Form form)
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle(20, 20, 400, 300);
            var tree = new wdTreeListCtrl { Dock = DockStyle.Fill };
            form.Controls.Add(tree);
            tree.Columns.Add(new lvColumn { Text = "Node", Width = 200 });
            form.Show();
            tree.Reset();
            XInput.Pump();
            return tree;
        }

        /// <summary>
        /// Joins the text of each node in Items, which holds only the rows shown, so "A,B" means
        /// A's children are hidden.
        /// </summary>
        static string Rows(wdTreeListCtrl tree)
        {
            return string.Join(",", tree.Items.Cast<wdTreeListItem>().Select(i => i.TreeNode.Text));
        }

        // The plus/minus glyph of a top-level row sits 5 to 15 px into the first column.
        static void ClickGlyph(wdTreeListCtrl tree, int row)
        {
            // x 10 falls on a top-level glyph. Glyphs one level deeper are clicked at x 30.
            XInput.Click(tree.ListControl, 10, row * tree.ItemHeight + tree.ItemHeight / 2);
        }

        [Fact]
        public void NodesAddUnderTheSelectedNodeAndTheGlyphExpandsAndCollapses()
        {
            using (var form = new Form())
            {
                var tree = Show(form);
                // A1 and A2 end up under A, and B, added with false as its third argument, lands
                // at top level. The collapsed A shows neither child until its glyph is clicked.
                wdTreeNode a = tree.AddNode("A");
                tree.AddNode("A2");
                tree.SelectItem(0);
                tree.AddNode("A1");
                tree.AddNode("B", null, false);
                Assert.Equal("A,B", Rows(tree));

                ClickGlyph(tree, 0);
                Assert.True(a.Expanded);
                Assert.Equal("A,A1,A2,B", Rows(tree));

                ClickGlyph(tree, 0);
                Assert.False(a.Expanded);
                Assert.Equal("A,B", Rows(tree));
            }
        }

        [Fact]
        public void DraggingARowOntoAnotherMovesItsNodeUnderIt()
        {
            using (var form = new Form())
            {
                var tree = Show(form);
                // Dragging has to be turned on before the mouse press, or the press only selects.
                tree.AllowDragDrop = true;
                foreach (string text in new[] { "A", "B", "C", "D" })
                    tree.AddNode(text, null, false);
                tree.SelectItem(0);
                tree.AddNode("A1");
                ClickGlyph(tree, 0);
                tree.SelectItem(1);
                tree.AddNode("A1a");
                XInput.Click(tree.ListControl, 30, 18 + 9);  // A1's glyph, one level in
                Assert.Equal("A,A1,A1a,B,C,D", Rows(tree));
                int step = 0;
                // The drop runs from a timer because the drag runs its own message loop until
                // release. Ticks 1 to 3 move the pointer to y 76, 77 and 78, inside row 4 (C at
                // that point), and tick 4 releases the button there.
                var drop = new Timer { Interval = 200 };
                drop.Tick += (s, e) =>  // runs inside the drag's own message loop
                {
                    if (++step < 4)
                        XInput.MoveTo(tree.ListControl, 100, 4 * 18 + 3 + step, false);
                    else
                    {
                        drop.Stop();
                        XInput.Button(false, false);
                    }
                };

                // The press is on row 0 (A). Moving to y 20 starts the drag, and the final Pump
                // lets the timer finish it.
                XInput.MoveTo(tree.ListControl, 100, 9);
                XInput.Button(true);
                drop.Start();
                XInput.MoveTo(tree.ListControl, 100, 20);
                XInput.Pump();

                // Under the root, C is now second after B, and A is C's first child.
                Assert.Equal("C", tree.TreeData.SubItems[1].Text);
                Assert.Equal("A", tree.TreeData.SubItems[1].SubItems[0].Text);

                // A came along collapsed, and A1 still expanded: collapsing C takes away only the rows shown under it
                Assert.Equal("B,C,D", Rows(tree));
                ClickGlyph(tree, 1);
                XInput.Click(tree.ListControl, 30, 2 * 18 + 9);  // A's glyph, one level in
                Assert.Equal("B,C,A,A1,D", Rows(tree));
                ClickGlyph(tree, 1);
                Assert.Equal("B,C,D", Rows(tree));
            }
        }

        [Fact]
        public void SelectedNodeMovesUpDownDemotesPromotesAndDeletes()
        {
            using (var form = new Form())
            {
                var tree = Show(form);
                foreach (string text in new[] { "A", "B", "C" })
                    tree.AddNode(text, null, false);

                // C moves up to index 1 and then back down, and the selection follows it, so C is
                // still the selected node.
                tree.SelectItem(2);
                tree.MoveItemUp();
                Assert.Equal("A,C,B", Rows(tree));
                tree.MoveItemDown();
                Assert.Equal("A,B,C", Rows(tree));
                Assert.Equal("C", tree.GetSelectedNode().Text);

                tree.SelectItem(1);
                // DemoteItem returns the moved node. B now sits under A, yet it is still shown in
                // the same row, so the rows read A,B,C unchanged.
                wdTreeNode b = tree.DemoteItem();
                Assert.Equal("A", b.ParentNode.Text);
                Assert.Equal("A,B,C", Rows(tree));
                tree.SelectItem(1);
                Assert.Equal("A/B", tree.GetSelectedNodePath("/"));

                // Promotion puts B back at root level directly after its former parent, at index
                // 1.
                tree.PromoteItem();
                Assert.Same(tree.TreeData, b.ParentNode);
                Assert.Equal(1, tree.TreeData.SubItems.IndexOf(b));

                // With B selected, deleting it removes the node from the data as well as its row.
                tree.DeleteSelectedNode();
                Assert.Equal("A,C", Rows(tree));
                Assert.Equal(2, tree.TreeData.SubItems.Count);
            }
        }

        [Fact]
        public void AnExpandedNodeDemotedUnderACollapsedSiblingStaysShownAndSelected()
        {
            using (var form = new Form())
            {
                var tree = Show(form);
                tree.AddNode("A", null, false);
                wdTreeNode b = tree.AddNode("B");
                tree.AddNode("B1");
                ClickGlyph(tree, 1);
                tree.SelectItem(1);
                // Demoting B under the collapsed A keeps B, B1 and the selection on screen.
                tree.DemoteItem();
                Assert.Equal("A,B,B1", Rows(tree));
                Assert.Same(b, tree.GetSelectedNode());

                ClickGlyph(tree, 0);
                Assert.Equal("A", Rows(tree));
                // Re-expanding A shows B but not B1, so collapsing and expanding A leaves B
                // collapsed.
                ClickGlyph(tree, 0);
                Assert.Equal("A,B", Rows(tree));
            }
        }

        [Fact]
        public void MovesDemotionAndPromotionRaiseTheirEventsWithTheNodeAndItsIndices()
        {
            using (var form = new Form())
            {
                var tree = Show(form);
                foreach (string text in new[] { "A", "B", "C" })
                    tree.AddNode(text, null, false);
                var raised = new List<string>();
                // Formats each event as its kind, node text and previous > new index, so one
                // assertion checks order, node and indices together.
                Func<string, ItemOrderEventArgs, string> note = (what, e) => what + " " + e.Node.Text + " " + e.PreviousIndex + ">" + e.NewIndex;
                tree.ItemMovedUp += (s, e) => raised.Add(note("up", e));
                tree.ItemMovedDown += (s, e) => raised.Add(note("down", e));
                tree.ItemDemoted += (s, e) => raised.Add(note("demoted", e));
                tree.ItemPromoted += (s, e) => raised.Add(note("promoted", e));

                tree.SelectItem(0);
                tree.MoveItemUp();  // already first: nothing moves
                tree.SelectItem(2);
                tree.MoveItemUp();
                tree.MoveItemDown();
                tree.SelectItem(1);
                tree.DemoteItem();
                // ExpandToItem("B") is called between demotion and promotion, with B still
                // selected.
                tree.ExpandToItem("B");
                tree.PromoteItem();

                // The first MoveItemUp raises nothing. Demotion reports B's index moving from 1
                // among the root's children to 0 under A, and promotion reports the reverse.
                Assert.Equal(new[] { "up C 2>1", "down C 1>2", "demoted B 1>0", "promoted B 0>1" }, raised);
            }
        }
    }
}
