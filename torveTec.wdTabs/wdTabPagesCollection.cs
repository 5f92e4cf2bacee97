using System;
using System.Collections;
using System.Windows.Forms;

namespace torveTec.wdTabs
{
	/// <summary>
	/// The collection of tab pages that belongs to a tab control.
	/// </summary>
	public class wdTabPagesCollection : CollectionBase
	{

		// =============================================================
		//	field declarations
		// =============================================================
		
		/// <summary>
		/// Reference to the owning tab control.
		/// </summary>
		private wdTabCtrl _owner;
    
		
		
       // ============================================================
		//	Constructors
		// ============================================================
		
		/// <summary>
		/// Initializes a new instance of the <see cref="wdTabPagesCollection"/>
		/// class.
		/// </summary>
		/// <param name="owner">
		/// Reference to the owning tab control.
		/// </param>
		public wdTabPagesCollection(wdTabCtrl owner)
		{
			// Both insert and remove hooks use this owner, so it must not be null.
			this._owner = owner;
		}
		/// <summary>
		/// Gets or sets the wdTabPage at the specified index.
		/// </summary>
		public wdTabPage this [int index]
		{
			get { return (wdTabPage)(List[index]); }
			set { List[index] = value; }
		}


		
		// =============================================================
		//	Public methods
		// =============================================================

		/// <summary>
		/// Adds the specified wdTabPage to the collection.
		/// </summary>
		/// <param name="value">
		/// The wdTabPage to add.
		/// </param>
		/// <returns>
		/// The 0 based index where the wdTabPage was inserted.
		/// </returns>
		public int Add(wdTabPage value)
		{
			return List.Add(value);
		}
   
		/// <summary>
		/// Adds the collection of wdTabPages to this collection.
		/// </summary>
		/// <param name="pages">
		/// The array of pages to add.
		/// </param>
		public void AddRange(wdTabPage[] pages)
		{
			// Each page goes through Add, so the insert hook and a full layout run once per page.
			// A null array throws before any page is added.
			foreach (wdTabPage t in pages)
			{
				Add(t);
			}
		}

		/// <summary>
		/// Returns the 0 based index of the given wdTabPage.
		/// </summary>
		/// <param name="value">
		/// The wdTabPage whose index will be determined.
		/// </param>
		/// <returns>
		/// The 0 based index of the wdTabPage.
		/// </returns>
		public int IndexOf(wdTabPage value)
		{
			// Returns -1 when the page is not in the collection.
			return List.IndexOf(value);
		}

		/// <summary>
		/// Inserts a wdTabPage at the given 0 based index.
		/// </summary>
		/// <param name="index">
		/// The index where the wdTabPage will be inserted. 
		/// </param>
		/// <param name="value">
		/// The wdTabPage to insert.
		/// </param>
		public void Insert(int index, wdTabPage value)
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Removes a specific wdTabPage.
		/// </summary>
		/// <param name="value">
		/// The wdTabPage to remove.
		/// </param>
		public void Remove(wdTabPage value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Determines whether the collection contains a specific
		/// wdTabPage.
		/// </summary>
		/// <param name="value">The wdTabPage to search for.</param>
		public bool Contains(wdTabPage value)
		{
			// If value is not of type wdTabPage, 
			// this will return false.
			return(List.Contains(value));
		}
       
		/// <summary>
		/// Add the "inserted" wdTabPage to the tab control.
		/// </summary>
		/// <param name="index">
		/// The 0 based index where the page has been added.
		/// This corresponds to the position in the Controls collection
		/// rather than the positiion in the Tabs.
		/// </param>
		/// <param name="value">The wdTabPage added.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			// This hook runs after the page is already stored in the list, so LayOutPages below
			// already counts and positions the new page.
			base.OnInsertComplete (index, value);

			// The list can also be reached through the untyped IList interface. Only wdTabPage
			// values are parented to the owner and laid out.
			if( value is wdTabPage ) {
				// Set the default name to the title if it's empty
				if( ((wdTabPage)value).Title == "" )
					((wdTabPage)value).Title = ((wdTabPage)value).Name;

				// Add the new page to the tab control's controls
				_owner.Controls.Add( (wdTabPage)value );
				// Update the tab control to accommodate
				// the new page.
				_owner.LayOutPages();
    		}
		}

		/// <summary>
		/// Removes the "removed" wdTabPage from the tab control.
		/// </summary>
		/// <param name="index">
		/// The 0 based index where the page has been removed. 
		/// </param>
		/// <param name="value">The wdTabPage removed.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			// The Contains check means a page that has already left the owner's Controls is not
			// removed a second time.
			if( _owner.Controls.Contains( (wdTabPage)value ) )
				_owner.Controls.Remove( (wdTabPage)value );
			// A selection past the pages that are left goes to the last of them, or to none.
			if( _owner.SelectedPageIndex >= Count )
			{
				if( Count > 0 )
					_owner.SelectTab( Count - 1, false );
				else
					_owner.SelectedPageIndex = -1;
			}
		}

		/// <summary>
		/// Removes every wdTabPage from the tab control before the collection is cleared.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear ();
			// Clear runs no remove hook, so the pages leave the owner's Controls here.
			foreach( wdTabPage page in List )
				_owner.Controls.Remove( page );
			_owner.SelectedPageIndex = -1;
		}

		/// <summary>
		/// Swaps the replaced wdTabPage for the new one in the tab control.
		/// </summary>
		/// <param name="index">The 0 based index of the replaced page.</param>
		/// <param name="oldValue">The wdTabPage replaced.</param>
		/// <param name="newValue">The wdTabPage set in its place.</param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			// The old page leaves the owner's Controls and the new one joins them and is laid out,
			// as for a remove followed by an insert.
			OnRemoveComplete( index, oldValue );
			OnInsertComplete( index, newValue );
		}
	}
}
