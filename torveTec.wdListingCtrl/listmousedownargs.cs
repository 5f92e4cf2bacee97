/*
 * Defines the argument objects carried by the listing control's events. They cover cursor
 * position, buttons and row index for mouse events; a clicked index; a drag event paired with a
 * row index; a row and column hit; a header column being painted with its Graphics; and the cell
 * of a clicked embedded control. Values are fixed at construction, except in ListDragEventArgs and
 * the Column of ListMouseRowColumnEventArgs, which handlers may set. ListDragEventArgs does not
 * derive from EventArgs.
 */
using System;
using System.Windows.Forms;

namespace torveTec.wdListingCtrl
{
	/// <summary>
	/// 广播事件的参数
	/// </summary>
	public class ListMouseDownEventArgs : EventArgs
	{
		private int   _x;
		private int   _y;
		private int   _index;
		private MouseButtons _buttons;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="x">X 点坐标</param>
		/// <param name="y">Y 点坐标</param>
		/// <param name="mb">鼠标按钮数目的枚举类型</param>
		/// <param name="index">索引Index</param>
		public ListMouseDownEventArgs(int x, int y, 
		                              MouseButtons mb, int index)
		{
			_x = x; _y = y; _index = index; _buttons = mb;
		}

		public int X
		{
			get { return _x; }
		}

		public int Y
		{
			get { return _y; }
		}

		public int Index
		{
			get { return _index; }
		}

		public MouseButtons Buttons
		{
			get { return _buttons; }
		}
	}

	/// <summary>
	/// 广播事件的参数
	/// </summary>
	public class ItemClickedEventArgs : EventArgs
	{
		private int _index;

		/// <summary>
		/// 广播事件的参数
		/// </summary>
		/// <param name="index">Index</param>
		public ItemClickedEventArgs(int index) 
		{
			_index = index;
		}

		public int Index
		{
			get { return _index; }
		}
	}

	/// <summary>
	/// 广播事件的参数
	/// </summary>
	public class ListDragEventArgs
	{
		private int _index;
		private DragEventArgs _evnt;

		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}

		/// <summary>
		/// Holds the same DragEventArgs object the raiser passed in. A handler that sets its Effect
		/// therefore changes what the raising code sees.
		/// </summary>
		public DragEventArgs DrgEvent
		{
			get { return _evnt; }
			set { _evnt = value; }
		}


		/// <summary>
		/// 广播事件的参数
		/// </summary>
		/// <param name="index">Index</param>
		/// <param name="drge">DragEventArgs</param>
		public ListDragEventArgs(int index, DragEventArgs drge)
		{
			_index = index;
			_evnt  = drge;
		}
	}

	/// <summary>
	/// Mouse Down on a Row/Column
	/// </summary>
	public class ListMouseRowColumnEventArgs : ListMouseDownEventArgs
	{
		private lvColumn _column;

		/// <summary>
		/// Parameter order differs from the base: index comes before col and mb here, while the
		/// base takes mb before index, so the base call reorders them.
		/// </summary>
		public ListMouseRowColumnEventArgs(int x, int y, int index, 
		                                   lvColumn col, MouseButtons mb)
			:base(x, y, mb, index)
		{
			_column = col;
		}

		/// <summary>
		/// The setter lets a handler replace the column that later readers of this same args object
		/// will see.
		/// </summary>
		public lvColumn Column
		{
			get { return _column; }
			// note: true set allowed!
			set { _column = value; }
		}
	}

	public class PaintColumnHeaderEventArgs : EventArgs
	{
		private int _index;
		private lvColumn _column;
		private System.Drawing.Graphics _g;

		/// <summary>
		/// g is the Graphics of the caller's paint pass. It is valid only while the handler runs
		/// and should not be kept.
		/// </summary>
		public PaintColumnHeaderEventArgs( System.Drawing.Graphics g, 
		                                   int index, lvColumn column)
		{
			_g = g; _index = index; _column = column;
		}

		public int Index
		{
			get { return _index; }
		}

		public lvColumn Column
		{
			get { return _column; }
		}

		public System.Drawing.Graphics g
		{
			get { return _g; }
		}
	}

	public class EmbeddedControlClickedEventArgs : EventArgs
	{
		private int _row;
		private int _col;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="row">row</param>
		/// <param name="column">column</param>
		public EmbeddedControlClickedEventArgs(int row, int column)
		{
			_row = row;
			_col = column;
		}

		public int Row
		{
			get { return _row; }
		}

		public int Column
		{
			get { return _col; }
		}
	}
}
