/*
 * A list control that shows a tree of wdTreeNode objects as flat rows, one wdTreeListItem per
 * visible node, indented by depth, with dotted link lines and expand/collapse glyphs. TreeData is
 * a hidden root: its SubItems are the top-level rows, and it never has a row of its own.
 * Structural edits (move up/down, promote, demote, add, drag-drop) change the node tree first and
 * then call ReloadTreeData, which rebuilds every row from the tree. Expanding and collapsing by
 * glyph click, key or drag hover instead insert or remove rows in place. FindNode fills the shared
 * ancestors list, which ExpandToItem(wdTreeNode) reads and then clears, so the lookup must come
 * first.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace torveTec.wdListingCtrl
{
	public class wdTreeListCtrl : wdListingCtrl
	{
		/// <summary>
		/// Row the drag was over at the last DragOver; the hover timer expands a node only if the
		/// drop target is still this row.
		/// </summary>
		private int lastTargetIndex = -1;
		/// <summary>
		/// One-shot timer started while dragging over a node with children; if the pointer is still
		/// there when it ticks, that node is expanded.
		/// </summary>
		private Timer dragHoverTimer = new Timer ();
		private Pen linkPen;
		/// <summary>
		/// Glyph width in pixels; it is centred inside the leftmost indent band of each row.
		/// </summary>
		private int glyphSize = 10;
		/// <summary>
		/// Pixels of indent per tree level; text starts at depth times this value.
		/// </summary>
		private int subItemIndent = 20;

		public wdTreeListCtrl ()
		{
			InitializeComponent ();
			// Single selection matters because the selection helpers read only SelectedIndices[0].
			SelectionMode = ListSelectionMode.Single;
			// Hidden root; CountAncestors, DrawLinkLine and GetSelectedNodePath stop when they
			// reach it.
			_treeData = new wdTreeNode ();
			ancestors = new ArrayList ();
			this.DrawItem += new DrawItem (this.wdTreeListCtrl_DrawItem);
			ListMouseDown += new ListMouseDownEventHandler (this.wdTreeListCtrl_ListMouseDown);
			ListControl.KeyDown += new KeyEventHandler (this.wdTreeListCtrl_KeyDown);
			ListControl.DragLeave += new EventHandler (this.wdTreeListCtrl_DragLeave);
			dragHoverTimer.Tick += new EventHandler (this.dragHoverTimer_Tick);
			dragHoverTimer.Interval = 500;
		}

		/// <summary>
		/// The four order events carry sibling positions in ItemOrderEventArgs and are raised after
		/// the rows are rebuilt, only when the node actually changed position.
		/// </summary>
		[Category ("wdTreeListCtrl")]
		[Description ("Occurs when an item has been moved up")]
		public event ItemMovedUpEventHandler ItemMovedUp;

		protected virtual void OnItemMovedUp (ItemOrderEventArgs e)
		{
			if ( ItemMovedUp != null )
				ItemMovedUp(this, e);
		}
		[Description ("Occurs when an item has been moved down")]
		[Category ("wdTreeListCtrl")]
		public event ItemMovedDownEventHandler ItemMovedDown;

		protected virtual void OnItemMovedDown (ItemOrderEventArgs e)
		{
			if (ItemMovedDown != null)
				ItemMovedDown(this, e);
		}

		[Category ("wdTreeListCtrl")]
		[Description ("Occurs when an item has been promoted (moved up a level)")]
		public event ItemMovedDownEventHandler ItemPromoted;

		protected virtual void OnItemPromoted (ItemOrderEventArgs e)
		{
			if (ItemPromoted != null)
				ItemPromoted(this, e);
		}
		[Category ("wdTreeListCtrl")]
		[Description ("Occurs when an item has been demoted (made a sub item)")]
		public event ItemDemotedEventHandler ItemDemoted;

		protected virtual void OnItemDemoted (ItemOrderEventArgs e)
		{
			if (ItemDemoted != null)
				ItemDemoted(this, e);
		}

		/// <summary>
		/// Path from TreeData down to the parent of the last FindNode match;
		/// ExpandToItem(wdTreeNode) consumes and clears it.
		/// </summary>
		ArrayList ancestors;
		wdTreeNode _treeData;
		/// <summary>
		/// Node captured when a drag begins; cleared again on drop.
		/// </summary>
		wdTreeNode _dragNode = null;

		public void MoveItemUp ()
		{
			// select the item in the control and find out which node it refers to
			wdTreeNode node = GetSelectedNode ();
			if ( node == null )
			{
				return;
			}

			// Move the node at ParentNode.SubItems [int] to the position
			// above it.
			int nodeIndex = node.ParentNode.SubItems.IndexOf (node);
			// At index 0 the node is already first, so nothing moves, the rows are still rebuilt
			// and no event is raised. Example: a node at index 2 is removed and inserted at 1,
			// giving event (node, 1, 2).
			if (nodeIndex > 0)
			{
				// move the node one position toward the start of the list
				node.ParentNode.SubItems.Remove (node);
				node.ParentNode.SubItems.Insert (nodeIndex - 1, node);
			}
			// Reload
			ReloadTreeData (node, true);
			if (nodeIndex > 0)
				OnItemMovedUp (new ItemOrderEventArgs (node, nodeIndex - 1, nodeIndex));
		}

		public void MoveItemDown ()
		{
			// select the item in the control and find out which node it refers to
			wdTreeNode node = GetSelectedNode ();
			if (node == null)
				return;

			// Move the node at ParentNode.SubItems [int] to the position
			// below it.
			int nodeIndex = node.ParentNode.SubItems.IndexOf (node);
			// The last sibling cannot move down. Example: with three siblings, index 1 becomes
			// index 2 and the event carries (node, 2, 1).
			if (nodeIndex < node.ParentNode.SubItems.Count-1)
			{
				// move the node one position toward the end of the list
				node.ParentNode.SubItems.Remove (node);
				node.ParentNode.SubItems.Insert (nodeIndex+1, node);
			}
			// Reload
			ReloadTreeData (node, true);
			if (nodeIndex < node.ParentNode.SubItems.Count-1)
				OnItemMovedDown (new ItemOrderEventArgs (node, nodeIndex+1, nodeIndex));
		}

		public wdTreeNode PromoteItem ()
		{
			//
			// Determine which item/node to promote, if no node is selected, jump ship!
			//
			wdTreeNode node= GetSelectedNode ();
			if (node == null)
				return null;

			//
			// find the parents parentnode, highest we can direct to is inside TreeData
			//
			wdTreeNode nextNode = node.ParentNode.ParentNode;
			if (nextNode == null)
				return null;

			// The node is placed right after its former parent among the grandparent's children.
			// Example: parent at grandparent index 2 puts the node at index 3.
			int index = nextNode.SubItems.IndexOf (node.ParentNode);
			int previousIndex = node.ParentNode.SubItems.IndexOf (node);
			node.ParentNode.SubItems.Remove (node);
			if (index > node.ParentNode.ParentNode.SubItems.Count - 1)
			{
				nextNode.SubItems.Add (node);
			}
			else 
			{
				nextNode.SubItems.Insert (index + 1, node);
			}
			// Reload
			ReloadTreeData (node, true);
			// NewIndex is the position under the grandparent; PreviousIndex is the old position
			// under the former parent.
			OnItemPromoted (new ItemOrderEventArgs (node, nextNode.SubItems.IndexOf (node), previousIndex));
			return node;
		}

		public wdTreeNode DemoteItem ()
		{
			wdTreeNode node2 = null;
			//
			// Determine which item/node to demote, if no node is selected, jump ship!
			//
			wdTreeNode node1= GetSelectedNode ();
			if (node1 == null)
				return null;

			int nodeIndex = node1.ParentNode.SubItems.IndexOf (node1);
			// A first child has no earlier sibling to go under, so it is not demoted but is still
			// returned and the rows rebuilt. Removing the node shifts only later siblings, so the
			// earlier sibling is still at nodeIndex - 1.
			if (nodeIndex > 0)
			{
				//
				// Demote by adding node1 to its new parent node2 (node1's prev sibling
				// Remove from list
				//
				node1.ParentNode.SubItems.Remove (node1);
				//
				// Find the new node, (note we lower index by 1)
				//
				node2 = node1.ParentNode.SubItems [nodeIndex - 1];
				//
				// Add node1 to node2, which is expanded so node1 stays in view
				//
				node2.SubItems.Add (node1);
				node2.Expanded = true;
			}

			// Reload
			ReloadTreeData (node1, true);
			if (node2 != null)
				OnItemDemoted (new ItemOrderEventArgs (node1, node2.SubItems.IndexOf (node1), nodeIndex));

			return node1;
		}

		//
		// Rebuild the list items from the tree data
		//
		internal void ReloadTreeData (wdTreeNode node, bool ensureVisible)
		{
			// base.Reset is used rather than this class's Reset, which would also clear TreeData.
			base.Reset ();
			// Passing 0 as the root's row works because when Items starts empty every insertIndex
			// comes out one past Items.Count, so each row takes the Add branch and the rows come
			// out in depth-first order.
			LoadSubItems (TreeData, 0);
			if (ensureVisible)
			{
				EnsureItemVisible (GetNodeListIndex (node), true);
			}
			ListControl.Refresh ();
		}

		/// <summary>
		/// Returns the number of rows added for parentNode's subtree, descendants of expanded
		/// children included, so later siblings are offset past them.
		/// </summary>
		private int LoadSubItems (wdTreeNode parentNode, int listIndex)
		{
			int added = 0;
			for (int i = 0; i < parentNode.SubItems.Count; i++)
			{
				wdTreeNode node = parentNode.SubItems [i];
				wdTreeListItem item = new wdTreeListItem (node);
				// Row for child i: the parent's index, plus one, plus i, plus rows already added
				// for earlier siblings' subtrees.
				int insertIndex = listIndex + i + 1 + added;
				if (insertIndex < Items.Count)
				{
					Items.Insert (insertIndex, item);
				}
				else
				{
					Items.Add (item);
				}
				if (node.Expanded)
				{
					added += LoadSubItems (node, insertIndex);
				}
				added++;
			}
			return added;
		}

		/// <summary>
		/// Counts the rows a subtree would occupy with the same rule as LoadSubItems. Example: two
		/// children, the first expanded with three leaf children, gives 5.
		/// </summary>
		private int CountVisibleSubItems (wdTreeNode parentNode)
		{
			int count = 0;
			foreach (wdTreeNode node in parentNode.SubItems)
			{
				if (node.Expanded)
				{
					count += CountVisibleSubItems (node);
				}
				count++;
			}
			return count;
		}

		#region Drawing Logic
		/// <summary>
		/// Gray dotted pen created on first use. The setter acts only on null: it disposes the
		/// current pen so the next read creates a fresh one.
		/// </summary>
		private Pen LinkPen
		{
			get
			{
				if (linkPen == null)
				{
					linkPen = new Pen (Color.Gray);
					linkPen.DashStyle = DashStyle.Dot;
				}
				return linkPen;
			}
			set
			{
				if (value == null)
				{
					if (linkPen != null)
					{
						linkPen.Dispose ();
						linkPen = value;
					}
				}
			}
		}

		public Rectangle GlyphRectangle (wdTreeNode node, int listIndex)
		{
			Rectangle r = GetColumnRectangle (0, ListControl.GetItemRect (listIndex));

			// adjust for indenting
		    int offset = (CountAncestors (node) * SubItemIndent ) - SubItemIndent + ( SubItemIndent - this.glyphSize)/ 2;
			r.X += offset;
			r.Width = glyphSize;
			// Centres the glyph vertically in the row.
			r.Y += (r.Height - glyphSize)/2;
			r.Height = glyphSize + 1;
			return r;
		}

		public int GetLeftExtent (wdTreeNode node)
		{
			// AutoScrollPosition.X is zero or negative when scrolled, so the text shifts left with
			// the scroll. A top-level node starts at 20 with the default indent.
			return ListControl.AutoScrollPosition.X + (CountAncestors (node) * SubItemIndent);
		}

		//
		// Lets the host draw the tree items itself
		//
		[Category ("wdTreeListCtrl")]
		public event DrawTreeItem DrawTreeItem;

		private void wdTreeListCtrl_DrawItem (object sender, DrawItemEventArgs e)
		{
			DoDrawTreeItem (e);
		}

		/// <summary>
		/// A DrawTreeItem handler replaces the default drawing entirely.
		/// </summary>
		private void DoDrawTreeItem (DrawItemEventArgs e)
		{
			if (DrawTreeItem != null)
				DrawTreeItem (this, e);
			else
				DoDefaultTreeItemDraw (e);
		}


		//
		// GDI code
		//
		private void DoDefaultTreeItemDraw (DrawItemEventArgs e)
		{
		    // Every row is expected to be a wdTreeListItem.
		    wdTreeListItem item = Items [e.Index] as wdTreeListItem;
			wdTreeNode node = item.TreeNode;

			StringFormat sf = new StringFormat ();
			sf.LineAlignment = System.Drawing.StringAlignment.Center;
			// Set a default rectangle on our text
			Rectangle tb = GetColumnRectangle (0, e.Bounds);
			// Only the left edge of the column rectangle is replaced, so the text starts after the
			// indent for the node's depth.
			tb.X = GetLeftExtent (node);

			if ( (e.State & DrawItemState.Selected) == DrawItemState.Selected )
			{
				e.Graphics.FillRectangle (SystemBrushes.Highlight, e.Bounds);
				e.Graphics.DrawString (node.Text, e.Font, SystemBrushes.HighlightText, tb, sf);

			}
			else 
			{
				// draw the background
				e.Graphics.FillRectangle (System.Drawing.Brushes.White, e.Bounds);
				e.Graphics.DrawString (node.Text, e.Font, System.Drawing.Brushes.Black, tb, sf);
			}

			sf.Dispose ();
			// Lines are drawn after the text, and the glyph last, so the glyph covers the line
			// where they meet.
			if ( LinkLines )
			{
				DrawLinkLine (e.Graphics, node, e.Index, true);
			}
			if ( node.SubItems.Count > 0 )
			{
				DrawGlyph (e.Graphics, e.Index, node);
			}
		}

		public void DrawGlyph (Graphics g, int listIndex, wdTreeNode node)
		{
			Rectangle r = GlyphRectangle (node, listIndex);
			// Image 1 is shown for expanded nodes and image 0 for collapsed ones.
			Image img = (node.Expanded) ? imageList1.Images [1] : imageList1.Images [0];
			g.DrawImageUnscaled (img, r);
		}

		/// <summary>
		/// Draws this node's connector and then, through the recursion with drawHorz false, the
		/// vertical line of each ancestor's column in the same row, so rows deep in the tree still
		/// show the lines of ancestors that have later siblings.
		/// </summary>
		public void DrawLinkLine (Graphics g, wdTreeNode node, int listIndex, bool drawHorz)
		{
			Rectangle listItemRectangle = ListControl.GetItemRect (listIndex);
			Rectangle r = GlyphRectangle (node, listIndex);
			// x is the horizontal centre of the glyph band for this node's depth.
			int x = (r.X - 1) + r.Width/2;
			int y = r.Top + r.Height/2;
			int index = node.ParentNode.SubItems.IndexOf (node);

			LinkPen.Color = LinkLineColor;
			// A last child gets only the upper half of the vertical line (an L shape); at an
			// ancestor level it gets none, because nothing below belongs to it.
			if (index == node.ParentNode.SubItems.Count - 1) // last one
			{
				if ( drawHorz)
				{
					g.DrawLine (LinkPen, x, listItemRectangle.Top, x, y);
				}
			}
			else
			{
				g.DrawLine (LinkPen, x, listItemRectangle.Top, x, listItemRectangle.Bottom);
			}
			if (drawHorz)
			{
				// horizontal bit
				g.DrawLine (LinkPen, (x + 1), y, x + SubItemIndent/2, y);
			}
			// The recursion stops at top-level nodes.
			if (node.ParentNode != TreeData) // we've reached the TreeData who is a spurious node
			{
				DrawLinkLine (g, node.ParentNode, listIndex, false);
			}
		}
		#endregion 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// Assigning null through the setter disposes the pen.
				LinkPen = null;
				dragHoverTimer.Dispose ();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		///Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ImageList imageList1;

		/// <summary> 
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container ();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (wdTreeListCtrl));
			this.imageList1 = new System.Windows.Forms.ImageList (this.components);
			this.SuspendLayout ();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject ("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName (0, "+10.png");
			this.imageList1.Images.SetKeyName (1, "-10.png");
			// 
			// wdTreeListCtrl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
			this.Name = "wdTreeListCtrl";
			this.ResumeLayout (false);
		}
		#endregion

		private Color linkLineColor = Color.Gray;


		private bool linkLines = true;

		#region public methods

		/// <summary>
		/// Only drag data carrying an Int32 gets the Move effect.
		/// </summary>
		protected override void DoDragOver (ListDragEventArgs e)
		{
			if (e.DrgEvent.Data.GetDataPresent (typeof (Int32)))
			{
				e.DrgEvent.Effect = DragDropEffects.Move;
			}
			else
				e.DrgEvent.Effect = DragDropEffects.None;

			// The target row is stored even when it is -1, so leaving all rows clears it.
			DropTargetIndex = e.Index;

			if (e.Index == -1)
				return;
			
		    wdTreeListItem item = Items [e.Index] as wdTreeListItem;
			wdTreeNode node = item.TreeNode;

			// Dropping a node onto itself or onto one of its own descendants is refused.
			if (TargetIsAncestor ())
			{
				e.DrgEvent.Effect = DragDropEffects.None;
				return;
			}
			if (node.HasSubItems ())
			{
				dragHoverTimer.Start ();
			}
			// The hover timer compares this with DropTargetIndex when it ticks.
			lastTargetIndex = e.Index;
			this.ListControl.Refresh ();
		}

		//
		// remember the node being dragged
		// 
		protected override void OnListBeginDrag (System.EventArgs e)
		{
			// The node is taken from the selection before the base class starts the drag.
			_dragNode = GetSelectedNode ();

			base.OnListBeginDrag (e);

		}

		//
		// move the dragged node under the drop target
		// 
		protected override void DoListDragDrop (ListDragEventArgs e)
		{
			// The dragged node becomes the last child of the drop target, or a top-level node when
			// there is no target; the drag state is then cleared.
			DoMoveNode (_dragNode, GetDropTargetNode ());
			_dragNode = null;
			DropTargetIndex = -1;
			dragHoverTimer.Stop ();
			this.ListControl.Refresh ();
		}

		#endregion 

		private int GetSelectedListIndex ()
		{
			if (SelectedIndices.Count == 0)
			{
				return -1;
			}
			// With single selection there is at most one entry.
			return (int)SelectedIndices [0]; // copy the first one
		}

		private wdTreeListItem GetSelectedListItem ()
		{
			int index = -1;
			if ( (index = GetSelectedListIndex ()) != -1)
			{
				return Items [index] as wdTreeListItem;
			}
			return null;
		}

		/// <summary>
		/// Searches visible rows only, so a node under a collapsed parent gives -1. Nodes with a
		/// null Tag are skipped.
		/// </summary>
		public int GetNodeTagListIndex (Object tag)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				wdTreeListItem item = Items [i] as wdTreeListItem;
				wdTreeNode node = item.TreeNode;

				if (node.Tag != null && node.Tag.Equals (tag))
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Exact Text match; returns the first visible row.
		/// </summary>
		private int GetNodeNameListIndex (string name)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				wdTreeListItem item = Items [i] as wdTreeListItem;
				wdTreeNode node = item.TreeNode;

				if (node.Text.Equals (name))
				{
					return i;
				}
			}
			return -1;
		}

		private void wdTreeListCtrl_ListMouseDown (object sender, ListMouseDownEventArgs e)
		{
			if (e.Index == -1)  // didn't touch anything
				return;

			wdTreeListItem item = Items [e.Index] as wdTreeListItem;

			wdTreeNode node = item.TreeNode;
			// The hit area is one pixel larger than the glyph on every side.
			Rectangle r = GlyphRectangle (node, e.Index);
			r.Inflate (1, 1);

			// The glyph rectangle is compared after shifting by the scroll offset. A click inside
			// it toggles the node, but only if it has children; the rows change in place without a
			// rebuild.
			if (e.X > r.Left + ListControl.AutoScrollPosition.X )
			{
				if (e.X < r.Right + ListControl.AutoScrollPosition.X && node.HasSubItems())
				{
					if (node.Expanded)
					{
						CollapseTreeNode (node, e.Index);
					}
					else
					{
						ExpandTreeNode (node, e.Index);
					}
					this.ListControl.Refresh ();
				}
			}
		}

		private void wdTreeListCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (SelectedIndices.Count > 0)
			{
				
				int index = (int) SelectedIndices [0];
				wdTreeListItem item = Items [index] as wdTreeListItem;
				wdTreeNode node = item.TreeNode;
				
				// The plus key (main keyboard or keypad) expands a collapsed node and minus
				// collapses an expanded one; other keys only cause a repaint.
				if (node.Expanded == false)
				{
					if ( e.KeyCode == Keys.Oemplus || 
						e.KeyCode == Keys.Add)
					{
						ExpandTreeNode (node, index);
					}
				}
				else if (node.Expanded == true)
				{
					if ( e.KeyCode == Keys.OemMinus || 
						e.KeyCode == Keys.Subtract)
					{
						CollapseTreeNode (node, index);
					}
				}
				this.ListControl.Refresh ();
			}
		}

		private void ExpandTreeNode (wdTreeNode node, int listIndex)
		{
			DoExpandTreeNode (node, listIndex);
			// The flag is set after the rows are inserted.
			node.Expanded = true;
		}
		private void CollapseTreeNode (wdTreeNode node, int listIndex)
		{
			DoCollapseTreeNode (node, listIndex);
			node.Expanded = false;
		}

		private void DoExpandTreeNode (wdTreeNode node, int listIndex)
		{
			// Sorting reorders node.SubItems itself, so later rebuilds also show the children
			// sorted. Direct children are inserted just below the node's row. Example: a node at
			// row 4 with three children fills rows 5, 6 and 7.
			IComparer sorter = new ByName ();
			node.SubItems.Sort (sorter);
			int i = 0;
			foreach (wdTreeNode cn in node.SubItems)
			{
				wdTreeListItem item = new wdTreeListItem (cn);
				Items.Insert (listIndex + i + 1, item);
				i++;
			}
		}

		/// <summary>
		/// Orders nodes by a culture-sensitive comparison of their Text.
		/// </summary>
		public class ByName:IComparer    
		{
			int IComparer.Compare (Object x, Object y)    
			{
				wdTreeNode cix = x as wdTreeNode;
				wdTreeNode ciy = y as wdTreeNode;
				return cix.Text.CompareTo (ciy.Text);
			}  
		}

		/// <summary>
		/// Rows are removed from the last child back to the first. Expanded children are collapsed
		/// first; their descendant rows sit below them, so each child's row is the same before and
		/// after. That row is looked up rather than counted from listIndex: the earlier siblings'
		/// subtrees take rows of their own, and DoExpandTreeNode inserts only direct children, so a
		/// grandchild under a child still flagged Expanded may have no row, and then none is
		/// removed.
		/// </summary>
		private void DoCollapseTreeNode (wdTreeNode node, int listIndex)
		{
			for (int i = node.SubItems.Count - 1; i >= 0; i--)
			{
				wdTreeNode cn = node.SubItems [i];
				int row = GetNodeListIndex (cn);
				if (cn.Expanded)
				{
					DoCollapseTreeNode (cn, row);
					cn.Expanded = false;
				}
				if (row != -1)
					Items.RemoveAt (row);
			}
		}	

		#region public methods

		public int ExpandToItem (object tagID)
		{
			int index = -1;
			// FindNode leaves the match's ancestors in the ancestors list for the overload below.
			// The rebuild then uses the Expanded flags just set and scrolls to the target. When
			// nothing matches, FindNode has removed every entry it added, the selection is cleared
			// and -1 is returned.
			wdTreeNode target = FindNode (TreeData, tagID);

			if (target != null)
			{
				index = ExpandToItem (target);
				ReloadTreeData (target, true);
			}
			else
			{
				SelectItem (-1); // deselect
			}
			return index;
		}
		public int ExpandToItem (string text)
		{
			int index = -1;
			// Matches the first node, in depth-first order, whose Text starts with the given text.
			wdTreeNode target = FindNode (TreeData, text);
			if (target != null)
			{
				index = ExpandToItem (target);
				ReloadTreeData (target, true);
			}
			else
			{
				SelectItem (-1); // deselect
			}
			return index;
		}

		public int ExpandToItem (wdTreeNode node)
		{
			int index = -1;

			// perhaps we should test that node is a member and will return false if not
			if (node != null)
			{
				wdTreeNode parent = null;

				// ancestors only stores ancestors, not node
				for (int i = 1; i < ancestors.Count; i++)
				{
					parent = (wdTreeNode) ancestors [i];
					
					index = GetNodeListIndex (parent);
					ExpandTreeNode (parent, index);
				}
				index = GetNodeListIndex (node);
				SelectItem (index);
			}
			ancestors.Clear ();
			return index;
		}

		public void RenameNode (string newValue)
		{
			wdTreeNode target = GetSelectedNode ();
			if (target != null)
			{
				// The text changes without re-sorting the node among its siblings.
				target.Text = newValue;
				ReloadTreeData (target, true);
			}
		}

		/// <summary>
		/// Moves the node and its single row to the place among its siblings just before the first
		/// sibling whose Text sorts after newValue.
		/// </summary>
		public void xRenameNode (wdTreeNode node, int currentListIndex, string newValue, bool upDateListItem)
		{
			int targetIndex = -1;
			int newIndex = -1;

			// hold it in position
			node.ParentNode.SubItems.Remove (node);

			wdTreeListItem tmp = Items [currentListIndex] as wdTreeListItem;
			Items.RemoveAt (currentListIndex);

			node.Text = newValue;

			if (upDateListItem)
			{
				tmp.Text = newValue;

			}

			int i;
			wdTreeNode iNode;
			int skipCount = 0;

			for (i = 0; i < node.ParentNode.SubItems.Count; i++)
			{
				iNode = node.ParentNode.SubItems [i];
				if (iNode.Text.CompareTo (node.Text) > 0)
				{
					targetIndex = i;
					break;
				}
				else
				{
					if (iNode.Expanded)
					{
						// Counts rows that the expanded earlier siblings' direct children take, so
						// the new row lands after them.
						skipCount += iNode.SubItems.Count;
					}
				}
			}

			// For a top-level node the parent is TreeData, which has no row, so this is -1 and the
			// row offsets start from 0.
			int ParentListIndex = (GetNodeListIndex (node.ParentNode));
			if (targetIndex != -1)
			{
				node.ParentNode.SubItems.Insert (targetIndex, node);
				// Example: parent at row 2, siblings "a" (expanded, two children) and "c", new
				// text "b": targetIndex 1, skipCount 2, row 2 + 1 + 1 + 2 = 6, just above "c".
				newIndex = ParentListIndex + 1 + targetIndex + skipCount;
				Items.Insert (newIndex, tmp);
			}
			else
			{
				node.ParentNode.SubItems.Add (node);
				// Count now includes the node itself. Example: same siblings, new text "d": 2 + 3
				// + 2 = 7, after "c" at row 6.
				newIndex = ParentListIndex + (node.ParentNode.SubItems.Count) + skipCount;
				Items.Insert (newIndex, tmp);
			}
			SelectItem (newIndex);
			this.ListControl.Refresh ();
		}

		public void DeleteSelectedNode ()
		{
			if (SelectedIndices.Count == 0)
				return;

			wdTreeListItem item = Items [(int)SelectedIndices [0]] as wdTreeListItem;

			wdTreeNode node = item.TreeNode;
			DeleteNode (node, item);
		}

		public void DeleteNode (wdTreeNode node, wdTreeListItem tli)
		{
			// Collapsing first removes the rows of the node's visible descendants; then the node's
			// own row is removed. Other rows stay as they are, with no rebuild.
			if (node.Expanded)
			{
				DoCollapseTreeNode (node, GetNodeListIndex (node));
			}
			node.SubItems.Clear ();
			node.ParentNode.SubItems.Remove (node);
			Items.Remove (tli);

			this.ListControl.Refresh ();
		}

		public wdTreeNode AddNode ()
		{
			// Adds an untitled node with no tag under the selected node.
			return AddNode ("", null, true);
		}
		public wdTreeNode AddNode (string text)
		{
			if (text == null)
			{
				text = "";
			}
			return AddNode (text, null, true);
		}

		//
		// Add a node to the currently selected node
		// 
		public wdTreeNode AddNode (string text, Object tag, bool selectNode)
		{
			// The new node becomes the last child of the selected node, or a top-level node when
			// nothing is selected.
			wdTreeNode target = GetSelectedNode ();
			wdTreeNode newNode = new wdTreeNode (text, tag);

			// Add the new node
			if (target != null)
			{
				target.SubItems.Add (newNode);
			}
			else
			{
				Items.Add (new wdTreeListItem (newNode));
				TreeData.SubItems.Add (newNode);
			}

			// selectNode is passed on as ReloadTreeData's ensureVisible flag.
			ReloadTreeData (newNode, selectNode);
			return newNode;
		}

		//
		// Master AddNode Method
		//
		private wdTreeNode DoAddNode (wdTreeNode sourceNode, wdTreeNode targetNode)
		{
			// Determine where and what to do with newly added members
			if (targetNode != null)
			{
				// insert and assume parental responsibilities
				targetNode.SubItems.Add (sourceNode);

				// inherit our parents expanded state
				if (sourceNode.Expanded)
					sourceNode.Expanded = targetNode.Expanded;
			}
			else
			{
				// add to list and set ourselves as parent
				Items.Add (new wdTreeListItem (sourceNode));
				// maintaining the respectibility of our parent node
				TreeData.SubItems.Add (sourceNode);

			}

			// make things nice to ensure sanity
			if (targetNode == null)
				targetNode = TreeData;

			// The moved node keeps Expanded only if its new parent is also expanded. The rows are
			// then rebuilt and scrolled to the new parent.
			ReloadTreeData (targetNode, true);
			return sourceNode;
		}

		/// <summary>
		/// The node is detached from its current parent before being re-added as the last child of
		/// targetNode.
		/// </summary>
		private wdTreeNode DoMoveNode (wdTreeNode sourceNode, wdTreeNode targetNode)
		{
			// remove nodes from ParentNode 
			sourceNode.ParentNode.SubItems.Remove (sourceNode); 
			
			// and have them inherit their new ParentNode
			return DoAddNode (sourceNode, targetNode);

		}

		/// <summary>
		/// Clears the node tree as well as the rows.
		/// </summary>
		public void Reset ()
		{
			// purge
			TreeData.SubItems.Clear ();

			base.Reset ();
		}

		//
		// Recursive function to find a node by its tag.  ancestors collects the ancestors of the match,
		// starting with TreeData.  Returns null if no match found.
		//
		public wdTreeNode FindNode (wdTreeNode parentNode, object id)
		{
			wdTreeNode tmp = null;
			// Each visited parent is pushed and popped again on a miss, so on success the list
			// holds TreeData and every ancestor of the match in top-down order. The search checks
			// each child before descending into it; id must not be null because Equals is called
			// on it.
			ancestors.Add (parentNode);
			foreach (wdTreeNode node in parentNode.SubItems)
			{
				if (id.Equals (node.Tag))
				{
					return node;
				}
				if (node.SubItems != null)
					tmp = FindNode (node, id);
				
				if (tmp != null)
				{
					return tmp;
				}
			}
			// There was no match on this node. back out.
			if (tmp == null)
				ancestors.Remove (parentNode);
			return tmp;
		}

		//
		// Recursive function to count the Ancestors of a specified node.
		//
		public int CountAncestors (wdTreeNode node)
		{
			// Depth counting the node itself: a top-level node gives 1, its child 2, and so on.
			// This drives both indent and glyph placement.
			int count = 1;
			if (node.ParentNode != null && node.ParentNode != TreeData)
			{
				count += CountAncestors (node.ParentNode);
			}
			else
			{
				return 1;
			}
			return count;
		}

		public wdTreeNode GetSelectedNode ()
		{
			if (SelectedIndices.Count == 0)
			{
				return null;
			}
			wdTreeListItem item = Items [(int) SelectedIndices [0]] as wdTreeListItem;
			return item.TreeNode;
		}

		public wdTreeNode GetDropTargetNode ()
		{
			if (DropTargetIndex == -1)
			{
				return null;
			}
			wdTreeListItem item = Items [DropTargetIndex] as wdTreeListItem;
			// DropTargetIndex is set by DoDragOver and cleared on drop or when the drag leaves.
			return item.TreeNode;
		}
		public string GetSelectedNodePath (string seperator)
		{
			wdTreeNode node = GetSelectedNode ();
			if (node == null)
				return null;

			// Walks up to TreeData, prepending each Text, with the separator before every part
			// except the top-level one. Example: C under B under A with "/" gives "A/B/C". Returns
			// null when nothing is selected.
			System.Text.StringBuilder sb = new System.Text.StringBuilder ();
			wdTreeNode cnode = node;
			do
			{
				string tmp = string.Format ("{0}{1}", (cnode.ParentNode == TreeData) ? "" : seperator, cnode.Text);
				sb.Insert (0, tmp);
				cnode = cnode.ParentNode;
			} while (cnode != TreeData);
			return sb.ToString ();
		}
		public int GetNodeListIndex (wdTreeNode node)
		{
			// Linear scan by reference; returns -1 for TreeData and for nodes hidden under a
			// collapsed parent.
			for (int i = 0; i < Items.Count; i++)
			{
				wdTreeListItem item = Items [i] as wdTreeListItem;
				if (item.TreeNode == node)
				{
					return i;
				}
			}
			return -1;
		}
		private wdTreeNode FindNode (wdTreeNode parentNode, string nodeText)
		{
			wdTreeNode tmp = null;
			ancestors.Add (parentNode);
			foreach (wdTreeNode node in parentNode.SubItems)
			{
				// Prefix match; an empty nodeText matches the first node visited.
				if (node.Text.StartsWith (nodeText))
				{
					return node;
				}
				if (node.SubItems != null)
					tmp = FindNode (node, nodeText);
				
				if (tmp != null)
				{
					return tmp;
				}
			}
			// There was no match on this node. back out.
			if (tmp == null)
				ancestors.Remove (parentNode);
			return tmp;
		}

		[Category ("Tree")]
		public int SubItemIndent
		{
			get
			{
				return subItemIndent;
			}
			set
			{
				// The new value takes effect at the next paint.
				subItemIndent = value;
			}
		}

		[DefaultValue(true)]
		[Category ("Tree")]
		public bool LinkLines
		{
			get
			{
				return linkLines;
			}
			set
			{
				linkLines = value;
			}
		}

		[DefaultValue (typeof(System.Drawing.Color), "Gray")]
		[Category ("Tree")]
		public Color LinkLineColor
		{
			get
			{
				return linkLineColor;
			}
			set
			{
				linkLineColor = value;
			}
		}


		private void wdTreeListCtrl_DragLeave (object sender, System.EventArgs e)
		{
			// Stops the hover timer and clears the target so no highlight stays after the drag
			// leaves.
			dragHoverTimer.Stop ();
			lastTargetIndex = -1;
			DropTargetIndex = -1;
			this.ListControl.Refresh ();
		}

		private void dragHoverTimer_Tick (object sender, System.EventArgs e)
		{
			int i = DropTargetIndex;
			// Expands only if the pointer is still over the same row as at the last DragOver. The
			// timer is stopped on every tick, so each hover expands at most once.
			if (i != -1 && i == lastTargetIndex)
			{
				wdTreeNode node = GetDropTargetNode ();
				if (!node.Expanded)
				{
					ExpandTreeNode (node, i);
				}
				this.ListControl.Refresh ();
			}
			dragHoverTimer.Stop ();
		}

		private bool TargetIsAncestor ()
		{
			wdTreeNode target = GetDropTargetNode ();
			// Returns true when the drop target is the dragged node or has it as an ancestor. The
			// caller has already checked that a target row exists.
			while (target.ParentNode != null)
			{
				if (target.Equals (_dragNode))
					return true;
				target = target.ParentNode;
			}
			return false;
		}

		[Browsable (false)]
		public wdTreeNode TreeData
		{
			get
			{
				return _treeData;
			}
			// Replacing the root does not rebuild the rows.
			set
			{
				_treeData = value;
			}
		}
		[Browsable (false)]
		public wdTreeNode DragNode
		{
			get
			{
				return _dragNode;
			}
			set
			{
				_dragNode = value;
			}
		}
		#endregion
	}
	/// <summary>
	/// Both indices are positions within a parent's SubItems, not list rows: NewIndex under the
	/// parent after the change, PreviousIndex under the parent before it.
	/// </summary>
	public class ItemOrderEventArgs : EventArgs
	{
		private wdTreeNode _node;
		private int newIndex;
		private int previousIndex;

		public ItemOrderEventArgs (wdTreeNode node, int newIndex, int previousIndex)
		{
			this._node = node;
			this.newIndex = newIndex;
			this.previousIndex = previousIndex;
		}
		public wdTreeNode Node
		{
			get
			{
				return _node;
			}
		}
		public int NewIndex
		{
			get
			{
				return newIndex;
			}
		}
		public int PreviousIndex
		{
			get
			{
				return previousIndex;
			}
		}
	}

}
