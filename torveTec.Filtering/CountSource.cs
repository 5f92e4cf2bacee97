namespace torveTec.Filtering
{
    public abstract class CountSource
    {
        public CountSource()
        { }
        /// <summary>
        /// Subclasses override this to supply a count; the base version yields zero.
        /// </summary>
        protected internal virtual int GetCount()
        {
            return 0;
        }
    }

    public class EntryCountSource : CountSource
    {
        private ReportCtrl _report;
        /// <summary>
        /// The report is stored unchecked, so it must not be null or GetCount throws a
        /// NullReferenceException.
        /// </summary>
        public EntryCountSource(ReportCtrl report)
            : base()
        {
            this._report = report;
        }
        protected internal override int GetCount()
        {
            // Reads the page count at call time, so it reflects later changes to the report.
            return this._report.PageCount;
        }
    }

    public class BindingCountSource : CountSource
    {
        private ItemCtrl _itemCtrl;
        public BindingCountSource(ItemCtrl itemCtrl) : base()
        {
            this._itemCtrl = itemCtrl;
        }

        protected internal override int GetCount()
        {
            // Reads PageCount from the item control on every call rather than caching it.
            return this._itemCtrl.PageCount;
        }
    }
}
