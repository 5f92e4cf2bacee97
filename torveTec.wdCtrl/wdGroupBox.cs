/*
 * Draws a group box whose frame is a rounded path, with a caption sitting on or across the top
 * edge, an optional gradient fill and an optional unscaled background image. The caption size is
 * measured once and cached until Caption changes. The frame path, caption rectangle and image
 * position are recomputed from that size on each paint. Pens, brushes, the path and the string
 * format are created lazily, and setting each to null disposes it; OnResize, the gradient setters
 * and Dispose rely on that. DisplayRectangle keeps docked children below the caption and inside
 * the frame.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using torveTec.wdUtils;

namespace torveTec.wdCtrl
{
	public class wdGroupBox : Panel
	{
		CornerType m_CornerType = CornerType.All;
		SizeF m_textSize = SizeF.Empty;
		HorizontalAlignment m_textAlignment;
		Rectangle m_textRect;
		Color m_borderColor = SystemColors.ActiveBorder;
		int radius = 8;
		int space = 8;
		int border = 1;
		string m_caption;
		bool m_textOnLine;

		GraphicsPath m_roundPath;
		StringFormat m_stringFmt;
		Pen m_borderPen;
		SolidBrush m_backBrush;
		Color m_backColor1;
		Color m_backColor2;
		LinearGradientBrush m_gradBrush;
		bool m_gradFill;
		float m_gradAngle;
		Rectangle rec;
		ContentAlignment m_ImageAlign = ContentAlignment.MiddleCenter;
		System.ComponentModel.Container components = null;

		public CornerType CornerType
		{
			get
			{
				return m_CornerType;
			}
			set
			{
				m_CornerType = value;
				this.Invalidate();
			}
		}

		public ContentAlignment BackGroundImageAlign
		{
			get
			{
				return m_ImageAlign;
			}
			set
			{
				m_ImageAlign = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// 禁止顯示Text Property
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		public string Caption
		{
			get
			{
				return m_caption;
			}
			set
			{
				m_caption = value;
				// Size.Empty converts to SizeF.Empty, which TextSize treats as a signal to measure
				// the new caption on its next read.
				TextSize = System.Drawing.Size.Empty;
				this.Invalidate();
			}
		}

		public HorizontalAlignment TextAlignment
		{
			get
			{
				return m_textAlignment;
			}
			set
			{
				m_textAlignment = value;
				this.Invalidate();
			}
		}

		public bool TextOnLine
		{
			get
			{
				return m_textOnLine;
			}
			set
			{
				m_textOnLine = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Returns the cached caption size, measuring it with the control's Font on the first read
		/// after a reset.
		/// </summary>
		SizeF TextSize
		{
			get
			{
				if (m_textSize == SizeF.Empty)
				{
					// cache text size
					// On a bitmap: under Mono CreateGraphics here kept a box shown later from appearing
					using (Bitmap b = new Bitmap(1, 1))
					using (Graphics g = Graphics.FromImage(b))
					{
						m_textSize = g.MeasureString(Caption, this.Font);
					}
				}
				return m_textSize;
			}

			set
			{
				m_textSize = value;
			}
		}

		Rectangle TextRect
		{
			get
			{
				// The caption box starts radius + 5 = 13 pixels from the side and is 10 pixels
				// wider than the text. With Width 218 and text 50 wide, Right gives x = 218 - 50 -
				// 8 - 13 = 147 and Center gives (218 - 13 - 50) / 2 = 77.
				int xoffset = this.radius + 5;
				if (TextAlignment == HorizontalAlignment.Left)
				{
					m_textRect = new Rectangle(xoffset, 0, (int)TextSize.Width + 10, (int)TextSize.Height);
				}
				else if (TextAlignment == HorizontalAlignment.Right)
				{
					m_textRect = new Rectangle(this.Width - (int)TextSize.Width - space - xoffset, 0, (int)TextSize.Width + 10, (int)TextSize.Height); 
				}
				else
				{
					m_textRect = new Rectangle((Width - xoffset - (int)TextSize.Width) / 2, 0, (int)TextSize.Width + 10, (int)TextSize.Height);
				}
				return m_textRect;
			}
		}

		public override Rectangle DisplayRectangle
		{
			get
			{
				// The child area lies inside the border and below the caption. With border 1,
				// caption height 13, no DockPadding and a size of 218 by 128, it is (3, 15, 212,
				// 111).
				return new Rectangle(
					border * 3 + DockPadding.Left,
					(int)TextSize.Height + border * 2 + DockPadding.Top,
					Width - (border * 6) - DockPadding.Left - DockPadding.Right,
					Height - (int)TextSize.Height - border * 4 - DockPadding.Top - DockPadding.Bottom);
			}
		}

		public bool GradientFill
		{
			get
			{
				return m_gradFill;
			}
			set
			{
				m_gradFill = value;
			}
		}

		[System.ComponentModel.DefaultValue(0)]
		public float GradientAngle
		{
			get
			{
				return m_gradAngle;
			}
			set
			{
				m_gradAngle = value;
				GradBrush = null;
			}
		}

		public Color BorderColor
		{
			get
			{
				return m_borderColor;
			}
			set
			{
				m_borderColor = value;
				this.Invalidate();
			}
		}

		public Color GradientColor1
		{
			get
			{
				return m_backColor1;
			}
			set
			{
				m_backColor1 = value;
				GradBrush = null;
				this.Invalidate();
			}
		}
		public Color GradientColor2
		{
			get
			{
				return m_backColor2;
			}
			set
			{
				m_backColor2 = value;
				GradBrush = null;
				this.Invalidate();
			}
		}

		GraphicsPath RoundPath
		{
			get
			{
				// Each read disposes the previous path and builds a new one from the current size
				// and caption height. The path always matches the control, but it is not reused
				// between reads.
				if (m_roundPath != null)
				{

					m_roundPath.Dispose();
				}
				Rectangle rect = this.ClientRectangle;
				int diameter = 0, offsetY = 0;

				// With TextOnLine, the frame's top drops by almost a full caption height;
				// otherwise it drops by half, so the caption box straddles the edge. For a caption
				// height of 13 the top is at y = 12 or y = 6, and the height shrinks by the same
				// amount.
				if (TextOnLine)
				{
					offsetY = diameter = (int)TextSize.Height - 1;
				}
				else
				{
					offsetY = diameter = (int)TextSize.Height / 2;

				}

				rect.Y = offsetY;
				rect.Height -= diameter;

				m_roundPath = RoundedRect.CreatePath(rect, radius, 1, CornerType);
				return m_roundPath;
			}
			set
			{
				if (value == null && m_roundPath != null)
				{
					// free the GDI+ resource if caller set this object to null.
					m_roundPath.Dispose();
				}
				m_roundPath = value;
			}
		}

		StringFormat StrFmt
		{
			get
			{
				if (m_stringFmt == null)
				{
					m_stringFmt = new StringFormat();
					m_stringFmt.LineAlignment = StringAlignment.Center;
					m_stringFmt.Alignment = StringAlignment.Center;
					// Show underlines the character after an ampersand in the caption instead of
					// printing the ampersand.
					m_stringFmt.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				}
				return m_stringFmt;
			}
			set
			{
				if (value == null && m_stringFmt != null)
				{
					m_stringFmt.Dispose();
				}
				m_stringFmt = value;
			}
		}

		Pen BorderPen
		{
			get
			{
				if (m_borderPen == null)
				{
					m_borderPen = new Pen(BorderColor);
				}
				// The color is reapplied on every read, so a BorderColor change takes effect
				// without recreating the pen.
				m_borderPen.Color = BorderColor;
				return m_borderPen;
			}
			set
			{
				if (value == null && m_borderPen != null)
				{
					m_borderPen.Dispose();
				}
				m_borderPen = value;
			}
		}

		SolidBrush BackBrush
		{
			get
			{
				if (m_backBrush == null)
				{
					m_backBrush = new SolidBrush(this.BackColor);
				}
				return m_backBrush;
			}
			set
			{
				if (value == null && m_backBrush != null)
				{
					m_backBrush.Dispose();
				}
				m_backBrush = value;
			}
		}

		LinearGradientBrush GradBrush
		{
			get
			{
				if (m_gradBrush == null)
				{
					// The gradient spans ClientRectangle as it was at creation time, which is why
					// resize, color and angle changes discard the brush.
					m_gradBrush = new LinearGradientBrush(ClientRectangle, GradientColor1, GradientColor2, GradientAngle); 
				}
				return m_gradBrush;
			}
			set
			{
				if (value == null && m_gradBrush != null)
				{
					m_gradBrush.Dispose();
				}
				m_gradBrush = value;
			}
		}

		public wdGroupBox()
		{
			InitializeComponent();
			
			this.SetStyle (ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}
		
		
		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			// Dropping the gradient brush makes the next paint rebuild it for the new size;
			// ResizeRedraw triggers that paint.
			GradBrush = null;
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			// Painting runs in this order: background, image, frame, a BackColor box over the
			// caption rectangle that blanks the frame line behind the caption, then the caption
			// text. The last two steps recolor one brush.
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
			if (GradientFill)
			{
				e.Graphics.FillPath(GradBrush, RoundPath);
				
			}
			else
			{
				e.Graphics.Clear(this.BackColor);
			}

			if (this.BackgroundImage != null)
			{
				SetBackGroundImagePos();
				e.Graphics.DrawImageUnscaled(this.BackgroundImage, rec);
			}

			e.Graphics.DrawPath(BorderPen, RoundPath);
			BackBrush.Color = this.BackColor;
			e.Graphics.FillRectangle(BackBrush, TextRect);

			BackBrush.Color = this.ForeColor;
			e.Graphics.DrawString(Caption, this.Font, BackBrush, TextRect, StrFmt);
		}

		private void SetBackGroundImagePos()
		{
			// The image keeps its own size and is placed inside DisplayRectangle according to
			// BackGroundImageAlign. An image larger than the area ends up with an X or Y before
			// the area's start. For r.Left 3, r.Width 212 and an image 100 wide, the centered X is
			// 3 + 56 = 59.
			Rectangle r = DisplayRectangle;
			rec = r;
			rec.Width = this.BackgroundImage.Width;
			rec.Height = this.BackgroundImage.Height;
			switch (BackGroundImageAlign)
			{
				case ContentAlignment.BottomCenter:
					rec.X = r.Left + (r.Width - this.BackgroundImage.Width) / 2;
					rec.Y = r.Bottom - this.BackgroundImage.Height;
				break;
				case ContentAlignment.BottomLeft:
					rec.X = r.Left;
					rec.Y = r.Bottom - this.BackgroundImage.Height;
				break;
				case ContentAlignment.BottomRight:
					rec.X = r.Right - this.BackgroundImage.Width;
					rec.Y = r.Bottom - this.BackgroundImage.Height;
				break;
				case ContentAlignment.MiddleCenter:
					rec.X = r.Left + (r.Width - this.BackgroundImage.Width) / 2;
					rec.Y = r.Top + (r.Height - this.BackgroundImage.Height) / 2;
				break;
				case ContentAlignment.MiddleLeft:
					rec.X = r.Left;
					rec.Y = r.Top + (r.Height - this.BackgroundImage.Height) / 2;
				break;
				case ContentAlignment.MiddleRight:
					rec.X = r.Right - this.BackgroundImage.Width;
					rec.Y = r.Top + (r.Height - this.BackgroundImage.Height) / 2;
				break;
				case ContentAlignment.TopCenter:
					rec.X = r.Left + (r.Width - this.BackgroundImage.Width) / 2;
					rec.Y = r.Top;
				break;
				case ContentAlignment.TopLeft:
					rec.X = r.Left;
					rec.Y = r.Top;
				break;
				case ContentAlignment.TopRight:
					rec.X = r.Right - this.BackgroundImage.Width;
					rec.Y = r.Top;
				break;
			}

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// Setting each cached object to null runs its setter, which disposes it.
				RoundPath = null;
				StrFmt = null;
				BorderPen = null;
				BackBrush = null;
				GradBrush = null;
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// wdGroupBox
			// 
			this.Name = "wdGroupBox";
			this.Size = new System.Drawing.Size(218, 128);
			this.ResumeLayout(false);

		}
		#endregion
}
}
