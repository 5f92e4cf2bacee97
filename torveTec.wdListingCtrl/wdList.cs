/*
 * Draws the row area of a list control and handles its scrolling, selection, focus and row
 * dragging. The owning wdListingCtrl draws each row, and it is told of every mouse, drag and
 * selection event. Vertical scrolling is stored twice and must stay in step: topRow holds the
 * first visible row, and the native scroll position, read and written through AutoScrollVPos, is
 * normally topRow * itemHeight. Scroll-bar messages, Home/End/Page keys and drag-edge timers go
 * through OnScroll. Clicks, arrow keys and Space change the focused row and the SelectStack
 * through DoRowSelect, SelectRow and DeselectRow, which repaint the affected rows. Embedded
 * controls are placed over their cells at the start of each paint.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using Win32 = torveTec.wdListingCtrl.Win32;

namespace torveTec.wdListingCtrl
{
	public class wdList : ScrollableControl
	{
		/// <summary>
		/// Owning list that draws rows and receives events; most methods use it without a null
		/// check, so it must be set before rows are painted or input arrives.
		/// </summary>
		private wdListingCtrl _List;
		/// <summary>
		/// Index of the row drawn at the top of the client area; most scroll paths set the native
		/// position to topRow * itemHeight so the two agree.
		/// </summary>
		private int topRow;
		/// <summary>
		/// Anchor row for Shift range selection; plain clicks and unmodified arrow moves set it,
		/// and ResetItems and SelectAllRows reset it to 0.
		/// </summary>
		private int SelectHitStart;
		private bool gridLinesVertical;
		private bool gridLinesHorizontal;
		internal bool _DebugOn;
		private Pen _DotPen;
		private SolidBrush _SolidBrush;
		/// <summary>
		/// Area around the mouse-down point, sized by SystemInformation.DragSize; moving out of it
		/// with the left button held starts a row drag, and Empty means no drag can start.
		/// </summary>
		private Rectangle dragRect;
		private bool _AllowRowDragging;
		/// <summary>
		/// True while DoDragDrop runs, so mouse moves during that call cannot start a second drag.
		/// </summary>
		private bool drag;

		/// <summary>
		/// Row indices of the selected rows, in the order they were added; painting only asks
		/// whether an index is contained.
		/// </summary>
		private ArrayList SelectStack = new ArrayList();

		ListItemCollection itemCollection = new ListItemCollection();

		internal int itemHeight = 18;
		/// <summary>
		/// Focused row, or -1 for none; OnPaint gives it the Focus state and the focus rectangle.
		/// </summary>
		private int itemIndex = -1;
		private int wheelScrollLines = 3;
		private bool _FullRowSelect = true;
		internal bool _DrawFocusRect = true;
		internal Color gridColor = Color.Gainsboro;
		internal Color highlightColor = Color.LightSteelBlue;
		internal Color selectionTextColor = SystemColors.HighlightText;
		private bool columnsFillWidth;
		internal Color gridColor2 = Color.White;
		internal Color _RowColor1 = Color.White;
		internal Color _RowColor2 = Color.White;

		#region properties

		public int AutoScrollVPos
		{
			get
			{
				// Only SIF_POS is requested, so nPos is the only field this read relies on.
				Win32.SCROLLINFO si = new Win32.SCROLLINFO();
				si.cbSize = Marshal.SizeOf(si);
				si.fMask = (int)Win32.SIF.SIF_POS;
				Win32.GetScrollInfo(this.Handle, (int)Win32.SB.SB_VERT, ref si); 
				return si.nPos;
			}
			set
			{
				// The current range and page are read first, then only SIF_POS is written, so just
				// the position moves; SetDisplayRectLocation with -value shifts the content to
				// match, e.g. 36 with itemHeight 18 puts row 2 at the top.
				Win32.SCROLLINFO si = new Win32.SCROLLINFO();
				si.cbSize = Marshal.SizeOf(si);
				si.fMask = (int)Win32.SIF.SIF_RANGE | (int)Win32.SIF.SIF_PAGE | (int)Win32.SIF.SIF_POS | (int)Win32.SIF.SIF_TRACKPOS;
				Win32.GetScrollInfo(this.Handle, (int)Win32.SB.SB_VERT, ref si);
				si.nPos = value;
				si.fMask = (int)Win32.SIF.SIF_POS;
				Win32.SetScrollInfo(this.Handle, (int)Win32.SB.SB_VERT, ref si, true);
				this.SetDisplayRectLocation(this.DisplayRectangle.X, -value);
				this.Invalidate();
			}
		}

		internal void ScrollToRow(int Row, bool Select)
		{
			// Rows strictly between topRow and the last visible row, and negative rows, are only
			// selected without scrolling; any other row becomes the top row, clamped so the last
			// page stays full.
			if (Row < 0 || (Row > topRow && Row < topRow + VisibleRowCount))
			{
				if (Select)
					DoRowSelect(Row);
				return;
			}

			// Example: 100 items, 10 visible rows, Row 95 gives topRow 90 and a scroll position of
			// 90 * 18 = 1620.
			if (Row > this.List.Items.Count - VisibleRowCount)
				topRow = Math.Max(0, this.List.Items.Count - VisibleRowCount);
			else
				topRow = Row;

			// The scroll extent is refreshed before the position is set, so the range is large
			// enough for the new position.
			AutoScrollMinSize = new Size(PreferredWidth,  PreferredHeight);
			AutoScrollVPos = topRow * itemHeight;
			if (Select)
				DoRowSelect(Row);
		}

		internal wdListingCtrl List
		{
			get {return _List;}
			set {_List = value;}
		}

		public int PreferredWidth
		{
			get
			{
				// Sum of the widths of visible columns only, 0 with no owner; used as the
				// horizontal scroll extent.
				int PreferredWidth = 0;
				if (List != null)
				{
					foreach (lvColumn col in List.Columns)
					{
						if (col.Visible)
							PreferredWidth += col.Width;
					}
				}
				return PreferredWidth;
			}
		}

		public int PreferredHeight
		{
			get
			{
				// Total pixel height of all rows, e.g. 50 rows at 18 pixels give 900.
				return itemCollection.Count * itemHeight;
			}
		}

		internal bool debugOn
		{
			get
			{
				return _DebugOn;
			}
			set
			{
				_DebugOn = value;
				// With debugging on, the whole control is repainted on every resize.
				this.ResizeRedraw = value;
			}
		}

		public bool FullRowSelect
		{
			get {return _FullRowSelect;}
			set {_FullRowSelect = value;}
		}

		internal ListItemCollection Items
		{
			get {return itemCollection;}
		}

		internal ArrayList SelectedIndices 
		{
			get{return SelectStack;}
		}

		internal int ItemHeight
		{
			get {return itemHeight;}
			set {itemHeight = value;}
		}

		private int VisibleRowCount
		{
			// Whole rows that fit, rounded down: a 100-pixel client at 18 pixels gives 5, and a
			// partly visible last row is not counted.
			get {return this.ClientSize.Height / itemHeight;}
		}

		private int VisibleRowHeight
		{
			// Pixel height of the whole visible rows, 90 in the example above.
			get {return this.VisibleRowCount * itemHeight;}
		}

		internal bool GridLinesVertical
		{
			get
			{
				return gridLinesVertical;
			}
			set
			{
				gridLinesVertical = value;
			}
		}


		public bool GridLinesHorizontal
		{
			get {return gridLinesHorizontal;}
			set {gridLinesHorizontal = value;}
		}

		internal Color GridLineColor
		{
			get {return gridColor;}
			set {gridColor = value;}
		}
		internal Color GridLineColor2
		{
			get {return gridColor2;}
			set {gridColor2 = value;}
		}
		internal Color HighlightColor
		{
			get {return highlightColor;}
			set {highlightColor = value;}
		}
		internal Color SelectionTextColor
		{
			get {return selectionTextColor;}
			set {selectionTextColor = value;}
		}
		internal bool ColumnsFillWidth
		{
			get {return columnsFillWidth;}
			set {columnsFillWidth = value;}
		}
		internal Color RowColor1
		{
			get {return _RowColor1;}
			set
			{
				_RowColor1 = value;
				this.Invalidate();
			}
		}
		internal Color RowColor2
		{
			get {return _RowColor2;}
			set
			{
				_RowColor2 = value;
				this.Invalidate();
			}
		}

		internal int WheelScrollLines
		{
			get {return wheelScrollLines;}
			set {wheelScrollLines = value;}
		}

		internal bool AllowRowDragging
		{
			get
			{
				return _AllowRowDragging;
			}
			set
			{
				_AllowRowDragging = value;
			}
		}

		#endregion properties

		private Timer timer1 = new Timer();
		private Timer timer2 = new Timer();

		public wdList()
		{
			InitializeComponent();

			// All drawing happens in OnPaint into a back buffer, which avoids flicker when rows
			// repaint.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.AllowDrop = true;
			// Both timers drive one-row scrolling while a drag hovers near the top or bottom edge.
			timer1.Interval = timer2.Interval = 250;
			timer1.Tick += new EventHandler(timer1_tick);
			timer2.Tick += new EventHandler(timer2_tick);
		}

		private Pen dotPen
		{
			get
			{
				// Created from gridColor on first use; later changes to gridColor reach it only
				// after it is set to null, which disposes it so the next read rebuilds it.
				if (_DotPen == null)
				{
					_DotPen = new Pen(this.gridColor);
					_DotPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				}
				return _DotPen;
			}
			set
			{
				if (value == null && _DotPen != null)
					_DotPen.Dispose();
				_DotPen = value;
			}
		}

		private SolidBrush solidBrush
		{
			get
			{
				// Created from BackColor on first use; OnPaint changes its Color for each filler
				// row it paints.
				if (_SolidBrush == null)
				{
					_SolidBrush = new SolidBrush(this.BackColor);
				}
				return _SolidBrush;
			}
			set
			{
				if (value == null && _SolidBrush != null)
					_SolidBrush.Dispose();
				_SolidBrush = value;
			}
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			// Embedded controls are placed first, so their bounds and colours match the rows drawn
			// below.
			PositionListControls();

			Rectangle rc;

			rc = e.ClipRectangle;
			rc.Height = itemHeight;

			AutoScrollMinSize = new Size(PreferredWidth,  PreferredHeight);

			if (!this.DesignMode)
				this.List._StartDrawTransaction();

			int index;
			// The test index - topRow <= VisibleRowCount draws one row beyond the whole visible
			// rows, so a partly visible last row is painted too.
			for (index = topRow; index < itemCollection.Count && index - topRow <= VisibleRowCount; index++)
			{
				// Rows are placed from the client top; the X offset is AutoScrollPosition.X, which
				// is zero or negative when scrolled right.
				rc.Location = new Point(AutoScrollPosition.X, (index - topRow) * itemHeight);
				rc.Size = new Size(this.DisplayRectangle.Width, itemHeight);

				// The state passed to the owner is Selected for rows in SelectStack, plus Focus
				// for the focused row.
				DrawItemState state = SelectStack.Contains(index) ? DrawItemState.Selected : DrawItemState.Default;
				if (index == itemIndex)
				{
					state |= DrawItemState.Focus;
				}
				List.OnDrawItem(e.Graphics, this.Font, rc, index, state, this.ForeColor, this.BackColor);

				//paint the focus rectangle
				if (this.Focused && index == itemIndex && _DrawFocusRect)
				{
					// The rectangle is shrunk by one pixel so the focus border stays inside the
					// row.
					rc.Inflate(-1, -1);
					ControlPaint.DrawFocusRectangle(e.Graphics, rc);
				}
			}

			//this code paints the alternating row colors
			int RowsToDraw = index - topRow;
			// Empty space below the last row is filled with alternating colours; e.g. 3 rows drawn
			// and 10 visible fill slots from y 54, and the first filler uses RowColor1 since (0 +
			// 3 - 1) % 2 is 0.
			if (RowsToDraw * this.ItemHeight <= this.ClientSize.Height)
			{
				int tot = this.VisibleRowCount - RowsToDraw;
				for (int i = 0; i <= tot; i++)
				{
					rc = this.DisplayRectangle;
					rc.Y = (i + RowsToDraw) * this.ItemHeight;
					rc.Height = itemHeight;
					solidBrush.Color = ((i + RowsToDraw - 1) % 2 == 0) ? _RowColor1 : _RowColor2;
					e.Graphics.FillRectangle(this.solidBrush, rc);
				}
			}

			if (GridLinesVertical || gridLinesHorizontal)
				DrawGridLines(e.Graphics, this.ClientRectangle);
		}

		private void DrawGridLines(Graphics g, Rectangle r)
		{
			// Vertical lines sit two pixels inside the right edge of each visible column and shift
			// with horizontal scrolling.
			if (GridLinesVertical)
			{
				for (int i = 0; i < this.List.Columns.Count; i++)
				{
					if (this.List.Columns[i].Visible)
					{
						Rectangle rc = this.List.GetColumnRectangle(i, r);
						rc.Offset(AutoScrollPosition.X, 0);
						g.DrawLine(dotPen, rc.Right - 2, rc.Top, rc.Right - 2, r.Bottom);
					}
				}
			}
			if (this.gridLinesHorizontal)
			{
				// One extra line is drawn, so the boundary below a partly visible last row also
				// shows.
				int totalrows = this.ClientSize.Height / this.ItemHeight + 1;
				for (int i = 0;i < totalrows; i++)
				{
					int y = i * this.itemHeight;
					g.DrawLine(this.dotPen, g.VisibleClipBounds.Left, y, g.VisibleClipBounds.Right, y);
				}
			}
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case (int)Win32.WM.WM_PAINT:
					base.WndProc(ref m);
					break;

				case (int)Win32.WM.WM_VSCROLL:
					// The low word of wParam is the scroll-bar code, whose values line up with
					// ScrollEventType; base handling is skipped, so vertical scrolling moves by
					// whole rows through OnScroll.
					ScrollEventType scrollCode = (ScrollEventType)LoWord(m.WParam.ToInt32());

					Win32.SCROLLINFO si = new Win32.SCROLLINFO();
					si.cbSize = Marshal.SizeOf(si);
					// The track position is read from the scroll bar, as the 16-bit position in
					// the message would cut off large offsets.
					si.fMask = (int)Win32.SIF.SIF_TRACKPOS;
					Win32.GetScrollInfo(this.Handle, (int)Win32.SB.SB_VERT, ref si);

					OnScroll(scrollCode, si.nTrackPos);
					m.Result = (IntPtr)0;
					break;

				case (int)Win32.WM.WM_HSCROLL:
					base.WndProc(ref m);
					// The footer is refreshed to stay aligned with the scrolled columns, and the
					// focused row is repainted so its focus rectangle moves with it.
					this.List.Footer.Refresh();
					this.Invalidate(GetItemRect(itemIndex));
					break;

				case (int)Win32.WM.WM_SIZE:
					// The high word of lParam is the new client height.
					int iClientHeight = HiWord(m.LParam.ToInt32());
					int LastVPos = AutoScrollVPos;
					//if there are blank rows at the bottom of the listview, scroll the content down
					if (LastVPos >= AutoScrollMinSize.Height - iClientHeight  && LastVPos != 0)
					{
						AutoScrollVPos = Math.Max(0, AutoScrollMinSize.Height - iClientHeight);
						topRow = Math.Max(0, 
							this.List.Items.Count - iClientHeight / this.itemHeight);
						this.Invalidate();
					}
					if (this.List != null)
						this.List.Footer.Invalidate();
					m.Result = (IntPtr)0;
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			// The current pointer is hit-tested, so Row is -1 when the double click is below the
			// last row.
			int Row = ListHitTest(this.PointToClient(Control.MousePosition));
			this.List.OnListDoubleClick(Row);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			this.Invalidate(GetItemRect(itemIndex));
		}
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			this.Invalidate(GetItemRect(itemIndex));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Focus is taken first so keyboard navigation follows the click; the owner hears of
			// the press before the selection changes.
			this.Focus();

			this.List.OnListMouseDown(e.X, e.Y, e.Button);

			//context menu event
			if (e.Button == MouseButtons.Right)
			{
				//dont select or deselect the row
				int Row = ListHitTest(this.PointToClient(Control.MousePosition));
				// A right click on a row that is already selected keeps the whole selection.
				if (!SelectStack.Contains(Row))
					BeginRowSelect(e.X, e.Y);
			}
			else
			{
				BeginRowSelect(e.X, e.Y);

				//desired size of the drag rectangle
				int Row = ListHitTest(this.PointToClient(Control.MousePosition));
				if (Row != -1 && _AllowRowDragging)
				{
					System.Drawing.Size dragSize = SystemInformation.DragSize;
					// The drag rectangle is centred on the press point.
					dragRect = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
				}
				else
					dragRect = Rectangle.Empty;
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragRect = Rectangle.Empty;
			drag = false;
			this.List.OnListMouseUp(e.X, e.Y, e.Button);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int Row = ListHitTest(e.X, e.Y);
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// DoDragDrop blocks until the drop ends, with the row under the pointer as
				// payload; OnDragEnter accepts only that Int32 form, and drag stops re-entry
				// meanwhile.
				if (dragRect != Rectangle.Empty && !dragRect.Contains(e.X, e.Y) && !drag)
				{
					this.List._EndEditBox();
					this.List.OnListBeginDrag();
					drag = true;
					this.DoDragDrop(Row, DragDropEffects.Move);
					drag = false;
				}
			}
			else
			{
				this.List.OnListMouseMove(e.X, e.Y, Row);
			}
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver (drgevent);

			Point p = this.PointToClient(new Point(drgevent.X, drgevent.Y));
			// Within 6 pixels of either edge a one-shot timer is started; each further DragOver
			// restarts it, so scrolling repeats while the pointer stays there.
			if (p.Y < 6)
				timer1.Start();
			if (p.Y > this.ClientSize.Height - 6)
				timer2.Start();

			int Row = ListHitTest(p);
			this.List.OnListDragOver(Row, drgevent);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop (drgevent);

			int Row = ListHitTest(this.PointToClient(new Point(drgevent.X, drgevent.Y)));
			this.List.OnListDragDrop(Row, drgevent);
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if (drgevent.Data.GetDataPresent("System.Int32"))
			{
				drgevent.Effect = DragDropEffects.Move;
			}
			else
				drgevent.Effect = DragDropEffects.None;

			base.OnDragEnter (drgevent);
		}

		private void timer1_tick(object sender, EventArgs e)
		{
			// The pointer is checked again after 250 ms, so a pointer that has left the edge does
			// not scroll; the timer then stops until the next DragOver.
			Point p = this.PointToClient(Control.MousePosition);
			if (p.Y < 6)
				this.OnScroll(ScrollEventType.SmallDecrement, 0);
			timer1.Stop();
		}

		private void timer2_tick(object sender, EventArgs e)
		{
			Point p = this.PointToClient(Control.MousePosition);
			if (p.Y > this.ClientSize.Height - 6)
				this.OnScroll(ScrollEventType.SmallIncrement, 0);
			timer2.Stop();
		}

		private void OnScroll(ScrollEventType scrollCode, int newValue)
		{
			// An empty list has no row to scroll to or to focus.
			if (itemCollection.Count == 0)
				return;
			// Moves topRow and the native position together; First, Last and the page codes also
			// move focus and selection, and step off Special rows through ItemDown or ItemUp.
			int pos = AutoScrollVPos;
			switch (scrollCode)
			{
				case ScrollEventType.First:
					if (topRow != 0)
					{
						pos = topRow = 0;
						AutoScrollVPos = pos;
					}

					// If row 0 is Special, focus is set there and ItemDown moves it to the next
					// row that is not Special.
					if ((this.List.Items[topRow].Flags & ItemFlag.Special) == ItemFlag.Special)
					{
						itemIndex = topRow;
						this.ItemDown();
						return;
					}
					DoRowSelect(topRow);
					break;

				case ScrollEventType.Last:
					// Example: 50 rows, 10 visible, height 18: the position becomes 900 - 180 =
					// 720 and topRow 40, so the last page fills the view.
					if (this.List.Items.Count < this.VisibleRowCount)
					{
						topRow = pos = 0;
					}
					else if (topRow != itemCollection.Count - this.VisibleRowCount)
					{
						pos = this.AutoScrollMinSize.Height - this.VisibleRowHeight;
						topRow = itemCollection.Count - this.VisibleRowCount;
						AutoScrollVPos = pos;
					}

					//check for trailing skipitems, these must be skipped
					if ((this.List.Items[itemCollection.Count - 1].Flags & ItemFlag.Special) == ItemFlag.Special)
					{
						itemIndex = itemCollection.Count - 1;
						this.ItemUp();
						return;
					}
					DoRowSelect(itemCollection.Count - 1);
					break;

				case ScrollEventType.SmallDecrement:
					// One row up; topRow and the position both stop at zero.
					if (pos == 0)
						break;
					pos -= itemHeight;
					pos = Math.Max(0, pos);
					if (topRow > 0)
						topRow--;
					AutoScrollVPos = pos;
					break;

				case ScrollEventType.LargeDecrement:
					if (itemIndex == 0)
						break;
					// With focus on the top row, the view pages back by VisibleRowCount - 1 rows
					// so the old top row stays visible, e.g. topRow 20 with 10 visible gives 11;
					// otherwise focus only jumps to the top row.
					if (itemIndex <= topRow)
					{
						this.Invalidate(GetItemRect(itemIndex));
						topRow = Math.Max(0, topRow - this.VisibleRowCount + 1);
						itemIndex = topRow;
						pos = Math.Max(0, pos - this.VisibleRowHeight);
						AutoScrollVPos = pos;
					}

					if ((this.List.Items[topRow].Flags & ItemFlag.Special) == ItemFlag.Special)
					{
						itemIndex = topRow;
						if (topRow == 0)
						{
							this.ItemDown();
							return;
						}
						this.ItemUp();
						return;
					}
					DoRowSelect(topRow);
					break;

				case ScrollEventType.SmallIncrement:
					// One row down; topRow stops at the last full page.
					pos += itemHeight;
					if (topRow < itemCollection.Count - this.VisibleRowCount)
						topRow++;
					AutoScrollVPos = pos;
					break;

				case ScrollEventType.LargeIncrement:
					if (itemIndex == this.List.Items.Count - 1)
						break;
					// If focus is above the last visible row it moves there; otherwise the focused
					// row becomes the top row, e.g. topRow 0, 10 visible, focus 9 gives topRow 9,
					// focus 18 and position plus 162.
					if (itemIndex < topRow + VisibleRowCount - 1)
						itemIndex = Math.Min(topRow + this.VisibleRowCount - 1, this.List.Items.Count - 1);
					else
					{
						topRow = Math.Min(itemIndex, itemCollection.Count - VisibleRowCount);
						itemIndex = Math.Min(itemIndex + VisibleRowCount - 1, this.List.Items.Count - 1);
						pos = Math.Min(pos + VisibleRowHeight - ItemHeight, AutoScrollMinSize.Height);
						AutoScrollVPos = pos;
					}

					if ((this.List.Items[itemIndex].Flags & ItemFlag.Special) == ItemFlag.Special)
					{
						if (itemIndex == this.List.Items.Count - 1)
						{
							this.ItemUp();
							return;
						}
						this.ItemDown();
						return;
					}
					DoRowSelect(itemIndex);
					break;

				case ScrollEventType.ThumbPosition: break;

				case ScrollEventType.ThumbTrack:
					// topRow is the track position divided by row height; near the bottom one more
					// row is added so the last row shows in full, and the position snaps to whole
					// rows.
					topRow = newValue / itemHeight;
					if (newValue + itemHeight >= AutoScrollMinSize.Height - this.VisibleRowHeight)
					{
						topRow++;
					}
					AutoScrollVPos = topRow * itemHeight;
					break;

				default:
					break;
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			ListMouseWheel(e);
		}

		public void ListMouseWheel(MouseEventArgs e)
		{
			// Positive delta scrolls up; nothing happens at the top scrolling up, or at the last
			// page or with a short list scrolling down.
			if (topRow == 0 && e.Delta > 0)
				return;
			if (topRow == this.List.Items.Count - this.VisibleRowCount || this.List.Items.Count < this.VisibleRowCount)
			{
				if (e.Delta < 0)
					return;
			}

			// One wheel notch reports a delta of 120, so a notch moves WheelScrollLines rows. With
			// WheelScrollLines 3 and height 18, one notch up gives delta 54. AutoScrollPosition.Y is
			// negative, so -90 + 54 = -36 and the new position is 36, while topRow goes from 5 to
			// 2.
			int rows = e.Delta * WheelScrollLines / 120;
			int delta = rows * itemHeight;
			int pos = AutoScrollPosition.Y + delta;
			topRow = Math.Max(0, topRow - delta / itemHeight);
			if (this.List.Items.Count < this.VisibleRowCount)
				topRow = 0;
			else
				topRow = Math.Min(this.List.Items.Count - this.VisibleRowCount, topRow);
			AutoScrollVPos = -pos;
		}

		//defined in WinUser.h 
		private static ScrollEventType[] _ScrollEvents =
			{								
				ScrollEventType.SmallDecrement, //SB_LINEUP - SB_LINELEFT,
				ScrollEventType.SmallIncrement, //SB_LINEDOWN - SB_LINERIGHT,
				ScrollEventType.LargeDecrement, //SB_PAGEUP - SB_PAGELEFT,
				ScrollEventType.LargeIncrement, //SB_PAGEDOWN - SB_PAGERIGHT,
				ScrollEventType.ThumbPosition,	//SB_THUMBPOSITION,
				ScrollEventType.ThumbTrack,		//SB_THUMBTRACK,
				ScrollEventType.First,			//SB_TOP- SB_LEFT,
				ScrollEventType.Last,			//SB_BOTTOM - SB_RIGHT,
				ScrollEventType.EndScroll,		//SB_ENDSCROLL
			};

		internal static int LoWord(int number)
		{
			// Low 16 bits, unsigned: 0x00050002 gives 2.
			return (number) & 0xFFFF;
		}

		public static int HiWord(int number)
		{
			// With the sign bit set the arithmetic shift keeps a negative result; otherwise the
			// high word is masked, e.g. 0x012C0200 gives 300.
			if ((number & 0x80000000) == 0x80000000)
				return number >> 16;
			else
				return (number >> 16) & 0xFFFF;
		}

		internal void ResetItems()
		{
			// Returns to the top with no focus and no selection; DeselectStackedRows also raises
			// OnSelectionChanged.
			topRow = 0;
			itemIndex = -1;
			SelectHitStart = 0;
			AutoScrollVPos = 0;
			DeselectStackedRows();
		}

		internal int ListHitTest(int x, int y)
		{
			// Without full-row select, points right of the owner's HorizontalExtent hit nothing.
			if (!this.List.FullRowSelect && x > this.List.HorizontalExtent)
				return -1;

			// y is measured from the client top, so topRow is added: topRow 10, y 40, height 18
			// gives row 12; rows past the end give -1.
			int iRow = topRow + y / this.ItemHeight;
			if (iRow >= itemCollection.Count)
				iRow = -1;
			return iRow;
		}

		internal int ListHitTest(Point p)
		{
			return ListHitTest(p.X, p.Y);
		}

		public Rectangle GetItemRect(int index)
		{
			Rectangle r = this.DisplayRectangle;
			// Rows above topRow get a negative Y; width comes from the display rectangle.
			r.Y = (index - topRow) * itemHeight;
			r.Height = itemHeight;
			return r;
		}

		internal void BeginRowSelect(int x, int y)
		{
			//get index if not skip row
			int itemIndex = ListHitTest(x, y);
			// The local itemIndex is the clicked row and hides the field of the same name; clicks
			// on Special rows change nothing.
			if (itemIndex != -1 && (Items[itemIndex].Flags & ItemFlag.Special) == ItemFlag.Special)
				return;

			if (List.SelectionMode == ListSelectionMode.Single)
			{
				DoRowSelect(itemIndex);
			}
			else
			{
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					// Ctrl toggles the clicked row and leaves other selected rows as they are.
					if (SelectStack.Contains(itemIndex))
					{
						int index = SelectStack.IndexOf(itemIndex);
						DeselectRow(index, false);
					}
					else if (itemIndex != -1)
					{
						this.SelectRow(itemIndex, false);
					}
					this.List.OnSelectionChanged();
					return;
				}
				else if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
				{
					DeselectStackedRows();
					// Shift selects the inclusive range from the anchor to the clicked row. The
					// anchor itself is kept, so further Shift-clicks extend from the same point.
					// Off the rows there is no row to reach, so nothing stays selected.
					if (itemIndex != -1)
						SelectHitStartRange(itemIndex);
					return;
				}
				else
				{
					DoRowSelect(itemIndex);
				}
			}
			// A click off the rows keeps the anchor where it was.
			if (itemIndex != -1)
				SelectHitStart = itemIndex;
		}

		internal void DoRowSelect(int itemIndex)
		{
			// The old focused row is repainted before the field changes, and the new one after, so
			// both drawings update.
			Invalidate(this.GetItemRect(this.itemIndex)); //invalidate the last item

			this.itemIndex = itemIndex; //end user index
			Invalidate(this.GetItemRect(this.itemIndex));

			// Clears every selected row, then selects the new one; with -1 or out of range, focus
			// moves and nothing stays selected.
			DeselectStackedRows();
			if (itemIndex != -1 && itemIndex < this.List.Items.Count)
			{
				this.SelectRow(itemIndex, true);
			}
		}

		internal void SelectRow(int itemIndex, bool select)
		{
			//dont select if skip flag is set, or if rows are display only
			if ((Items[itemIndex].Flags & ItemFlag.Special) != ItemFlag.Special && List.SelectionMode != ListSelectionMode.None)
				SelectStack.Add(itemIndex);

			Invalidate(this.GetItemRect(itemIndex));
			if (select)
			{
				this.List.OnSelectionChanged();
				this.List.OnAfterSelect();
			}
		}

		//use methods to set selected indices. be careful of the skip flag.
		private void DeselectRow(int index, bool select)
		{
			// index is a position in SelectStack, not a row number.
			Invalidate(this.GetItemRect((int)SelectStack[index]));
			SelectStack.RemoveAt(index);
			if (select)
				this.List.OnSelectionChanged();
		}

		internal void DeselectStackedRows()
		{
			// Removing from the end keeps the remaining positions valid; OnSelectionChanged is
			// raised once at the end, even when nothing was selected.
			for (int i = SelectStack.Count - 1; i >= 0; i--)
			{
				DeselectRow(i, false);
			}
			this.List.OnSelectionChanged();
		}

		private void SelectHitStartRange(int itemIndex)
		{
			// Selects the inclusive range in either direction, e.g. anchor 7 and row 3 select rows
			// 3 to 7, five rows, with one change event.
			for (int i = Math.Min(SelectHitStart, itemIndex); i < Math.Max(SelectHitStart, itemIndex) + 1; i++)
			{
				SelectRow(i, false);
			}
			this.List.OnSelectionChanged();
		}

		internal void SelectAllRows()
		{
			DeselectStackedRows();
			// The anchor is set to 0 so the range runs from the first row to the last.
			SelectHitStart = 0;
			int lastIndex = this.List.Items.Count - 1;
			SelectHitStartRange(lastIndex);
		}

		private void PositionListControls()
		{
			if (List == null)
				return;

			this.SuspendLayout();
			// Each embedded control is laid over its column in its row, hidden when the row is
			// above or below the client area or the column is hidden.
			foreach (EmbeddedControl ec in List.EmbeddedControls)
			{
				Rectangle r = this.List.GetColumnRectangle(ec.Column, GetItemRect(ec.Row));

				if (r.Top < 0 || !this.List.Columns[ec.Column].Visible || r.Top > this.ClientRectangle.Height)
				{
					ec.Control.Visible = false;
					continue;
				}
				else
					ec.Control.Visible = true;

				switch (ec.Dock)
				{
					case wdDockStyle.Fill:
						// Fill insets two pixels from the left and centres the control vertically.
						r.X = r.X + 2;
						r.Width = r.Width - 2;
						r.Y = r.Y + Math.Max(0, (r.Height - ec.Control.Height) / 2);
						r.Height = r.Height - 4;
						break;
					case wdDockStyle.Top:
						r.Height = ec.Control.Height;
						break;
					case wdDockStyle.Left:
						r.Width = Math.Min(r.Width - 2, ec.Control.Width);
						break;
					case wdDockStyle.Bottom:
						r.Offset(0, r.Height - ec.Control.Height);
						r.Height = ec.Control.Height;
						break;
					case wdDockStyle.Right:
						r.Offset(r.Width - 2 - ec.Control.Width, 0);
						r.Width = Math.Min(r.Width - 2, ec.Control.Width);
						break;
					case wdDockStyle.VCentre:
						r.Y = r.Y + Math.Max(0, (r.Height - ec.Control.Height) / 2);
						r.Height = r.Height - 4;
						break;
					case wdDockStyle.None:
						// None keeps the control's own size and centres it vertically in the row.
						r.Offset(0, (itemHeight - ec.Control.Height) / 2);
						r.Size = ec.Control.Size;
						break;
					case wdDockStyle.HCentre: break;
					case wdDockStyle.Center: break;
					case wdDockStyle.Centre: break;
					default: break;	
				}
				if (this.GridLinesVertical)
					r.Width -= 2;

				ec.Control.Bounds = r;

				if (!ec.SelfColor)
				{
					// Controls without their own colour follow selection or the alternating row
					// colours, with even rows taking RowColor2.
					if (this.List.SelectedIndices.Contains(ec.Row))
						ec.Control.BackColor = highlightColor;
					else
						if (ec.Row % 2 == 0)
							ec.Control.BackColor = this.List.RowColor2;
						else
							ec.Control.BackColor = this.List.RowColor1;
				}
				else
					if(!(ec.Control is ComboBox || ec.Control is TextBox))
					{
						if (this.List.SelectedIndices.Contains(ec.Row))
							ec.Control.BackColor = System.Drawing.SystemColors.Highlight;
						else
							ec.Control.BackColor = System.Drawing.SystemColors.Window;
					}
				
			}
			this.ResumeLayout();
		}

		//*******************KEYBOARD EVENTS***************************


		protected override bool IsInputKey(Keys keyData)
		{
			// Up and Down are claimed as input keys so they reach OnKeyDown instead of moving
			// focus away.
			if ((keyData & Keys.Down) == Keys.Down || (keyData & Keys.Up) == Keys.Up)
				return true;
			return base.IsInputKey (keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Home, End and the page keys use OnScroll codes, arrows use ItemUp and ItemDown, and
			// Space toggles the focused row without moving the anchor.
			switch (e.KeyCode)
			{
				case Keys.End:
					this.OnScroll(ScrollEventType.Last, 0);
					e.Handled = true;
					break;
				case Keys.Home:
					this.OnScroll(ScrollEventType.First, 0);
					e.Handled = true;
					break;
				case Keys.PageDown:
					this.OnScroll(ScrollEventType.LargeIncrement, 0);
					e.Handled = true;
					break;
				case Keys.PageUp:
					this.OnScroll(ScrollEventType.LargeDecrement, 0);
					e.Handled = true;
					break;
				case Keys.Down:
					ItemDown();
					e.Handled = true;
					break;
				case Keys.Up:
					ItemUp();
					e.Handled = true;
					break;
				//select or deselect the focused item
				case Keys.Space:
					if (SelectStack.Contains(itemIndex))
					{
						int index = SelectStack.IndexOf(itemIndex);
						DeselectRow(index, false);
					}
					else if (itemIndex != -1 && itemIndex < this.List.Items.Count)
					{
						this.SelectRow(itemIndex, false);
					}
					this.List.OnSelectionChanged();

					e.Handled = true;
					break;
				default:
					base.OnKeyDown(e);
					break;
			}
		}
		
		private void ItemUp()
		{
			//cant move back more than the first
			if (itemIndex > 0)
			{
				// Focus moves to the nearest row above that is not Special, or stays put if there
				// is none.
				FindSkippedItemIndexUp(itemIndex);//change itemindex to the previous if skip flag is true
				if (this.List.SelectionMode == ListSelectionMode.Multiple)
				{
					// In multiple mode Ctrl moves focus only, Shift reselects from the anchor, and
					// no modifier selects the row alone.
					if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
					{
						this.Invalidate(GetItemRect(itemIndex));
					}
					else if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
					{
						DeselectStackedRows();
						SelectHitStartRange(itemIndex);
					}
					else
						DoRowSelect(itemIndex);
								
					// The anchor moves only with no modifier held, so Shift ranges keep their
					// start.
					if (Control.ModifierKeys == Keys.None)
						SelectHitStart = itemIndex;
				}
				else
					DoRowSelect(itemIndex);

				//if outside the topRow, scroll
				if (itemIndex < topRow)
				{
					// Scrolls a row at a time until the focus is visible, e.g. topRow 5 and focus
					// 3 give two steps.
					int numSkipped = topRow - itemIndex;
					for (int i = 0; i < numSkipped; i++)
					{
						this.OnScroll(ScrollEventType.SmallDecrement, 0);
					}
				}
			}
		}

		private void ItemDown()
		{
			if (itemIndex < this.List.Items.Count - 1)
			{
				// Focus moves to the next row down that is not Special; the modifiers then work as
				// in ItemUp.
				FindSkippedItemIndex(itemIndex);
				if (this.List.SelectionMode == ListSelectionMode.Multiple)
				{
					if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
					{
						this.Invalidate(GetItemRect(itemIndex));
					}
					else if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
					{
						DeselectStackedRows();
						SelectHitStartRange(itemIndex);
					}
					else
						DoRowSelect(itemIndex);
					
					if (Control.ModifierKeys == Keys.None)
						SelectHitStart = itemIndex;
				}
				else
					DoRowSelect(itemIndex);

				//if outside the topRow, scroll
				if (itemIndex > topRow + this.VisibleRowCount - 1)
				{
					// Example: topRow 0, 10 visible, focus 11 gives 11 - 9 = 2 one-row steps.
					int numSkipped = itemIndex - (topRow + VisibleRowCount - 1);
					for (int i = 0; i < numSkipped; i ++)
					{
						this.OnScroll(ScrollEventType.SmallIncrement, 0);
					}
				}
			}
		}

		//call before highlighting an item, will return the first lowest
		//valid non-skipped item
		private void FindSkippedItemIndex(int cItemIndex)
		{
			int i = cItemIndex;
			// Scans from the row after cItemIndex; e.g. rows 4 and 5 Special and start 3 give 6,
			// and if every later row is Special, i reaches Count and focus stays.
			while (i++ < this.List.Items.Count - 1)
			{
				if ((Items[i].Flags & ItemFlag.Special) != ItemFlag.Special)
					break;
			}
			if (i == this.List.Items.Count)
			{
				itemIndex = cItemIndex;
				return;
			}

			this.Invalidate(GetItemRect(cItemIndex));
			itemIndex = i;
			this.Invalidate(GetItemRect(itemIndex));
		}

		//same as above, goes up
		private void FindSkippedItemIndexUp(int cItemIndex)
		{
			int i =cItemIndex;
			// Scans upward; if every earlier row is Special, i ends at -1 and focus stays where it
			// was.
			while (i-- > 0)
			{
				if ((Items[i].Flags & ItemFlag.Special) != ItemFlag.Special)
					break;
			}
			if (i < 0)
			{
				itemIndex = cItemIndex;
				return;
			}

			this.Invalidate(GetItemRect(cItemIndex));
			itemIndex = i;
			this.Invalidate(GetItemRect(itemIndex));
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here when disposing is true.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

	}
}
