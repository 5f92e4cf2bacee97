/*
 * Defines list row items and the settings for a control embedded in a cell. ListItem holds text
 * and ItemFlag bits, and wdTreeListItem adds a link to a wdTreeNode, taking its text from that
 * node. EmbeddedControl records which row and column hold a WinForms control and how it is docked.
 */
using System;

namespace torveTec.wdListingCtrl
{
	/// <summary>
	/// ListItemFlag 定义条目的状态
	/// </summary>
	[Flags()]
	public enum ItemFlag
	{
		/// <summary>
		/// 定义条目的状态
		/// </summary>
		None = 0,
		/// <summary>
		/// 定义条目的状态
		/// </summary>
		Special = 0x1,
		/// <summary>
		/// 定义条目的状态
		/// </summary>
		GroupHeader = 0x2,
		/// <summary>
		/// 定义条目的状态
		/// </summary>
		Summary = 0x4,
		/// <summary>
		/// The values are distinct powers of two, so they combine with bitwise OR. For example,
		/// Special | BOLD_TEXT gives 0x9.
		/// </summary>
		BOLD_TEXT = 0x8,
		BOLD_YELLOW = 0x10
	}
 
	/// <summary>
	/// ListItem: 列表条目的定义
	/// </summary>
	public class ListItem
	{
		protected ItemFlag _flags;
		protected string _text;

		public ItemFlag Flags 
		{
			get { return _flags; }
			set { _flags = value; }
		}

		public string Text 
		{
			get { return _text; }
			set { _text = value; }
		}

		/// <summary>
		/// Leaves _text null and _flags at its default of 0, which is ItemFlag.None.
		/// </summary>
		public ListItem()
		{ 
		}

		public ListItem(string text)
		{
			_flags = ItemFlag.None;
			_text = text;
		} 
	}

	/// <summary>
	/// ListItem用于生成WDTreeListEx的条目，其中节点类是用于处理活动的扩展结构
	/// 这是一个自我塑造的扩展接口结构 (如同 OOP的继承一样)
	/// </summary>
	public class wdTreeListItem : ListItem 
	{
		private wdTreeNode _treenode;

		public wdTreeNode TreeNode
		{
			get { return _treenode;}
			set { _treenode = value;}
		} 

		public wdTreeListItem() {}

		/// <summary>
		/// node must not be null, since its Text is read here. The text is copied once, so a later
		/// change to node.Text does not reach this item's Text.
		/// </summary>
		public wdTreeListItem(wdTreeNode node) 
		{
			TreeNode = node;
			Text = node.Text;
		}
	}

	public class EmbeddedControl
	{
		private System.Windows.Forms.Control _control;
		private int  _col;
		private int  _row;
		private wdDockStyle _dockstyle = wdDockStyle.None;
		private bool _wantfocus = false;
		private bool _selfcolor = false;

		/// <summary>
		/// 构造函数
		/// </summary>
		public EmbeddedControl() {}

		public System.Windows.Forms.Control Control
		{
			get { return _control; }
			set { _control = value; }
		}

		public int Row
		{
			get { return _row; }
			set { _row = value; }
		}

		public int Column
		{
			get { return _col; }
			set { _col = value; }
		}

		public wdDockStyle Dock 
		{
			get { return _dockstyle; }
			set { _dockstyle = value; }
		}

		public bool SelfColor
		{
			get { return _selfcolor;}
			set { _selfcolor = value; }
		}

		/// <summary>
		/// 如果要接收鼠标滚轮消息, 请设为true，则ListingCtrl就不拦截
		/// </summary>
		public bool WantFocus
		{
			get { return _wantfocus; }
			set { _wantfocus = value; }
		}
	}
}
