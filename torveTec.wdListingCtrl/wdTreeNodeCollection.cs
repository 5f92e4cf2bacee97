using System;
using System.Collections;
using System.Windows.Forms;

namespace torveTec.wdListingCtrl
{
	/// <summary>
	/// 树的节点的集合类的定义
	/// </summary>
	public class wdTreeNodeCollection: ArrayList
	{
		/// <summary>
		/// The node that owns this collection; every added or inserted node gets it as its
		/// ParentNode.
		/// </summary>
		private wdTreeNode _parent;

		/// <summary>
		/// TreeNodeCollection 构造函数
		/// </summary>
		/// <param name="parent">父节点</param>
		public wdTreeNodeCollection(wdTreeNode parent) {
			this._parent = parent;
		}
		/// <summary>
		/// TreeNodeCollection 构造函数
		/// </summary>
		/// <param name="parent">父节点</param>
		/// <param name="capacity">节点多少</param>
		public wdTreeNodeCollection(wdTreeNode parent, int capacity): base(capacity) {
			this._parent = parent;
		}

		/// <summary>
		/// Add()函数用于添加一个新的节点到集合中
		/// </summary>
		/// <param name="value">一个被添加的节点</param>
		/// <returns>返回当前的节点</returns>
		public wdTreeNode Add(wdTreeNode value) {
			// Sets the parent link before storing the node; a null value throws here, before the
			// list is changed.
			value.ParentNode = _parent;
			base.Add(value);
			return value;
		}
 
		/// <summary>
		/// AddRange()函数用于添加一个节点集合到列表树中
		/// </summary>
		/// <param name="values">一个被添加的节点集合</param>
		public void AddRange(wdTreeNode[] values) {
			foreach (wdTreeNode node in values) {
				Add(node);
			}
		}
 
		/// <summary>
		/// Remove() 函数用于从树集合中移去一个节点
		/// </summary>
		/// <param name="value">待移去的节点</param>
		public void Remove(wdTreeNode value) {
			// Removal leaves ParentNode on the removed node as it was, so it still points at its
			// old parent.
			base.Remove(value);
		}
 
		/// <summary>
		/// Insert() 函数用于在指定的索引位置处插入一个新的节点
		/// </summary>
		/// <param name="index">索引值</param>
		/// <param name="value">待插入的节点</param>
		public void Insert(int index, wdTreeNode value) {
			// Parent is set before the insert, so an index that is out of range still leaves
			// ParentNode changed.
			value.ParentNode = _parent;
			base.Insert(index, value);
		}
 
		/// <summary>
		/// Contains() 函数用于确定某个节点是否保存在列表树结构中
		/// </summary>
		/// <param name="value">待确定的节点</param>
		/// <returns>成功执行返回true,否则返回false</returns>
		public bool Contains(wdTreeNode value) {
			return base.Contains(value);
		}
 
		/// <summary>
		/// 用于返回指定索引处的节点
		/// </summary>
		/// <param name="index">索引</param>
		public wdTreeNode this[int index] {
			get {
				// The "as" cast gives null for items added through the untyped ArrayList members,
				// which skip setting the parent.
				return base[index] as wdTreeNode;
			}
		}
 
		/// <summary>
		/// IndexOf() 用于获取一个给定节点的索引
		/// </summary>
		/// <param name="value">给定的节点</param>
		/// <returns>返回一个节点的索引</returns>
		public int IndexOf(wdTreeNode value) {
			return base.IndexOf(value);
		}
	}
}
