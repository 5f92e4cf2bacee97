/*
 * Holds one tree entry: display text, an arbitrary tag object, an expanded flag, a settable parent
 * link and a child collection created on first use.
 */
namespace torveTec.wdListingCtrl
{
	public class wdTreeNode
	{
		private object _tag;					// contained data
		private wdTreeNode _parentNode;	// for tree hierarchy tracking
		private string _text;				// display text
		private bool _expanded = false;
		private wdTreeNodeCollection _subitems = null;		// aggregator


		#region Properties
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}


		public wdTreeNode ParentNode
		{
			get { return _parentNode; }
			set { _parentNode = value; }
		}


		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		public bool Expanded
		{
			get { return _expanded; }
			set { _expanded = value; }
		}


		public wdTreeNodeCollection SubItems
		{
			get
			{
				// The child collection is built on the first read and reused after that, so a node
				// that is never asked for children never allocates one; the node passes itself to
				// the collection.
				if( _subitems == null )
					_subitems = new wdTreeNodeCollection( this, 4 );

				return _subitems;
			}
		}

		#endregion


		#region Constructor
		public wdTreeNode()
		{ }


		public wdTreeNode( string text )
		{
			_text = text;
		}		// wdTreeNode()


		public wdTreeNode( string text, object tag )
		{
			_text = text;
			_tag = tag;
		}		// wdTreeNode()

		#endregion


		public bool HasSubItems()
		{
			// Reading SubItems here creates an empty collection on a leaf node as a side effect.
			return ( SubItems.Count > 0 );
		}		// HasSubItems()

	}	// class wdTreeNode
}	// namespace torveTec.wdListingCtrl
