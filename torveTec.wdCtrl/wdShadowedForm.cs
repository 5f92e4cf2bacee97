/*
 * A borderless form that fakes a drop shadow. On load it grows by ShadowDepth and copies the
 * desktop pixels under the new right and bottom strips into bitmaps. Each paint draws those copies
 * back, so the strips look see-through. Over them it fills a rounded rectangle, offset by the
 * depth, with a gradient from ShadowColor to transparent. The main panel covers the original area
 * and holds the content. Clicking the form or panel, or pressing Escape or Enter, closes it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using torveTec.wdUtils;

namespace torveTec.wdCtrl
{
	public class wdShadowedForm : Form
	{
		private IContainer components = null;
		/// <summary>
		/// Protected so derived forms can place their content inside it.
		/// </summary>
		protected Panel _panelMain;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			if(disposing) {
				if(this._bmpRight != null)
					this._bmpRight.Dispose();
				if(this._bmpBottom != null)
					this._bmpBottom.Dispose();
				// Assigning null through these properties disposes the cached gradient brush and
				// path; other values are ignored.
				this.BackgroundBrush = null;
				this.RoundedBackground = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this._panelMain = new Panel();
			this.SuspendLayout();
			// 
			// _panelMain
			// 
			this._panelMain.Location = new System.Drawing.Point(0, 0);
			this._panelMain.Name = "_panelMain";
			this._panelMain.Size = new System.Drawing.Size(270, 240);
			this._panelMain.TabIndex = 0;
			// 
			// wdShadowedForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.ControlBox = false;
			this.Controls.Add(this._panelMain);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "wdShadowedForm";
			this.ShowInTaskbar = false;
			this.Text = "wdShadowedForm";
			this.ResumeLayout(false);

		}

		private int _shadowDepth = 12;
		private Color _shadowColor = Color.Black;
		private Bitmap _bmpBottom;
		private Bitmap _bmpRight;
		private GraphicsPath _background;
		private Rectangle _backRect;
		private PathGradientBrush _gradBrush;

		public wdShadowedForm() {
			this.InitializeComponent();
			// The form paints everything itself, double-buffered, since OnPaint fills the whole
			// client area from bitmaps and the gradient.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Text = "";
			this._panelMain.Click += new EventHandler(_panelMain_Click);
		}

		[Category("Shadow"),DefaultValue(12)]
		public int ShadowDepth {
			get { return this._shadowDepth; }
			// Bitmaps, rectangle, path and brush computed from the depth on first use stay cached
			// after this changes.
			set { this._shadowDepth = value; }
		}

		[Category("Shadow")]
		public Color ShadowColor {
			get { return this._shadowColor; }
			set { this._shadowColor = value; }
		}

		private GraphicsPath RoundedBackground {
			get {
				if(this._background == null) {
					this._background = this.CreateBackground();
				}
				return this._background;
			}
			set {
				if(value == null && this._background != null) {
					this._background.Dispose();
				}
			}
		}

		private Rectangle BackgroundRect {
			get {
				// Computed once from the client size at first use. Example: the 292x266 designer
				// client grown by 12 becomes 304x278, giving (12, 12, 291, 265).
				if(this._backRect == Rectangle.Empty) {
					this._backRect = new Rectangle(
						this._shadowDepth,
						this._shadowDepth,
						this.ClientSize.Width - this._shadowDepth - 1,
						this.ClientSize.Height - this._shadowDepth - 1);
				}
				return this._backRect;
			}
		}

		private PathGradientBrush BackgroundBrush {
			get {
				if(this._gradBrush == null) {
					// Example: 0.95 - 24/291 is about 0.87. This focus scale keeps roughly the
					// inner 87 percent of the path near ShadowColor and fades the outer band to
					// transparent.
					float s = 0.95f - (this._shadowDepth * 2f / this.BackgroundRect.Width);
					this._gradBrush = new PathGradientBrush(this.RoundedBackground);
					// Width/2 plus the depth is the rectangle's own centre, since the rectangle
					// starts at the depth.
					this._gradBrush.CenterPoint = new Point(
						this.BackgroundRect.Width / 2 + this._shadowDepth,
						this.BackgroundRect.Height / 2 + this._shadowDepth);
					this._gradBrush.CenterColor = this.ShadowColor;
					this._gradBrush.FocusScales = new PointF(s, s);
					this._gradBrush.SurroundColors = new Color[] { Color.Transparent };
				}
				return this._gradBrush;
			}
			set {
				if(value == null && this._gradBrush != null) {
					this._gradBrush.Dispose();
				}
			}
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			// Must run before the first paint, because OnPaint draws the bitmaps this creates;
			// Load precedes showing the form.
			this.FakeTransparency();
			// After the growth, this restores the panel to the form's pre-load size, leaving the
			// shadow strips uncovered.
			this._panelMain.Size = new Size(this.Width - this._shadowDepth, this.Height - this._shadowDepth);
		}

		protected override void OnClick(EventArgs e) {
			base.OnClick(e);
			this.Close();
		}

		protected override bool ProcessDialogKey(Keys keyData) {
			// Returning true marks the key as handled so it goes no further.
			if(keyData == Keys.Escape || keyData == Keys.Return) {
				this.Close();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnPaint(PaintEventArgs e) {
			Rectangle r = this.ClientRectangle;
			// The strip along the right edge, ShadowDepth wide and full height, drawn from the
			// copied desktop pixels.
			r.X = r.Width - this._shadowDepth;
			r.Width = this._shadowDepth;
			e.Graphics.DrawImage(this._bmpRight, r, 0, 0, this._shadowDepth, this.ClientSize.Height, GraphicsUnit.Pixel);

			r = this.ClientRectangle;
			r.Y = this.ClientSize.Height - this._shadowDepth;
			r.Height = this._shadowDepth;
			e.Graphics.DrawImage(this._bmpBottom, r, 0, 0, this.ClientSize.Width, this._shadowDepth, GraphicsUnit.Pixel);
			// The fill extends to the right and bottom edges, so the gradient appears to fall over
			// the copied desktop pixels.
			e.Graphics.FillPath(this.BackgroundBrush, this.RoundedBackground);
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			// At design time the panel tracks the form size here; at run time OnLoad sizes it
			// once.
			if(this.DesignMode) {
				this._panelMain.Size = new Size(this.Width - this._shadowDepth, this.Height - this._shadowDepth);
			}
		}

		private void _panelMain_Click(object sender, EventArgs e) {
			this.Close();
		}

		private void FakeTransparency() {
			// Grows the window so the original size stays available for content and the shadow
			// occupies the extra band.
			this.Size = new Size(this.Size.Width + this._shadowDepth, this.Size.Height + this._shadowDepth);
			// A null window handle gives the DC of the whole screen; it is released at the end
			// with ReleaseDC.
			IntPtr desktop = NativeApi.GetDC(IntPtr.Zero);

			this._bmpRight = new Bitmap(this._shadowDepth, this.ClientSize.Height);
			Graphics gx = Graphics.FromImage(this._bmpRight);
			IntPtr hgx = gx.GetHdc();
			// With no border, Location is also the client origin, so these are the screen
			// coordinates of the right strip.
			NativeApi.BitBlt(hgx, 0, 0,
				this._shadowDepth, this.ClientSize.Height,
				desktop,
				this.Location.X + this.ClientSize.Width - this._shadowDepth,
				this.Location.Y,
				NativeApi.SRCCOPY);
			// The HDC must be released before the Graphics is disposed or used for GDI+ drawing
			// again.
			gx.ReleaseHdc(hgx);
			gx.Dispose();

			this._bmpBottom = new Bitmap(this.ClientSize.Width, this._shadowDepth);
			gx = Graphics.FromImage(this._bmpBottom);
			hgx = gx.GetHdc();
			NativeApi.BitBlt(hgx, 0, 0,
				this.ClientSize.Width, this._shadowDepth,
				desktop,
				this.Location.X,
				this.Location.Y + this.ClientSize.Height - this._shadowDepth,
				NativeApi.SRCCOPY);
			gx.ReleaseHdc(hgx);
			gx.Dispose();
			NativeApi.ReleaseDC(IntPtr.Zero, desktop);
		}

		private GraphicsPath CreateBackground() {
			this._background = new GraphicsPath();
			// Storing the result in _background as well lets the RoundedBackground getter find it
			// cached.
			this._background = RoundedRect.CreatePath(this.BackgroundRect, this._shadowDepth, 1, CornerType.BottomLeft);
			return this._background;
		}

		private class NativeApi
		{
			/// <summary>
			/// The raster operation that copies source pixels unchanged.
			/// </summary>
			internal const int SRCCOPY = 0x00CC0020;

			[DllImport("user32.dll", EntryPoint = "GetDC", ExactSpelling = true, SetLastError = true)]
			public static extern IntPtr GetDC(IntPtr hWnd);

			[DllImport("user32.dll", EntryPoint = "ReleaseDC", ExactSpelling = true)]
			public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

			[DllImport("gdi32", EntryPoint = "BitBlt")]
			public static extern int BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, int rop);
		}
	}
}
