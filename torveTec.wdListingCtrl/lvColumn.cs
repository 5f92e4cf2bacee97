using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using torveTec.wdUtils;

namespace torveTec.wdListingCtrl
{
	public class lvColumn : Button
	{
		private string colField;				// internal header field
		private float colStretch = 0.0f;
		private bool colSizeable = true;
		private bool colSortable = true;
		private bool colOwnerDraw = false;
		private int colWidthMin = 15;
		private bool active = true;
		private StringAlignment colAlign = StringAlignment.Near;

		private Boolean hot = false;
		private Boolean resize = false;
		private Boolean tracking = false;
		private int xpos;
		private int startWidth;

		private SolidBrush brushtext = null;
		private SolidBrush brushback = null;
		private StringFormat sformat = null;
		private GraphicsPath path = null;
		private Pen lpen = null;

		private IContainer components = null;

		#region Constructor / Destructor / Dispose
		public lvColumn()
		{
			InitializeComponent();

			// MUCH more smooth
			SetStyle( ControlStyles.UserPaint |  ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true );
			TabStop = false;
			AllowDrop = true;
		}		// lvColumn()


		// called by DesignTime/CS code
		public lvColumn( string field, string name, bool active, bool sizeable, int width, StringAlignment align ) : this()
		{
			// apply internal name
			colField = field;

			// GUI related
			this.Text = name;

			// UI related
			this.active = active;
			this.colSizeable = sizeable;

			// If specified
			if( width != -1 )
				this.Width = width;

			this.TextAlign = align;
		}			// lvColumn(..)
		#endregion


		#region properties
		public string Field
		{
			get { return colField; }
			set { colField = value; }
		}		// Field


		[DefaultValue(0.0f)]
		public float Stretch
		{
			get { return colStretch; }
			set { colStretch = value; }
		}		// Strech


		[DefaultValue(true)]
		public bool Sizeable
		{
			get { return colSizeable; }
			set { colSizeable = value; }
		}		// Sizeable


		[DefaultValue(true)]
		public bool Sortable
		{
			get { return colSortable; }
			set { colSortable = value; }
		}		// Sortable


		[DefaultValue(false)]
		public bool OwnerDraw
		{
			get { return colOwnerDraw; }
			set { colOwnerDraw = value; }
		}		// OwnerDraw


		internal int WidthMin
		{
			get{ return colWidthMin; }
		}		// WidthMin


		[Browsable(false)]
		public bool Hot
		{
			get{ return hot; }
		}		// Hot


		[DefaultValue(true)]
		[Description("Display MouseOver indication")]
		public bool Active
		{
			get{ return active; }
			set{ active = value; }
		}		// Active


		public StringAlignment TextAlign
		{
			get{ return colAlign; }
			set{ colAlign = value; }
		}		// TextAlign


		[Browsable(false)]
		public wdListingCtrl Ctrl
		{
			// This assumes a wdHeader parent inside a wdListingCtrl. Any access before the
			// column is placed there fails.
			get{ return (wdListingCtrl) this.Parent.Parent; }
		}		// Ctrl


		public int Index
		{
			// Returns -1 while the column is not in Ctrl.Columns.
			get{ return this.Ctrl.Columns.IndexOf( this ); }
		}		// Index


		#region Assorted ListView properties (for convenience)
		/// <summary>
		/// This returns the same color as GradientEndColor, so hover does not change the gradient's
		/// start color.
		/// </summary>
		private Color GradientEndColorHot
		{
			get{ return ((wdHeader) this.Parent).GradientEndColor; }
		}		// GradientEndColorHot


		private Color GradientEndColor
		{
			get{ return ((wdHeader) this.Parent).GradientEndColor; }
		}		// GradientEndColor


		/// <summary>
		/// This hides Control.ForeColor. Inside this class, ForeColor and the text brush follow the
		/// header's color, not the column's.
		/// </summary>
		private Color ForeColor
		{
			get{ return ((wdHeader) this.Parent).ForeColor; }
		}		// ForeColor


		private Color HeaderTextHotColor
		{
			get{ return ((wdHeader) this.Parent).TextHiColor; }
		}		// HeaderTextHotColor


		private Color LineColor
		{
			get{ return ((wdHeader) this.Parent).StrokeColor; }
		}		// LineColor


		private Color LineHotColor
		{
			get{ return ((wdHeader) this.Parent).StrokeHiLightColor; }
		}		// LineHotColor


		private Color LineSortedColor
		{
			get{ return ((wdHeader) this.Parent).SortColor; }
		}		// LineSortedColor
		#endregion


		#region GDI objects / blush/pen/etc
		private SolidBrush GfxBrushBack
		{
			get
			{
				if( brushback == null )
					brushback = new SolidBrush( this.BackColor );

				return brushback;
			}

			// A null assignment disposes the cached object, and the getter then rebuilds it from
			// the current colors. Assigning a new object does not dispose the old one.
			set
			{
				if( ( value == null ) && ( brushback != null ) )
					brushback.Dispose();

				brushback = value;
			}
		}		// GfxBrushBack


		private SolidBrush GfxBrushFore
		{
			get
			{
				if( brushtext == null )
					brushtext = new SolidBrush( this.ForeColor );

				return brushtext;
			}

			set
			{
				if( ( value == null ) && ( brushtext != null ) )
					brushtext.Dispose();

				brushtext = value;
			}
		}		// GfxBrushFore


		private StringFormat GdiStringForm
		{
			get
			{
				if( sformat == null )
				{
					sformat = new StringFormat();
					sformat.LineAlignment = StringAlignment.Center;

					sformat.Trimming = StringTrimming.EllipsisCharacter;
				}
				return sformat;
			}

			set
			{
				if( ( value == null ) && ( sformat != null ) )
					sformat.Dispose();

				sformat = value;
			}
		}		// GdiStringForm


		/// <summary>
		/// One pen is reused for every border. Its color is set on each paint before drawing.
		/// </summary>
		private Pen GfxPen
		{
			get
			{
				if( lpen == null )
					lpen = new Pen( Color.Black );		// just something
				return lpen;
			}

			set
			{
				if( ( value == null ) & ( lpen != null ) )
					lpen.Dispose();

				lpen = value;
			}
		}		// Pen
		#endregion
		#endregion


		protected override void OnMouseMove( MouseEventArgs mevent )
		{
			base.OnMouseMove( mevent );

			Rectangle lDragZone = Rectangle.Empty;

			// Define draggable zone
			if( !colSizeable )
			{	// not RESIZEABLE
				lDragZone = Rectangle.Empty;
			}
			else
			{	// youre RESIZEABLE
				// RIGHT border
				lDragZone = this.ClientRectangle;
				// The drag zone is the rightmost 2 pixels of the client area, so a column 100 wide
				// is resizable only when the mouse X is 98 or 99.
				lDragZone.X = lDragZone.Right - 2;
				lDragZone.Width = 2;

				// Mouse down and am hot and tracking
				if( Capture && tracking )
				{
					// check minimum width limits
					if( mevent.X < WidthMin									// check leftside width limit
						|| mevent.X + Left > Ctrl.ListControl.Width - 5	// check rightside width limit
						) return;

					// hide drag line
					Ctrl.DrawDropLocation();

					// Calculate new location
					Point cLoc = this.PointToScreen( new Point( mevent.X, Ctrl.Header.Bottom ) );

					// Update location and height of DragRect
					Ctrl.DropRect = new Rectangle( cLoc.X, cLoc.Y, 4, Ctrl.ListControl.Height );

					// display drag line
					Ctrl.DrawDropLocation();

					// readjust the column being resized
					if( Ctrl.Header.HeaderResizing != null )
						Ctrl.Header.HeaderResizing.EnforceWidth();
				}		// if( mouse are capturing over a draggable zone )
			}

			// Check MouseMove is within resize area ...
			if( lDragZone.Contains(mevent.X, mevent.Y) )
			{
				this.Cursor = Cursors.SizeWE;
				resize = true;
			} else {
				this.Cursor = Cursors.Default;
				resize = false;
			}

			hot = true;
		}		// OnMouseMove()


		protected override void OnMouseDown( MouseEventArgs mevent )
		{
			base.OnMouseDown( mevent );

			// Only the resize flag set by the last mouse move starts tracking, so a press needs a
			// prior move into the drag zone. Any other left press on a sortable column sorts
			// instead.
			if( resize && Sizeable )
			{
				// trigger resize-tracking
				xpos = mevent.X;
				startWidth = this.Width;
				Ctrl.Header.HeaderResizing = this;

				this.Capture = tracking = true;


				// Hide DragLine			
				Ctrl.DrawDropLocation();
			}
			else
			{
				if( ( mevent.Button == MouseButtons.Left ) && ( Sortable ) )
				{
					// enable or disable?
					this.Ctrl.SortColumn = this.Index;

					// update header
					Ctrl.Header.Invalidate(true);

					// raise ColumnHeaderClicked
					Ctrl.OnColumnHeaderClicked( this.Index );
				}
			}

		}		// OnMouseDown()


		protected override void OnMouseUp( MouseEventArgs mevent )
		{
			// This runs on every release, including plain sort clicks. It clears the resize owner
			// and empties the drag region, so no stale tracking survives into the next press.
			Ctrl.DrawDropLocation();
			this.Capture = tracking = false;
			Ctrl.Header.HeaderResizing = null;

			// Hide DragLine			
			Ctrl.InitDropLocation();

			Ctrl.Refresh();

			base.OnMouseUp( mevent );
		}		// OnMouseUp()


		protected override void OnMouseLeave( EventArgs eventargs )
		{
			base.OnMouseLeave( eventargs );
			hot = false;
		}		// OnMouseLeave()


		/// <summary>
		/// A new width moves the columns after this one, so the header follows it while shown;
		/// a hidden control lays its columns out again when it shows.
		/// </summary>
		protected override void OnSizeChanged( EventArgs e )
		{
			base.OnSizeChanged( e );
			if( Parent != null && Visible )
				Ctrl.MoveColumnsFrom( this.Index+1, this.Right );
		}		// OnSizeChanged()


		#region Visual/Paint
		protected override void OnPaint( PaintEventArgs e )
		{
			Boolean drawn = false;
			Graphics g = e.Graphics;

			// apply system-drawing environment settings
			g.SmoothingMode = ( Hot && Active ) ? SmoothingMode.HighSpeed : SmoothingMode.AntiAlias;

			#region OwnerDraw support
			// When the host reports the header as drawn, the built-in face, text and border are
			// all skipped.
			if( colOwnerDraw ){
				// ok. We can draw it OWNER if needed
				// Load ColumnIndex, Draw?ed and Clip (rect)
				PaintColumnHeaderEventArgs lColPaintEvent = new PaintColumnHeaderEventArgs( e.Graphics, this.Index, this );

				drawn =
					Ctrl.OnPaintColumnHeader ( lColPaintEvent );
			}
			#endregion

			#region Paint face if not drawn
			if( !drawn )
			{
				#region Draw background
				g.Clear( this.BackColor );

				// define image boundary
				Color cGradientStart = ( Hot && Active ) ? this.GradientEndColorHot : this.GradientEndColor;
				// Both branches give ForeColor, so the gradient always ends in the header's
				// ForeColor.
				Color cGradientEnd = ( Hot && Active ) ? this.ForeColor : this.ForeColor;

				// line color
				this.GfxPen.Color = cGradientStart;

				// Hot Rectangle
				Rectangle myClientRectangle = this.ClientRectangle;

				// create gradient brush
				LinearGradientBrush lGradientBrush = new LinearGradientBrush( myClientRectangle,
					cGradientStart, cGradientEnd, 90.0f );
			
				// The gradient is nonlinear: a quarter of the way to the end color at mid-height,
				// fully there at the bottom.
				Blend blend = new Blend(3);
				blend.Positions[0] = 0f;
				blend.Positions[1] = 0.5f;
				blend.Positions[2] = 1f;
				blend.Factors[0] = 0f;
				blend.Factors[1] = 0.25f;
				blend.Factors[2] = 1f;
				lGradientBrush.Blend = blend;

				// update brush boundaries
				myClientRectangle.Y = -1;											// cause drawing rectangle will be 1 y-pixel off
				myClientRectangle.Height = myClientRectangle.Height;	// second pass will(should)provide the icon-spaces on the HeaderRowObject

				// If current column are active, give it a highlight
				GraphicsPath lMyRoundRect = RoundedRect.CreatePath( myClientRectangle, 4 );

				g.FillPath( lGradientBrush, lMyRoundRect );
				lGradientBrush.Dispose();
				#endregion

				#region Draw Text
				// Set brush FormColor
				// select forecolor from active-state
				GfxBrushFore.Color = ( Hot && Active ) ? HeaderTextHotColor : ForeColor;
			
				// update text alignment
				GdiStringForm.Alignment = TextAlign;

				// update text to print
				Rectangle inflatedRect = this.ClientRectangle;
				// The text is inset 3 pixels at each side and 1 pixel at the top and bottom, and
				// is trimmed with an ellipsis when too long.
				inflatedRect.Inflate( -3, -1 );

				// parse header text
				g.DrawString( this.Text, this.Font, GfxBrushFore, inflatedRect, GdiStringForm );
				#endregion

				#region Draw Border
				// The border is inset 2 pixels from the left and right and sits from y 1 to height
				// minus 2, inside the fill.
				myClientRectangle = this.ClientRectangle;
				myClientRectangle.X = 2;
				myClientRectangle.Y = 1;
				myClientRectangle.Width -= 4;
				myClientRectangle.Height -= 3;

				// if we are sorting by this.
				GraphicsPath lQuadBorder = RoundedRect.CreatePath( myClientRectangle, 4 );
				// Sort highlight takes priority over hover highlight.
				if( Ctrl.SortColumn == this.Index ) {
					this.GfxPen.Color = LineSortedColor;
				}
				else if( Hot && Active )
				{
					// but not sorting by this
					this.GfxPen.Color = LineHotColor;
				} else {
					// Set right-pen color
					this.GfxPen.Color = LineColor;
				}
				g.DrawPath( GfxPen, lQuadBorder );

				// Clean up path
				lQuadBorder.Dispose();
				lMyRoundRect.Dispose();
				#endregion
			}
			#endregion
		}		// OnPaint()


		/// <summary>
		/// Builds a triangle from the top middle to the bottom corners. The path is cached and
		/// reset on each call, so the returned path is only valid until the next call.
		/// </summary>
		private GraphicsPath TrianglePath( Rectangle r )
		{
			if (this.path == null)
				this.path = new GraphicsPath();
			else
				this.path.Reset();

			int mid = r.Left + r.Width / 2;

			this.path.AddLine( mid, r.Top, r.Right, r.Bottom - 1 );
			this.path.AddLine( r.Right, r.Bottom - 1, r.Left, r.Bottom - 1 );
			this.path.AddLine( r.Left, r.Bottom - 1, mid, r.Top );

			return this.path;
		}		// TrianglePath()
		#endregion


		#region I/O event handlers
		/// <summary>
		/// The new width is the start width plus the cursor's shift since the press. For example,
		/// 80 wide, pressed at X 79, cursor now at 99 gives 100. A width at or below WidthMin is
		/// ignored.
		/// </summary>
		internal void EnforceWidth()
		{
			Point lCursorLocationCtrl = this.PointToClient( Cursor.Position );

			int lNewWidth = startWidth+(lCursorLocationCtrl.X-xpos);
			if( lNewWidth > colWidthMin )
			{	// readjust column
				this.Width = lNewWidth;
				this.Update();

				// Update DividerOffset / readjust DragRegions on header
				Ctrl.MoveColumnsFrom( this.Index+1, lCursorLocationCtrl.X+this.Location.X );
			}
		}		// EnforceWidth()


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				// Component cleanup
				components.Dispose();

			if( disposing )
			{	// cached GDI objects
				GfxBrushBack = null;
				GfxBrushFore = null;
				GdiStringForm = null;
				GfxPen = null;
				if( this.path != null )
					this.path.Dispose();
			}

			base.Dispose( disposing );
		}		// Dispose()


		private void InitializeComponent()
		{
			components = new Container();
		}		// InitializeComponent()
		#endregion
	}
}
