using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace torveTec.wdTabs
{
	/// <summary>
	/// Summary description for TabPage.
	/// </summary>
	public class wdTabPage : Panel
	{

		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		// =============================================================
		//	field declarations
		// =============================================================
		
		/// <summary>
		/// The region of the tab page.
		/// </summary>
		private Region _region;

		/// <summary>
		/// The path for the region of the tab page.
		/// </summary>
		private GraphicsPath _regionPath;

		/// <summary>
		/// The path for tab.
		/// </summary>
		private GraphicsPath _tabPath;

		/// <summary>
		/// The rectangle that defines the tab size.
		/// </summary>
		private Rectangle _tabRectangle;

		/// <summary>
		/// The rectangle that defines the size 
		/// of the text on the tab.
		/// </summary>
		private Rectangle _textRect;

		/// <summary>
		/// The rectangle that defines the size
		/// of the highlight on the tab.
		/// </summary>
		private Rectangle _highLiteRect;

		/// <summary>
		/// The rectangle that defines the size
		/// of the tab's icon.
		/// </summary>
		private Rectangle _iconRect;

		/// <summary>
		/// The string foramt for the tab text.
		/// </summary>
		private StringFormat _drawStringFormat;

		/// <summary>
		/// The brush used to draw the highlight as
		/// the moues hovers over the tab.
		/// </summary>
		private LinearGradientBrush _gradientBrush;


		// The following brushes and pens are belong to the
		// tab control page but are defined here to avoid 
		// constantly creating and disposing of pens and brushes
		// as we draw them.
		// The protected accessors are as below:
		// BackBrush
		// ForeBrush
		// StrokePen


		/// <summary>
		/// Brush with which to paint the background.
		/// This is given its value from the tab control.
		/// </summary>
		private SolidBrush _backBrush;
		/// <summary>
		/// Brush with which to paint the foreground.
		/// This is given its value from the tab control.
		/// </summary>
		private SolidBrush _foreBrush;

		/// <summary>
		/// The pen with which to stroke the tab's outline.
		/// This is given its value from the tab control.
		/// </summary>
		private Pen _strokePen;

		/// <summary>
		/// The minimum tab width
		/// </summary>
		private int _minTabWidth =20;

		/// <summary>
		/// The tab's X coordinate.
		/// </summary>
		private int _tabX;
		
		/// <summary>
		/// The tab's Y coordinate.
		/// </summary>
		private int _tabY;

		/// <summary>
		/// The title of the page.
		/// </summary>
		private string _title = "";

		/// <summary>
		/// Flag to determine if the mouse cursor is over the tab.
		/// </summary>
		private bool _isMouseOver;

		/// <summary>
		/// The slope of the tab edge if style is set to left or right.
		/// </summary>
		private int _slope = 10;

		/// <summary>
		/// The type of tab.
		/// </summary>
		private TabStyle _tabStyle;



		// ================================================
		//	Constructors
		// ================================================
		
		/// <summary>
		/// Initializes a new instance of the <see cref="TabPage"/> class.
		/// </summary>
		public wdTabPage()
		{
			// UserPaint with AllPaintingInWmPaint means the background is painted only in OnPaint.
			// Selectable lets the page take focus, which is what routes arrow keys to
			// ProcessDialogKey.
			InitializeComponent();

			// Stop the panel flickering.
			SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.Selectable |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer,
				true
				);
		}


		// ================================================
		//	Properties
		// ================================================

		/// <summary>
		/// The path of the region of the entire tabpage.
		/// </summary>
		protected GraphicsPath RegionPath
		{
			get
			{
				// Created on first use. CreateGraphicsPath resets and refills this same instance,
				// so the path it returns is this field.
				if( _regionPath == null )
					_regionPath = new GraphicsPath();
				return _regionPath;
			}
			set
			{
				if( value == null ) {
					// If the path is being set to null, dispose of
					// the current path.
					_regionPath.Dispose();
				}
				_regionPath = value;
			}
		}

		/// <summary>
		/// The path to draw for the tab only.
		/// </summary>                
		protected GraphicsPath TabPath
		{
			get
			{
				if (_tabPath == null)
        			_tabPath = new GraphicsPath();
				return _tabPath;
			}
			set
			{
				if( value == null && _tabPath != null) {
					// If the path is being set to null, dispose of
					// the current path.
					_tabPath.Dispose();
				}
				_tabPath = value;
			}
		}

		/// <summary>
		/// The string formatting for the tab text.
		/// </summary>
		protected StringFormat DrawFormat
		{
			get
			{
				// The alignment is re-applied on every get, so a format assigned through the
				// setter is still drawn centred.
				if( _drawStringFormat == null )
					_drawStringFormat = new StringFormat();

				// Always set the tab title to be drawn into
				// the middle of the tab.
				_drawStringFormat.Alignment = StringAlignment.Center;
				_drawStringFormat.LineAlignment = StringAlignment.Center;
				return _drawStringFormat;
			}
			set
			{
				if( value == null )
					// If the format is being set to null, dispose of
					// the current string format.
					_drawStringFormat.Dispose();
				_drawStringFormat = value;
			}
		}

		/// <summary>
		/// The brush with which to paint the gradient over the
		/// tab.
		/// </summary>
		protected LinearGradientBrush GradientBrush
		{
			get
			{
				// The brush is built from the highlight rectangle and parent colours at that moment.
				// SetTab drops it, so a new layout builds it again; until then changes to
				// GradientAngle, the colours or BlendPos are not picked up.
				if( _gradientBrush == null ) {
					// Set the gradient area to the rectangle of
					// the highlight.
					Rectangle r = _highLiteRect;

					// Create the brush
					_gradientBrush = new LinearGradientBrush(r, this.GradientColor1, this.GradientColor2, GradientAngle);

					// Adjust the blend settings
							Blend blend = new Blend();
					// Blend positions must rise from 0 to 1, so BlendPos has to lie between them.
					// With factor 0.5 at BlendPos, a BlendPos of 0.3 puts the colour halfway point
					// 30% along the highlight.
					blend.Positions = new float[] { 0f, this.BlendPos, 1f };
					blend.Factors = new float[] { 0f, 0.5f, 1f };
					_gradientBrush.Blend = blend;
				}
				return _gradientBrush;
			}
			set
			{
				if( value == null )
					// If the brush is being set to null, dispose of
					// the current gradient brush.
					_gradientBrush.Dispose();
				_gradientBrush = value;
			}
		}

		/// <summary>
		/// The pen with which to stroke the tab's bounds.
		/// </summary>
		protected Pen StrokePen
		{
			get
			{
				if( _strokePen == null )
					_strokePen = new Pen( this.StrokeColor, 1);
				return _strokePen;
			}
			set
			{
				if( value == null && _strokePen != null)
					// If the pen is being set to null, dispose of
					// the current stroke pen - if it exists.
					_strokePen.Dispose();
				_strokePen = value;
			}
		}

		/// <summary>
		/// The brush with which to paint the tab background
		/// color.
		/// </summary>
		protected SolidBrush BackBrush
		{
			get
			{
				if( _backBrush == null )
					_backBrush = new SolidBrush( this.BackColor );
				return _backBrush;
			}
			set
			{
				if( value == null )
					// If the brush is being set to null, dispose of
					// the current back brush.
					_backBrush.Dispose();
				_backBrush = value;
			}
		}


		/// <summary>
		/// The brush specifying the tab's foreground color.
		/// </summary>
		protected SolidBrush ForeBrush
		{
			get
			{
				if( this._foreBrush == null )
					_foreBrush = new SolidBrush( this.TextColor );
				return _foreBrush;
			}
			set
			{
				if( value == null )
					// If the brush is being set to null, dispose of
					// the current foreground brush.
					_foreBrush.Dispose();
				_foreBrush = value;
			}
		}


		/// <summary>
		/// Sets the tab button image list. This must be set in order to 
		/// show an image
		/// </summary>
		public ImageList TabImage
		{
			set	{	_imageList = value;	}
			get { return _imageList;		}
		}


		/// <summary>
		/// Sets the tab button image index for the corresponding image list
		/// </summary>
		public int ImageIndex
		{
			set { _imageIndex = value;	 }
			get { return _imageIndex;	}
		}



		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <summary>
		/// Gets the angle of the gradient tab highlight as set in the tab control.
		/// </summary>
		public float GradientAngle
		{
			// These parent-backed properties work only while the page sits inside a wdTabCtrl. On
			// a page with no such parent the cast or the null parent throws.
			get	{	return ((wdTabCtrl)this.Parent).GradientAngle;	}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <summary>
		/// Gets the first colour of the tab highlight as set in the tab control.
		/// </summary>
		public Color GradientColor1
		{
			get	{	return ((wdTabCtrl)this.Parent).GradientColor1;	}
 		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <summary>
		/// Gets the second colour of the tab highlight as set in the tab control.
		/// </summary>
		public Color GradientColor2
		{
			get	{	return ((wdTabCtrl)this.Parent).GradientColor2;	}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <summary>
		/// Gets the stroke colour of the tabs as set in the tab control.
		/// </summary>
		public Color StrokeColor
		{
			get	{	return ((wdTabCtrl)this.Parent).StrokeColor;	}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <summary>
		/// Gets whether to stroke the tabs as set in the tab control.
		/// </summary>
		public bool StrokeTab
		{
			get	{	return ((wdTabCtrl)this.Parent).StrokeTab;	}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <summary>
		/// Gets the text colour of the tabs as set in the tab control.
		/// </summary>
		public System.Drawing.Color TextColor
		{
			get	{	return ((wdTabCtrl)this.Parent).TextColor;	}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <summary>
		/// Gets the highlight text colour of the tabs as set in the tab control.
		/// </summary>
		public System.Drawing.Color HiColor
		{
			get	{	return ((wdTabCtrl)this.Parent).TextHiColor;	}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		/// <summary>
		/// Gets the tab highlight blend position as set in the tab control.
		/// </summary>
		public float BlendPos
		{
			get	{	return ((wdTabCtrl)this.Parent).BlendPos;	}
		}


		/// <summary>
		/// The title of the tab.
		/// </summary>
		public string Title
		{
			// The new title is not measured here; the tab width changes only when SetTab runs
			// again.
			get {  return _title; }
			set
			{
				_title = value;
				// Refresh the region of the tab to redraw
				// the new title.
				Invalidate(_tabRectangle);
			}
		}


		/// <summary>
		/// Gets/Sets the rectangle that represents the display
		/// area of the control.
		/// </summary>
		[Browsable(false)]
		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle r = this.ClientRectangle;
				r.X = this.Padding.Left;
				// Child controls are pushed below the tab strip. For example, Padding.Top 3 and a
				// tab height of 20 give Y = 23.
				r.Y =  this.Padding.Top + _tabY;
				r.Width = r.Width - this.Padding.Horizontal;
				r.Height = r.Height - (this.Padding.Vertical + _tabY);
				return r;
			}
		}



		/// <summary>
		/// Creates a new Rectangle region based on the ClientRectangle.
		/// It then xor's the ClientRectangle with the ParentTab.
		/// </summary>
		private Region CreateRegion()
		{
			if( _region != null )
				_region.Dispose();

			// Xor the parent tab in front of the ClientRectangle.
			_region = new Region(this.ClientRectangle);
			// The tab rectangle is cut out of the background fill, so the gradient and title in
			// the tab area are not covered by BackBrush.
			_region.Xor(_tabRectangle);

			return _region;
			
		}

		/// <summary>
		/// Setter to dispose region if it's null.
		/// </summary>
		/// <param name="r">The region to set.</param>
		private void SetRegion(Region r)
		{
			// If the region is being set to null
			// dispose of the current region.
			if(r == null) 
				_region.Dispose();

			_region = r;
		}

		/// <summary>
		/// Only the children are hidden. The page itself stays visible so its tab can still be
		/// drawn and clicked.
		/// </summary>
		internal void ShowPage(bool show)
		{
			foreach( System.Windows.Forms.Control c in Controls )
				c.Visible = show;
		}

		private ImageList _imageList;		// image list

		private int _imageIndex;			// the image index


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}


		/// <summary>
		/// Initialises the Tab
		/// </summary>
		internal int SetTab(int x, int height, TabStyle style)
		{
			// Returns the tab width the control adds to place the next tab. It must run after the
			// page has its final size, because the region path uses Width and Height.
			_tabX = x;
			_tabY = height;
			_tabStyle = style;
			int space = 4;	//space around the tab to
							// let the tab edges be seen

			// Get the size of the tab header
			using( Graphics g = this.CreateGraphics() )
			{
				SizeF size = g.MeasureString(Title, this.Font);

				// The rectangle starts at y = -1 with height tabY + 1, so its bottom edge meets
				// the strip line at tabY. A 40-pixel title gives max(20, 40 + 8) = 48.
				_tabRectangle = new Rectangle(_tabX, -1, (int)Math.Max(_minTabWidth, size.Width + (space * 2))
					, _tabY + 1);
			}

			// If tab style is not normal - add the height
			if( style != TabStyle.Square )
				_tabRectangle.Width += _tabY;

			// Add tab icon to the tab width if set
			if( _imageList != null )
			{
				// The icon is placed at the right end of the widened tab, half a slope in from the
				// edge. With a 16-pixel image and slope 10, it starts 21 pixels left of Right.
				int iconSize = _imageList.ImageSize.Width;	// Gets size of image then adds it to the tab width
				_tabRectangle.Width += iconSize;				
				_iconRect = new Rectangle(_tabRectangle.Right - _slope / 2 - iconSize, 1, iconSize, iconSize);
			}

			// Set the highlight area
			_highLiteRect = _tabRectangle;
			// The highlight is widened by the tab height to cover the sloped edge. For SlopeLeft
			// it is shifted left by the same amount, because that slope lies left of tabX.
			_highLiteRect.Width += _tabY;

			// If slope to left is set, adjust the highliter offset
			if( style == TabStyle.SlopeLeft )
				_highLiteRect.Offset(-_tabY,0);
			// The gradient brush was built for the old highlight area
			if( _gradientBrush != null )
				GradientBrush = null;

			_regionPath = CreateGraphicsPath(_tabStyle);	// Creates the tab shape
			// Clipping the whole panel to this shape lets the tabs of pages stacked underneath
			// show through beside this page's tab.
			Region oldRegion = this.Region;
			this.Region = new Region(_regionPath);			// Sets the region of the tab
			if( oldRegion != null )
				oldRegion.Dispose();

			// Captured before the SlopeRight widening below, so the next tab is placed by the
			// narrower width.
			int tabWidth = _tabRectangle.Width; // Set return value		
			_textRect = _tabRectangle; 

			// Give the rect a valid Y coordinate
			_textRect.Y = 0;

			// If tab style is not normal, it is sloped so move
			if( style == TabStyle.SlopeRight )
			{
				// With tab height 20 and space 4, the text moves right by 16 and loses 24 in
				// width.
				_textRect.X  += (_tabY) - space;								// move text over
				_textRect.Width -=  this._tabY +space;							// reduce size of text area
				_tabRectangle.Width += this._tabY;								// expand tab edges
			}
			else if (style == TabStyle.SlopeLeft)
			{
				_textRect.Width -= _slope;										// move text over
			}

			// Adjust text area width if there is an icon on the tab
			if( _imageList != null )
				// If image should be drawn, mauipulate text rectangle
				_textRect.Width -= _iconRect.Width;

			// Redraw the page
			this.Invalidate();
			return tabWidth;
		}


		/// <summary>
		/// Sets up the tab shape, depending on the tab style type set.
		/// </summary>
		GraphicsPath CreateGraphicsPath(TabStyle style)
		{
			// Clear all paths
			this.RegionPath.Reset();
			this.TabPath.Reset();

			// The outline runs down the right side, across the bottom and up the left side to the
			// strip line. The tab shape is then appended, and CloseFigure joins it back to the
			// start.
			RegionPath.AddLine( this.Width - 1, _tabY, this.Width - 1, this.Height - 1);
			RegionPath.AddLine( this.Width -1, this.Height -1, 0, this.Height -1);
			RegionPath.AddLine( 0, this.Height -1, 0, _tabY);

			// Create the shape
			if( style == TabStyle.SlopeRight )
			{
				// TabPath is used to stroke the outline of just the tab.
				RegionPath.AddArc(  _tabX - _slope, _tabY - _slope, _slope, _slope, 90, -90 );
				TabPath.AddArc(  _tabX - _slope, _tabY - _slope, _slope, _slope, 90, -90 );

				RegionPath.AddArc( _tabX, 0, _slope, _slope, 180, 90 );
				TabPath.AddArc( _tabX, 0, _slope, _slope, 180, 90 );
			} 
			else if( style == TabStyle.SlopeLeft ) 
			{
				// The left slope rises from tabY pixels before tabX up to tabX at the top.
				RegionPath.AddLine( _tabX - _tabY, _tabY, _tabX, 0 );
				TabPath.AddLine( _tabX - _tabY, _tabY, _tabX, 0 );
			} 
			else if( style == TabStyle.Rounded )
			{
				// The left edge rises straight from the strip line and turns into the top in an arc.
				RegionPath.AddLine( 0, _tabY, _tabX, _tabY );
				TabPath.AddLine( 0, _tabY, _tabX, _tabY );
				RegionPath.AddArc( _tabX, 0, _slope, _slope, 180, 90 );
				TabPath.AddArc( _tabX, 0, _slope, _slope, 180, 90 );
			}
			else if( style == TabStyle.Square )
			{
				RegionPath.AddLine( 0, _tabY, _tabX - _slope, _tabY );
				TabPath.AddLine( 0, _tabY, _tabX - _slope, _tabY );
				RegionPath.AddLine( _tabX, _tabY, _tabX, 0 );
				TabPath.AddLine( _tabX, _tabY, _tabX, 0 );
			}

			// Create the tab shape
			if( style == TabStyle.SlopeRight )
			{
				RegionPath.AddLine(  _tabRectangle.Right, 0, _tabRectangle.Right + _tabY, _tabY );
				// The stroke path sits one pixel inside the region, so the outline is not clipped
				// away by the region edge.
				TabPath.AddLine(  _tabRectangle.Right - 1, 0, _tabRectangle.Right + _tabY - 1, _tabY );
			}
			else if( style == TabStyle.SlopeLeft) 
			{
				RegionPath.AddArc( _tabRectangle.Right - _slope, 0, _slope, _slope, -89, 90 );
				TabPath.AddArc( _tabRectangle.Right - _slope - 1, 0, _slope, _slope, -90, 90 );
				RegionPath.AddLine( _tabRectangle.Right, _tabY, _tabRectangle.Right, _tabY );
				TabPath.AddLine( _tabRectangle.Right - 1, _tabY, _tabRectangle.Right - 1, _tabY );
			}
			else if( style == TabStyle.Rounded )
			{
				RegionPath.AddArc( _tabRectangle.Right - _slope, 0, _slope, _slope, -90, 90 );
				TabPath.AddArc( _tabRectangle.Right - _slope - 1, 0, _slope, _slope, -90, 90 );
				RegionPath.AddLine( _tabRectangle.Right, _slope / 2, _tabRectangle.Right, _tabY );
				TabPath.AddLine( _tabRectangle.Right - 1, _slope / 2, _tabRectangle.Right - 1, _tabY );
			}
			else 
			{
				RegionPath.AddLine( _tabRectangle.Right, 0, _tabRectangle.Right, _tabY );
				TabPath.AddLine( _tabRectangle.Right - 1, 0, _tabRectangle.Right - 1, _tabY );
			}

			RegionPath.CloseFigure();
			
			return RegionPath;
		}

		/// <summary>
		/// This method over rides the standard OnPaint 
		/// method.
		/// </summary>
		/// <param name="e">
		/// The pevent.
		/// </param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Invoke base method
			base.OnPaint (e);

			// A page taken out of its tab control has no tab to draw, but Mono still paints it.
			if( !(Parent is wdTabCtrl) )
				return;

			// Make graphics as smooth as possible
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			// Paint the background of the tab page.
			e.Graphics.FillRegion(BackBrush, CreateRegion());

			// Mono clips a page neither to its Region nor lets the pages behind show through, so
			// the front page paints the background round its tab and their tabs outside its own
			// shape (on Windows all clipped away).
			e.Graphics.FillRectangle( BackBrush, _highLiteRect );
			PaintTab( e.Graphics, null );
			foreach( wdTabPage page in ((wdTabCtrl)Parent).Pages )
				if( page != this )
					page.PaintTab( e.Graphics, this.Region );

			// The strip line stops where the tab's base begins. For SlopeLeft that base starts
			// tabY pixels left of tabX.
			if( _tabStyle != TabStyle.SlopeLeft )
				// draw line from start to tab
				e.Graphics.DrawLine(StrokePen, 0, _tabY, _tabX, _tabY);

			else
				// draw line from start to tab
				e.Graphics.DrawLine(StrokePen, 0, _tabY, _tabX - _tabY, _tabY);

			// draw line from end of tab to end of page
			e.Graphics.DrawLine( StrokePen, _tabX + _tabRectangle.Width, _tabY, this.Width - 2, _tabY);

			// complete the border
			e.Graphics.DrawLine( StrokePen, this.Width - 2, _tabY, this.Width - 2, this.Height -2);				//Right
			e.Graphics.DrawLine( StrokePen, this.Width - 2, this.Height  - 2, 0, this.Height - 2);					// Bottom
			e.Graphics.DrawLine( StrokePen, 0, this.Height -2, 0, _tabY);											// Left

			if(Focused)
			{
				// The focus rectangle is drawn 3 pixels inside the text area, not around the whole
				// tab.
				Rectangle focusRect  = _textRect;
				focusRect.Inflate(-3, -3);
				ControlPaint.DrawFocusRectangle(e.Graphics, focusRect);
			}
		}

		/// <summary>
		/// Paints the tab itself, clipped to this page's shape and outside <paramref name="exclude"/>.
		/// </summary>
		internal void PaintTab(Graphics g, Region exclude)
		{
			GraphicsState state = g.Save();
			g.IntersectClip(this.Region);
			if( exclude != null )
				g.ExcludeClip(exclude);

			// Paint the tab with a linear gradient brush.
			g.FillRectangle( GradientBrush, _highLiteRect);
			// Stroke the outline of the tab
			if(StrokeTab)
				g.DrawPath(StrokePen, TabPath);

			// Use the highlight text colour while the mouse is over the tab
			ForeBrush.Color = _isMouseOver ? HiColor : TextColor;
			// A disabled page always draws its title gray, whatever the hover state.
			if( !this.Enabled )
				ForeBrush.Color = Color.Gray;
			g.DrawString(Title, this.Font, ForeBrush, _textRect, DrawFormat);

			// If there is an image - draw it
			if(  _imageList != null)
				g.DrawImage( _imageList.Images[ImageIndex], _iconRect );
			g.Restore(state);
		}

		/// <summary>
		/// The background is painted in OnPaint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		/// <summary>
		/// Refreshes only the part of the control that is the tab.
		/// </summary>
		internal void RefreshTab()
		{
			// Only the highlight area is repainted, which covers the title, icon and gradient.
			Invalidate(_highLiteRect);
		}

		/// <summary>
		/// When the control is clicked, bring this page to front
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			wdTabPage page = this;
			// Mono does not clip the page's window to its Region, so the front page also gets the
			// clicks on the tabs of the pages behind it.
			MouseEventArgs m = e as MouseEventArgs;
			if( m != null && !Region.IsVisible(m.Location) )
				foreach( wdTabPage p in ((wdTabCtrl)Parent).Pages )
					if( p._tabRectangle.Contains(m.Location) )
						page = p;
			((wdTabCtrl)Parent).SelectTab(page);
		}

		/// <summary>
		/// Bit of a hack, but allows to cursor left and right
		/// to traverse the tab pages, while keeping the event
		/// trapping, so children of the currently visible
		/// tab receive the cursor event.
		///
		/// Shift tab works great, but is probably not used a great deal
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Keys are handled only when the parent is a wdTabCtrl; the cast assumes it.
			wdTabCtrl tabCtrl = (wdTabCtrl)Parent;
			int currentIndex = tabCtrl.Pages.IndexOf (this);
			if ((keyData == Keys.Right))
			{
				// Right from the last tab wraps to the first, and Left from the first wraps to the
				// last.
				currentIndex = (currentIndex != (tabCtrl.Pages.Count - 1)) ? currentIndex + 1 : 0;
				tabCtrl.SelectTab(currentIndex, true);
				// Don't deal with the event
			return true;
			}
			if ((keyData == Keys.Left))
			{
				currentIndex = (currentIndex != 0) ? currentIndex - 1 : (tabCtrl.Pages.Count - 1);
				tabCtrl.SelectTab(currentIndex, true);
				// Don't deal with the event
				return true;
			}
			if ((keyData == Keys.Home ))
			{
				tabCtrl.SelectTab(0, true);
				// Don't deal with the event
				return true;
			}
			if ((keyData == Keys.End ))
			{
				tabCtrl.SelectTab(tabCtrl.Pages.Count - 1, true);
				// Don't deal with the event
				return true;
			}
			// Up and Down are consumed so they do not move focus away from the tab.
			if ((keyData == Keys.Up || keyData == Keys.Down ))
			  // kill of cursor up and down
			  return true;

			// Pass to default handler
			return base.ProcessDialogKey( keyData );
		}

		/// <summary>
		/// Refresh to paint the highlight and get
		/// rid of any highlights
		/// </summary>
		protected override void OnGotFocus (EventArgs e)
		{
			Invalidate(_highLiteRect);
			base.OnGotFocus (e);
		}

		/// <summary>
		/// Refresh to paint the highlight and get
		/// rid of any highlights
		/// </summary>
		protected override void OnLostFocus (EventArgs e)
		{
			Invalidate(_highLiteRect);
			base.OnLostFocus (e);
		}

		/// <summary>
		/// Refresh to paint the highlight and get
		/// rid of any highlights.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			// The hover flag is set from the highlight rectangle, not the whole page, so moving
			// over page content clears the hover colour.
			_isMouseOver = false;
			if(_highLiteRect.Contains(e.X, e.Y))
				_isMouseOver = true;
			
			Invalidate(_highLiteRect);
		}

		/// <summary>
		/// Refreshes to repaint any highlights.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			_isMouseOver = false;

			Invalidate(_highLiteRect);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The paths, brushes, pen, string format and region made for drawing the tab
				if( _regionPath != null ) _regionPath.Dispose();
				if( _tabPath != null ) _tabPath.Dispose();
				if( _region != null ) _region.Dispose();
				if( _drawStringFormat != null ) _drawStringFormat.Dispose();
				if( _gradientBrush != null ) _gradientBrush.Dispose();
				if( _backBrush != null ) _backBrush.Dispose();
				if( _foreBrush != null ) _foreBrush.Dispose();
				if( _strokePen != null ) _strokePen.Dispose();
			}
			base.Dispose( disposing );
		}
   }
}
