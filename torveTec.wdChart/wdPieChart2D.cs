/*
 * Draws a shaded 2D pie chart in a square double-buffered panel, with a list-based legend beside
 * it and a button that shows or hides the legend. SetData skips zero values, builds one slice and
 * one empty legend row per remaining pair, measures the legend text, then lays out and repaints.
 * Each panel paint rebuilds every slice outline from its percentage, optionally draws drop
 * shadows, then fills each outline with a path-gradient brush whose three-stop blend
 * (PieSliceColors and PieSlicePositions, shared by shadow and slice drawing) is rewritten just
 * before each fill. Mouse movement hit-tests the stored outlines to set HilightIndex, which steers
 * displacement and highlight shading on the next paint; left clicks raise ChartClicked. Print
 * reuses the same painting after laying the panel and legend out for the page.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms.Design;
using torveTec.wdUtils;

namespace torveTec.wdChart {
	
	/// <summary>
	/// The nested designer hides BorderStyle, BackgroundImage and BackgroundImageLayout from the
	/// property grid.
	/// </summary>
	[Designer( typeof(wdPieChart2DDesigner) )]
	public class wdPieChart2D : UserControl {
		private IContainer components;
		private DoubleBufferedPanel Panel;
		public Button btnLegend;
		private wdListingCtrl.wdListingCtrl mPieSliceList;
		private wdListingCtrl.lvColumn lvColumn1;
		private wdListingCtrl.lvColumn lvColumn2;
		private wdListingCtrl.lvColumn lvColumn3;

		// Widest text in each legend column.
		private float LenStrfNames;
		private float LenStrfValue;
		private float LenStrfPercent;
		private float HeightLines;

		/// <summary>
		/// Passed to the colour supplier's StartAt before each paint, and added to the row index
		/// when colouring legend rows.
		/// </summary>
		private int mPiePieceColorIndex;
		private bool mDisplaceSlices;
		private bool mDropShadow;
		/// <summary>
		/// Overwritten on every read of ChartCentre.
		/// </summary>
		private Point ChartCentralPoint;

		// Bounds of the gradient used to shade a slice.
		private Rectangle mGradientRect;
		/// <summary>
		/// Replaced each time GradientPath is read, which happens whenever a new slice brush is
		/// built.
		/// </summary>
		private GraphicsPath mGradientPath;
		/// <summary>
		/// Built lazily by SliceBrush and discarded by assigning null to SliceBrush.
		/// </summary>
		private PathGradientBrush mSliceBrush;
		private Pen mSlicePen;
		private SolidBrush mTextBrush;

		private ImageList mGlyphs;
		private int mGlyphOpenIndex;
		private int mGlyphCloseIndex;
		/// <summary>
		/// Set by SetData and OnResize; tells PlanLayout to square the chart panel again.
		/// </summary>
		private bool NewSize;
		/// <summary>
		/// Count of non-zero data pairs; slice displacement needs more than one.
		/// </summary>
		private int mPieSlicesFound;
		private bool mBoundingBorder;
		/// <summary>
		/// True while the mouse is over the legend button; selects the glyph's colour modulation.
		/// </summary>
		private bool bLegBtnHvr;

		[Browsable(false)]
		public Panel ChartPanel { get { return Panel; }}

		public BorderStyle ChartBorder {
			get { return Panel.BorderStyle; }
			set { Panel.BorderStyle = value; }
		}

		/// <summary>
		/// Each side is read by ChartBounds as a percentage of the panel size, not as pixels.
		/// </summary>
		[Description("Percentage of chart height margins")]
		public Padding ChartMargins {
			get { return Panel.Margin; }
			set { Panel.Margin = value; }
		}

		[DefaultValue(0)]
		[Description("The color index of the first slice")]
		public int InitialColorIndex {
			get { return mPiePieceColorIndex; }
			set { mPiePieceColorIndex = value; }
		}

		public Color ChartBackGround {
			get { return Panel.BackColor; }
			set { Panel.BackColor = value; }
		}

		public Color SliceOutLineColor {
			get { return mPieSliceColor; }
			set { mPieSliceColor = value; }
		}
		[DefaultValue(false)]
		public bool DisplaceSlices {
			get { return mDisplaceSlices; }
			set { mDisplaceSlices = value; }
		}

		[DefaultValue(10)]
		public int Displacement {
			get { return mDisplacement; }
			set { mDisplacement = value; }
		}

		[DefaultValue(true)]
		public bool FitToContent {
			get { return mFitToContent; }
			set { mFitToContent = value; }
		}

		[DefaultValue(0.35f)]
		public float ShadeCentrePosition {
			get { return mShadeCentrePosition; }
			set { mShadeCentrePosition = value; }
		}

		[DefaultValue(0.6f)]
		public float ShadeCentre {
			get { return mShadeFactor; }
			set { mShadeFactor = value; }
		}

		[Description("Shade factor at the centre. -1 < Darker <0> Lighter > 1")]
		[DefaultValue(-0.2f)]
		public float ShadeInner {
			get { return mShadeInner; }
			set { mShadeInner = value; }
		}

		[DefaultValue(false)]
		public bool DropShadow {
			get { return mDropShadow; }
			set { mDropShadow = value; }
		}

		[Description("ImageList index of the Legend button Open glyph")]
		public int GlyphOpenIndex {
			get { return mGlyphOpenIndex; }
			set { mGlyphOpenIndex = value; }
		}

		[Description("ImageList index of the Legend button Close glyph")]
		public int GlyphCloseIndex {
			get { return mGlyphCloseIndex; }
			set { mGlyphCloseIndex = value; }
		}

		[Browsable(false)]
		public ArrayList Slices {
			get { return mSlices; }
			set { mSlices = value; }
		}

		// Size of the overall graphic.
		private Rectangle ChartBounds {
			get {
				RectangleF RectF = Panel.ClientRectangle;
				Rectangle Rect = Panel.ClientRectangle;

				// The panel is kept square by PlanLayout, so its height also serves for the left
				// offset. Example: a 228 px panel with margins of 10 gives X = Y = 22.8, width =
				// height = 228 − 45.6 = 182.4, and Rectangle.Ceiling yields (23, 23, 183, 183).
				RectF.X = Rect.Height * (Panel.Margin.Left / 100f);
				RectF.Y = Panel.ClientRectangle.Height * (Panel.Margin.Top / 100f);

				// Max(1f, …) keeps the size at least one pixel when the margins reach 100% or
				// more.
				RectF.Width = Math.Max(1f, Panel.Width - ( Panel.Width * (Panel.Margin.Horizontal / 100f)));
				RectF.Height = Math.Max(1f, Panel.Height - ( Panel.Height * (Panel.Margin.Vertical / 100f)));
				return Rectangle.Ceiling(RectF);
			}
		}

		// Locate the centre of the graphic.
		private Point ChartCentre {
			get {
				// Halving by shift; with bounds (23, 23, 183, 183) the centre is (23 + 91, 23 +
				// 91) = (114, 114).
				ChartCentralPoint = new Point(ChartBounds.X + (ChartBounds.Width >> 1), ChartBounds.Y + (ChartBounds.Height >> 1));
				return ChartCentralPoint;
			}
		}

		// mGlyphs the images for the legend button if set.
		public ImageList Glyphs {
			get { return mGlyphs; }
			set { mGlyphs = value; }
		}

		private int PieSlicesFound {
			get { return mPieSlicesFound; }
			set { mPieSlicesFound = value; }
		}

		[Description("Draw a Single Border in BorderColor")]
		[DefaultValue(false)]
		[Category("Appearance")]
		public bool Border {
			get { return mBoundingBorder; }
			set {
				mBoundingBorder = value;

				// Turning the border on shrinks the client area by one system border size; turning
				// it off leaves the size as it is.
				if (mBoundingBorder)
					ClientSize = new Size( Width - SystemInformation.BorderSize.Width, Height - SystemInformation.BorderSize.Height );

				Invalidate();
			}
		}

		[Category("Appearance")]
		public Color BorderColor {
			get { return mBorderColor; }
			set {
				mBorderColor = value;
				Invalidate();
			}
		}

		[Browsable(false)]
		public override Rectangle DisplayRectangle {
			get {
				Rectangle Rect = ClientRectangle;
				if (Border) {
					Size ThisSize = SystemInformation.BorderSize;
                    // Insets the rectangle by the border size on every side.
                    Rect.Inflate(-ThisSize.Width, -SystemInformation.BorderSize.Height );
				}
				return Rect;
			}
		}

		// Exposes the legend so external components can configure it.
		[Browsable(false)]
		public wdListingCtrl.wdListingCtrl Legend {
			get { return this.mPieSliceList; }
		}


		/// <summary>
		/// Slices in data order; a slice's index here is also its legend row and the value
		/// HilightIndex holds.
		/// </summary>
		ArrayList mSlices = new ArrayList();

		/// <summary>
		/// -1 means no slice is under the mouse.
		/// </summary>
		private int HilightIndex = -1;
		private bool mShowLegend = true;
		private bool mFitToContent = true;
		private int mDisplacement = 10;
		
		// Specifies a point in a pie slice to consider as being in the middle for shading purposes.
		private float mShadeCentrePosition = 0.35f;

		// The light shade factor at the centre of a pie slice (0, max) where 1 is palest.
		private float mShadeFactor = 0.6f;

		// The darkest shade factor between (-1,0) where -1 is as black as it gets.
		private float mShadeInner = -0.2f;

		/// <summary>
		/// SlicePen takes this colour when first created, and OnPaint sets the pen back to it after
		/// drawing the border.
		/// </summary>
		private Color 
			mPieSliceColor = Color.Gray;

		/// <summary>
		/// One blend object reused for every brush built by SliceBrush.
		/// </summary>
		private ColorBlend ConBlend = new ColorBlend();
		
		// colouring for the chart and shading.
		private Color[]
			PieSliceColors = {Color.Red, Color.Red, Color.White};

		/// <summary>
		/// For a PathGradientBrush, position 0 is the ellipse edge and 1 its centre, so the base
		/// colour sits at the rim, the ShadeCentre shade at ShadeCentrePosition and the ShadeInner
		/// shade in the middle.
		/// </summary>
		private float[]
			PieSlicePositions = {0, 0.35f, 1};

		/// <summary>
		/// One tooltip serves both the chart panel and the legend button.
		/// </summary>
		private ToolTip PieSliceTips = new ToolTip();
		Color mBorderColor = System.Drawing.SystemColors.GradientActiveCaption;

		/// <summary>
		/// Applied when drawing the legend glyph; ModulateThisImage rewrites its colour matrix
		/// before each draw.
		/// </summary>
		private ImageAttributes imageAttributes = new ImageAttributes();
		private ColorMatrix ColorMapper = new ColorMatrix();

		public wdPieChart2D() {
			InitializeComponent();

			// The chart is painted from the panel's Paint event; the control's own OnPaint only
			// lays out and draws the border.
			Panel.Paint += new PaintEventHandler(DrawThisControl);
			Panel.MouseMove += new MouseEventHandler(PieChartSliceHilight);
			Panel.MouseDown += new MouseEventHandler(Panel_MouseDown);

			ResizeRedraw = true;

			Legend.Footer.Visible = false;
			Legend.DrawItem += new wdListingCtrl.DrawItem(Legend_DrawItem);

			btnLegend.Click += new EventHandler(ShowLegend);
			btnLegend.Paint += new PaintEventHandler(DrawLegendButton);
			btnLegend.MouseMove += new MouseEventHandler(PreLegendButton);
			btnLegend.MouseLeave += new EventHandler(EndLegendButton);

			InitImageAttributes();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null)
				components.Dispose();
			if (disposing) {
				// Assigning null disposes the cached brush through the SliceBrush setter.
				SliceBrush = null;
				if (mGradientPath != null) mGradientPath.Dispose();
				if (mSlicePen != null) mSlicePen.Dispose();
				if (mTextBrush != null) mTextBrush.Dispose();
				imageAttributes.Dispose();
				PieSliceTips.Dispose();
			}
			base.Dispose(disposing);
		}

		#region ------------  Component Designer generated code  -----------

		/// <summary>
		/// Locations and sizes set here are replaced by PlanLayout on the first SetData or paint.
		/// </summary>
		private void InitializeComponent() {
			this.mPieSliceList = new wdListingCtrl.wdListingCtrl();
			this.lvColumn1 = new wdListingCtrl.lvColumn();
			this.lvColumn2 = new wdListingCtrl.lvColumn();
			this.lvColumn3 = new wdListingCtrl.lvColumn();
			this.Panel = new DoubleBufferedPanel();
			this.btnLegend = new Button();
			this.Panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _legend
			// 
			this.mPieSliceList.Border = true;
			this.mPieSliceList.BorderColor = Color.Silver;
			this.mPieSliceList.Columns.AddRange(new wdListingCtrl.lvColumn[] {
				this.lvColumn1,
				this.lvColumn2,
				this.lvColumn3});
			this.mPieSliceList.DropTargetIndex = -1;
			this.mPieSliceList.GradientColor1 = Color.White;
			this.mPieSliceList.GradientColor2 = Color.Silver;
			this.mPieSliceList.GridLineColor = Color.Gainsboro;
			this.mPieSliceList.HeaderBackColor = Color.White;
			this.mPieSliceList.HeaderHeight = 20;
			this.mPieSliceList.Location = new Point(252, 17);
			this.mPieSliceList.Name = "_legend";
			this.mPieSliceList.RowColor1 = Color.White;
			this.mPieSliceList.RowColor2 = Color.White;
			this.mPieSliceList.SelectionColor = Color.LightSteelBlue;
			this.mPieSliceList.SelectionMode = wdListingCtrl.ListSelectionMode.None;
			this.mPieSliceList.SelectionTextColor = Color.White;
			this.mPieSliceList.ShowFooter = false;
			this.mPieSliceList.ShowHeader = true;
			this.mPieSliceList.Size = new Size(145, 224);
			this.mPieSliceList.SortColor = Color.RosyBrown;
			this.mPieSliceList.SortColumn = -1;
			this.mPieSliceList.StrokeColor = Color.WhiteSmoke;
			this.mPieSliceList.StrokeHiColor = Color.MediumBlue;
			this.mPieSliceList.TabIndex = 0;
			this.mPieSliceList.TextHiColor = Color.MediumBlue;
			// 
			// lvColumn1
			// 
			this.lvColumn1.Active = false;
			this.lvColumn1.AllowDrop = true;
			this.lvColumn1.Field = null;
			this.lvColumn1.Location = new Point(0, 0);
			this.lvColumn1.Name = "lvColumn1";
			this.lvColumn1.Size = new Size(69, 20);
			this.lvColumn1.Sortable = false;
			this.lvColumn1.TabIndex = 0;
			this.lvColumn1.TabStop = false;
			this.lvColumn1.Text = "Name";
			this.lvColumn1.TextAlign = StringAlignment.Near;
			this.lvColumn1.UseVisualStyleBackColor = true;
			// 
			// lvColumn2
			// 
			this.lvColumn2.Active = false;
			this.lvColumn2.AllowDrop = true;
			this.lvColumn2.Field = null;
			this.lvColumn2.Location = new Point(69, 0);
			this.lvColumn2.Name = "lvColumn2";
			this.lvColumn2.Size = new Size(39, 20);
			this.lvColumn2.Sortable = false;
			this.lvColumn2.TabIndex = 1;
			this.lvColumn2.TabStop = false;
			this.lvColumn2.Text = "%";
			this.lvColumn2.TextAlign = StringAlignment.Far;
			this.lvColumn2.UseVisualStyleBackColor = true;
			// 
			// lvColumn3
			// 
			this.lvColumn3.Active = false;
			this.lvColumn3.AllowDrop = true;
			this.lvColumn3.Field = null;
			this.lvColumn3.Location = new Point(108, 0);
			this.lvColumn3.Name = "lvColumn3";
			this.lvColumn3.Size = new Size(45, 20);
			this.lvColumn3.Sortable = false;
			this.lvColumn3.TabIndex = 2;
			this.lvColumn3.TabStop = false;
			this.lvColumn3.Text = "Value";
			this.lvColumn3.TextAlign = StringAlignment.Far;
			this.lvColumn3.UseVisualStyleBackColor = true;
			// 
			// _panelChart
			// 
			this.Panel.BackColor = Color.White;
			this.Panel.Controls.Add(this.btnLegend);
			this.Panel.Location = new Point(12, 15);
			this.Panel.Name = "_panelChart";
			this.Panel.Size = new Size(228, 228);
			this.Panel.TabIndex = 1;
			// 
			// btnLegend
			// 
			this.btnLegend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnLegend.BackColor = Color.Transparent;
			this.btnLegend.FlatAppearance.BorderColor = Color.White;
			this.btnLegend.FlatAppearance.BorderSize = 0;
			this.btnLegend.FlatAppearance.MouseDownBackColor = Color.Transparent;
			this.btnLegend.FlatAppearance.MouseOverBackColor = Color.Transparent;
			this.btnLegend.FlatStyle = FlatStyle.Flat;
			this.btnLegend.Location = new Point(206, 206);
			this.btnLegend.Name = "btnLegend";
			this.btnLegend.Size = new Size(22, 22);
			this.btnLegend.TabIndex = 0;
			this.btnLegend.UseVisualStyleBackColor = false;
			// 
			// wdPieChart2D
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.mPieSliceList);
			this.Controls.Add(this.Panel);
			this.Name = "wdPieChart2D";
			this.Size = new Size(412, 272);
			this.Panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region ------------  Drawing tools  -----------

		// Gradient brush for shading a slice, created on demand.
		private PathGradientBrush SliceBrush {
			get {
				// The brush takes its shape from GradientPath, which reads mGradientRect, so
				// mGradientRect must be set before this getter is read.
				if (mSliceBrush == null) {
					mSliceBrush = new PathGradientBrush(GradientPath);
					ConBlend.Colors = PieSliceColors;
					ConBlend.Positions = PieSlicePositions;
					mSliceBrush.InterpolationColors = ConBlend;
				}
				return mSliceBrush;
			}
			set {
				// Only null is acted on; any other assigned value is ignored.
				if (value == null && mSliceBrush != null) {
					mSliceBrush.Dispose();
					mSliceBrush = null;
				}
			}
		}

		// Ellipse bounding the shading gradient.
		private GraphicsPath GradientPath {
			get {
				// Every read replaces the previous path with a fresh ellipse from mGradientRect.
				if (mGradientPath != null)
					mGradientPath.Dispose();

				mGradientPath = new GraphicsPath();
				mGradientPath.AddArc(mGradientRect, 0, 360);
				return mGradientPath;
			}
		}

		private Pen SlicePen {
			get {
				if (mSlicePen == null)
					mSlicePen = new Pen(mPieSliceColor);
				return mSlicePen;
			}
		}

		private SolidBrush TextBrush {
			get {
				if (mTextBrush == null)
					mTextBrush = new SolidBrush(Color.White);
				return mTextBrush;
			}
		}
		#endregion

		#region ------------  Public Methods  ----------- 
		
		/// <summary>
		/// Pairs with a value of 0 are skipped. Example: values 30, 0 and 10 give two slices, a
		/// total of 40 and percents of 0.75 and 0.25. Legend rows are added empty; their text is
		/// drawn by Legend_DrawItem from Slices, using the same index.
		/// </summary>
		public void SetData(ArrayList MyData) {

			if (Slices.Count > 0) {
				// clear old data
				Slices.Clear();
				// The legend is cleared together with Slices so that row i keeps matching slice i.
				Legend.Items.Clear();
			}

			double total = 0;
			PieSlicesFound = 0;
			wdPieSlice Sp;
			foreach (wdDataPair dp in MyData) {
				if (dp.Value == 0) continue;

				++PieSlicesFound;
				total += dp.Value;
				Sp = new wdPieSlice(dp.Name, dp.Value);
				Slices.Add(Sp);
				Legend.Items.Add(new wdListingCtrl.ListItem(""));
			}
			// Now calculate relative values.
			DoSums(total);
			
			int Pad = 10;
			// Each column is as wide as its widest measured text, plus 10 px.
			Legend.Columns[0].Width = (int)LenStrfNames + Pad;
			Legend.Columns[1].Width = (int)LenStrfPercent + Pad;
			Legend.Columns[2].Width = (int)LenStrfValue + Pad;

			// NewSize makes PlanLayout re-square the panel, and the highlight is cleared because
			// old indexes no longer refer to the new slices.
			NewSize = true;
			HilightIndex = -1;

			PlanLayout();
			Refresh ();
			// Mono's Refresh repaints only direct children, not the legend's rows.
			Legend.Refresh();
		}
		#endregion
        
		#region ------------------- Private Methods -------------

		// Analyse the size of the variable data items.
		private void DoSums(double total) {
			// record max lengths
			LenStrfPercent = LenStrfValue = LenStrfNames = 0;

			// Measuring needs a Graphics for the control's handle so widths match its font.
			Graphics graphics = Graphics.FromHwnd(this.Handle);
			try {
				SizeF size;
				// Headers are measured first, so a column is never narrower than its header text.
				size = graphics.MeasureString(Legend.Columns[0].Text, this.Font);
				LenStrfNames = LenStrfNames > size.Width ? LenStrfNames : size.Width;

				size = graphics.MeasureString(Legend.Columns[1].Text, this.Font);
				LenStrfPercent = LenStrfPercent > size.Width ? LenStrfPercent : size.Width;

				size = graphics.MeasureString(Legend.Columns[2].Text, this.Font);
				LenStrfValue = LenStrfValue > size.Width ? LenStrfValue : size.Width;

				foreach (wdPieSlice Sp in Slices) {
					// Percent is a fraction of the total, e.g. 10 / 40 = 0.25.
					Sp.Percent = (float)(Sp.Value / total);

					// Legend name
					size = graphics.MeasureString(Sp.Name, Font);
					Sp.LenName = size.Width;
					HeightLines = size.Height;
					LenStrfNames = LenStrfNames > size.Width ? LenStrfNames : size.Width;

					// Value

					string s1 = String.Format("{0:N}", Sp.Value);

					size = graphics.MeasureString( s1, this.Font );
				
					Sp.LenValue = size.Width;
					LenStrfValue = LenStrfValue > size.Width ? LenStrfValue : size.Width;
				
					// Percent
					string s = String.Format("{0:P}", Sp.Percent);
					size = graphics.MeasureString( s, this.Font );
					LenStrfPercent = LenStrfPercent > size.Width ? LenStrfPercent : size.Width;
				}
			} finally {
				if (graphics != null) graphics.Dispose();
			}
		}

		private void PaintThisPieChart(Graphics G) {

			// Check slices exist.
			if (Slices == null || Slices.Count == 0) {	// we can't draw it, so stop
				// With no slices, "No Data" is centred horizontally 10 px from the top and no
				// paths are built.
				string s = "No Data";
				SizeF SizeXX = G.MeasureString(s, Font);
				PointF PointY = new PointF(ChartPanel.Width / 2 - SizeXX.Width / 2, 10);
				G.DrawString(s, Font, System.Drawing.Brushes.Black, PointY);
				return;
			}

			// Build the outline path of each slice.

			float startAngle = 0, sweepAngle = 0;
			int pieceCount = 0;


			foreach (wdPieSlice wPS in Slices) {
				// A fraction becomes degrees: 0.25 gives a 90° sweep.
				sweepAngle = 360 * wPS.Percent;

				// Zero or negative percentages leave the previous path on the slice untouched, so
				// hit testing may still find that old path; they still count, as pieceCount is the
				// Slices index that HilightIndex holds.
				if (sweepAngle <= 0) { pieceCount ++; continue; }

				GraphicsPath gPath = new GraphicsPath();

				// Each slice arc starts where the previous one ended; ChartBounds is the ellipse
				// bounds, so angles run clockwise from the positive x axis in degrees.
				gPath.AddArc(ChartBounds, startAngle, sweepAngle);
				// The line is drawn from the end of the Arc to the ChartCentre.
				gPath.AddLine(gPath.GetLastPoint(),ChartCentre);
				// Closing the figure returns from the centre to the start of the arc.
				gPath.CloseFigure();

				// The mid-angle of the slice; a slice starting at 270° with a 90° sweep has a
				// split angle of 315°, which sets the direction for displacement.
				wPS.SplitAngle = startAngle + sweepAngle/2;

				// The stored path is what SliceAt hit-tests and PaintChart fills.
				wPS.SetPath(gPath);

				// Only the highlighted slice moves, and only when more than one non-zero slice
				// exists.
				if (DisplaceSlices && pieceCount == HilightIndex && PieSlicesFound > 1)
					DisplaceSlice(wPS);

				startAngle += sweepAngle;
				pieceCount ++;
			}
		}
		
		private void DisplaceSlice(wdPieSlice TheSlice) {

			Matrix matrix = new Matrix();
			
			// Only whether the second argument is non-zero matters to SliceOffset; the distance
			// always comes from mDisplacement.
			SizeF offset = SliceOffset(TheSlice.SplitAngle, (float)0.1);
			
			matrix.Translate(offset.Width, offset.Height);
			// The slice's stored path is moved in place, so hit testing also sees the displaced
			// shape.
			TheSlice.GetPath().Transform(matrix);
			matrix.Dispose();
		}
		
		private SizeF SliceOffset(float splitAngle, float dPaths) {
		
			if (dPaths == 0)
				return SizeF.Empty;

			// Polar to Cartesian with y pointing down. Example: Displacement 10 at 315° gives
			// (7.07, −7.07), moving the slice up and to the right.
			float xS = (float)(mDisplacement * Math.Cos(splitAngle * Math.PI / 180.0));
			float yS = (float)(mDisplacement * Math.Sin(splitAngle * Math.PI / 180.0));

			return new SizeF(xS, yS);
		}

		private wdPieSlice SliceAt(Point point) {
			// Returns the first slice in list order whose path contains the point, or null if none
			// does; each region is disposed after its test.
			foreach (wdPieSlice wPS in Slices) {

				if (wPS.GetPath() != null) {
					Region Rg = new Region(wPS.GetPath());

					try {
						if (Rg.IsVisible(point))
							return wPS;
					} finally {
						if (Rg != null) Rg.Dispose();
					}
				}
			}
			
			return null;
		}
		#endregion

		private void PlanLayout()
		{
			// The panel becomes a square whose side is the client height minus the vertical
			// padding.
			if (NewSize || DisplaceSlices)	// Control may be resized to show/hide legend
			{
				ChartPanel.Location = new Point(this.Padding.Left, this.Padding.Top);
				int side;
				side = ClientSize.Height - this.Padding.Vertical;

				ChartPanel.Size = new Size(side, side);
				NewSize = false;
			}

			// Preferred width plus 4 px, plus a scrollbar's width when the rows are taller than
			// the list.
			int legendWidth = Legend.ListControl.PreferredWidth + 4 + 
				( Legend.ListControl.PreferredHeight > Legend.ListControl.Height ? SystemInformation.VerticalScrollBarWidth : 0);

			Legend.Location = new Point(ChartPanel.Width + Padding.Horizontal + 5, ChartPanel.Location.Y);
			Legend.Size = new Size(legendWidth, ChartPanel.Size.Height);

			// when calculating width remember pie padding left,  right and 5 between chart & legend.
			if (FitToContent)
			{
				if (mShowLegend)
				{
					// Example: padding 10, panel side 252 (right edge 262), legend 145 wide gives
					// a control width of 262 + 5 + 145 + 10 = 422.
					this.Width = ChartPanel.Right + 5 + Legend.Width + (Slices.Count > 0 ? Padding.Right : 0);
				}
				else
					this.Width = ChartPanel.Width + Padding.Horizontal;

				// Raised on every layout pass while FitToContent is set, even when the width did
				// not change.
				OnFitToSize();
			}
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			base.OnPaint (e);

			// Layout runs on every paint of the control, so size and padding changes take effect
			// before drawing.
			PlanLayout();

			// Draw a border if required.
			if (Border)
			{
                Rectangle Rqq = ClientRectangle;
                // Shrinking by one pixel keeps the right and bottom border lines inside the client
                // area.
                Rqq.Width -= 1;
                Rqq.Height -= 1;

					// The shared slice pen is borrowed for the border and set back to the outline
					// colour afterwards.
					SlicePen.Color = BorderColor;
					e.Graphics.DrawRectangle(SlicePen, Rqq);
					SlicePen.Color = SliceOutLineColor;
			}
		}
		// Paint the chart panel.
		private void DrawThisControl ( object sender, PaintEventArgs pe ) {
			PaintChart(pe.Graphics);
		}
		
		// Perform actual painting.
		private void PaintChart( Graphics g ) {
			
			// Paths must be rebuilt first; shadows and fills both read them.
			PaintThisPieChart(g);

			g.SmoothingMode = SmoothingMode.AntiAlias;

            if (DropShadow) {
                // Shadows are drawn before any slice so that slices cover them.
                for (int i = 0; i < Slices.Count; i++)
                    PieSliceShadow(g, Slices[i] as wdPieSlice, i);
            }
			
			// Restarting the colour sequence gives every paint the same colours; a colour is used
			// only for slices that have a path.
			wdColorSupplier.StaticInstance.StartAt(InitialColorIndex);

			for ( int i = 0; i < Slices.Count; i++ ) {
				wdPieSlice wPS = Slices[i] as wdPieSlice;
				
				if (wPS.GetPath() != null) {
					PieSliceColors[0] = wdColorSupplier.StaticInstance.NextColor;
					PieSliceColors[1] = wdColorUtils.CreateColorShade(PieSliceColors[0], ShadeCentre);
					PieSliceColors[2] = wdColorUtils.CreateColorShade(PieSliceColors[0], ShadeInner);

					PieSlicePositions[1] = ShadeCentrePosition;
				
					// Reset for each slice because highlighting and shadows offset and inflate
					// this rectangle.
					mGradientRect = ChartBounds;

					// A displaced slice has its gradient moved with it; without displacement the
					// highlight is shown only by moving the middle stop to 0.3.
					if (i == HilightIndex) {
						if (DisplaceSlices && PieSlicesFound > 1)
							PieSliceWHiglight(wPS);
						else
							PieSlicePositions[1] = 0.3f;
					}

					// Release the old slice brush.
					SliceBrush = null;

					// Reading SliceBrush here builds a new brush from the current colour arrays
					// and mGradientRect.
					g.FillPath(SliceBrush, wPS.GetPath());
					g.DrawPath(SlicePen, wPS.GetPath());
				}
			}
		}

		private void PieSliceWHiglight(wdPieSlice slice) {
			if (Slices.Count > 1) {
				// Uses the same offset as DisplaceSlice, truncated to whole pixels, e.g. (7.07,
				// −7.07) becomes (7, −7).
				SizeF offset = SliceOffset(slice.SplitAngle, 1);
				mGradientRect.Offset((int)offset.Width, (int)offset.Height);
				
				// keeping a larger shadow path gives the illusion that it is being lifted
				mGradientRect.Inflate(1, 1);
			}
		}

		private void PieSliceShadow(Graphics G, wdPieSlice slice, int myIndex) {
			mGradientRect = ChartBounds;

			if (slice.GetPath() == null) return;

			GraphicsPath shadowPath = (GraphicsPath)slice.GetPath().Clone();

			// The shadow is offset by 3% of the chart width, e.g. 183 × 0.03 = 5.49, truncated to
			// 5.
			int shadowOffset = (int)(ChartBounds.Width * 0.03);
			Matrix mShMatrix = new Matrix();
			mShMatrix.Translate(shadowOffset, shadowOffset);
			shadowPath.Transform(mShMatrix);
			mShMatrix.Dispose();

			
			// Transparent at the rim, darkening to dim grey in the middle.
			PieSliceColors[0] = Color.Transparent;
			PieSliceColors[1] = Color.Gray;
			PieSliceColors[2] = Color.DimGray;

			mGradientRect.Offset(shadowOffset, shadowOffset);

			PieSlicePositions[1] = 0.25f;
			
			// The highlighted slice's shadow gradient moves by the displacement too, so the shadow
			// follows the lifted slice.
			if (myIndex == HilightIndex && DisplaceSlices && PieSlicesFound > 1)
				PieSliceWHiglight(slice);

			SliceBrush = null;

			G.FillPath(SliceBrush, shadowPath);
			shadowPath.Dispose();
		}

		// Handle mouse events on the graphic.
		private void PieChartSliceHilight ( object sender, MouseEventArgs e ) {
			wdPieSlice slice = SliceAt(new Point(e.X, e.Y));

			// IndexOf(null) gives -1 when the mouse is outside every slice.
			int index = Slices.IndexOf(slice);

			// Raised on every move, before the check for an unchanged highlight.
			OnChartMouseMove(new ChartClickedEventArgs(index));

			if (HilightIndex == index)
				return;


			if (slice != null) {
				if (HilightIndex != index) {
					// The tooltip shows the name, then the value as currency and the percent.
					string nameVal = String.Format("{0}\n{1:C} {2:P}", slice.Name, slice.Value, slice.Percent);
					PieSliceTips.SetToolTip(ChartPanel, nameVal);
				}

				HilightIndex = index;
			} else {
				HilightIndex = -1;
				PieSliceTips.SetToolTip(ChartPanel, "");
			}
			// Only the panel repaints; that paint rebuilds the paths, applying any displacement.
			ChartPanel.Invalidate();
		}

		private void Panel_MouseDown(object sender, MouseEventArgs e) {
			
			if (e.Button == System.Windows.Forms.MouseButtons.Left) {
				wdPieSlice slice = SliceAt(new Point(e.X, e.Y));
				ChartClickedEventArgs chev = new ChartClickedEventArgs();
				// Index is -1 for a click outside every slice.
				if (slice != null)
					chev.Index = Slices.IndexOf(slice);
				else
					chev.Index = -1;

			
				OnChartClicked(chev);
			}
		}

		
		// Paint the lines of the Legend as they scroll.
		private void Legend_DrawItem ( object sender, DrawItemEventArgs e ) {

			// Format the alignment of the text in the 3 columns.
			wdPieSlice slice = Slices[e.Index] as wdPieSlice;
			// e.Index is used directly as the Slices index, relying on SetData adding one legend
			// row per slice.
			StringFormat format = new StringFormat();

			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			format.FormatFlags = StringFormatFlags.NoWrap;
			format.Trimming = StringTrimming.EllipsisCharacter;

			// Draw the colored title sections.
			// lots of alpha's to make sure we can really read it.
			TextBrush.Color = Color.FromArgb(128, wdColorSupplier.StaticInstance.GetColor(InitialColorIndex + e.Index));
			e.Graphics.FillRectangle(TextBrush, e.Bounds);

			TextBrush.Color = Color.Black;
			e.Graphics.DrawString(slice.Name,
				Font, TextBrush,
				this.Legend.GetColumnRectangle(0, e.Bounds), format);



			// right align percentage and draw it.
			format.Alignment = StringAlignment.Far;
			// The percent is shown as a plain number: 0.25 becomes "25.00" under the "%" header.
			e.Graphics.DrawString(string.Format("{0:N}", slice.Percent * 100),
				Font, TextBrush,
				Legend.GetColumnRectangle(1, e.Bounds), format);

			// right align value and draw it
			e.Graphics.DrawString(String.Format("{0:N}", slice.Value),
				Font, TextBrush,
				this.Legend.GetColumnRectangle(2, e.Bounds), format);

			format.Dispose();
		}

		// Draw the button that hides and closes the legend display or the glyphs if present.
		private void DrawLegendButton ( object sender, PaintEventArgs pe ) {

			if (Glyphs != null)	// use the Glyphs images in the button
			{
				Image glyph;
				// The Close glyph is shown while the legend is visible and the Open glyph while it
				// is hidden.
				if (mShowLegend)
					glyph = Glyphs.Images[GlyphCloseIndex];
				else
					glyph = Glyphs.Images[GlyphOpenIndex];


				// Hover shows the glyph opaque with a slight blue tint; otherwise it is drawn at
				// 30% alpha.
				if (bLegBtnHvr)
					ModulateThisImage(.92f, .92f, 0.98f, 1f);
				else
					ModulateThisImage(1f, 1f, 1f, 0.3f);

				
				pe.Graphics.DrawImage(glyph,
							btnLegend.ClientRectangle,
							0,
							0,
							glyph.Width, glyph.Height,
							GraphicsUnit.Pixel, imageAttributes);

			}  else 	// use characters
				btnLegend.Text = mShowLegend ? "<" : ">";

		}

		private void PreLegendButton (object sender, MouseEventArgs e)
		{
			bLegBtnHvr = true;

			// The tooltip names the action the next click will take.
			PieSliceTips.SetToolTip(btnLegend,
					String.Format("{0} Legend", mShowLegend ? "Hide" : "Show"));
			
			btnLegend.Invalidate();
		}


		private void EndLegendButton (object sender,  EventArgs e)
		{
			bLegBtnHvr = false;

			btnLegend.Invalidate();			
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			// The brush is dropped and NewSize set so that the next layout re-squares the panel to
			// the new height.
			SliceBrush = null;
			NewSize = true;
		}
		

		private void InitImageAttributes()
		{
			// Red is scaled by 1.75 until the first ModulateThisImage call replaces the matrix
			// diagonal.
			ColorMapper.Matrix00 = 1.75f; /* red */
			ColorMapper.Matrix11 = 1f; /* green */
			ColorMapper.Matrix22 = 1f; /* blue */
			ColorMapper.Matrix33 = 1f; /* alpha */
			// The homogeneous element must stay 1 for the other scales to apply unchanged.
			ColorMapper.Matrix44 = 1f;

			imageAttributes.SetColorMatrix( ColorMapper );
		}

		// Creates color matrix adjustments for applying with the
		// ImageAttributes class.
		private void ModulateThisImage(float R, float G, float B, float A) {
			ColorMapper.Matrix00 = R;
			ColorMapper.Matrix11 = G;
			ColorMapper.Matrix22 = B;
			ColorMapper.Matrix33 = A;
			imageAttributes.SetColorMatrix(ColorMapper);
		}

		private void ShowLegend ( object sender, EventArgs e ) {
			mShowLegend = !mShowLegend;
			// Changing Width raises a resize, which sets NewSize for the next layout.
			Legend.Visible = mShowLegend;
			
			if (mShowLegend)
				Width = ChartPanel.Width + Padding.Horizontal + Legend.Width + Padding.Right;
			else
				Width = ChartPanel.Width + Padding.Horizontal;
		}

		public void Print(PrintPageEventArgs ppea, int x, int y, int w, int h) {
			// Everything drawn until ResetTransform is offset to the (x, y) page origin.
			ppea.Graphics.TranslateTransform(x, y);
			
			// The legend and panel are laid out for the page before painting, because PaintChart
			// reads ChartBounds from the panel size.
			LegendForPrint(w, h);
			PaintChart(ppea.Graphics);

			// calculate legend height for boundary
			int legendHeight = 0;
			legendHeight = PaintLegendForPrint(ppea.Graphics);

			ppea.Graphics.ResetTransform();
			
			// adjust y, either to chart bottom or taller legend bottom
			// okay because this control should be anchored to the container edges.
			h = ChartPanel.Height + Padding.Vertical;
			if (legendHeight > h)
				h = legendHeight + Padding.Vertical;
			// now draw a grey border around whole image
			ppea.Graphics.DrawRectangle(System.Drawing.Pens.Silver, new Rectangle(x,y,w,h));
			
		}

		/// <summary>
		/// Moves and resizes the live legend and chart panel to fit the page area.
		/// </summary>
		private void LegendForPrint(int maxWidth, int maxHeight) {
			const int pad = 4;

			int lenWidth = Legend.ListControl.PreferredWidth + pad;
			Legend.Size = new Size(lenWidth, maxHeight - this.Padding.Vertical);
			Legend.Location = new Point(maxWidth - this.Padding.Horizontal - lenWidth,
				this.Padding.Top);

			ChartPanel.Location = new Point(this.Padding.Left, this.Padding.Top);
				
			// chart is a square panel
			int side = Math.Max(maxHeight - this.Padding.Vertical, Legend.ItemHeight * Legend.Items.Count);
			// Example: maxWidth 500, maxHeight 300, padding 10, legend 149 wide: side = max(280,
			// rows height), then capped at 500 − 149 − 20 = 331, giving 280 when the rows are
			// shorter than 280.
			side = Math.Min(side, maxWidth - lenWidth - this.Padding.Horizontal); // dont let panel overlap legend

			ChartPanel.Size = new Size(side, side);
		}

		private int PaintLegendForPrint(Graphics g) {
			// Legend rows are drawn directly onto the page with the screen row painter, stacked at
			// ItemHeight; no header is drawn.
			Rectangle ItemBounds = new Rectangle(Legend.Left, Legend.Top, Legend.Width, Legend.ItemHeight);

			for (int i = 0; i < Legend.Items.Count; ++i) {
				ItemBounds.Y = Legend.Top + (i * Legend.ItemHeight);
				DrawItemEventArgs Je = new DrawItemEventArgs(g, Font, ItemBounds, i, DrawItemState.None);
				this.Legend_DrawItem(null, Je);
			}
			// The combined height of all rows, used by Print to size the frame.
			return Legend.ItemHeight * Legend.Items.Count;
		}
	
		#region ------------------ Events  ------------------
		public event ChartClickedEventHandler ChartClicked;
		/// <summary>
		/// Raised only when there are subscribers.
		/// </summary>
		protected virtual void OnChartClicked(ChartClickedEventArgs e) {
			if (ChartClicked != null)
				ChartClicked(this, e);
		}

		public event ChartMouseMoveEventHandler ChartMouseMove;
		protected virtual void OnChartMouseMove(ChartClickedEventArgs e) {
			if (ChartMouseMove != null)
				ChartMouseMove(this, e);
		}

		public event EventHandler FitToSize;
		protected virtual void OnFitToSize() {
			if (FitToSize != null)
				FitToSize(this, EventArgs.Empty);
		}
		#endregion ------------   Events   -----------

		public class wdPieChart2DDesigner : ControlDesigner {
			protected override void PostFilterProperties(System.Collections.IDictionary properties) {
				// Removing these entries hides the properties from the designer's property grid.
				properties.Remove("BorderStyle");
				properties.Remove("BackgroundImage");
				properties.Remove("BackgroundImageLayout");
				base.PostFilterProperties(properties);
			}
		}
	}
}
