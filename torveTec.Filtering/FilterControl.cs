/*
 * A filter panel for a report's item listing. LoadFilter builds one grid row per report column,
 * each with an operator combo, a value editor and a Show checkbox, so row i and report column i
 * always match. ApplyFilter copies the checkboxes to column visibility, sets the grouping, and
 * stores the expression from BuildFilter as the report's BaseFilter. BuildFilter picks a condition
 * helper by fixed row index and joins the conditions with AND. The right edge is a drag strip for
 * resizing the control within bounds set by its parent. LoadFilter must run before Apply, Clear or
 * Enter, because those read the report it stores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using torveTec.wdUtils;
using torveTec.wdListingCtrl;

namespace torveTec.Filtering
{
	/// <summary>
	/// LoadFilter casts TopLevelControl to MainForm, so the control only works while hosted inside
	/// that form.
	/// </summary>
	public class FilterControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Null until LoadFilter runs; Clear, Apply and Dispose all read this report.
        /// </summary>
        ReportCtrl _report;

        private ReportCtrl Report
        {
            get { return this._report; }
            set { this._report = value; }
        }

        /// <summary>
        /// True from a mouse down on the resizer strip until the next mouse up.
        /// </summary>
        bool _resizing;
        Rectangle _resizerRect;
        /// <summary>
        /// Screen rectangle of the reversible frame last drawn, kept so the same rectangle can be
        /// drawn again to erase it.
        /// </summary>
        Rectangle _dragFrame;
        int _frameWidth = 3;

        /// <summary>
        /// Lower bound on the width both while dragging and on release; it equals the designer
        /// width of 505.
        /// </summary>
        int _minWidth = 505;
        int _maxWidth = 605;

        /// <summary>
        /// Operator positions carry meaning: index 0 means no condition, and TextCondition and
        /// ParentTextCondition read indexes 1 to 4 as Equals, Contains, Not Equal and Not Contain.
        /// </summary>
        string[] _textOps = new string[] { "", "Equals", "Contains" };
        string[] _textOpsEx = new string[] { "", "Equals", "Contains", "Not Equal", "Not Contain" };
        /// <summary>
        /// For number, date and enum rows, the text of items 2 and up goes straight into the
        /// expression, so it must be valid comparison syntax.
        /// </summary>
        string[] _numberOps = new string[] { "", "Equals", "<=", ">=", "<>" };
        string[] _enumOps = new string[] { "", "Equals", "<>" };
        string[] _boolOps = new string[] { "", "Equals" };
        /// <summary>
        /// BuildFilter reads the warranty value by index, so "True" must stay first.
        /// </summary>
        string[] _boolValues;

        Point _dragStart;
        Color _frameColor = Color.SeaGreen;

        #region Member Variables
        /// <summary>
        /// Gives the rest of the assembly access to the grid that holds the filter rows.
        /// </summary>
        internal torveTec.wdListingCtrl.wdListingCtrl FilterList
        {
            get { return this._filterList; }
        }
       
        /// <summary>
        /// A 4-pixel strip at the right edge, at full client height; it is computed on each read so
        /// it follows every resize.
        /// </summary>
        private Rectangle ResizerRect
        {
            get { return this._resizerRect = new Rectangle(ClientSize.Width - 4, 0, 4, this.ClientSize.Height); }
        }

        /// <summary>
        /// Parent width minus twice the left margin, so the control leaves the same gap on the
        /// right as on the left; for example, parent 800 and Left 10 give 780. It needs a non-null
        /// Parent.
        /// </summary>
        private int MaxWidth
        {
            get { return this.Parent.Width - this.Left * 2; }
            set { _maxWidth = value; }
        }

        #endregion

        public FilterControl()
        {
            _boolValues = new string[] { "True", "False" };
            
            InitializeComponent();

            // ResizeRedraw repaints the whole control on each resize, so the strip drawn in
            // OnPaint moves with the right edge; double buffering avoids flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            FilterList.Footer.Visible = false;

            // Row height 23 leaves room for the embedded combos, text boxes and date pickers.
            _filterList.ItemHeight = 23;

            // The button handlers are wired here, not in InitializeComponent.
            btnApply.Click += new EventHandler(this.btnApply_Click);
            btnClear.Click += new EventHandler(this.btnClear_Click);

        }
  
        /// <summary>
        /// Rebuilds every row for the given report; a later call with another report first detaches
        /// the visibility handler from the old one.
        /// </summary>
        internal void LoadFilter(ReportCtrl report)
        {
            ((MainForm)TopLevelControl).HelpProvider.SetHelpNavigator(this, HelpNavigator.KeywordIndex);
            ((MainForm)TopLevelControl).HelpProvider.SetHelpKeyword(this, "Filter Panel");

            // Skipped on the first load, when no report is attached yet.
            if (this._report != null)
            {
                this._report.ItemListing.ColumnVisibleChanged -= new torveTec.wdListingCtrl.ColumnHeaderClickedEventHandler(this.OnColumnVisibleChanged);
            }
            this._report = report;

            this._filterList.Items.Clear();

            // One row per report column except the last two, which are warranty and images and get
            // their own rows after the loop, so filter row i matches report column i.
            for (int i = 0; i < this.Report.ItemListing.Columns.Count - 2; i++)
            {
                // The row label copies the report column's header text.
                _filterList.Items.Add(new ListItem(this.Report.ItemListing.Columns[i].Text));
                
                ComboBox cb = new ComboBox();
                // DropDownList allows only listed operators, so SelectedIndex is always a valid
                // position in the operator array, or -1.
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                // ByField gives the index of the column bound to a field; the two enum-backed
                // columns get the short Equals / <> list.
                if (i == this.Report.ItemListing.Columns.ByField("VTYPE") || i == this.Report.ItemListing.Columns.ByField("CONDITION"))
                {
                    cb.Items.AddRange(_enumOps);
                }
                else
                {
                    // The fixed indexes must match the switch in BuildFilter: 0-4, 9-10 and 12-16
                    // take text operators, the rest take number operators. Reordering report
                    // columns breaks both places together.
                    cb.Items.AddRange(i < 5 || (i > 8 && i < 11) || (i > 11 && i < 17) ? this._textOpsEx : this._numberOps);
                }
                // Column 1 of the grid is the Operator column; BuildFilter and btnClear read it
                // back from there.
                _filterList.AddEmbeddedControl(cb, i, 1, wdDockStyle.Fill, true, false);

                // ADD SECOND COLUMN CONTROL

                if (i == this.Report.ItemListing.Columns.ByField("PURCHASED")
                    || i == this.Report.ItemListing.Columns.ByField("VALUED"))
                {
                    // Date columns get a short-format picker; DateCondition parses its Text.
                    DateTimePicker dtp = new DateTimePicker();
                    dtp.Format = DateTimePickerFormat.Short;
                    _filterList.AddEmbeddedControl(dtp, i, 2, wdDockStyle.Fill, true, false);
                }
                else if (i == this.Report.ItemListing.Columns.ByField("VTYPE")
                    || i == this.Report.ItemListing.Columns.ByField("CONDITION"))
                {
                    // The value combo lists enum names in declaration order; EnumCondition uses
                    // the selected position as the value.
                    cb = new ComboBox();
                    cb.DropDownStyle = ComboBoxStyle.DropDownList;
                    if (i == this.Report.ItemListing.Columns.ByField("VTYPE"))
                    {
                        foreach (string s in Enum.GetNames(typeof(ValuationKind)))
                        {
                            cb.Items.Add(s);
                        }
                    }
                    else
                    {
                        foreach (string s in Enum.GetNames(typeof(ItemCondition)))
                        {
                            cb.Items.Add(s);
                        }
                    }
                    _filterList.AddEmbeddedControl(cb, i, 2, wdDockStyle.Fill, true, false);
                }
                else
                {
                    // All other columns take free text, read as text or parsed as a number,
                    // depending on the row.
                    TextBox tb = new TextBox();
                    _filterList.AddEmbeddedControl(tb, i, 2, wdDockStyle.Fill, true, false);
                }

                // ADD CHECKBOX CONTROL

                CheckBox chk = new CheckBox();
                // Width follows the "Show" column so the checkbox centres in its cell.
                chk.Width = _filterList.Columns[3].Width;
                chk.CheckAlign = ContentAlignment.MiddleCenter;
                // Starts from the report column's current visibility so Apply leaves visibility
                // unchanged unless the user edits it.
                chk.Checked = _report.ItemListing.Columns[i].Visible;
                _filterList.AddEmbeddedControl(chk, i, 3, wdDockStyle.Fill, true, true);
            }

            // Keeps the Show checkboxes in step when visibility is changed from the report itself.
            // The handler on the report loaded before was removed above.
            this.Report.ItemListing.ColumnVisibleChanged += new torveTec.wdListingCtrl.ColumnHeaderClickedEventHandler(this.OnColumnVisibleChanged);

            // The two extra rows are appended after the loop, so they land at indexes Count-2 and
            // Count-1.
            this.AddWarrantyRow();
            this.AddImagesRow();

            // Cleared first so that repeated loads do not add duplicate grouping entries.
            cbGroup.Items.Clear();
            foreach (string s in Enum.GetNames(typeof(RelatedEntity)))
            {
                cbGroup.Items.Add(s);
            }
            // Index 3 is the default grouping; it needs RelatedEntity to have at least four names,
            // or this throws.
            cbGroup.SelectedIndex = 3;
        }

        /// <summary>
        /// Warranty has a single usable operator, Equals, and a True/False value list; BuildFilter
        /// turns them into a count test on child warranty rows.
        /// </summary>
        private void AddWarrantyRow()
        {
            // Row Count-2 lines up with the report's second-to-last column, so its Show checkbox
            // drives that column.
            int baseRow = this.Report.ItemListing.Columns.Count - 2;
            _filterList.Items.Add(new ListItem("Warranty"));

            ComboBox cb = new ComboBox();
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            cb.Items.AddRange(_boolOps);
            _filterList.AddEmbeddedControl(cb, baseRow, 1, wdDockStyle.Fill, true, false);

            cb = new ComboBox();
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            cb.Items.AddRange(_boolValues);
            _filterList.AddEmbeddedControl(cb, baseRow, 2, wdDockStyle.Fill, true, false);

            CheckBox chk = new CheckBox();
            chk.Width = _filterList.Columns[3].Width;
            chk.CheckAlign = ContentAlignment.MiddleCenter;
            chk.Checked = _report.ItemListing.Columns[baseRow].Visible;
            _filterList.AddEmbeddedControl(chk, baseRow, 3, wdDockStyle.Fill, true, true);
        }
        /// <summary>
        /// Images uses the number operators, and BuildFilter compares their text value with the
        /// count of child image rows.
        /// </summary>
        private void AddImagesRow()
        {
            // The images row is the last filter row and maps to the last report column.
            int baseRow = this.Report.ItemListing.Columns.Count - 1;
            _filterList.Items.Add(new ListItem("Images"));

            ComboBox cb = new ComboBox();
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            cb.Items.AddRange(_numberOps);
            _filterList.AddEmbeddedControl(cb, baseRow, 1, wdDockStyle.Fill, true, false);

            TextBox tb = new TextBox();
            _filterList.AddEmbeddedControl(tb, baseRow, 2, wdDockStyle.Fill, true, false);

            CheckBox chk = new CheckBox();
            chk.Width = _filterList.Columns[3].Width;
            chk.CheckAlign = ContentAlignment.MiddleCenter;
            chk.Checked = _report.ItemListing.Columns[baseRow].Visible;
            _filterList.AddEmbeddedControl(chk, baseRow, 3, wdDockStyle.Fill, true, true);
        }

        #region Overrides
        /// <summary>
        /// Only forwards to the base; all setup happens in the constructor and LoadFilter.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Enter applies the filter, and returning true stops the key reaching the focused
            // child or the form's default button.
            if (keyData == Keys.Return)
            {
                this.ApplyFilter();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Paints the resizer strip in a shade of the system control colour, with a line in another
        /// shade along its right edge.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            Color c = torveTec.wdUtils.wdColorUtils.CreateColorShade(SystemColors.Control, 0.25f);
            SolidBrush brush = new SolidBrush(c);
            pe.Graphics.FillRectangle(brush, this.ResizerRect);

            c = torveTec.wdUtils.wdColorUtils.CreateColorShade(SystemColors.Control, -0.10f);
            Pen pen = new Pen(c);
            pe.Graphics.DrawLine(pen, ResizerRect.Right - 1, 0, ResizerRect.Right - 1, ResizerRect.Bottom);
            // A new brush and pen are made on every paint, so both are disposed here.
            brush.Dispose();
            pen.Dispose();

        }
        /// <summary>
        /// A resize starts only when the press falls inside the strip; presses anywhere else have
        /// no effect here.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (this.ResizerRect.Contains(e.X, e.Y))
            {
                _dragStart = this.PointToScreen(new Point(e.X, e.Y));
                // Empty, so the first erase in OnMouseMove draws nothing visible.
                _dragFrame = Rectangle.Empty;
                _resizing = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Check if cursor is over Resizer control.
            if (this.ResizerRect.Contains(e.X, e.Y))
            {
                this.Cursor = Cursors.VSplit;             // Change cursor accordingly.
            }
            else
            {
                this.Cursor = Cursors.Default;
            }

            if (_resizing)
            {
                // Bounds are in client coordinates: the frame only moves while the new right edge
                // stays between the minimum width and the parent's width less the left margin on
                // both sides.
                if (e.X > _minWidth && e.X < MaxWidth)
                {
                    // Reversible drawing uses XOR, so drawing the old frame again erases it before
                    // the new one is drawn.
                    this.DrawDragFrame();       // Clear any previous reversible frames.
                    // The frame uses the parent's screen top and the cursor's screen X, so it
                    // spans the parent's full height at the cursor.
                    Point p1 = Parent.PointToScreen(Point.Empty);
                    Point p2 = this.PointToScreen(new Point(e.X, e.Y));
                    _dragFrame = new Rectangle(p2.X, p1.Y, _frameWidth, Parent.Height);
                    this.DrawDragFrame();
                }
            }
        }
        /// <summary>
        /// Width is set only on release; while dragging, only the reversible frame moves.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_resizing)
            {
                // Erase the last frame before resizing, or a dashed trace stays on screen.
                this.DrawDragFrame();        // Clear any previous reversible frames.
                // e.X + 2 keeps the border just past the cursor; the result is clamped to the
                // minimum width, then to the maximum.
                this.Width = Math.Max(_minWidth, e.X + 2);
                // Min is applied last, so if MaxWidth falls below 505 the width ends up below the
                // minimum; for example, e.X 700 with MaxWidth 780 gives 702, and e.X 300 gives
                // 505.
                this.Width = Math.Min(MaxWidth, this.Width);
            }
            // Cleared on every mouse up, even when no resize was in progress.
            _resizing = false;
        }

        /// <summary>
        /// Both calls draw with XOR, so calling this twice with an unchanged _dragFrame restores
        /// the screen. Callers must keep draws paired and change _dragFrame only between pairs.
        /// </summary>
        void DrawDragFrame()
        {
            ControlPaint.FillReversibleRectangle(_dragFrame, _frameColor);
            ControlPaint.DrawReversibleFrame(_dragFrame, _frameColor, FrameStyle.Dashed);
        }
        #endregion

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Only the operator is reset; values and Show checkboxes stay, so choosing an operator
            // again reuses the old value.
            for (int i = 0; i < this._filterList.Items.Count; i++)
            {
                // Every row built by LoadFilter has a ComboBox in column 1, so the cast holds for
                // all rows.
                ComboBox cb = (ComboBox)this._filterList.GetEmbeddedControl(i, 1);
                cb.SelectedIndex = -1;
            }
            // Sets the empty filter directly and does not call BuildFilter; grouping and column
            // visibility stay as they were.
            this.Report.BaseFilter = "";
            this.Report.RefreshItems();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            this.ApplyFilter();
        }

        /// <summary>
        /// e.Index is used both as the report column index and as the filter row, which relies on
        /// the one-to-one row layout from LoadFilter.
        /// </summary>
        private void OnColumnVisibleChanged(object sender, ItemClickedEventArgs e)
        {
            ((CheckBox)_filterList.GetEmbeddedControl(e.Index, 3)).Checked = this.Report.ItemListing.Columns[e.Index].Visible;
        }

        private void ApplyFilter()
        {
            // Runs over every report column, including the warranty and images ones, which rely on
            // the two extra filter rows.
            for (int i = 0; i < this.Report.ItemListing.Columns.Count; i++)
            {
                // The cast assumes a row exists for every report column, which holds only after
                // LoadFilter ran for this same report.
                CheckBox chk = (CheckBox)_filterList.GetEmbeddedControl(i, 3);
                this.Report.ItemListing.Columns[i].Visible = chk.Checked;
            }

            // The list position is cast to RelatedEntity, which matches only while the enum values
            // run 0, 1, 2 and so on, in name order.
            int nGroup = cbGroup.SelectedIndex;
            // With no grouping chosen, only column visibility is applied; the filter is not
            // rebuilt.
            if (nGroup != -1)
            {
                Report.Grouping = (RelatedEntity)nGroup;
                Report.BaseFilter = BuildFilter();
                Report.RefreshItems();
            }
        }

        /// <summary>
        /// Joins one condition per row that has an operator chosen, and returns an empty string
        /// when none do. For example, Description Contains "lamp" plus Qty &gt;= 2 give
        /// "DESCRIPTION LIKE '*lamp*' AND QTY &gt;= 2".
        /// </summary>
        private string BuildFilter()
        {
            StringBuilder filter = new StringBuilder();
            string t = "";
            for (int i = 0; i < _filterList.Items.Count; i++)
            {
                ComboBox cb = (ComboBox)_filterList.GetEmbeddedControl(i, 1);
                // Index 0 is the blank operator, meaning this row adds no condition.
                if (cb.SelectedIndex >= 1)
                {
                    // The value control depends on the row: a TextBox, a DateTimePicker or a
                    // ComboBox, so each helper reads it in its own way.
                    Control tb = _filterList.GetEmbeddedControl(i, 2);
                    int operate = cb.SelectedIndex;

                    switch (i)
                    {
                        case 0:
                            t = TextCondition(operate, tb, "DESCRIPTION");
                            break;
                        case 1:
                            t = TextCondition(operate, tb, "MODEL");
                            break;
                        case 2:
                            t = TextCondition(operate, tb, "SERIAL");
                            break;
                        case 3:
                            // Location and category are matched through the parent row reached by
                            // the named relation, not through a field on the item.
                            t = ParentTextCondition(operate, tb, "FK_LOCATION_Items");
                            break;
                        case 4:
                            t = ParentTextCondition(operate, tb, "FK_CATEGORY_Items");
                            break;
                        case 5:
                            t = NumberCondition(operate, tb, cb, "QTY");
                            break;
                        case 6:
                            // Rows 6 and 7 compare line totals, unit amount times quantity, not
                            // the unit amount.
                            t = NumberCondition(operate, tb, cb, "COST * QTY");
                            break;
                        case 7:
                            t = NumberCondition(operate, tb, cb, "VALUE * QTY");
                            break;
                        case 8:
                            t = DateCondition(operate, tb, cb, "PURCHASED");
                            break;
                        case 9:
                            t = TextCondition(operate, tb, "PFROM");
                            break;
                        case 10:
                            t = TextCondition(operate, tb, "RECEIPT_LOCATION");
                            break;
                        case 11:
                            t = DateCondition(operate, tb, cb, "VALUED");
                            break;
                        case 12:
                            // Enum rows compare the stored number with the selected position in
                            // the value list.
                            t = EnumCondition(operate, tb, cb, "VTYPE");
                            break;
                        case 13:
                            t = EnumCondition(operate, tb, cb, "CONDITION");
                            break;
                        case 14:
                            t = ParentTextCondition(operate, tb, "POLICY_ITEMS");
                            break;
                        case 15:
                            t = ParentTextCondition(operate, tb, "HEIRS_ITEMS");
                            break;
                        case 16:
                            // Value index 0 is "True", so it needs at least one warranty; "False"
                            // needs none. The operator chosen only switches the row on.
                            t = string.Format("Count(Child(ITEMS_WARRANTY).ID) {0} 0", ((ComboBox)tb).SelectedIndex == 0 ? ">" : "=");
                            break;
                        case 17:
                            // The images row compares the number of child image rows with the
                            // typed value.
                            t = NumberCondition(operate, tb, cb, "Count(Child(FK_Items_IMAGES).ID)");
                            break;
                    }
                    // The separator goes only between conditions, never before the first one.
                    if(filter.Length > 0)
                    {
                        filter.Append(" AND ");
                    }
                    filter.Append(t);
                }
            }
            return filter.ToString();
        }

        /// <summary>
        /// Builds one condition on a field of the item itself. For example, op 4 with "lamp" gives
        /// "(NOT (DESCRIPTION LIKE '*lamp*') OR DESCRIPTION IS NULL)", and op 3 with an empty value
        /// gives "(NOT (DESCRIPTION = '') )".
        /// </summary>
        private string TextCondition(int op, Control valueCtrl, string field)
        {
            string EQ = "=";
            string OP = "LIKE";
            // Operator indexes 1 and 3 (Equals / Not Equal) compare exactly, and 2 and 4 (Contains
            // / Not Contain) use LIKE with wildcards, for example "lamp" becomes '*lamp*'.
            string operate = (op == 1 || op == 3) ? EQ : OP;
            // Single quotes are doubled so the value stays inside the quoted literal.
            string text = valueCtrl.Text.Replace("'", "''");
            string key = (op == 1 || op == 3) ? text : string.Format("*{0}*", text);
            string rs;

            // Equals with an empty value matches missing values instead of an empty string.
            if (valueCtrl.Text.Length == 0 && op == 1)
            {
                rs = string.Format("{0} IS NULL", field);
            }
            else if (op < 3)
            {
                // Reached for Equals with a value, and for Contains; for example, Contains
                // "O'Neil" gives MODEL LIKE '*O''Neil*'.
                rs = string.Format("{0} {1} '{2}'", field, operate, key);
            }
            else
            {
                // A negated match leaves out null fields unless null is added; with an empty value
                // the OR is dropped, so nulls are left out.
                rs = string.Format("(NOT ({0} {1} '{2}') {3})", field, operate, key,
                    valueCtrl.Text.Length == 0 ? "" : string.Format("OR {0} IS NULL", field));
            }

            return rs;
        }

        /// <summary>
        /// Writes a numeric comparison. For example, op 3 ("&lt;=") with "12.5" on QTY gives "QTY
        /// &lt;= 12.5".
        /// </summary>
        private string NumberCondition(int op, Control valueCtrl, ComboBox opCombo, string field)
        {
            // Items at indexes 2-4 hold the operator text itself, so it goes straight into the
            // expression.
            string S = op == 1 ? "=" : opCombo.Items[opCombo.SelectedIndex].ToString();

            double V;
            // An unparsable value becomes 0, and the box is rewritten to show the value actually
            // used. Signs and thousands separators are not allowed.
            double.TryParse(valueCtrl.Text, System.Globalization.NumberStyles.AllowDecimalPoint, null, out V);
            // The box is rewritten in the current culture, the same culture used to parse it.
            valueCtrl.Text = V.ToString("G");
            // Invariant culture gives a '.' decimal point whatever the user's locale.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", field, S, V);
        }
        /// <summary>
        /// The operator text is taken from the combo the same way as in NumberCondition; the picker
        /// text is parsed with the current culture.
        /// </summary>
        private string DateCondition(int op, Control valueCtrl, ComboBox opCombo, string field)
        {
            string S = op == 1 ? "=" : opCombo.Items[opCombo.SelectedIndex].ToString();
            // Throws if the text cannot be parsed as a date.
            DateTime DT = DateTime.Parse(valueCtrl.Text);
            // Dates are written in en-US form inside # delimiters.
            string ST = DT.ToString(new System.Globalization.CultureInfo("en-US", false));
            // The en-US date string includes the time part, so Equals matches only that exact
            // moment.
            return string.Format("{0} {1} #{2}#", field, S, ST);
        }
        /// <summary>
        /// With no value selected, SelectedIndex is -1, and the condition compares the field with
        /// -1.
        /// </summary>
        private string EnumCondition(int op, Control valueCtrl, ComboBox opCombo, string field)
        {
            string S = op == 1 ? "=" : opCombo.Items[opCombo.SelectedIndex].ToString();
            // Compares against the value's list index, which equals the enum's value only while
            // the enum numbers start at 0 and have no gaps.
            return string.Format("{0} {1} {2}", field, S, ((ComboBox)valueCtrl).SelectedIndex);
        }

        /// <summary>
        /// Follows the same operator and empty-value rules as TextCondition, but tests a field of
        /// the parent row. For example, Not Contain "attic" on FK_LOCATION_Items gives "(NOT
        /// (Parent(FK_LOCATION_Items).NAME LIKE '*attic*') OR Parent(FK_LOCATION_Items).NAME IS
        /// NULL)".
        /// </summary>
        private string ParentTextCondition(int op, Control valueCtrl, string relation)
        {
            string EQ = "=";
            string OP = "LIKE";
            string operate = (op == 1 || op == 3) ? EQ : OP;
            string text = valueCtrl.Text.Replace("'", "''");
            string key = (op == 1 || op == 3) ? text : string.Format("*{0}*", text);
            string rs;

            if (valueCtrl.Text.Length == 0 && op == 1)
            {
                // Heirs are matched on DISPLAY; every other parent relation is matched on NAME.
                rs = string.Format("Parent({0}).{1} IS NULL", relation, relation == "HEIRS_ITEMS" ? "DISPLAY" : "NAME");
            }
            else if (op < 3)
            {
                rs = string.Format("Parent({0}).{1} {2} '{3}'", relation, relation == "HEIRS_ITEMS" ? "DISPLAY" : "NAME", operate, key);
            }
            else
            {
                // With an empty value, the OR clause is left out here too, so parents with a null
                // name are excluded.
                rs = string.Format("(NOT (Parent({0}).{1} {2} '{3}') {4})", relation, relation == "HEIRS_ITEMS" ? "DISPLAY" : "NAME",
                    operate, key, valueCtrl.Text.Length == 0 ? "" : string.Format("OR Parent({0}).{1} IS NULL", relation, relation == "HEIRS_ITEMS" ? "DISPLAY" : "NAME"));
            }

            return rs;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private torveTec.wdListingCtrl.wdListingCtrl _filterList;
        private torveTec.wdListingCtrl.lvColumn lvColumn1;
        private torveTec.wdListingCtrl.lvColumn lvColumn2;
        private torveTec.wdListingCtrl.lvColumn lvColumn3;
        private torveTec.wdListingCtrl.lvColumn lvColumn4;
        private System.Windows.Forms.Panel panel1;
        private torveTec.wdCtrl.wdGroupBox wdGroupBox1;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.ComboBox cbGroup;

        /// <summary>
        /// Detaching the handler stops the report's listing from holding a delegate to this
        /// control, and from calling it, once the control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing && this._report != null)
            {
                this._report.ItemListing.ColumnVisibleChanged -= new torveTec.wdListingCtrl.ColumnHeaderClickedEventHandler(this.OnColumnVisibleChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the four-column filter grid on the left, and the panel with the grouping combo
        /// and the Apply and Clear buttons at the top right.
        /// </summary>
        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.wdGroupBox1 = new torveTec.wdCtrl.wdGroupBox();
            this.cbGroup = new System.Windows.Forms.ComboBox();
            this._filterList = new torveTec.wdListingCtrl.wdListingCtrl();
            this.lvColumn1 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn2 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn3 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn4 = new torveTec.wdListingCtrl.lvColumn();
            this.panel1.SuspendLayout();
            this.wdGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.panel1.Controls.Add(this.btnClear);
            this.panel1.Controls.Add(this.btnApply);
            this.panel1.Controls.Add(this.wdGroupBox1);
            this.panel1.Location = new System.Drawing.Point(378, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(114, 131);
            this.panel1.TabIndex = 6;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(20, 98);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(20, 66);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 2;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            // 
            // wdGroupBox1
            // 
            this.wdGroupBox1.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.wdGroupBox1.Caption = "Group By";
            this.wdGroupBox1.Controls.Add(this.cbGroup);
            this.wdGroupBox1.CornerType = torveTec.wdUtils.CornerType.TopRight | torveTec.wdUtils.CornerType.BottomLeft;
            this.wdGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.wdGroupBox1.ForeColor = System.Drawing.Color.DarkSlateBlue;
            this.wdGroupBox1.GradientAngle = 0F;
            this.wdGroupBox1.GradientColor1 = System.Drawing.Color.Empty;
            this.wdGroupBox1.GradientColor2 = System.Drawing.Color.Empty;
            this.wdGroupBox1.GradientFill = false;
            this.wdGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.wdGroupBox1.Name = "wdGroupBox1";
            this.wdGroupBox1.Size = new System.Drawing.Size(114, 54);
            this.wdGroupBox1.TabIndex = 1;
            this.wdGroupBox1.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.wdGroupBox1.TextOnLine = false;
            // 
            // cbGroup
            // 
            this.cbGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGroup.FormattingEnabled = true;
            this.cbGroup.Location = new System.Drawing.Point(13, 21);
            this.cbGroup.Name = "cbGroup";
            this.cbGroup.Size = new System.Drawing.Size(89, 21);
            this.cbGroup.TabIndex = 7;
            // 
            // _filterList
            // 
            this._filterList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._filterList.BackColor = System.Drawing.SystemColors.Control;
            this._filterList.Border = true;
            this._filterList.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this._filterList.Columns.AddRange(new torveTec.wdListingCtrl.lvColumn[] {
            this.lvColumn1,
            this.lvColumn2,
            this.lvColumn3,
            this.lvColumn4});
            this._filterList.GradientColor1 = System.Drawing.Color.White;
            this._filterList.GradientColor2 = System.Drawing.Color.Silver;
            this._filterList.GridLineColor = System.Drawing.Color.Gainsboro;
            this._filterList.HeaderBackColor = System.Drawing.SystemColors.Control;
            this._filterList.HeaderHeight = 16;
            this._filterList.Location = new System.Drawing.Point(10, 6);
            this._filterList.Name = "_filterList";
            this._filterList.RowColor1 = System.Drawing.Color.White;
            this._filterList.RowColor2 = System.Drawing.Color.White;
            this._filterList.SelectionColor = System.Drawing.Color.LightSteelBlue;
            this._filterList.SelectionMode = torveTec.wdListingCtrl.ListSelectionMode.Single;
            this._filterList.SelectionTextColor = System.Drawing.Color.White;
            this._filterList.Size = new System.Drawing.Size(357, 135);
            this._filterList.SortColor = System.Drawing.Color.RosyBrown;
            this._filterList.SortColumn = -1;
            this._filterList.StrokeColor = System.Drawing.Color.WhiteSmoke;
            this._filterList.StrokeHiColor = System.Drawing.Color.MediumBlue;
            this._filterList.TabIndex = 5;
            this._filterList.TextHiColor = System.Drawing.Color.MediumBlue;
            // 
            // lvColumn1
            // 
            this.lvColumn1.Active = false;
            this.lvColumn1.AllowDrop = true;
            this.lvColumn1.Field = null;
            this.lvColumn1.Location = new System.Drawing.Point(0, 0);
            this.lvColumn1.Name = "lvColumn1";
            this.lvColumn1.Size = new System.Drawing.Size(105, 16);
            this.lvColumn1.Sortable = false;
            this.lvColumn1.TabIndex = 0;
            this.lvColumn1.TabStop = false;
            this.lvColumn1.Text = "Column";
            this.lvColumn1.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn1.UseVisualStyleBackColor = true;
            // 
            // lvColumn2
            // 
            this.lvColumn2.Active = false;
            this.lvColumn2.AllowDrop = true;
            this.lvColumn2.Field = null;
            this.lvColumn2.Location = new System.Drawing.Point(105, 0);
            this.lvColumn2.Name = "lvColumn2";
            this.lvColumn2.Size = new System.Drawing.Size(85, 16);
            this.lvColumn2.Sortable = false;
            this.lvColumn2.TabIndex = 1;
            this.lvColumn2.TabStop = false;
            this.lvColumn2.Text = "Operator";
            this.lvColumn2.TextAlign = System.Drawing.StringAlignment.Center;
            this.lvColumn2.UseVisualStyleBackColor = true;
            // 
            // lvColumn3
            // 
            this.lvColumn3.Active = false;
            this.lvColumn3.AllowDrop = true;
            this.lvColumn3.Field = null;
            this.lvColumn3.Location = new System.Drawing.Point(190, 0);
            this.lvColumn3.Name = "lvColumn3";
            this.lvColumn3.Size = new System.Drawing.Size(100, 16);
            this.lvColumn3.Sortable = false;
            this.lvColumn3.TabIndex = 2;
            this.lvColumn3.TabStop = false;
            this.lvColumn3.Text = "Value";
            this.lvColumn3.TextAlign = System.Drawing.StringAlignment.Center;
            this.lvColumn3.UseVisualStyleBackColor = true;
            // 
            // lvColumn4
            // 
            this.lvColumn4.Active = false;
            this.lvColumn4.AllowDrop = true;
            this.lvColumn4.Field = null;
            this.lvColumn4.Location = new System.Drawing.Point(290, 0);
            this.lvColumn4.Name = "lvColumn4";
            this.lvColumn4.Size = new System.Drawing.Size(45, 16);
            this.lvColumn4.Sizeable = false;
            this.lvColumn4.Sortable = false;
            this.lvColumn4.TabIndex = 3;
            this.lvColumn4.TabStop = false;
            this.lvColumn4.Text = "Show";
            this.lvColumn4.TextAlign = System.Drawing.StringAlignment.Center;
            this.lvColumn4.UseVisualStyleBackColor = true;
            // 
            // FilterCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            // Scaled with its host: Mono leaves unscaled the size the report gives this control, so
            // children scaled on their own would take the difference out of the filter list's width.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._filterList);
            this.Name = "FilterCtrl";
            this.Size = new System.Drawing.Size(505, 146);
            this.panel1.ResumeLayout(false);
            this.wdGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
