/*
 * Typed wrapper over CollectionBase for ListItem objects. Each method hands straight to the inner
 * List, so order follows insertion and the same item may be added twice.
 */
using System;

namespace torveTec.wdListingCtrl
{
	/// <summary>
	/// 列表条的集合定义
	/// </summary>
	public class ListItemCollection: System.Collections.CollectionBase
	{
		/// <summary>
		/// 添加一项
		/// </summary>
		/// <param name="value">ListItem</param>
		public ListItem Add(ListItem value)
		{
			List.Add(value);
			return value;
		}

		public void AddRange(ListItem[] values)
		{
			foreach (ListItem item in values)
			{
				this.Add(item);
			}
		}

		public void Remove(ListItem value)
		{
			List.Remove(value);
		}

		public void Insert(int index, ListItem value)
		{
			List.Insert( index, value );
		}

		public bool Contains(ListItem value)
		{
			return List.Contains(value);
		}

		public ListItem this[int index]
		{
			get
			{ 
				// The as cast yields null if the stored object is not a ListItem. An index outside
				// 0..Count-1 throws.
				return List[index] as ListItem; 
			}
		}

		public int IndexOf(ListItem value)
		{
			return List.IndexOf( value ); 
		}
	}
}
