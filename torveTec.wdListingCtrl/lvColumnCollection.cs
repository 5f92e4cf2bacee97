/*
 * Keeps the listing control's columns in order and mirrors every change onto the header. Each
 * insert adds the lvColumn as a child control of the header and each removal takes it away, both
 * followed by UpdateLayout on the owner. Add, Insert and Remove also raise ColumnAdded or
 * ColumnRemoved. Lookup by caption or field scans in order and ignores case.
 */
using System;
using System.Collections;

namespace torveTec.wdListingCtrl
{
	// Our Events
	public delegate void ColumnHeaderPaintEventHandler(Object sender, 
	                                                   PaintColumnHeaderEventArgs e); 

	/// <summary>
	/// lvColumnCollection: 列默认显示的集合
	/// </summary>
	public class lvColumnCollection: System.Collections.CollectionBase
	{
		/// <summary>
		/// Backing delegates for the explicit event accessors. They stay null while nobody
		/// subscribes, which is why each raise checks for null first.
		/// </summary>
		private EventHandler  _columnAdded;
		private EventHandler  _columnRemoved;

		public event EventHandler ColumnAdded 
		{
			add { _columnAdded += value; }
			remove { _columnAdded -= value; }
		}

		public event EventHandler ColumnRemoved  
		{
			add { _columnRemoved += value; }
			remove{ _columnRemoved -= value; }
		}

		/// <summary>
		/// ctrl must not be null and its Header must exist before any column is added or removed,
		/// since every change reaches _ctrl.Header and _ctrl.UpdateLayout.
		/// </summary>
		public lvColumnCollection(wdListingCtrl ctrl)
		{
			_ctrl = ctrl;
		}

		public lvColumn Add(lvColumn value)
		{
			List.Add(value);
			if(_columnAdded != null)
				_columnAdded(value, new EventArgs());
			return value;
		}

		public void AddRange(lvColumn[] values)
		{
			foreach (lvColumn column in values)
			{
				this.Add(column);
			}
		}

		public void Remove(lvColumn value)
		{
			List.Remove(value);
			if(_columnRemoved != null)
				_columnRemoved(value, new EventArgs());
		}

		public void Insert(int index, lvColumn value)
		{
			List.Insert( index, value );
			if(_columnAdded != null)
				_columnAdded(this, new EventArgs());
		}

		public bool Contains(lvColumn value)
		{
			return List.Contains(value);
		}

		public lvColumn this[int index]
		{
			get
			{ 
				return List[index] as lvColumn; 
			}
		}

		public int IndexOf(lvColumn value)
		{
			return List.IndexOf( value ); 
		}

		public int ByText(string name)
		{
			for (int i=0;i<Count;i++) 
			{
				lvColumn column = List[i] as lvColumn;
				// Compares with the current culture and ignores case, so "Name" matches "NAME".
				// The first match wins, and -1 means none.
				if(0 == CaseInsensitiveComparer.Default.Compare(column.Text,name))
					return i;
			}
			return -1;
		}

		public int ByField(string field)
		{
			for (int i=0;i<Count;i++) 
			{
				lvColumn column = List[i] as lvColumn;
				if(0 == CaseInsensitiveComparer.Default.Compare(column.Field,field))
					return i;
			}
			return -1;
		}

		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete (index, value);
			// add column
			_ctrl.Header.Controls.Add((lvColumn)value);
			_ctrl.UpdateLayout();
		}

		protected override void OnRemoveComplete(int index, Object value)
		{
			base.OnRemoveComplete (index, value);
			// remove column
			_ctrl.Header.Controls.Remove((lvColumn)value);
			_ctrl.UpdateLayout();
		}

		protected override void OnClear()
		{
			// Runs before the inner list is emptied. Removing each item from the end keeps the
			// remaining indices valid and fires OnRemoveComplete once per column, so every column
			// leaves the header. RemoveAt goes around Remove, so ColumnRemoved is not raised here.
			for(int x=(Count - 1); x >= 0; x--) // remove columns
				RemoveAt(x);
			base.OnClear ();
		}

		#region variables
		private wdListingCtrl _ctrl;
		#endregion
	}
}
