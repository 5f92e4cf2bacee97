/*
 * A user control that paints a filled, bordered plaque with the caption centred in white. The top
 * and bottom edges of the plaque are Bezier curves. The path, brush, pen and string format are
 * created on first use through private properties and then cached. Resizing, or changing
 * BorderWidth, CurveFactor or a colour, drops the cached path so the next paint rebuilds it from
 * the current size. Reset also pushes new colours into the existing brush and pen instead of
 * recreating them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace torveTec.wdCtrl
{
	public class wdPlaquePanel : UserControl
	{
		private IContainer components;

		protected override void Dispose(bool disposing) {
			if(disposing && components != null)
				components.Dispose();
			if(disposing) {
				// Assigning null through GPath disposes the cached path; the brush, pen and format
				// are disposed directly.
				this.GPath = null;
				if(this.gPathBrush != null)
					this.gPathBrush.Dispose();
				if(this.border != null)
					this.border.Dispose();
				if(this.texFormat != null)
					this.texFormat.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// TextPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "TextPanel";
			this.Size = new System.Drawing.Size(150, 54);
			this.ResumeLayout(false);

		}

		private StringFormat texFormat;
		private string caption;
		/// <summary>
		/// The bulge height of both curved edges, as a fraction of control height.
		/// </summary>
		private float curveFactor=0.25F;
		private System.Drawing.Color panelColor=Color.Red;
		private System.Drawing.Color borderColor=Color.White;
		private GraphicsPath gPath;
		private SolidBrush gPathBrush;
		private int borderWidth=2;
		private Pen border;

		public wdPlaquePanel() {
			this.InitializeComponent();
		}

		#region "Properties"
		public string Caption {
			get { return caption; }
			set { caption = value; Invalidate(); }
		}

		public int BorderWidth {
			get { return borderWidth; }
			set { borderWidth = value; this.GPath = null; Invalidate(); }
		}

		public float CurveFactor {
			get { return curveFactor; }
			set { curveFactor = value; Reset(); }
		}

		public Color PanelColor {
			get { return panelColor; }
			set { panelColor = value; Reset(); }
		}

		public Color BorderColor {
			get { return borderColor; }
			set { borderColor = value; Reset(); }
		}

		private StringFormat TextFormat {
			get {
				if(this.texFormat == null) {
					this.texFormat = new StringFormat();
					this.texFormat.LineAlignment = StringAlignment.Center;
					this.texFormat.Alignment = StringAlignment.Center;
				}
				return this.texFormat;
			}
			set { this.texFormat = value; }
		}

		private GraphicsPath GPath {
			get {
				if(this.gPath == null)
					this.gPath = this.CreateGPath();
				return this.gPath;
			}
			set {
				// Only null is acted on: it disposes and clears the cached path so the getter
				// rebuilds it; any other value is ignored.
				if(value == null && this.gPath != null) {
					this.gPath.Dispose();
					this.gPath = value;
				}
			}
		}

		private SolidBrush GPathBrush {
			get {
				if(this.gPathBrush == null) {
					this.gPathBrush = new SolidBrush(this.PanelColor);
				}
				return this.gPathBrush;
			}
			set { this.gPathBrush = value; }
		}

		private Pen Border {
			get {
				if(this.border == null) {
					this.border = new Pen(this.BorderColor, this.BorderWidth);
				}
				return this.border;
			}
			set { this.border = value; }
		}
		#endregion

		#region "Events"
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			this.GPath = null;
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);

			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			System.Drawing.Rectangle rTextSpace = this.ClientRectangle;
			// Only the height reduction survives, because the width is restored below. With a
			// 150x54 control and border 2, the text box is 150x52.
			rTextSpace.Width -= this.BorderWidth;
			rTextSpace.Height -= this.BorderWidth;
			e.Graphics.FillPath(this.GPathBrush, this.GPath);
			// The pen is created once, so BorderWidth changes reach it only through this
			// assignment at paint time.
			this.Border.Width = BorderWidth;
			e.Graphics.DrawPath(Border, GPath);
			rTextSpace.Width += this.BorderWidth;
			e.Graphics.DrawString(this.Caption, this.Font, System.Drawing.Brushes.White, rTextSpace, this.TextFormat);

		}
		#endregion

		#region "Methods"
		private void Reset() {
			// Reading GPathBrush and Border creates them if missing, so Reset works before the
			// first paint.
			this.GPathBrush.Color = this.panelColor;
			this.Border.Color = this.BorderColor;
			this.GPath = null;
			this.Invalidate();
		}

		private GraphicsPath CreateGPath() {
			GraphicsPath gPath = new GraphicsPath();

			System.Drawing.Rectangle r = this.ClientRectangle;
			r.Width -= this.BorderWidth;
			r.Height -= this.BorderWidth;
			// Uses the full Width, not the border-reduced r, for the horizontal centre.
			int centerV = this.Width / 2;
			// Example: height 54 with factor 0.25 gives 13 pixels.
			int curveHeight = (int)(this.Height * this.CurveFactor);

			// Top edge runs from 13 pixels below the top at the left to the same height at the
			// right. Its control points sit on the top line near the centre, so the edge arches
			// upward.
			gPath.AddBezier(r.Left, r.Top + curveHeight, centerV - curveHeight, r.Top, centerV + curveHeight, r.Top, r.Right, r.Top + curveHeight);
			// Bottom edge runs right to left with control points curveHeight above the bottom, so
			// it also arches upward.
			gPath.AddBezier(r.Right, r.Bottom, centerV + curveHeight, r.Bottom - curveHeight, centerV - curveHeight, r.Bottom - curveHeight, r.Left, r.Bottom);
			// The path joins the two curves with a straight right side; CloseFigure adds the
			// straight left side.
			gPath.CloseFigure();
			return gPath;
		}
		#endregion
	}
}
