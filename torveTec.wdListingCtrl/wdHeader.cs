/*
 * Supplies the header strip's colour settings and its gradient background. Setting the stroke,
 * sort, highlight or gradient colours invalidates the strip and its children so they repaint at
 * once. The strip also records which column is being resized or toggled, for other code to read.
 * All drawing goes through a double-buffered OnPaint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace torveTec.wdListingCtrl
{
	/// <summary>
	/// The column header strip: hosts the lvColumn buttons and paints the background behind them.
	/// </summary>
	internal class wdHeader : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The column being resized, exposed through HeaderResizing.
		/// </summary>
		private lvColumn _headerResizing;

		/// <summary>
		/// Disposes the designer container only on explicit disposal. The base call then releases
		/// the control itself.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			// 
			// wdHeader
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion

		public lvColumn HeaderResizing 
		{
			get { return _headerResizing; }
			set { _headerResizing = value; }
		}

		/// <summary>
		/// Unlike most colour properties, setting this causes no repaint.
		/// </summary>
		public lvColumn ToggledColumn { get; set; }

		public Color StrokeColor
		{
			get { return _strokeColor; }
			set 
			{ 
				_strokeColor = value; 
				// Invalidate(true) also invalidates the child controls, so the hosted columns
				// redraw with the new colour.
				Invalidate( true );
			}
		}

		public Color SortColor
		{
			get { return _sortColor; }
			set 
			{ 
				_sortColor = value; 
				Invalidate( true );
			}
		}

		public Color GradientStartColor
		{
			get { return _gradientStartColor; }
			set 
			{ 
				_gradientStartColor = value; 
				Invalidate( true );
			}
		}

		public Color StrokeHiLightColor
		{
			get { return _strokeHiLightColor; }
			set 
			{ 
				_strokeHiLightColor = value; 
				Invalidate( true );
			}
		}

		public Color GradientEndColor
		{
			get { return _gradientEndColor; }
			set 
			{ 
				_gradientEndColor = value; 
				Invalidate( true );
			}
		}
		
		public Color TextHiColor
		{
			get { return _textHiColor; }
			// This setter does not invalidate, so a new value appears only at the next repaint.
			set { _textHiColor = value; }
		}

		#region variables
		private Color        _gradientStartColor = Color.White;
		private Color        _gradientEndColor   = Color.Silver;
		private Color        _textHiColor        = Color.MediumBlue;
		private Color        _strokeColor        = Color.LightSlateGray;
		private Color        _sortColor          = Color.RosyBrown;
		private Color        _strokeHiLightColor = Color.MediumBlue;
		#endregion
		

		public wdHeader()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

			// Keeps the header out of the tab order even though the Selectable style is set below.
			TabStop = false;

			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Selectable, true);
			// UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together send all drawing
			// through OnPaint into an off-screen buffer, which avoids flicker. ResizeRedraw
			// repaints the whole strip on resize, so the gradient is rescaled.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// LinearGradientBrush throws for a rectangle with zero width or height, so a
			// zero-sized header skips the fill. The 90-degree angle runs the gradient top to
			// bottom, from GradientStartColor to GradientEndColor.
			if (Width > 0 && Height > 0)
				using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, GradientStartColor, GradientEndColor, 90.0f))
					e.Graphics.FillRectangle(brush, ClientRectangle);
		}

	};
}
