/*
 * A list control built from three docked parts: a header strip of column controls at the top, a
 * row list filling the middle, and a footer at the bottom. Most appearance properties are passed
 * straight through to the header or the list. The list reports user actions back through the
 * internal On* methods, which wrap the data in event arguments and raise the matching public
 * events. UpdateLayout places the visible column controls left to right, and can stretch them to
 * fill the width. Controls can also be embedded over cells: they are kept in an ArrayList, added
 * as children of the list, and their mouse events are routed back into the listing's events.
 */
namespace torveTec.wdListingCtrl {
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms.Design;

using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;

using System.Runtime.CompilerServices;



	/// <summary>
	/// The designer class nested at the end of this file hides BorderStyle, BackgroundImage and
	/// BackgroundImageLayout from the property grid.
	/// </summary>
	[Designer(typeof(wdListingCtrl.wdListingCtrlDesigner))]
	public class wdListingCtrl : System.Windows.Forms.UserControl {

	#region Public Properties

		/// <summary>
		/// Content visibility makes the designer write out the columns inside the collection rather
		/// than assign the property, which has no setter.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public lvColumnCollection Columns {
			get { return m_columns; }
		}

		/// <summary>
		/// Only stored here; it starts at -1 (see m_nSortCol).
		/// </summary>
		public int SortColumn {
			get { return m_nSortCol; }
			set { m_nSortCol = value; }
		}
		
		[DefaultValue(false)]
		public bool AllowHideColumns {
			get { return m_bAllowHideColumns; }
			set { m_bAllowHideColumns = value; }
		}
		
		[Browsable(false), DefaultValue(false)]
		public int DropTargetIndex {
			get { return m_nDropTargetIndex; } set { m_nDropTargetIndex = value; }
		}
		
		[Browsable(false)]
		public ListItemCollection Items {
			get { return m_wdList.Items; }
		}

		[Browsable(false)]
		public ArrayList SelectedIndices {
			get { return m_wdList.SelectedIndices; }
		}

		[Browsable(false)]
		public int HorizontalExtent {
			// Reports the list's preferred width, which is not necessarily the width it currently
			// shows.
			get { return m_wdList.PreferredWidth; }
		}
		
		private Color m_clrBorder = SystemColors.GradientActiveCaption;

		[Category ("Appearance")]
		public Color BorderColor {
			get { return m_clrBorder; }
			set { 
				m_clrBorder = value;
				Invalidate();
			}
		}
		
		private bool m_bBorder;
		
		[Category ("Appearance")]
		[DefaultValue(false)]
		[Description("Draw a Single Border in BorderColor")]
		public bool Border {
			get { return m_bBorder; }
			// Turning the border on shrinks the client size by one system border width and height,
			// for example a 462x234 control with a 1x1 border gets a 461x233 client area. Turning
			// it off only repaints; the size is left as it is.
			set { 
				m_bBorder = value; 
				if (m_bBorder)
					ClientSize = new Size(Width - SystemInformation.BorderSize.Width, Height - SystemInformation.BorderSize.Height);				
				Invalidate();
			}
		}

		/// <summary>
		/// The docked header, list and footer are laid out inside DisplayRectangle, so insetting it
		/// by the border size keeps them off the frame that OnPaint draws.
		/// </summary>
		public override Rectangle DisplayRectangle {
			get {
				Rectangle rc = ClientRectangle;
				if (Border) {
					Size size = SystemInformation.BorderSize;
					rc.Inflate(-size.Width, -SystemInformation.BorderSize.Height);
				}
				return rc;
			}
		}
		
		internal wdHeader Header {
			get { return m_Header; }
		}
		private wdHeader m_Header;

		[Category("Header")]
		public bool ShowHeader {
			get { return m_bShowHeader; } 
			// The chained assignment keeps the stored flag and the header's Visible in step; the
			// getter returns the flag, not Header.Visible.
			set { m_bShowHeader = Header.Visible = value; }
		}

		[Category("Header")]
		public int HeaderHeight {
			get {return Header.Height;} 
			set {Header.Height = value;}
		}
		 
		[Category("Header")]
		public Color GradientColor1 {
			get {return Header.GradientStartColor;} 
			set {Header.GradientStartColor = value;}
		}
		 
		[Category("Header")]
		public Color GradientColor2 {
			get {return Header.GradientEndColor;} 
			set {Header.GradientEndColor = value;}
		}
		 
		[Category("Header")]
		public Color TextHiColor {
			get {return Header.TextHiColor;} 
			set {Header.TextHiColor = value;}
		}
		 
		[Category("Header")]
		public Color StrokeColor {
			get {return Header.StrokeColor;} 
			set {Header.StrokeColor = value;}
		}
		 
		[Category("Header")]
		public Color StrokeHiColor {
			get {return Header.StrokeHiLightColor;} 
			set {Header.StrokeHiLightColor = value;}
		}

		[Category("Header")]
		public Color SortColor {
			get {return Header.SortColor;} 
			set {Header.SortColor = value;} 
		}
		
		[Category("Header")]
		public Color HeaderBackColor {
			get {return Header.BackColor;} 
			set {Header.BackColor = value;}
		}
	
		[Browsable(false), Category("List")]
		public wdList ListControl  {
			get { return m_wdList; }
		}
	
		[Category("List"), DefaultValue(true), Description ("True for the control to draw the focus rectangle, fasle for OwnerDraw")]		
		public bool DrawFocusRect  { 
			get { return m_wdList._DrawFocusRect; }
			set { m_wdList._DrawFocusRect = value; }
		}

		[Category("List"), DefaultValue(false)]	
		public bool GridLinesVertical {
			get {return m_wdList.GridLinesVertical;} 
			set { m_wdList.GridLinesVertical = value;}
		}

		[Category("List"), DefaultValue(false)]		
		public bool GridLinesHorizontal {
			get { return m_wdList.GridLinesHorizontal; }
			set { m_wdList.GridLinesHorizontal = value; }
		}

		[Category("List"), DefaultValue(18)]		
		public int ItemHeight {
			get {return m_wdList.ItemHeight;} 
			set {m_wdList.ItemHeight = value;}
		}
		
		[Category("List")]
		public Color GridLineColor {
			get {return m_wdList.GridLineColor;} 
			set {m_wdList.GridLineColor = value;}
		}
		
		[Category("List")]
		public Color SelectionColor {
			get {return m_wdList.HighlightColor;} 
			set {m_wdList.HighlightColor = value;}
		}
		
		[Category("List")]
		public Color SelectionTextColor {
			get {return m_wdList.SelectionTextColor;} 
			set {m_wdList.SelectionTextColor = value;}
		}
		
		[Category("List")]
		public Color RowColor1 {
			get {return m_wdList.RowColor1;} 
			set { m_wdList.RowColor1 = value; }
		}
		
		[Category("List")]
		public Color RowColor2 {
			get {return m_wdList.RowColor2;} 
			set {m_wdList.RowColor2 = value;}
		}
		
		[Category("List"), DefaultValue(true)]
		public bool FullRowSelect {
			get {return m_wdList.FullRowSelect;} 
			set {m_wdList.FullRowSelect = value;}
		}
		
		[Category("List")]
		public ListSelectionMode SelectionMode {
			// Only stored on this control; nothing shown here passes it to the list.
			get { return m_selMode; }
			set { m_selMode = value; }
		}
		
		[DefaultValue(false)]
		public bool ColumnsFillWidth {
			get { return m_wdList.ColumnsFillWidth; }
			set { 
				m_wdList.ColumnsFillWidth = value;
				// When columns fill the width, ResizeRedraw makes a resize repaint the whole
				// control rather than only the newly exposed area.
				ResizeRedraw = value;
			}
		}
		
		[Category("List"), DefaultValue(false)]
		public bool AllowDragDrop {
			get { return m_wdList.AllowRowDragging; }
			set { m_wdList.AllowRowDragging = value; }
		}

		[Browsable(false)]
		public wdFooter Footer {
			get { 
				return m_Footer;
			}
		}
		
		[DefaultValue(true)]
		public bool ShowFooter {
			get { 
				// Reads and writes the footer's own Visible, with no separate flag as ShowHeader
				// has.
				return Footer.Visible;
			}
			set { 
				Footer.Visible = value;
			}
		}
		
	#endregion
	
	#region 	Definitions & Declarations

		/// <summary>
		/// Holds EmbeddedControl records. The index returned by AddEmbeddedControl is the record's
		/// position at the time it was added; later removals shift it.
		/// </summary>
		private ArrayList m_arEmbedded = new ArrayList();
		[Browsable(false)]
		public ArrayList EmbeddedControls {
			get {
				return m_arEmbedded;
			}
		}

				
		private Rectangle m_rectDrop;
		private	lvColumnCollection	m_columns;
		/// <summary>
		/// The order matters. InitializeComponent creates the header, list and footer, and sets
		/// Footer.Ctrl to null. Only after that can the columns collection be created and the
		/// back-references from the list and the footer be set.
		/// </summary>
		public wdListingCtrl() : base()	{
			InitializeComponent();

			// The control paints itself completely during WM_PAINT and can take focus.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Selectable, true);
			
			m_columns = new lvColumnCollection(this);
			m_wdList.List = this;
			Footer.Ctrl = this;
		}

		protected override void OnLoad (EventArgs e) {
			base.OnLoad (e);
		}

		/// <summary>
		/// Columns read as hidden while the control is, so a header laid out then is laid out
		/// again once the control shows.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged(e);
			if (Visible)
				UpdateLayout();
		}

		//-- Border
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint (e);
			if (Border) {
				Rectangle rc = ClientRectangle;
				// DrawRectangle covers Width+1 by Height+1 pixels, so taking one away keeps the
				// right and bottom edges inside the client area; a 462x234 client draws from 0 to
				// 461.
				rc.Width -= 1; rc.Height -=1;
				Pen p = new Pen(BorderColor);
				e.Graphics.DrawRectangle(p, rc);
				p.Dispose();
			}
		}
		
		/// <summary>
		/// Columns start one pixel left of the list's display X. nDiff is the slack between the
		/// control width and the list's preferred width, less the scrollbar width when rows
		/// overflow. Each visible column whose Stretch is in (0,1] gets nDiff*Stretch added,
		/// truncated, with a floor of 30. Example: Width 462, PreferredWidth 400, PreferredHeight
		/// 500 over Height 234, scrollbar 17 gives nDiff 45. A width-100 column with Stretch 0.5
		/// becomes 122. A negative nDiff shrinks columns. Hidden columns take no space.
		/// </summary>
		internal void UpdateLayout() {
			int nLeft = m_wdList.DisplayRectangle.X -1;
			// Refreshes Width and Height from the window before they are used below.
			UpdateBounds();
			int nDiff = Width - m_wdList.PreferredWidth;
			if (m_wdList.PreferredHeight > Height) {
				nDiff -= SystemInformation.VerticalScrollBarWidth;
			}
			foreach(lvColumn col in Columns) {
				if (col.Visible) {
					col.Location = new Point(nLeft, 0);
					if(ColumnsFillWidth && nDiff != 0 && col.Stretch > 0.0f && col.Stretch <= 1.0f) {
						col.Width += (int) (nDiff * col.Stretch);
						col.Width = Math.Max(30, col.Width);
					}
					col.Size = new Size(col.Width, Header.Height);
					nLeft += col.Width;
				}
			}
		}

		/// <summary>
		/// Returns the column located at the given screen point. 
		/// This method returns null if no column was found.
		/// </summary>
		private lvColumn GetColumnAt(Point pt) {
			Point pt2;
			foreach(lvColumn col in Columns) {
				if (col.Visible) {
					// The screen point goes into each column's client space, and Y is forced to 1
					// so only the horizontal position counts; a point over a list row still finds
					// its column.
					pt2 = col.PointToClient(pt);pt2.Y=1;
					if (col.ClientRectangle.Contains(pt2)) {
						return col;
					}
				}
			}
			return null;
		}

	#endregion
	
	#region 	Public Methods
	
		public void Reset() {
			// The list's scroll position and selection are reset before the items are cleared.
			m_wdList.ResetItems();
			// Embedded controls are removed before the items they sit on are cleared.
			ClearEmbeddedControls();
			Items.Clear();
			Footer.Refresh();
			UpdateLayout();
		}
		
		/// <summary>
		/// Returns the 0-based item index located at the given X/Y pixel position.
		/// </summary>
		/// <remarks>This method returns -1 if no item is found.</remarks>
		public int IndexAt(int x, int y) {
			return m_wdList.ListHitTest(x, y);
		}
		
		/// <summary>
		/// Returns the 0-based item index located at the given point.
		/// </summary>
		/// <remarks>This method returns -1 if no item is found.</remarks>
		public int IndexAt(Point pt) {
			return m_wdList.ListHitTest(pt.X, pt.Y);
		}
		

		/// <summary>
		/// Adds up the widths of visible columns before nCol. With widths 100, 80, 60 and nCol 1,
		/// the result is X = rcBounds.X+100, width 80. If nCol is hidden or out of range, the loop
		/// never breaks: X ends past the last visible column and the width is that column's.
		/// </summary>
		public Rectangle xGetColumnRectangle(int nCol, Rectangle rcBounds) {
			int nLeft = 0;
			int nWidth = 0;
			for(int i=0; i < Columns.Count; i++) {
				lvColumn col = Columns[i];
				if (col.Visible)
				{
					nWidth = col.Width;
					if (i == nCol)
						break;
					nLeft += col.Width;
				}
			}
			return new Rectangle(rcBounds.X + nLeft, rcBounds.Y, nWidth, rcBounds.Height);
		}
		
		/// <summary>
		/// While the header is hidden, every column counts, whatever its Visible state. If nCol is
		/// not reached, the result sits at 0,0 with a negative height (-rcBounds.Height) and the
		/// last counted column's width, so callers can tell a miss by Height &lt; 0.
		/// </summary>
		public Rectangle GetColumnRectangle(int nCol, Rectangle rcBounds) {
			Rectangle rect = Rectangle.Empty;
			
			bool bCol = false; int nLeft = 0;int nWidth = 0;
			for(int i=0; i < Columns.Count; i++) {
				lvColumn col = Columns[i];
				if (col.Visible || !ShowHeader)
				{
					nWidth = col.Width;
					if (i == nCol)
					{
						bCol = true;
						break;
					}
					nLeft += col.Width;
				}
			}
			if (bCol)
				rect = new Rectangle(rcBounds.X + nLeft, rcBounds.Y, nWidth, rcBounds.Height);
			else
				rect = new Rectangle(0,0, nWidth, -rcBounds.Height);
				
			return rect;  
		}

		/// <summary>
		/// Moves the visible columns from nCol onward into place starting at nLeft; earlier columns
		/// and all sizes stay as they are.
		/// </summary>
		internal void MoveColumnsFrom(int nCol, int nLeft) {
			int nX = nLeft;
			//Start with the modified column to recalculate locations
			for(int i=nCol; i < Columns.Count; i++) {
				if (Columns[i].Visible) {
					Columns[i].Location = new Point(nX, 0);
					nX += Columns[i].Width;
				}
			}
		}
		
		internal void EnsureColumnVisible() {
		}

		// Called by the list before it paints its rows; nothing needs preparing.
		internal void _StartDrawTransaction() {
		}

		// Called by the list before a row drag begins; the listing has no edit box to close.
		internal void _EndEditBox() {
		}

		/// <summary>
		/// Selects all items.
		/// </summary>
		public void SelectAll() {
			m_wdList.SelectAllRows();
		}
		/// <summary>
		/// Selects an item.
		/// </summary>
		/// <remarks>For Multiple, this deselects all but defined item.</remarks>
		public void SelectItem(int index) {
			m_wdList.DoRowSelect(index);
		}
		/// <summary>
		/// Causes the defined item to be redrawn.
		/// </summary>
		public void InvalidateItem(int index) {
			// Repaints only that row's rectangle instead of the whole list.
			m_wdList.Invalidate(m_wdList.GetItemRect(index));
		}
		/// <summary>
		/// Ensures the defined item is visible.
		/// </summary>
		public void EnsureItemVisible(int index, bool select) {
			m_wdList.ScrollToRow(index, select);
		}

		/// <summary>
		/// The menu is the header's ContextMenuStrip. Cancelling suppresses it when hiding is not
		/// allowed. It is rebuilt on every opening so the checks show the current visibility. Each
		/// Tag holds the column index, and the label falls back to the column Name when Text is
		/// empty.
		/// </summary>
		private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			if (!AllowHideColumns) {
				e.Cancel = true;
				return;
			}
			contextMenuStrip1.Items.Clear();
			ToolStripMenuItem item;
			foreach(lvColumn col in Columns) {
				item = new ToolStripMenuItem();
				item.Text = (col.Text == String.Empty ? col.Name : col.Text);
				item.Checked = col.Visible;
				item.Tag = Columns.IndexOf(col);
				item.Click += new EventHandler(this.OnToggleVisible);
				contextMenuStrip1.Items.Add(item);
			}
			e.Cancel = false;
		}

		private void OnToggleVisible(object sender, EventArgs e) {
			// CheckOnClick is not set, so Checked still holds the state from before the click, and
			// negating it toggles the column. The event then fires, layout is recomputed, and
			// Refresh repaints at once.
			int nIdx = (int) ((ToolStripMenuItem)sender).Tag;
			Columns[nIdx].Visible = !((ToolStripMenuItem)sender).Checked;
			OnColumnVisibleChanged(nIdx);
			UpdateLayout();
			Refresh();
		}

	#endregion

		internal Rectangle DropRect {
			get { return m_rectDrop; }
			set { m_rectDrop = value; }
		}

		internal void InitDropLocation() {
			m_rectDrop = Rectangle.Empty;
		}
		
		/// <summary>
		/// DrawReversibleLine inverts screen pixels, so m_rectDrop must be in screen coordinates.
		/// Drawing the same line a second time erases it. The line is vertical at X, from Y down to
		/// Y+Height.
		/// </summary>
		internal void DrawDropLocation () {
			ControlPaint.DrawReversibleLine(new Point(m_rectDrop.X, m_rectDrop.Y), new Point(m_rectDrop.X, m_rectDrop.Y + m_rectDrop.Height), Color.OrangeRed);
		}

#region 	Designer generated code - Listing Control

		/// <summary>
		/// Empty hooks for subclasses. During drag-over the hook runs before the public event; on
		/// drop it runs after it.
		/// </summary>
		protected virtual void DoDragOver(ListDragEventArgs e) {
		}
		protected virtual void DoListDragDrop(ListDragEventArgs e) {
		}

		protected override void Dispose( bool disposing ) {
			if (disposing && components != null) {
				// components owns the image list and the context menu; the child controls are
				// disposed by the base class.
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// The list (Fill) is added first and the header last. Docking starts from the last child,
		/// so the header takes the top, the footer the bottom, and the list the space left over.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_Footer = new torveTec.wdListingCtrl.wdFooter();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_wdList = new torveTec.wdListingCtrl.wdList();
			this.m_Header = new torveTec.wdListingCtrl.wdHeader();
			this.SuspendLayout();
			
			this.m_Footer.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.m_Footer.Ctrl = null;
			this.m_Footer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_Footer.Location = new System.Drawing.Point(0, 210);
			this.m_Footer.Name = "_footer";
			this.m_Footer.Size = new System.Drawing.Size(462, 24);
			this.m_Footer.TabIndex = 1;
			
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			
			this.m_wdList.AllowDrop = true;
			this.m_wdList.AutoScrollVPos = 0;
			this.m_wdList.BackColor = System.Drawing.Color.White;
			this.m_wdList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_wdList.FullRowSelect = true;
			this.m_wdList.GridLinesHorizontal = false;
			this.m_wdList.Location = new System.Drawing.Point(0, 32);
			this.m_wdList.Name = "_wdList";
			this.m_wdList.Size = new System.Drawing.Size(462, 178);
			this.m_wdList.TabIndex = 2;
			this.m_wdList.Text = "wdList1";
			
			this.m_Header.ContextMenuStrip = this.contextMenuStrip1;
			this.m_Header.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_Header.GradientStartColor = System.Drawing.Color.White;
			this.m_Header.GradientEndColor = System.Drawing.Color.Silver;
			this.m_Header.Location = new System.Drawing.Point(0, 0);
			this.m_Header.Name = "_wdHeader";
			this.m_Header.Size = new System.Drawing.Size(462, 32);
			this.m_Header.SortColor = System.Drawing.Color.RosyBrown;
			this.m_Header.StrokeColor = System.Drawing.Color.LightSlateGray;
			this.m_Header.StrokeHiLightColor = System.Drawing.Color.MediumBlue;
			this.m_Header.TabIndex = 0;
			this.m_Header.TabStop = false;
			this.m_Header.TextHiColor = System.Drawing.Color.MediumBlue;
			this.m_Header.ToggledColumn = null;
			
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_wdList);
			this.Controls.Add(this.m_Footer);
			this.Controls.Add(this.m_Header);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "wdListingCtrl";
			this.Size = new System.Drawing.Size(462, 234);
			this.ResumeLayout(false);
        }

		[Category("wdListingCtrl")]
		public event DrawItem DrawItem;

		/// <summary>
		/// Only the item's Text is drawn by the default path, vertically centred, in system
		/// highlight colours when selected and black on white otherwise. The ForeColor and
		/// BackColor arguments are used only when a handler is attached.
		/// </summary>
		internal void OnDrawItem(Graphics g, Font font, Rectangle rc, int nItemIndex, DrawItemState state, Color ForeColor, Color BackColor)
		{
		DrawItemEventArgs de;
			if (DrawItem != null) {
				// The handler gets the colours passed in by the list. After the handler runs, no
				// default drawing is done.
				de = new DrawItemEventArgs(g, font, rc, nItemIndex, state, ForeColor, BackColor);
				DrawItem(this, de);
				return;
			}
			//--- Default draw item when no owner drawing
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			
			//-- Default draw for Selected
			if ((state & DrawItemState.Selected) == DrawItemState.Selected) {
				g.FillRectangle(SystemBrushes.Highlight, rc);
				g.DrawString(Items[nItemIndex].Text, font, SystemBrushes.HighlightText, rc, sf);
			}
			else {	//-- Default draw for items
				g.FillRectangle(Brushes.White, rc);
				g.DrawString(Items[nItemIndex].Text, font, Brushes.Black, rc, sf);
			}
			sf.Dispose();
		}
		
		[Category("wdListingCtrl")]
		public event ListMouseDownEventHandler ListMouseDown;

		protected virtual void OnListMouseDown(ListMouseDownEventArgs e)
			{if (ListMouseDown != null) ListMouseDown(this, e);}
		
		internal void OnListMouseDown(int x, int y, MouseButtons button)
		{
			// The hit test uses list client coordinates and gives -1 when the point is on no row.
			int idx = IndexAt(x, y);
			ListMouseDownEventArgs e = new ListMouseDownEventArgs(x, y, button, idx);
			OnListMouseDown(e);
		}

		[Category("wdListingCtrl")]
		public event ListMouseUpEventHandler ListMouseUp;
		/// <summary>
		/// Mouse-up reuses the mouse-down argument type.
		/// </summary>
		protected virtual void OnListMouseUp(ListMouseDownEventArgs e)
			{if (ListMouseUp != null) ListMouseUp(this, e);}
		internal void OnListMouseUp(int x, int y, MouseButtons button)
		{
			int idx = IndexAt(x, y);
			ListMouseDownEventArgs e = new ListMouseDownEventArgs(x, y, button, idx);
			OnListMouseUp(e);
		}
		
		internal void OnListDoubleClick(int nItemIndex)
		{
			ItemClickedEventArgs e = new ItemClickedEventArgs(nItemIndex);
			OnListDoubleClick(e);
		}
		
		[Category("wdListingCtrl"), Description]
		public event ListDoubleClickEventHandler ListDoubleClick;
		protected virtual void OnListDoubleClick(ItemClickedEventArgs e)
			{if (ListDoubleClick != null) ListDoubleClick(this, e);}
		
		internal void OnListMouseMove(int x, int y, int nItem)
		{
			// The list point is turned into screen coordinates because GetColumnAt compares against
			// each column in that column's own client space.
			lvColumn col =GetColumnAt(m_wdList.PointToScreen(new Point(x, y)));
			// col is null when the point is over no visible column; no button is reported.
			ListMouseRowColumnEventArgs e = new ListMouseRowColumnEventArgs(x, y, nItem, col, MouseButtons.None);
			OnListMouseMove(e);
		}
		
		[Category("wdListingCtrl")]
		public event ListMouseMoveEventHandler ListMouseMove;
		protected virtual void OnListMouseMove(ListMouseRowColumnEventArgs e)
			{if (ListMouseMove != null) ListMouseMove(this, e);}
			
		internal void OnSelectionChanged() {
			OnSelectionChanged(EventArgs.Empty);
		}
		
		[Category("wdListingCtrl")]
		public event SelectionChangedEventHandler SelectionChanged;
		protected virtual void OnSelectionChanged(EventArgs e) {
			if (SelectionChanged != null) {
				SelectionChanged(this, e);
			}
		}
		
		internal void OnAfterSelect() {
			OnAfterSelect(EventArgs.Empty);
		}
		
		[Category("wdListingCtrl")]
		public event AfterSelectEventHandler AfterSelect;
		protected virtual void OnAfterSelect(EventArgs e) {
			if (AfterSelect != null) {
				AfterSelect(this, e);
			}
		}
		
		internal void OnListDragOver(int index, DragEventArgs e) {
			ListDragEventArgs re = new ListDragEventArgs(index, e);
			DoDragOver(re);
			OnListDragOver(re);
		}
		
		[Category("wdListingCtrl")]
		public event ListDragOverEventHandler ListDragOver;
		protected virtual void OnListDragOver(ListDragEventArgs e) {
			if (ListDragOver != null) {
				ListDragOver(this, e);
			}
		}
		
		internal void OnListDragDrop(int index, DragEventArgs e) {
			ListDragEventArgs re = new ListDragEventArgs(index, e);
			OnListDragDrop(re);
			DoListDragDrop(re);
		}
		[Category("wdListingCtrl")]
		public event ListDragOverEventHandler ListDragDrop;
		protected virtual void OnListDragDrop(ListDragEventArgs e) {
			if (ListDragDrop != null) {
				ListDragDrop(this, e);
			}
		}

		internal void OnListBeginDrag() {
			OnListBeginDrag(EventArgs.Empty);
		}
		[Category("wdListingCtrl")]
		public event EventHandler ListBeginDrag;
		protected virtual void OnListBeginDrag(EventArgs e) {
			if (ListBeginDrag != null) {
				ListBeginDrag(this, e);
			}
		}

		internal void OnColumnHeaderClicked(int nColumnIndex) {
			ItemClickedEventArgs e = new ItemClickedEventArgs(nColumnIndex);
			OnColumnHeaderClicked(e);
		}
		[Category("wdListingCtrl"), Description("Occurs when a column header is clicked")]
		public event ColumnHeaderClickedEventHandler ColumnHeaderClicked;
		protected virtual void OnColumnHeaderClicked(ItemClickedEventArgs e) {
			if (ColumnHeaderClicked != null) {
				ColumnHeaderClicked(this, e);
			}
		}

		/// <summary>
		/// Returns true only when a handler is attached and has been raised, so the caller can tell
		/// whether custom painting took place.
		/// </summary>
		internal bool OnPaintColumnHeader(PaintColumnHeaderEventArgs e) {
			if (PaintColumnHeader != null) {
				RaisePaintColumnHeader(e);
				return true;
			}
			return false;
		}
		[Category("wdListingCtrl")]
		public event ColumnHeaderPaintEventHandler PaintColumnHeader;
		protected virtual void RaisePaintColumnHeader(PaintColumnHeaderEventArgs e) {
			if (PaintColumnHeader != null) {
				PaintColumnHeader(this, e);
			}
		}

		internal void OnColumnVisibleChanged(int nColumnIndex) {
			ItemClickedEventArgs e = new ItemClickedEventArgs(nColumnIndex);
			OnColumnVisibleChanged(e);
		}
		[Category("wdListingCtrl"), Description("Occurs when a column's visible state changes")]
		public event ColumnHeaderClickedEventHandler ColumnVisibleChanged;
		protected virtual void OnColumnVisibleChanged(ItemClickedEventArgs e) {
			if (ColumnVisibleChanged != null) {
				ColumnVisibleChanged(this, e);
			}
		}

		/// <summary>
		/// Same pattern as the header: returns true only when a PaintFooter handler was raised.
		/// </summary>
		internal bool OnPaintFooter(PaintEventArgs e) {
			if (PaintFooter != null) {
				RaisePaintFooter(e);
				return true;
			}
			return false;
		}
		[Category("wdListingCtrl")]
		public event PaintEventHandler PaintFooter;
		protected virtual void RaisePaintFooter(PaintEventArgs e) {
			if (PaintFooter != null) {
				PaintFooter(this, e);
			}
		}

		//Designer
		public class wdListingCtrlDesigner : System.Windows.Forms.Design.ControlDesigner {
			/// <summary>
			/// The three properties are removed from the grid before the base filtering runs.
			/// </summary>
			protected override void PostFilterProperties(IDictionary properties) {
				properties.Remove("BorderStyle");
				properties.Remove("BackgroundImage");
				properties.Remove("BackgroundImageLayout");
				base.PostFilterProperties(properties);
			}
		}
		
		//--Controls that float over the underlying Listing Control
		public int AddEmbeddedControl(Control c, int row, int col) {
		return AddEmbeddedControl(c, row, col, wdDockStyle.Fill,
			false, false);
		}

		/// <summary>
		/// Rejects a null control, and a row or column at or past the current counts; negative
		/// indices are not checked. Duplicate cells are accepted, and GetEmbeddedControl returns
		/// the first one. Dock and SelfColor are only stored here; WantFocus is read on mouse-up.
		/// The control becomes a child of the list, so it is positioned in the list's coordinates.
		/// </summary>
		public int AddEmbeddedControl(Control c, int row, int col, wdDockStyle dock, bool wantFocus, bool selfColor)
		{
			if (c == null) throw new ArgumentNullException();
			if (col >= Columns.Count || row >= Items.Count) throw new ArgumentOutOfRangeException();
			EmbeddedControl ec = new EmbeddedControl();
			ec.Control = c;
			ec.Column = col;
			ec.Row = row;
			ec.Dock = dock;
			ec.WantFocus = wantFocus;
			ec.SelfColor = selfColor;
			int ret = m_arEmbedded.Add(ec);
			
			//--Convert to ListbCtrl mouse events, keep ListbCtrl 'focused'.
			c.MouseDown += new MouseEventHandler(this.OnEmbeddedControlMouseDown);
			c.MouseUp += new MouseEventHandler(this.OnEmbeddedControlMouseUp);
			c.Click += new EventHandler(this.OnEmbeddedControlClick);
			
			ListControl.Controls.Add(c);
			
			return ret;
		}
	
		/// <summary>
		/// Unsubscribing with new delegate instances works because delegates compare equal by
		/// target and method. Only the first matching record is removed; a control that was never
		/// added throws.
		/// </summary>
		public void RemoveEmbeddedControl(Control c) {
			if (c == null) throw new ArgumentNullException();
			for(int i=0; i < m_arEmbedded.Count; i++) {
				EmbeddedControl ec = (EmbeddedControl) m_arEmbedded[i];
				if (ec.Control == c) {
					//--Convert to ListbCtrl mouse events, keep ListbCtrl 'focused'.
					c.MouseDown -= new MouseEventHandler(this.OnEmbeddedControlMouseDown);
					c.MouseUp -= new MouseEventHandler(this.OnEmbeddedControlMouseUp);
					c.Click -= new EventHandler(this.OnEmbeddedControlClick);

					ListControl.Controls.Remove(c);
					m_arEmbedded.RemoveAt(i);

					return ;
				}
			}
			throw new Exception("Control not found!");
		}
		
		public Control GetEmbeddedControl(int row, int col) {
			foreach(EmbeddedControl ec in m_arEmbedded) {
				if (ec.Row == row && ec.Column == col) {
					return ec.Control;
				}
			}
			return null;
		}


		public void ClearEmbeddedControls()
		{
			// Walks backwards so RemoveAt does not shift entries that have not been visited yet.
			// Controls are detached from the list but not disposed.
			for(int i = m_arEmbedded.Count - 1; i >= 0; i--)
			{
				EmbeddedControl ec = (EmbeddedControl) m_arEmbedded[i];

				ec.Control.MouseDown -= new MouseEventHandler(this.OnEmbeddedControlMouseDown);
				ec.Control.MouseUp -= new MouseEventHandler(this.OnEmbeddedControlMouseUp);
				ec.Control.Click -= new EventHandler(this.OnEmbeddedControlClick);
				ListControl.Controls.Remove(ec.Control);

				m_arEmbedded.RemoveAt(i);
			}
		}


		private void OnEmbeddedControlMouseDown(object sender, MouseEventArgs e) {
			for(int i=0; i < m_arEmbedded.Count; i++)	{
				EmbeddedControl ec = (EmbeddedControl) m_arEmbedded[i];
				if (ec.Control.Equals(sender)) {
					// The control-local point is mapped through screen coordinates into list
					// client space. It is then reported as a ListMouseMove with the row under it.
					// There is no break, so every record for the same control fires.
					Point pt = ec.Control.PointToScreen(new Point(e.X, e.Y));
					Point pt2 = ListControl.PointToClient(pt);
					OnListMouseMove(pt2.X, pt2.Y, ListControl.ListHitTest(pt2.X, pt2.Y));
				}
			}
		}

		private void OnEmbeddedControlMouseUp(object sender, MouseEventArgs e) {
			for(int i=0; i < m_arEmbedded.Count; i++) {
				EmbeddedControl ec = (EmbeddedControl) m_arEmbedded[i];
				// Focus goes back to the list after a click unless the record asked to keep it.
				if (ec.Control.Equals(sender) && !ec.WantFocus) {
					ListControl.Focus();
				}
			}
		}

		[Category("wdListingCtrl")]
		public event EmbeddedControlClickedEventHandler EmbeddedControlClick;
		protected virtual void OnEmbeddedControlClick(EmbeddedControlClickedEventArgs ece) {
			if (EmbeddedControlClick != null) {
				EmbeddedControlClick(this, ece);
			}
		}

		private void OnEmbeddedControlClick(object sender, EventArgs e) {
		// The event reports row and column -1 when the sender is not a registered embedded
		// control.
		int nRow= -1; int nCol = -1;
			for(int i=0; i < m_arEmbedded.Count; i++)
				{
				EmbeddedControl ec = (EmbeddedControl) m_arEmbedded[i];
				if (ec.Control.Equals(sender))
				{
					nRow = ec.Row;
					nCol = ec.Column;
					break;
				}
			}
			EmbeddedControlClickedEventArgs ece = new EmbeddedControlClickedEventArgs(nRow, nCol);
			OnEmbeddedControlClick(ece);
		}

#endregion
#region 	Listing Control
		
	#region 	Propriétés
	/// <summary>
	/// -1 means no sort column.
	/// </summary>
	private int			m_nSortCol = -1;
	private bool		m_bAllowHideColumns;
	private bool 		m_bShowHeader = true;
	
	/// <summary>
	/// -1 means no drop target.
	/// </summary>
	private int		m_nDropTargetIndex = -1;

	private ListSelectionMode			m_selMode;	//-- Selection method

	private wdFooter				m_Footer;
	
	#endregion
#endregion
		private System.ComponentModel.IContainer components;
		private wdList m_wdList;
		internal System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    }
}
