using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace torveTec.wdListingCtrl
{
	/// <summary>
	/// UserControl1 的摘要说明。
	/// </summary>
	internal class wdUserControl1 : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The column that hosts this control, exposed through rstoragecolumn.
		/// </summary>
		private lvColumn _hostcolumn;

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
			// wdUserControl1
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion

		public lvColumn rstoragecolumn 
		{
			get { return _hostcolumn; }
			set { _hostcolumn = value; }
		}

		public Color HighlightBgColor
		{
			get { return _highlightBgColor; }
			set 
			{ 
				_highlightBgColor = value; 
				// Invalidate(true) also repaints child controls so they pick up the new colour at
				// once.
				Invalidate( true );
			}
		}

		public Color HighlightFgColor
		{
			get { return _highlightFgColor; }
			set 
			{ 
				_highlightFgColor = value; 
				Invalidate( true );
			}
		}

		public Color StorageColor
		{
			get { return _storageColor; }
			set 
			{ 
				_storageColor = value; 
				Invalidate( true );
			}
		}

		public Color BorderColor
		{
			get { return _borderColor; }
			set 
			{ 
				_borderColor = value; 
				Invalidate( true );
			}
		}

		public Color StorageBgColor
		{
			get { return _storageBgColor; }
			set 
			{ 
				_storageBgColor = value; 
				Invalidate( true );
			}
		}
		
		public Color StorageFgColor
		{
			get { return _storageFgColor; }
			// Unlike the other colour setters, this one does not invalidate, so the new colour
			// shows only on the next repaint.
			set { _storageFgColor = value; }
		}

		#region variables
		private Color        _storageColor       = Color.White;
		private Color        _storageBgColor     = Color.Silver;
		private Color        _storageFgColor     = Color.MediumBlue;
		private Color        _highlightBgColor   = Color.LightSlateGray;
		private Color        _highlightFgColor   = Color.RosyBrown;
		private Color        _borderColor        = Color.MediumBlue;
		#endregion
		

		public wdUserControl1()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

			// Kept out of the Tab order even though the Selectable style is set below.
			TabStop = false;

			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Selectable, true);
			// AllPaintingInWmPaint together with OptimizedDoubleBuffer avoids a separate
			// background erase and the flicker that comes with it.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

	};
}
