using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using torveTec.wdUtils;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace torveTec.wdPout
{
    /// <summary>
    /// Represents the base of the WinDragger Pout Control
    /// </summary>
    public abstract class wdPoutBase : UserControl
    {

        #region Variables
        /// <summary>
        /// Stores the Pages of this control
        /// </summary>
        private wdPoutPageCollection _pages;
        /// <summary>
        /// Stores the padding of the selected page in pixels
        /// </summary>
        private Padding _pagePadding = new Padding(5, 5, 5, 5);
        /// <summary>
        /// The currently selected page
        /// </summary>
        private wdPoutPage _activePage;
        /// <summary>
        /// Stores the <see cref="T:torveTec.wdPoutBar">wdPoutBar</see>
        /// </summary>
        private wdPoutBar _anchorBar;
        /// <summary>
        /// The extent of the button in pixels (Height)
        /// </summary>
        protected int _barExtent = 24;
        /// <summary>
        /// Holds the spacing between the page buttons on the bar
        /// </summary>
        private int _tabSpace = 5;
        /// <summary>
        /// The extent of the caption text
        /// </summary>
        protected int _captionHeight = 24;
        /// <summary>
        /// Stores the minimum size of a page
        /// </summary>
        private int _minPageSize = 50;
        /// <summary>
        /// Stores the maximum size of a page
        /// </summary>
        private int _maxPageSize = 250;
        /// <summary>
        /// Stores the <see cref="Color">CaptionColor</see>
        /// </summary>
        private Color captionColor = Color.Gainsboro;
        /// <summary>
        /// Stores the <see cref="Color">StrokeColor</see>
        /// </summary>
        private Color strokeColor = Color.LightSlateGray;
        /// <summary>
        /// Stores the color of the resizer
        /// </summary>
        private Color resizerColor = Color.FromArgb(128, Color.LightSlateGray);

        /// <summary>
        /// Stores the caption gradient color
        /// </summary>
        private Color gradientColor1 = Color.LightGray;
        /// <summary>
        /// Stores the caption gradient color
        /// </summary>
        private Color gradientColor2 = Color.WhiteSmoke;
        /// <summary>
        /// Stores the caption gradient angle
        /// </summary>
        private float gradientAngle;
        /// <summary>
        /// Stores the value for the gradient blend position
        /// </summary>
        private float blendPos = 0.3f;

        /// <summary>
        /// Stores the tab gradient color
        /// </summary>
        private Color tabGradientColor1 = Color.Silver;
        /// <summary>
        /// Stores the tab gradient color
        /// </summary>
        private Color tabGradientColor2 = Color.White;
        /// <summary>
        /// Stores the tab gradient angle
        /// </summary>
        private float tabGradientAngle;
        /// <summary>
        /// Stores the value for the tab gradient blend position
        /// </summary>
        private float tabBlendPos = 0.3f;
        /// <summary>
        /// Stores the tabs text color
        /// </summary>
        private Color tabTextColor = Color.Black;
        /// <summary>
        /// Stores the tab outline color
        /// </summary>
        private Color tabStrokeColor = Color.LightSlateGray;
        /// <summary>
        /// Stores the caption text
        /// </summary>
        private string caption;
        /// <summary>
        /// The caption text bounds
        /// </summary>
        protected Rectangle _rcCaption;
        /// <summary>
        /// The caption text bounds
        /// </summary>
        protected Rectangle _rcCaptionText;
        /// <summary>
        /// The pin button bounds
        /// </summary>
        protected Rectangle _rcPin;
        /// <summary>
        /// whether control is pinned
        /// </summary>
        protected bool _pinned = false;
        /// <summary>
        /// Whether Pin is in hot state or not
        /// </summary>
        protected bool _pinHot = false;
        /// <summary>
        /// Whether or not the control is to laid out vertically
        /// </summary>
        protected bool _isVertical = false;
        /// <summary>
        /// holds the initial collapsed state
        /// </summary>
        private bool _initialCollapsed = false;
        /// <summary>
        /// The amount in pixels that the resizing extends up to
        /// </summary>
        protected int _sizingRectExtent = 3;
        /// <summary>
        /// Whether the expanding process is done or not
        /// </summary>
        protected bool _collapsed = true;
        /// <summary>
        /// A timer that determines whether or not to collapse
        /// </summary>
        protected Timer _timer = new Timer();
        /// <summary>
        /// A timer used when collapsing
        /// </summary>
        protected Timer _collapseTimer = new Timer();
        /// <summary>
        /// Drives the slide-out animation at the same interval as the collapse timer; ExpandStep
        /// stops it once the start location is reached.
        /// </summary>
        protected Timer _expandTimer = new Timer();
        /// <summary>
        /// The Pen to draw the stroking
        /// </summary>
        private Pen _strokePen;
        /// <summary>
        /// <see cref="T:System.Drawing.StringFormat"/> object used to draw the caption text
        /// </summary>
        private StringFormat _stringformat;
        /// <summary>
        /// The Stroke and Background brush
        /// </summary>
        private SolidBrush _panelBrush;
        /// <summary>
        /// The gradient brush
        /// </summary>
        private LinearGradientBrush gradientBrush;
        /// <summary>
        /// The image list for pin bitmaps
        /// </summary>
        private ImageList _pinImages;
        /// <summary>
        /// Index of the pinned image
        /// </summary>
        private int _pinIndex;
        /// <summary>
        /// Index of the unpinned image
        /// </summary>
        private int _noPinIndex;
        /// <summary>
        /// Whether the control is resizing or not
        /// </summary>
        protected bool _resizing;
        /// <summary>
        /// The resize clickable area
        /// </summary>
        protected Rectangle _rcResize;
        /// <summary>
        /// The clikable resizing extent
        /// </summary>
        protected Rectangle _sizingRect;
        /// <summary>
        /// Screen width
        /// </summary>
        protected int _screenW;
        /// <summary>
        /// The pixel step
        /// </summary>
        private int _step;
        /// <summary>
        /// The start location of this pout
        /// </summary>
        protected Point _startLocation;

        /// <summary>
        /// The button used to Pin and Unpin this control
        /// </summary>
        protected Button _btnPin = new Button();
        /// <summary>
        /// A tooltip control
        /// </summary>
        private ToolTip _toolTip = new ToolTip();

        /// <summary>
        /// Image attributes built from the color matrix below, available to derived classes when
        /// drawing images.
        /// </summary>
        protected ImageAttributes _imageAttr = new ImageAttributes();
        /// <summary>
        /// Starts as the identity matrix; CreateImageAttributes, SetColor and SetChannel edit it in
        /// place and reapply it.
        /// </summary>
        protected ColorMatrix _myColorMatrix = new ColorMatrix();

        private System.ComponentModel.IContainer components = null;
        #endregion


        #region Constructors

        public wdPoutBase()
            : base()
        {
            // Runs first so the base size of 150 by 88 is set before the page collection and pin
            // button are created.
            InitializeComponent();

            //Set the style to double buffered
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            //Initialize the page collection
            _pages = new wdPoutPageCollection(this);
            // The pin button is added as a child control here, so it exists before any layout
            // positions it.
            InitPin();
            // Captured once, so Step stays the same even if the window later moves to another
            // screen.
            _screenW = Screen.PrimaryScreen.Bounds.Width;
        }
        

        private void InitPin()
        {
            // A flat, borderless, transparent button lets the caption gradient show through behind
            // the pin glyph.
            _btnPin.FlatStyle = FlatStyle.Flat;
            _btnPin.FlatAppearance.BorderSize = 0;
            // Hover and press colors are also transparent, so only the glyph swap in DrawCaption
            // shows the hot state.
            _btnPin.FlatAppearance.MouseOverBackColor = _btnPin.FlatAppearance.MouseDownBackColor = Color.Transparent;
            _btnPin.BackColor = Color.Transparent;
            _btnPin.MouseEnter += new EventHandler(_btnPin_MouseEnter);
            _btnPin.MouseLeave += new EventHandler(_btnPin_MouseLeave);
            _btnPin.Click += new System.EventHandler(_btnPin_Click);
            this.Controls.Add(_btnPin);
            _toolTip.SetToolTip(_btnPin, "Auto Hide");
        }

        private void _btnPin_Click(object sender, EventArgs e)
        {
            // Clicking the button does the same as calling Pin from code.
            Pin();            
        }

        /// <summary>
        /// Alters the pinned state and calls the <see cref="M:OnPinStateChanged"/> method
        /// </summary>
        public void Pin()
        {
            // Going through the Pinned setter starts the collapse when unpinning and stops it when
            // pinning.
            Pinned = !Pinned;
            // Only the pin area is repainted, because only the glyph depends on the pinned state.
            Invalidate(_rcPin);
            OnPinStateChanged();
            // The tooltip names the state the panel is now in.
            _toolTip.SetToolTip(_btnPin, Pinned ? "Pinned Open" : "Auto Hide");
        }
        #endregion   

        
        #region Private Methods

        void _btnPin_MouseEnter(object sender, EventArgs e)
        {
            // The hot flag picks the next glyph in the image list (index + 1) when DrawCaption
            // runs.
            _pinHot = true;
            Invalidate(_rcPin);
        }

        void _btnPin_MouseLeave(object sender, EventArgs e)
        {
            _pinHot = false;
            Invalidate(_rcPin);
        }

        /// <summary>
        /// Gets or sets the hot state of the pin and redraws it
        /// </summary>
        private bool PinHot
        {
            get { return _pinHot; }
            // The setter repaints the pin area, so hot state and glyph stay in step.
            set { _pinHot = value; Invalidate(_rcPin); }
        }

        #endregion

        #region Visual Styles
        /// <summary>
        /// Gets the Pen to use for stroking
        /// </summary>
        protected Pen StrokePen
        {
            get
            {
                // Created on first use and then reused. DrawCaption and OnPaint change its Color
                // on every paint.
                if(_strokePen == null)
                    _strokePen = new Pen(StrokeColor);
                return _strokePen;
            }
        }
        /// <summary>
        /// Gets the brush to use for the panel background
        /// </summary>
        protected SolidBrush PanelBrush
        {
            get
            {
                // Created on first use. DrawCaption uses it for both the caption line color and
                // the text color, reassigning Color before each use.
                if (_panelBrush == null)
                    _panelBrush = new SolidBrush(CaptionColor);
                return _panelBrush;
            }
        }
        /// <summary>
        /// Gets the string format object used to draw the caption text
        /// </summary>
        protected StringFormat DrawTextFormat
        {
            get
            {
                if (_stringformat == null)
                {
                    // Text is centered vertically, stays on one line and gets an ellipsis when it
                    // does not fit beside the pin.
                    _stringformat = new StringFormat();
                    _stringformat.LineAlignment = StringAlignment.Center;
                    _stringformat.Trimming = StringTrimming.EllipsisCharacter;
                    _stringformat.FormatFlags = StringFormatFlags.NoWrap;
                }
                return _stringformat;
            }
        }
        /// <summary>
        /// Gets the gradient brush used to draw the caption background
        /// </summary>
        protected LinearGradientBrush GradientBrush
        {
            get
            {
                // Built from the caption rectangle at the time of first use. A change to size or
                // colors must clear it through the setter so it is rebuilt with new bounds.
                if (gradientBrush == null)
                {
                    gradientBrush = new LinearGradientBrush(_rcCaption, GradientColor1, GradientColor2, GradientAngle);
                    Blend blend = new Blend();
                    // Three blend stops: the color reaches its midpoint at BlendPos. With 0.3 the
                    // first 30% of the caption covers half the change from GradientColor1 to
                    // GradientColor2.
                    blend.Positions = new float[] { 0.0f, BlendPos, 1.0f };
                    blend.Factors = new float[] { 0.0f, 0.5f, 1.0f };
                    gradientBrush.Blend = blend;
                }
                return gradientBrush;
            }
            set
            {
                // Assigning null disposes the old brush so the next get creates a new one.
                // Assigning a non-null brush replaces the field without disposing the old one.
                if (value == null && gradientBrush != null)
                    gradientBrush.Dispose();
                gradientBrush = value;
            }
        }
        #endregion

        #region Overrides


        protected override void OnLoad(EventArgs e)
        {
            // The steps below need AnchorBar, Pages and InitiallyCollapsed, which the designer
            // sets before OnLoad runs.
            base.OnLoad(e);
            // Create the Image attributes to render images
            CreateImageAttributes();

            //Add the buttons to the anchor bar
            if (AnchorBar != null)
            {
                foreach (wdPoutPage page in Pages)
                {
                    // Page tab buttons are hosted by the bar rather than this control, so they
                    // stay visible while the panel is collapsed.
                    AnchorBar.Controls.Add(page.Tab);
                }
            }

            //Set the default page
            if (!InitiallyCollapsed && Pages.Count > 0)
            {
                // With pages and no request to start collapsed, the first page is shown and its
                // title becomes the caption.
                Caption = Pages[0].Title;
                SetActivePage(Pages[0]);
            }

            //Initialize the timer only at runtime
            if (!DesignMode)
            {
                // The one-second timer checks whether the mouse has left the panel and, if so,
                // starts auto-hide.
                _timer.Tick += new EventHandler(_timer_Tick);
                _timer.Interval = 1000;
                _timer.Start();
                _collapseTimer.Tick += new EventHandler(_collapseTimer_Tick);
                // At 8 ms per tick, each slide moves by Step pixels about 125 times per second.
                _collapseTimer.Interval = 8;
                _expandTimer.Tick += new EventHandler(_expandTimer_Tick);
                _expandTimer.Interval = 8; 
            }

            // Keeps the panel lined up when the bar resizes with its form.
            if (AnchorBar != null)
                AnchorBar.Resize += new EventHandler(OnResizeBar);
        }

        protected override void OnResize(EventArgs e)
        {
            // The gradient brush depends on the caption bounds, so it is dropped here and rebuilt
            // on the next paint.
            base.OnResize(e);
            //Reset the gradient brush
            GradientBrush = null;
            //Update layout
            Invalidate();
        }

        private void _expandTimer_Tick(object sender, EventArgs e)
        {
            ExpandStep();
        }

        private void _collapseTimer_Tick(object sender, EventArgs e)
        {
            CollapseStep();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // Auto-hide is skipped while pinned, already collapsed, while a resize drag is active,
            // in the designer, or with no bar.
            if (Pinned || Collapsed || _resizing || this.DesignMode || AnchorBar == null)
                return;
            // The mouse position is converted into both this control's coordinates and the active
            // tab button's, so hovering the tab keeps the panel open.
            Point p1 = this.PointToClient(Control.MousePosition);
            Point btnp = Point.Empty;
            Rectangle thisr = this.ClientRectangle, btnr = Rectangle.Empty;
            if (_activePage != null)
            {
                // The tab button lives on the bar, so its own client coordinates are needed to
                // hit-test it.
                btnp = _activePage.Tab.PointToClient(Control.MousePosition);
                btnr = _activePage.Tab.ClientRectangle;
                //if this control's page has focus then don't collapse
                if (_activePage.ContainsFocus)
                {
                    // A focused child of the active page, such as a text box being typed in, keeps
                    // the panel expanded even when the mouse is outside: a collapse under way is
                    // turned back, and an expanded panel is left as it is.
                    if (_collapseTimer.Enabled)
                        Collapsed = false;
                    return;
                }
            }
            else
            {
                // With no active page there is nothing to show, so the panel hides.
                Collapsed = true;
                return;
            }
            // The panel collapses only when the mouse is outside both the panel and the active tab
            // button.
            if (!thisr.Contains(p1) && !btnr.Contains(btnp))
                Collapsed = true;
        }

        private void OnResizeBar(object sender, EventArgs e)
        {
            // The bar's size decides this control's location and length.
            AlignToBar();
        }



        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Resizing can only start while the panel is expanded and only from the strip given by
            // RcResize.
            if (!Collapsed)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (RcResize.Contains(e.X, e.Y))
                    {
                        // An empty rectangle makes the first XOR draw in OnMouseMove harmless
                        // before a real sizing bar exists.
                        _sizingRect = Rectangle.Empty;
                        _resizing = true;
                    }
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                if (_resizing)
                {
                    // Drawing the reversible bar a second time XORs it away, erasing the last
                    // outline from the screen before the real resize.
                    DrawSizingBar();
                    EndResize(new Point(e.X, e.Y));
                }
            }
            // Cleared for every button, so a resize never stays active after any mouse up.
            _resizing = false;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Resets the split cursor that OnMouseMove may have set over the resize strip.
            this.Cursor = Cursors.Default;
            PinHot = false;
            // Restarting gives the auto-hide check a full second after the mouse leaves before it
            // can collapse the panel.
            _timer.Stop();
            _timer.Start();
        }

        protected void DrawSizingBar()
        {
            // Both calls draw in XOR mode on the screen. Calling this twice with the same
            // rectangle restores the pixels, which is how the drag outline is erased and moved.
            ControlPaint.FillReversibleRectangle(_sizingRect, ResizerColor);
            ControlPaint.DrawReversibleFrame(_sizingRect, ResizerColor, FrameStyle.Dashed);
        }

        /// <summary>
        /// Sets the selected page in this pout
        /// </summary>
        /// <param name="page"></param>
        public void SetActivePage(wdPoutPage page)
        {
            // The field is set first, because DisableNonActiveChildren compares each page against
            // it.
            _activePage = page;
            DisableNonActiveChildren(false);
            // Pages overlap at the same location, so z-order decides which page is visible.
            page.BringToFront();
            // Selecting a page always expands the panel.
            Collapsed = false;
            Caption = page.Title;
            //Fire the ActivePageChanged event
            OnActivePageChanged();
        }

        /// <summary>
        /// Sets the selected page in this pout
        /// </summary>
        /// <param name="index"></param>
        public void SetActivePage(int index)
        {
            // Only the upper bound is checked here. A negative index goes on to the collection
            // indexer.
            if (index < Pages.Count)
            {
                SetActivePage(Pages[index]);
            }
            else
                throw new Exception("Pages index out of range.");
        }

        #endregion

        #region Public ReadOnly Properties

        /// <summary>
        /// Gets the currently selected page
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public wdPoutPage ActivePage
        {
            get { return _activePage; }
        }

        /// <summary>
        /// Gets the step in pixels to perform on the expand/collapse transition
        /// </summary>
        protected int Step
        {
            // The slide speed is 1% of the primary screen width per tick. On a 1920-pixel-wide
            // screen, Step is 19, so a 250-pixel panel moves in about 14 ticks.
            get { return _step = (int)(this._screenW * 0.01); }
        }



        #endregion

        #region Public Virtual Properties

        /// <summary>
        /// Gets or sets the start location of this pout
        /// </summary>
        internal virtual Point StartLocation
        {
            // Derived classes override this to compute the fully expanded location from the bar.
            get { return _startLocation; }
            set { _startLocation = value; }
        }

        #endregion

        #region Public RO Properties

        /// <summary>
        /// Gets a value indicating whether this pout is vertical or horizontal
        /// </summary>
        internal bool IsVertical
        {
            get { return _isVertical; }
        }

        /// <summary>
        /// Gets the minimum pixel for this pout to resize in or when not collapsed or auto hides
        /// </summary>
        [Browsable(false)]
        public int MinimumResize
        {
            // The page limit plus the caption, its divider line and the vertical padding for a
            // horizontal panel. With the defaults: 50 + 24 + 1 + 10 = 85.
            get { return _minPageSize + (IsVertical ? 0 : CaptionHeight + 1 + PagePadding.Vertical); }
        }

        /// <summary>
        /// Gets the maximum pixel for this pout to resize in or when not collapsed or auto hides
        /// </summary>
        [Browsable(false)]
        public int MaximumResize
        {
            // Same sum with the page maximum. With the defaults: 250 + 24 + 1 + 10 = 285.
            get { return _maxPageSize + (IsVertical ? 0 : CaptionHeight + 1 + PagePadding.Vertical); }
        }

        #endregion

        #region Protected Virtual Properties

        /// <summary>
        /// Gets the size to allow for resizing this pout
        /// </summary>
        protected virtual Rectangle RcResize
        {
            // Derived classes return the grab strip along the edge that faces away from the bar.
            get { return _rcResize; }
        }

        #endregion

        #region Public Properties
        [DefaultValue(false)]
        public bool Pinned
        {
            get { return _pinned; }
            set 
            { 
                // Unpinning hides the panel at once. Pinning stops any collapse that is in
                // progress but does not start an expansion.
                _pinned = value;
                if (!_pinned)
                    Collapsed = true;
                else
                    _collapseTimer.Stop();
            }
        }
        /// <summary>
        /// Gets or Sets whether this pout is initially collapsed or not
        /// </summary>
        [DefaultValue(false)]
        public bool InitiallyCollapsed
        {
            get { return _initialCollapsed; }
            set { _initialCollapsed = value; }
        }
        /// <summary>
        /// Gets or sets the padding of the selected page
        /// </summary>
        public Padding PagePadding
        {
            get { return _pagePadding; }
            // Pages are repositioned on the next paint through LayoutPages.
            set { _pagePadding = value; Invalidate(); }
        }
        /// <summary>
        /// Gets or Sets the bar controlling this anchor
        /// </summary>
        [DefaultValue((wdPoutBar)null)]
        public wdPoutBar AnchorBar
        {
            get
            {
                return _anchorBar;
            }
            set
            {
                // The link goes both ways: the bar is told which panel it controls, then this
                // panel moves to the bar.
                _anchorBar = value;
                if (_anchorBar != null)
                {
                    _anchorBar.Pout = this;
                    AlignToBar();
                }     
            }
        }
        /// <summary>
        /// Gets the page collection for this control
        /// </summary>
        [Description("Gets the collection of pages in this control."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public wdPoutPageCollection Pages
        {
            get { return _pages; }
            set { _pages = value; }
        }

        /// <summary>
        /// Gets or Sets the extent in pixels of the page tabs on the bar
        /// </summary>
        [DefaultValue(24)]
        public int BarExtent
        {
            get
            {
                // When a bar is attached, its Extent always overrides the stored value, so setting
                // BarExtent only matters without a bar.
                if (AnchorBar != null)
                    _barExtent = AnchorBar.Extent;
                return _barExtent;
            }
            set
            {
                _barExtent = value;
            }
        }

        /// <summary>
        /// Gets or Sets the spacing of tabs in the <see cref="T:torveTec.wdPoutBar">wdPoutBar</see>
        /// </summary>
        [DefaultValue(5), Category("Tab")]
        public int TabSpace
        {
            get { return _tabSpace; }
            set { _tabSpace = value; }
        }

        /// <summary>
        /// Gets or Sets the minimum page Size
        /// </summary>
        public int MinimumPageSize
        {
            get { return _minPageSize; }
            set { _minPageSize = value; }
        }
        /// <summary>
        /// Gets or Sets the maximum page Size
        /// </summary>
        public int MaximumPageSize
        {
            get { return _maxPageSize; }
            set { _maxPageSize = value; }
        }
        /// <summary>
        /// Gets or sets the Stroke Color
        /// </summary>
        public Color StrokeColor
        {
            get { return strokeColor; }
            set { strokeColor = value; }
        }
        /// <summary>
        /// Gets the Background Color
        /// </summary>
        public Color CaptionColor
        {
            get { return captionColor; }
            set { captionColor = value; }
        }
        /// <summary>
        /// Gets or sets the color of the resizing area
        /// </summary>
        public Color ResizerColor
        {
            get { return resizerColor; }
            set { resizerColor = value; }
        }
        #endregion

        #region Caption Properties
        /// <summary>
        /// The Caption Text to be displayed as the control's Title
        /// </summary>
        [Category("Caption"), Browsable(false)]
        public string Caption
        {
            get { return caption; }
            // Only the caption area is repainted.
            set { caption = value; Invalidate(_rcCaption); }
        }
        /// <summary>
        /// Gets or sets the initial height of the caption portion
        /// </summary>
        [Category("Caption"), DefaultValue(24)]
        public int CaptionHeight
        {
            get { return _captionHeight; }
            set { _captionHeight = value; Invalidate(_rcCaption); }
        }
        /// <summary>
        /// Gets or Sets the color used for background gradient
        /// </summary>
        [Category("Caption")]
        public Color GradientColor1
        {
            get { return gradientColor1; }
            // Clearing the brush forces it to be rebuilt with the new color on the next paint. The
            // same applies to the three setters below.
            set { gradientColor1 = value; GradientBrush = null; Invalidate(_rcCaption); }
        }
        /// <summary>
        /// Gets or sets the color used as a button background gradient
        /// </summary>
        [Category("Caption")]
        public Color GradientColor2
        {
            get { return gradientColor2; }
            set { gradientColor2 = value; GradientBrush = null; Invalidate(_rcCaption); }
        }
        /// <summary>
        /// Gets or Sets the Gradient Angle
        /// </summary>
        [Category("Caption"), DefaultValue(0)]
        public float GradientAngle
        {
            get { return gradientAngle; }
            set { gradientAngle = value; GradientBrush = null; Invalidate(_rcCaption); }
        }
        /// <summary>
        /// Gets or Sets the color blend position of the gradient diagram
        /// </summary>
        [Category("Caption"), DefaultValue(0.3f)]
        public float BlendPos
        {
            get { return blendPos; }
            set { blendPos = value; GradientBrush = null; Invalidate(_rcCaption); }
        }
        #endregion

        #region Tab Properties
        /// <summary>
        /// Gets or sets the tab gradient color to be used as the start color
        /// </summary>
        [Category("Tab")]
        public Color TabGradientColor1
        {
            get { return tabGradientColor1; }
            set { tabGradientColor1 = value; }
        }
        /// <summary>
        /// Gets or sets the tab gradient color to be used as the end color
        /// </summary>
        [Category("Tab")]
        public Color TabGradientColor2
        {
            get { return tabGradientColor2; }
            set { tabGradientColor2 = value; }
        }
        /// <summary>
        /// Gets or sets the tab text color
        /// </summary>
        [Category("Tab")]
        public Color TabTextColor
        {
            get { return tabTextColor; }
            set { tabTextColor = value; }
        }
        /// <summary>
        /// Gets or sets the tab outline color
        /// </summary>
        [Category("Tab")]
        public Color TabStrokeColor
        {
            get { return tabStrokeColor; }
            set { tabStrokeColor = value; }
        }
        /// <summary>
        /// Gets or Sets the tab gradient angle
        /// </summary>
        [Category("Tab")]
        public float TabGradientAngle
        {
            get { return tabGradientAngle; }
            set { tabGradientAngle = value; }
        }
        /// <summary>
        /// Gets or Sets the color blend position of the gradient diagram
        /// </summary>
        [Category("Tab"), DefaultValue(0.3f)]
        public float TabBlendPos
        {
            get { return tabBlendPos; }
            set { tabBlendPos = value; }
        }
        #endregion

        #region Pin Properties
        /// <summary>
        /// Gets or sets the image list used for unpin and pin bitmaps
        /// </summary>
        [Category("Glyphs")] 
        public ImageList Glyphs
        {
            // PinIndex, PinIndex + 1, NoPinIndex and NoPinIndex + 1 must all be valid indexes in
            // this list.
            get { return _pinImages; }
            set { _pinImages = value; }
        }
        /// <summary>
        /// Gets or sets the stock index of the pin bitmap. the hot pin bitmap is the next one.
        /// </summary>
        [Category("Glyphs")] 
        public int PinIndex
        {
            get { return _pinIndex; }
            set { _pinIndex = value; }
        }
        /// <summary>
        /// Gets or sets the stock index of the unpin bitmap. the hot unpin bitmap is the next one.
        /// </summary>
        [Category("Glyphs")] 
        public int NoPinIndex
        {
            get { return _noPinIndex; }
            set { _noPinIndex = value; }
        }
        #endregion

        #region Public Virtual

        /// <summary>
        /// Setting true only starts the slide. _collapsed becomes true when CollapseStep reaches
        /// the bar. Setting false marks the panel expanded at once and then slides it out.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Collapsed
        {
            get { return _collapsed; }
            set
            {
                if (value)
                {
                    // The auto-hide check stops and any expansion in progress is cancelled, so the
                    // two slides never run together.
                    _timer.Stop();
                    _collapseTimer.Start();
                    _expandTimer.Stop();
                    // Pages are disabled while collapsed, so hidden controls do not react to
                    // input.
                    DisableNonActiveChildren(true);
                }
                else
                {
                    // ExpandingStart is raised before any timer changes. ExpandingEnd is raised by
                    // ExpandStep when the slide finishes.
                    OnExpandingStart();
                    // The auto-hide check runs again only while the panel is out.
                    _timer.Start();
                    _collapseTimer.Stop();
                    _expandTimer.Start();
                    _collapsed = value;
                    // Disable other controls to avoid firing events
                    // the events still gets fired even if controls are Invisible
                    DisableNonActiveChildren(false);
                }
            }
        }
        #endregion

        #region Events
        public event EventHandler PinStateChanged;

        protected virtual void OnPinStateChanged()
        {
            if (PinStateChanged != null)
                PinStateChanged(this, EventArgs.Empty);
        }

        public event EventHandler ResizerEnd;

        public virtual void OnResizerEnd()
        {
            if (ResizerEnd != null)
                ResizerEnd(this, EventArgs.Empty);
        }

        public event EventHandler ActivePageChanged;

        public virtual void OnActivePageChanged()
        {
            if (ActivePageChanged != null)
                ActivePageChanged(this, EventArgs.Empty);
        }
        public event EventHandler ExpandingStart;

        public virtual void OnExpandingStart()
        {
            if (ExpandingStart != null)
                ExpandingStart(this, EventArgs.Empty);
        }
        public event EventHandler ExpandingEnd;

        public virtual void OnExpandingEnd()
        {
            if (ExpandingEnd != null)
                ExpandingEnd(this, EventArgs.Empty);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Child controls are enabled only on the active page. The page itself is also disabled
        /// while collapsing.
        /// </summary>
        protected void DisableNonActiveChildren(bool collapsed)
        {
            foreach (wdPoutPage page in Pages)
            {
                foreach (Control c in page.Controls)
                {
                    c.Enabled = page.Equals(_activePage);
                }
                // Passing true disables even the active page, although its children stay enabled.
                page.Enabled = page.Equals(_activePage) && !collapsed;
            }
        }
        /// <summary>
        /// Aligns this control with the active bar
        /// </summary>
        public void AlignToBar()
        {
            if (AnchorBar != null)
            {
                // Keeps the bar above this control in z-order, so the collapsed panel slides
                // behind it.
                AnchorBar.BringToFront();
                if (AnchorBar.Dock == DockStyle.Left)
                {
                    // When collapsed, the panel sits behind the left bar, tucked back by its own
                    // width. When expanded, it sits just right of the bar.
                    this.Location = new Point(AnchorBar.Right - (_collapsed ? this.Width : 0), AnchorBar.Top);
                    this.Size = new Size(this.Width, AnchorBar.Height);
                }
                else if (AnchorBar.Dock == DockStyle.Bottom)
                {
                    // For a bottom bar, the collapsed panel sits at the bar's top edge. When
                    // expanded it is raised by its own height, and its width matches the bar.
                    this.Location = new Point(0, AnchorBar.Top - (_collapsed ? 0 : this.Height));
                    this.Size = new Size(AnchorBar.Width, this.Height);
                }
                else if (AnchorBar.Dock == DockStyle.Right)
                {
                    // For a right bar, the panel is pulled left by its width when expanded.
                    this.Location = new Point(AnchorBar.Left - (_collapsed ? 0 : this.Width), AnchorBar.Top);
                    this.Size = new Size(this.Width, AnchorBar.Height);
                }
            } 
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Layouts the buttons on the bar
        /// </summary>
        public void LayoutButtons()
        {
            // Button and page placement are done by the derived layout.
            LayoutPages();
        }
        #endregion

        #region Drawing
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (AnchorBar != null)
            {
                // The panel is resized to the bar's length on every paint, so it follows the bar
                // even without a bar resize event.
                if (AnchorBar.Dock == DockStyle.Top || AnchorBar.Dock == DockStyle.Bottom)
                    this.Size = new Size(AnchorBar.Width, this.Height);
                else
                    this.Size = new Size(this.Width, AnchorBar.Height);
            }

            //Draw the anchor pane buttons
            UpDateLayout();
        }

        /// <summary>
        /// Draws the caption 
        /// </summary>
        /// <param name="g">Graphics object to paint the caption on</param>
        protected virtual void DrawCaption(Graphics g)
        {
            //Smooth the corners of the button
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            //Fill the background
            g.FillRectangle(GradientBrush, _rcCaption);
            // The divider line is a shade darker than the caption color, changed by -0.1 through
            // CreateColorShade.
            PanelBrush.Color = CaptionColor;
            StrokePen.Color = wdColorUtils.CreateColorShade(PanelBrush.Color, -0.1f);
            // The line is drawn on the caption's last pixel row. It uses Height rather than
            // Bottom, which assumes the caption starts at y = 0.
            g.DrawLine(StrokePen, _rcCaption.X, _rcCaption.Height - 1, _rcCaption.X + _rcCaption.Width, _rcCaption.Height - 1);
            //Draw the caption
            PanelBrush.Color = this.ForeColor;
            // The same brush is recolored to ForeColor for the text, so the order of the Color
            // assignments matters.
            g.DrawString(Caption, this.Font, PanelBrush, _rcCaptionText, DrawTextFormat);
            //Draw the pin button
            if (Glyphs != null)
            {
                int index;
                // The hot glyph is always the image right after the base index.
                if (_pinned)
                    index = _pinHot ? PinIndex + 1 : PinIndex;
                else
                    index = _pinHot ? NoPinIndex + 1 : NoPinIndex;
                Bitmap pinBmp = (Bitmap)Glyphs.Images[index];
                // The glyph is shown by the pin button itself rather than drawn onto the caption.
                _btnPin.ImageList = Glyphs;
                _btnPin.ImageIndex = index;
                // The image list hands out a copy of the glyph, which nothing draws here.
                pinBmp.Dispose();
            }
        }

        #endregion

        #region Abstract
        /// <summary>
        /// The base does nothing. Derived classes move the panel one Step toward its start location
        /// and stop the expand timer there.
        /// </summary>
        protected virtual void ExpandStep()
        {

        }

        /// <summary>
        /// The base does nothing. Derived classes move the panel one Step toward the bar and set
        /// _collapsed when they arrive.
        /// </summary>
        protected virtual void CollapseStep()
        {

        }

        /// <summary>
        /// Layout the page controls
        /// </summary>
        protected internal virtual void LayoutPages()
        {

        }

        protected virtual void UpDateLayout()
        {
            // The button takes the glyph size, or 20 by 20 with no image list.
            if (Glyphs != null)
                _btnPin.Size = new Size(Glyphs.ImageSize.Width, Glyphs.ImageSize.Height);
            else
                _btnPin.Size = new Size(20, 20);
            // The button is kept 5 pixels from the right edge and centered vertically in the
            // caption. With a 24-pixel caption and a 20-pixel button, it sits 2 pixels from the
            // top.
            _btnPin.Location = new Point(this.Width - _btnPin.Width - 5, (CaptionHeight - _btnPin.Height) / 2);
        }

        protected virtual void BeginResize(Point pt)
        {
            // Mouse capture keeps move and up events coming to this control while the drag leaves
            // its bounds.
            this.Capture = true;
            _resizing = true;
        }

        /// <summary>
        /// Ends a resizing operation
        /// </summary>
        /// <param name="pt">The point to resize to. This value is the change in the height or width of the action</param>
        protected virtual void EndResize(Point pt)
        {
            // Releases capture and ends the resize state together. Derived classes apply the new
            // size after calling this.
            this.Capture = _resizing = false;
        }


        #endregion

        #region Wizardry
        void CreateImageAttributes()
        {
            // Give the bitmap a slight red tone
            _myColorMatrix.Matrix00 = 1.75f;
            // The diagonal entries for green, blue, alpha and the translation row stay at 1, so
            // only red is scaled.
            _myColorMatrix.Matrix11 = 1.0f;
            _myColorMatrix.Matrix22 = 1.0f;
            _myColorMatrix.Matrix33 = 1.0f;
            _myColorMatrix.Matrix44 = 1.0f;

            // The matrix is copied into the attributes, so any later edit must be applied again.
            _imageAttr.SetColorMatrix(_myColorMatrix);
        }

        protected void SetColor(float r, float g, float b, float alpha)
        {
            // Shift every pixel's red, green and blue
            _myColorMatrix.Matrix40 = r;
            // Row 4 holds translations added to each channel, in units where 1.0 is full
            // intensity.
            _myColorMatrix.Matrix41 = g;
            _myColorMatrix.Matrix42 = b;
            _myColorMatrix.Matrix33 = alpha;

            _imageAttr.SetColorMatrix(_myColorMatrix);
        }

        protected void SetChannel(float r, float g, float b, float alpha)
        {
            // Scale the red, green and blue intensities
            _myColorMatrix.Matrix00 = r;
            // Diagonal entries multiply each channel. Alpha is set through Matrix33 here as well.
            _myColorMatrix.Matrix11 = g;
            _myColorMatrix.Matrix22 = b;
            _myColorMatrix.Matrix33 = alpha;

            _imageAttr.SetColorMatrix(_myColorMatrix);
        }
        #endregion

        #region Disposal
        protected override void Dispose(bool disposing)
        {
            // The objects created through components, and the timers, tooltip and drawing objects
            // this control made, are disposed here; a disposed timer no longer ticks.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                _timer.Dispose();
                _collapseTimer.Dispose();
                _expandTimer.Dispose();
                _toolTip.Dispose();
                _imageAttr.Dispose();
                if (_strokePen != null) _strokePen.Dispose();
                if (_stringformat != null) _stringformat.Dispose();
                if (_panelBrush != null) _panelBrush.Dispose();
                if (gradientBrush != null) gradientBrush.Dispose();
            }
            base.Dispose(disposing);
        } 
        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "wdPoutBase";
            this.Size = new Size(150, 88);
            this.ResumeLayout(false);
        }
    }
}
