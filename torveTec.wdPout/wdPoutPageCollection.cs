using System;
using System.Collections;

namespace torveTec.wdPout
{
    /// <summary>
    /// The collection of pages that belongs to a pout.
    /// </summary>
    public class wdPoutPageCollection : CollectionBase
    {
        /// <summary>
        /// Reference to the owning pout.
        /// </summary>
        private wdPoutBase _owner;

        public wdPoutPageCollection(wdPoutBase owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the wdPoutPage at the specified index.
        /// </summary>
        public wdPoutPage this[int index]
        {
            get { return (wdPoutPage)(List[index]); }
        }

        /// <summary>
        /// Adds the array of pages to this collection.
        /// </summary>
        public void AddRange(wdPoutPage[] pages)
        {
            foreach (wdPoutPage page in pages)
                List.Add(page);
        }

        /// <summary>
        /// Adds the inserted page to the pout's controls and lays the pages out again.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // The designer adds each page to Controls as well; adding an existing child again is harmless.
            _owner.Controls.Add((wdPoutPage)value);
            _owner.LayoutPages();
        }
    }
}
