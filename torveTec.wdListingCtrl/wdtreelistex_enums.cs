using System;
using System.Windows.Forms;

namespace torveTec.wdListingCtrl
{
	/// <summary>
	/// delegate declarations
	/// </summary>
	public delegate void ColumnHeaderClickedEventHandler(Object sender, 
	                                                     ItemClickedEventArgs e);
	public delegate void ColumnVisibleChangedEventHandler(Object sender, 
	                                                      ItemClickedEventArgs e);
	public delegate void EmbeddedControlClickedEventHandler(Object sender,
	                                                        EmbeddedControlClickedEventArgs e);

	public delegate void ListDoubleClickEventHandler(object sender, 
	                                                  ItemClickedEventArgs e);
	public delegate void ListMouseMoveEventHandler(object sender,	
	                                               ListMouseRowColumnEventArgs e);
	public delegate void ListMouseDownEventHandler(object sender,	
	                                               ListMouseDownEventArgs e);
	public delegate void ListMouseUpEventHandler(object sender,	 
	                                             ListMouseDownEventArgs e);
	public delegate void ItemMovedUpEventHandler(Object sender, 
	                                             ItemOrderEventArgs e);
	public delegate void ItemMovedDownEventHandler(Object sender,	 
	                                               ItemOrderEventArgs e);
	public delegate void ItemPromotedEventHandler(Object sender, 
	                                              ItemOrderEventArgs e);
	public delegate void ItemDemotedEventHandler(Object sender, 
	                                             ItemOrderEventArgs e);
	/// <summary>
	/// The two selection delegates below have the same signature but are separate types, so they
	/// cannot be assigned to each other.
	/// </summary>
	public delegate void AfterSelectEventHandler(Object sender, EventArgs e);
	public delegate void ListDragOverEventHandler(object sender, ListDragEventArgs e);
	public delegate void DrawItem(Object sender, 
	                              System.Windows.Forms.DrawItemEventArgs e);
	public delegate void DrawTreeItem(Object sender, 
	                                  System.Windows.Forms.DrawItemEventArgs e);
	public delegate void SelectionChangedEventHandler(Object sender, EventArgs e);

	/// <summary>
	/// ListSelectionMode 定义几种模式
	/// </summary>
	public enum ListSelectionMode
	{
		/// <summary>
		/// ListSelectionMode Single 表示单选模式
		/// </summary>
		Single = 0,
		/// <summary>
		/// ListSelectionMode Multiple 表示 多选模式
		/// </summary>
		Multiple = 1,
		/// <summary>
		/// ListSelectionMode None: rows cannot be selected (display only)
		/// </summary>
		None = 2
	}

	/// <summary>
	/// wdDockStyle 定义几种模式
	/// </summary>
	public enum wdDockStyle
	{
		/// <summary>
		/// wdDockStyle None 表示无
		/// </summary>
		None    = 0x00,
		/// <summary>
		/// wdDockStyle Fill 表示充满
		/// </summary>
		Fill    = 0x01,
		/// <summary>
		/// wdDockStyle VCentre 表示垂直居中
		/// </summary>
		VCentre = 0x02,
		/// <summary>
		/// wdDockStyle Left 表示向左停驻
		/// </summary>
		Left    = 0x04,
		/// <summary>
		/// wdDockStyle Right 表示向右停驻
		/// </summary>
		Right   = 0x08,
		/// <summary>
		/// wdDockStyle Top 表示向上停驻
		/// </summary>
		Top     = 0x10,
		/// <summary>
		/// wdDockStyle Bottom 表示向下停驻
		/// </summary>
		Bottom  = 0x20,
		HCentre = 0x40,
		Center  = 0x80,
		Centre  = 0x100,
	}
}
