/*
 * A flat WinForms button that paints itself as a rounded shape, with an optional hover fill, an
 * image that can be drawn greyed, text and a border. OnPaint first calls
 * InitialisePaintGraphicsObjects, which uses CreateBounds to place the image and text rectangles
 * from the alignment and padding settings. It then draws through cached paths and a shared brush,
 * pen and StringFormat. The two paths are built lazily from the client rectangle and dropped
 * whenever the size, corner type or radius changes. Mouse enter and leave swap ImageIndex with
 * ImageIndexHot and drive the hover state; a nested designer hides some inherited properties.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using torveTec.wdUtils;

namespace torveTec.wdCtrl
{
    /// <summary>
    /// Hooks up the nested designer below, which hides three inherited properties at design time.
    /// </summary>
    [Designer(typeof(wdRoundedButtonDesigner))]
    public class wdRoundedButton : Button
    {
        public wdRoundedButton()
            : base()
        {
            // Creates the components container first, so Dispose has a container to release.
            InitializeComponent();

            // Builds the normal and grey ImageAttributes once; OnPaint picks between them on every
            // draw.
            InitializeGraphics();

            this.UseVisualStyleBackColor = false;
            // Flat style makes the FlatAppearance colours and border size that OnPaint reads
            // apply; turning UseVisualStyleBackColor off keeps BackColor from being replaced by
            // the visual style.
            this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FlatAppearance.BorderColor = Color.Silver;
            this.FlatAppearance.MouseDownBackColor = SystemColors.Control;
            this.FlatAppearance.MouseOverBackColor = SystemColors.ControlLight;
        }

        /// <summary>
        /// Cached outlines: pathTop clips the control region, while pathBottom is filled on hover
        /// and stroked for the border. Both are built on first use by their properties and set to
        /// null to force a rebuild.
        /// </summary>
        private GraphicsPath pathTop;
        private GraphicsPath pathBottom;
        private Pen borderPen;
        /// <summary>
        /// True between OnMouseEnter and OnMouseLeave; it selects the hover fill and whether the
        /// image is greyed.
        /// </summary>
        private bool mouseOver = false;
        /// <summary>
        /// A single brush is reused for every fill and for the text; its Color is reassigned before
        /// each use in OnPaint.
        /// </summary>
        private SolidBrush br;
        private StringFormat sf;
        /// <summary>
        /// Holds the last value computed by the Image property, which recomputes it on every get.
        /// </summary>
        private Image image;
        private Rectangle imageBounds;
        private Rectangle textBounds;
        /// <summary>
        /// Both default to -1; savedImageIndex holds the ImageIndex in effect when the mouse
        /// entered, so leaving can put it back.
        /// </summary>
        private int imageIndexHot = -1;
        private int savedImageIndex = -1;
        private bool drawFocusRect = true;
        private CornerType cornerType = CornerType.All;
        private int cornerRadius = 8;

        private bool greyImageWhenNotHot = false;
        private ImageAttributes normalImageAttributes;
        private ImageAttributes greyImageAttributes;
        /// <summary>
        /// Used as the disabled fill; setting it to Color.Empty makes OnPaint derive a shade from
        /// BackColor instead.
        /// </summary>
        private Color disabledBackColor = SystemColors.ControlLight;


        //------------------------------------------------------------

        #region --------------------- Added Properties -------------------------

        [Category("Appearance"), Description("ImageList index of the image to display when the mouse is over the control."), DefaultValue(-1), TypeConverter(typeof(ImageIndexConverter))]
        public int ImageIndexHot
        {
            get { return imageIndexHot; }
            set { imageIndexHot = value; }
        }

        [DefaultValue(typeof(CornerType), "All")]
        public CornerType CornerType
        {
            get { return cornerType; }
            set
            {
                cornerType = value;
                // Clearing both cached paths makes the next paint rebuild them with the new corner
                // settings.
                PathTop = null;
                PathBottom = null;
                this.Invalidate();
            }
        }

        [DefaultValue(8)]
        public int CornerRadius
        {
            get { return cornerRadius; }
            set
            {
                // The radius is baked into both paths when they are built, so they are cleared
                // here just as for CornerType.
                cornerRadius = value;
                PathTop = null;
                PathBottom = null;
                this.Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool GreyImageWhenNotHot
        {
            get { return greyImageWhenNotHot; }
            set { greyImageWhenNotHot = value; }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "ControlLight")]
        public Color DisabledBackColor
        {
            get { return disabledBackColor; }
            set { disabledBackColor = value; }
        }

		[Category("Appearance"), Description("Gets or sets whether to display focus rectangle when the control has focus."), DefaultValue(true)]
		public bool DrawFocus
		{
			get { return drawFocusRect; }
			set { drawFocusRect = value; }
		}

		#endregion

		//------------------------------------------------------------

		#region ------------------------ Private Properties ----------------------

		private Rectangle ImageBounds
        {
            get { return imageBounds; }
            set { imageBounds = value; }
        }

        private Rectangle TextBounds
        {
            get { return textBounds; }
            set { textBounds = value; }
        }

        private GraphicsPath PathBottom
        {
            get
            {
                if (pathBottom == null)
                {
                    // Built from the full client rectangle, the radius and 0 as the third argument
                    // to RoundedRect.CreatePath.
                    pathBottom = RoundedRect.CreatePath(this.ClientRectangle, CornerRadius, 0, CornerType);
                }
                return pathBottom;
            }
            set { pathBottom = value; }
        }

        private GraphicsPath PathTop
        {
            get
            {
                if (pathTop == null)
                {
                    // Shrinks the rectangle by one pixel in width and height before building, and
                    // passes 1 instead of 0 as the third argument. For example, a 100x30 client
                    // area gives a 99x29 rectangle.
                    Rectangle r = this.ClientRectangle;
                    --r.Width;
                    --r.Height;
                    pathTop = RoundedRect.CreatePath(r, CornerRadius, 1, CornerType);
                }
                return pathTop;
            }
            set { pathTop = value; }
        }

        private Pen BorderPen
        {
            get
            {
                if (borderPen == null)
                {
                    // Created once with the border colour on first use; OnPaint resets its width
                    // and colour each time before drawing, so later changes to FlatAppearance
                    // still show.
                    borderPen = new Pen(this.FlatAppearance.BorderColor);
                }
                return borderPen;
            }
            set { borderPen = value; }
        }

        private SolidBrush Br
        {
            get
            {
                if (br == null)
                {
                    // The initial colour matters only until OnPaint assigns a colour before each
                    // fill.
                    br = new SolidBrush(this.BackColor);
                }
                return br;
            }
            set { br = value; }
        }

        private StringFormat StringFormat
        {
            get
            {
                if (sf == null)
                {
                    sf = new StringFormat();
                }
                // These two settings are reapplied on every get, while Alignment is left to
                // CreateBounds, which sets it for each ContentAlignment case.
                sf.LineAlignment = StringAlignment.Center;
                sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                return sf;
            }
            set { sf = value; }
        }

        /// <summary>
        /// Hides the base Image inside this class only, merging base.Image with the ImageList entry
        /// so that layout and painting read a single source.
        /// </summary>
        private new Image Image
        {
            get
            {
                // Base Image wins over the ImageList entry; if neither is set, there is no image.
                if (base.Image != null)
                {
                    image = base.Image;
                }
                else if (ImageList != null && ImageIndex != -1)
                {

                    image = ImageList.Images[ImageIndex];
                }
                else
                {
                    image = null;
                }
                return image;
            }
        }

        #endregion -------------------- Private Properties ----------------------

        //------------------------------------------------------------
        #region ------------------------ System Events ----------------------

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            mouseOver = true;
            // Stores the current index before switching to the hot one; OnMouseLeave restores it
            // from savedImageIndex.
            savedImageIndex = ImageIndex;
            ImageIndex = ImageIndexHot;
            // Repaints so the hover fill and the image change show at once.
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouseOver = false;
            ImageIndex = savedImageIndex;
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Paths are built from ClientRectangle, so a size change must drop them; the next get
            // rebuilds them at the new size.
            PathTop = null;
            PathBottom = null;
        }

        #endregion ------------------ System Events ----------------------

        //------------------------------------------------------------

        #region ------------------------ Paint ----------------------
        protected void xOnPaint(PaintEventArgs pe)
        {
            InitialisePaintGraphicsObjects(pe.Graphics);

            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            this.Region = new Region(PathTop);

            if (!Enabled)
            {
                if (DisabledBackColor == Color.Empty) 
                {
                    Br.Color = wdColorUtils.CreateColorShade(this.BackColor, -0.3f);
                }
                else 
                {
                    Br.Color = DisabledBackColor;
                }
            }
            else
            {
                Br.Color = this.BackColor;
            }
            pe.Graphics.FillRegion(Br, this.Region);

            if (mouseOver && this.Enabled)
            {
                Br.Color = this.FlatAppearance.MouseOverBackColor;
                pe.Graphics.FillPath(Br, PathBottom);
            }

            if (Image != null)
            {
                ImageAttributes imageAttrib;
                if (!Enabled || (!mouseOver && greyImageWhenNotHot))
                {
                    imageAttrib = this.greyImageAttributes;
                }
                else
                {
                    imageAttrib = this.normalImageAttributes;
                }
                pe.Graphics.DrawImage(Image, ImageBounds, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, imageAttrib);
            }

            Br.Color = this.Enabled ? this.ForeColor : SystemColors.GrayText;
            if (this.Text.Length != 0)
            {
                pe.Graphics.DrawString(this.Text, this.Font, Br, TextBounds, StringFormat);
            }

            if (this.FlatAppearance.BorderSize != 0)
            {
                BorderPen.Width = this.FlatAppearance.BorderSize;
                BorderPen.Color = this.FlatAppearance.BorderColor;
                pe.Graphics.DrawPath(BorderPen, PathBottom);
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Layout comes first: the image and text rectangles, and StringFormat.Alignment, must
            // be current before anything is drawn.
            InitialisePaintGraphicsObjects(pe.Graphics);

            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Clips the control window to the rounded outline from PathTop, so the corners outside
            // it are not part of the control; the same region is then filled as the background.
            this.Region = new Region(PathTop);

            if (!Enabled)
            {
                // Color.Empty means no explicit disabled colour, so the fill comes from
                // wdColorUtils.CreateColorShade with BackColor and -0.3f.
                if (DisabledBackColor == Color.Empty) 
                {
                    Br.Color = wdColorUtils.CreateColorShade(this.BackColor, -0.3f);
                }
                else
                {
                    Br.Color = DisabledBackColor;
                }
            }
            else
            {
                Br.Color = this.BackColor;
            }
            pe.Graphics.FillRegion(Br, this.Region);

            // The hover fill is painted over the background fill, using PathBottom.
            if (mouseOver)
            {
                Br.Color = this.FlatAppearance.MouseOverBackColor;
                pe.Graphics.FillPath(Br, PathBottom);
            }

            if (Image != null)
            {
                ImageAttributes imageAttrib;
                // Grey attributes apply when the button is disabled, or when GreyImageWhenNotHot
                // is set and the mouse is away; hovering an enabled button always shows the normal
                // colours.
                if (!Enabled || (!mouseOver && greyImageWhenNotHot))
                {
                    imageAttrib = this.greyImageAttributes;
                }
                else
                {
                    imageAttrib = this.normalImageAttributes;
                }

                // Draws the whole source image into ImageBounds, whose size CreateBounds set to
                // the image's own width and height.
                pe.Graphics.DrawImage(Image, ImageBounds, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, imageAttrib);
            }

            // The same brush now carries the text colour: ForeColor, or GrayText when disabled.
            Br.Color = this.Enabled ? this.ForeColor : SystemColors.GrayText;
            if (this.Text.Length != 0)
            {
                pe.Graphics.DrawString(this.Text, this.Font, Br, TextBounds, StringFormat);
            }

            // A border size of 0 skips the stroke; otherwise the pen width and colour are
            // refreshed from FlatAppearance on each paint.
            if (this.FlatAppearance.BorderSize != 0)
            {
                BorderPen.Width = this.FlatAppearance.BorderSize;
                BorderPen.Color = this.FlatAppearance.BorderColor;
                pe.Graphics.DrawPath(BorderPen, PathBottom);
            }

            // The focus rectangle surrounds TextBounds, which is the client area inset by 3 pixels
            // when there is no text.
            if (this.Focused && drawFocusRect)
            {
                ControlPaint.DrawFocusRectangle(pe.Graphics, TextBounds);
            }
        }

        private void InitialisePaintGraphicsObjects(Graphics g)
        {
            // Uses the same test as the Image property, so CreateBounds for the image runs only
            // when an image exists.
            if (base.Image != null || (ImageList != null && ImageIndex != -1))
            {
                // The image is laid out before the text. Both calls set StringFormat.Alignment, so
                // the alignment DrawString sees comes from the text call.
                ImageBounds = CreateBounds(g, true);
            }

            if (Text.Length != 0)
            {
                TextBounds = CreateBounds(g, false);
            }
            else
            {
                // With no text, the rectangle is used only for the focus frame; for example, a
                // 100x30 client area becomes (3,3,94,24).
                Rectangle r = this.ClientRectangle;
                r.Inflate(-3, -3);
                TextBounds = r;
            }
        }

        private Rectangle CreateBounds(Graphics g, bool isImage)
        {
            // Returns a rectangle sized to the image or to the measured text and positioned by
            // ImageAlign or TextAlign. The left and top edges sit 3 pixels plus padding inside the
            // control, the right and bottom edges likewise, and center and middle split the spare
            // space evenly.
            Rectangle r = System.Drawing.Rectangle.Empty;
            int inflation = 3;
            int left = inflation + Padding.Left;
            int top = inflation + Padding.Top;
            int right = 0;
            int bottom = 0;
            int center = 0;
            int middle = 0;
            if (isImage)
            {
                // Worked example: a 100x30 button with a 16x16 image and zero padding gives left
                // 3, top 3, right 81, bottom 11, center 42 and middle 7, so MiddleCenter places
                // the image at (42,7).
                right = this.Width - Image.Width - inflation - Padding.Right;
                bottom = this.Height - Image.Height - inflation - Padding.Bottom;
                center = (this.Width - Image.Width) / 2;
                middle = (this.Height - Image.Height) / 2;
                r.Width = Image.Width;
                r.Height = Image.Height;
            }
            else
            {
                // The text is measured wrapped to the control width with the shared StringFormat;
                // 5 pixels are added to the measured width after truncating it to an int.
                SizeF size = g.MeasureString(this.Text, this.Font, this.Width, StringFormat);
                r.Width = (int)size.Width + 5;
                r.Height = (int)size.Height;
                right = this.Width - r.Width - inflation - Padding.Right;
                bottom = this.Height - r.Height - inflation - Padding.Bottom;
                center = (this.Width - r.Width) / 2;
                middle = (this.Height - r.Height) / 2;
            }
            // Each case takes X from left, center or right and Y from top, middle or bottom, then
            // sets the matching horizontal StringFormat alignment, which also happens on the image
            // call.
            switch (isImage ? this.ImageAlign : this.TextAlign)
            {
                case ContentAlignment.BottomCenter:
                    r.X = center;
                    r.Y = bottom;
                    StringFormat.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomLeft:
                    r.X = left;
                    r.Y = bottom;
                    StringFormat.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomRight:
                    r.X = right;
                    r.Y = bottom;
                    StringFormat.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.MiddleCenter:
                    r.X = center;
                    r.Y = middle;
                    StringFormat.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleLeft:
                    r.X = left;
                    r.Y = middle;
                    StringFormat.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleRight:
                    r.X = right;
                    r.Y = middle;
                    StringFormat.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.TopCenter:
                    r.X = center;
                    r.Y = top;
                    StringFormat.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.TopLeft:
                    r.X = left;
                    r.Y = top;
                    StringFormat.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopRight:
                    r.X = right;
                    r.Y = top;
                    StringFormat.Alignment = StringAlignment.Far;
                    break;
            }
            return r;
        }


        virtual protected void InitializeGraphics()
        {

            // matrix for ImageAttributes maintaining the exact same color
            ColorMatrix matrix1 = new ColorMatrix();
            // A new ColorMatrix is the identity, so images drawn with these attributes keep their
            // colours.
            normalImageAttributes = new ImageAttributes();
            normalImageAttributes.SetColorMatrix(matrix1, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            // matrix for ImageAttributes turning the image grey
            ColorMatrix matrix2 = new ColorMatrix();
            // Each output red, green and blue is a third of the input red plus green plus blue, so
            // (90,30,0) becomes (40,40,40); alpha is halved, so greyed images also show at half
            // opacity.
            matrix2.Matrix00 = matrix2.Matrix01 = matrix2.Matrix02 = 0.33333334f;
            matrix2.Matrix10 = matrix2.Matrix11 = matrix2.Matrix12 = 0.33333334f;
            matrix2.Matrix20 = matrix2.Matrix21 = matrix2.Matrix22 = 0.33333334f;
            matrix2.Matrix33 = 0.50f;
            greyImageAttributes = new ImageAttributes();
            greyImageAttributes.SetColorMatrix(matrix2, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
        }

        #endregion ------------------ Paint ----------------------

        //------------------------------------------------------------

        #region ------------------------ Dispose ----------------------
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                // The container from InitializeComponent is released only on explicit disposal,
                // not on the finalizer path.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		#endregion

		
		//------------------------------------------------------------

		#region ------------------------ Designer ----------------------

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		
		#endregion


		#region ------------------------ wdRoundedButtonDesigner ----------------------
		/// <summary>
		/// Design-time helper attached to wdRoundedButton through its Designer attribute.
		/// </summary>
		public class wdRoundedButtonDesigner : System.Windows.Forms.Design.ControlDesigner
        {
        	#region --- wdRoundedButtonDesigner - Initialisation ---
        	
			/// <summary>
			/// Removes BackgroundImage, BackgroundImageLayout and ImageKey from the design-time
			/// property list after the base class has filled it, leaving images to be picked
			/// through Image or ImageIndex, which the painting code reads.
			/// </summary>
			protected override void PreFilterProperties(System.Collections.IDictionary properties)
			{
				base.PreFilterProperties(properties);
				properties.Remove("BackgroundImage");
				properties.Remove("BackgroundImageLayout");
				properties.Remove("ImageKey");
			}
			
			#endregion --- wdRoundedButtonDesigner - Initialisation ---
		}
		
		#endregion

		// Designer - Items
		private System.ComponentModel.IContainer components = null;
	}
}
