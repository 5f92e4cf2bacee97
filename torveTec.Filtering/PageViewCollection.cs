using System;
using System.Collections;

namespace torveTec.Filtering
{
	//
	// Implementation of the collection...
	//
	public class PageViewCollection : CollectionBase 
	{
		//
		// Member fields
		//
		private ImageControl parent;

		//
		// Construction
		//
		public PageViewCollection(ImageControl p) 
		{
			// The host whose pp control receives each added pane.
			parent = p;
		}

		//
		// Indexer
		//
		public ImagePane this[int index] 
		{
			get 
			{
				return((ImagePane)List[index]);
			}
			set 
			{
				List[index] = value;
			}
		}

		//
		// Interface methods
		//
		public int Add(ImagePane value)
		{
			return List.Add(value);
		}

		public void AddRange(ImagePane[] r_ImagePanes)
		{
			foreach (ImagePane r in r_ImagePanes)
				Add(r);
		}

		public int IndexOf(ImagePane value) 
		{
			return(List.IndexOf(value));
		}

		public void Insert(int index, ImagePane value) 
		{
			List.Insert(index, value);
		}

		public void Remove(ImagePane r) 
		{
			List.Remove(r);
		}

		public bool Contains(ImagePane r) 
		{
			return(List.Contains(r));
		}

        /// <summary>
        /// Keeps the host in step with the list: every ImagePane inserted (by Add, AddRange or
        /// Insert) is also added to parent.pp.Controls.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            if (value is ImagePane)
                parent.pp.Controls.Add((ImagePane)value);
        }

		/// <summary>
		/// Detaches a removed pane from the host, but only if the host still holds it.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
            base.OnRemoveComplete(index, value);
            if (parent.pp.Controls.Contains((ImagePane)value))
                parent.pp.Controls.Remove((ImagePane)value);
        }

        /// <summary>
        /// Detaches every pane from the host before the list is cleared.
        /// </summary>
        protected override void OnClear()
        {
            base.OnClear();
            foreach (ImagePane pane in InnerList)
                if (parent.pp.Controls.Contains(pane))
                    parent.pp.Controls.Remove(pane);
        }

        /// <summary>
        /// A pane set through the indexer takes the place of the old one in the host.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            // as a remove followed by an insert, with the new pane at the old one's index
            OnRemoveComplete(index, oldValue);
            OnInsertComplete(index, newValue);
            if (newValue is ImagePane)
                parent.pp.Controls.SetChildIndex((ImagePane)newValue, index);
        }
	}
}
