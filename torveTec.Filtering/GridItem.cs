namespace torveTec.Filtering
{
    /// <summary>
    /// Adds a row and column index to a listing item so the entry can be mapped back to a grid
    /// cell.
    /// </summary>
    public class GridItem : torveTec.wdListingCtrl.ListItem
    {
        int row;
        
        int column;

        //
        // Gets the row index.
        //		
        public int GetRow()
        {
            return this.row;
        }

        //
        // Sets the row index.
        //		
        public void SetRow(int value)
        {
            this.row = value;
        }

        //
        // Gets the column index.
        //    
        public int GetColumn()
        {
            return this.column;
        }

        //
        // Sets the column index.
        //    
        public void SetColumn(int value)
        {
            this.column = value;
        }

        //
        // Initializes a new instance of the GridItem class.
        //        
        public GridItem()
        {
        }

        //
        // Initializes a new instance of the GridItem class.
        //
        public GridItem(string s)
            : this()
        {
            // -1 marks the row and column as unset, so a text-only entry is not tied to any cell.
            // The parameterless constructor leaves both at 0, which is a real index.
            this.row = -1;
            this.column = -1;
            this._flags = 0;
            this._text = s;
        }

        //
        // Initializes a new instance of the GridItem class.
        //
        public GridItem(int iInput, int iOutput, torveTec.wdListingCtrl.ItemFlag iFlag, string sText)
            : this()
        {
            // iInput becomes the row and iOutput the column, so callers must pass the row index
            // first.
            this.row = iInput;
            this.column = iOutput;
            this._flags = iFlag;
            this._text = sText;
        }
    }
}
