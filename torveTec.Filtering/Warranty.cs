/*
 * A WinForms user control that lists the warranty policies attached to one inventory item and lets
 * the user add, edit and remove them. BindData must run first: it stores the shared
 * InventoryDataSet and builds a DataView over its warranty table. LoadItems then filters that view
 * to one item and fills the list with one WarrantyListItem per row. The manufacturer's warranty,
 * whose policy id comes from the top-level MainForm, keeps its own term and expiry on the warranty
 * row, while other policies are read from the policy table. Edits to NAME, TERM or EXPIRES in the
 * warranty table reload the list, and the owner-draw handler colours each expiry cell by how close
 * it is.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using torveTec.wdCtrl;
using torveTec.wdUtils;
using torveTec.wdListingCtrl;

namespace torveTec.Filtering
{
    public class WarrantyControl : UserControl
    {
        #region members
        // ---Designer generated code------------------
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private torveTec.wdCtrl.wdGroupBox groupBox1;
        private System.Windows.Forms.Button btnEdit;
        private torveTec.wdListingCtrl.wdListingCtrl listCtrl1;
        private torveTec.wdListingCtrl.lvColumn lvColumn1;
        private torveTec.wdListingCtrl.lvColumn lvColumn2;
        private torveTec.wdListingCtrl.lvColumn lvColumn3;
        // --------------------------------------------
        private InventoryDataSet m_Rec;
        /// <summary>
        /// Row positions in this view must match item positions in listCtrl1, because the list is
        /// filled in view order. IsManufWarranty, SelectedPolicyId, btnEdit_Click and
        /// btnRemove_Click all index the view with the list's selected index.
        /// </summary>
        private DataView m_dvWarranty;
        /// <summary>
        /// The item whose warranties are shown. LoadItems sets it, and it is used for new rows and
        /// for every reload.
        /// </summary>
        private int m_nItemId;
        /// <summary>
        /// True while the shown item has a manufacturer warranty row. AddManufWarranty sets it,
        /// LoadItems clears it before refilling, and it is passed to AddWarrantyForm.
        /// </summary>
        private bool     m_bManufWarranty = false;
        /// <summary>
        /// Created on first use by DrawBrush and reused for every painted row, with its colour
        /// changed per cell.
        /// </summary>
        private SolidBrush sb;
		#endregion
		
		#region constructors
        /// <summary>
        /// The handlers are attached after InitializeComponent because the buttons and list exist
        /// only once it has run.
        /// </summary>
        public WarrantyControl ()
        {
            InitializeComponent();
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            this.listCtrl1.DrawItem += new torveTec.wdListingCtrl.DrawItem(this.listCtrl1_DrawItem);
            this.listCtrl1.SelectionChanged += new torveTec.wdListingCtrl.SelectionChangedEventHandler(this.listCtrl1_SelectionChanged);
            this.listCtrl1.ListDoubleClick += new torveTec.wdListingCtrl.ListDoubleClickEventHandler(this.listCtrl1_ItemClicked);
        }
        #endregion
		
        #region class properties
        /// <summary>
        /// Casts TopLevelControl to MainForm, so it works only while the control sits inside a
        /// MainForm.
        /// </summary>
        private int ManufWarrantyId
        {
            //fetch the non-changeable, ManufWarranty ID
            get { return ((MainForm) this.TopLevelControl).WarrantyPolicyId; }
        }
        private bool IsManufWarranty
        {
            // check if the selected warranty ID is the ManufWarranty ID
            get
            {
                // Needs a selected row. Callers reach it only through Edit, Remove or a
                // double-click that finds a selection.
                int nIndex = (int) listCtrl1.SelectedIndices[0];
                
                return ((int) (m_dvWarranty[nIndex]["policy_id"]) == ManufWarrantyId);
            }
        }
        private int SelectedPolicyId
        {
            get
            {
                int nIndex = (int) listCtrl1.SelectedIndices[0];
                
                return ( (int) m_dvWarranty[nIndex]["policy_id"]);
            }
        }
        #endregion
        
		#region Public methods

        /// <summary>
        /// Call this before LoadItems. It subscribes to ColumnChanged and creates the view that
        /// LoadItems filters.
        /// </summary>
        internal void BindData (ref InventoryDataSet dsRecord)
        {
            m_Rec = dsRecord;
            m_Rec.WarrantyTable.ColumnChanged += new  DataColumnChangeEventHandler(this.OnWarrantyColumnChanged);
            // CurrentRows leaves out deleted rows. After btnRemove_Click deletes a row, the view
            // shrinks by one, just as the list does.
            m_dvWarranty = new DataView(m_Rec.WarrantyTable, "", "", DataViewRowState.CurrentRows);
        }

        /// <summary>
        /// Rebuilds the list from scratch. For example, ItemId 42 gives the filter "ITEM_ID = 42",
        /// and each matching row adds one list item in view order.
        /// </summary>
        internal void LoadItems (int ItemId)
        {
            int         nId;

            m_bManufWarranty = false;
            m_nItemId = ItemId;
            m_dvWarranty.RowFilter = string.Format("ITEM_ID = {0}", ItemId);

            listCtrl1.Reset();

            foreach (DataRowView drvWarranty in m_dvWarranty)
            {
                nId = (int) drvWarranty["POLICY_ID"];

                // The manufacturer row carries its own TERM and EXPIRES. Any other id is looked up
                // in PolicyTable.
                if (nId == ManufWarrantyId)
                    AddManufWarranty();
                else
                    AddWarranty (nId);
            }

            // The list has just been reset, so Remove follows whatever selection remains after the
            // refill.
            btnRemove.Enabled = (listCtrl1.SelectedIndices.Count > 0);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Expects PolicyTable to hold a row with this id. The name, term and expiry shown all come
        /// from that policy row.
        /// </summary>
        private void AddWarranty (int nWarrId)
        {
            string[]        sListText;
		    DateTime        dtExpires;
		    DateTime        dtToday;
            ListItem        tmpItem;

            InventoryDataSet.PolicyRow policy = m_Rec.PolicyTable.FindByID(nWarrId);
 		
            dtExpires  = policy.EXPIRES;
  		
            sListText = new string[] {
                                    policy["NAME"].ToString(), 
                                    policy["TERM"].ToString(),
                                    dtExpires.ToShortDateString()
                                        };
		
			
		    tmpItem = new WarrantyListItem(sListText);
            dtToday = System.DateTime.Today;

            // An expiry before today is flagged BOLD_TEXT and drawn red. An expiry within
            // ExpiryDaysWarning days is flagged BOLD_YELLOW and drawn orange. For example, with a
            // 30-day warning, an expiry 20 days ahead gives a threshold 10 days ago, which today
            // passes, so it is flagged; an expiry 40 days ahead gives a threshold 10 days ahead,
            // so it is not flagged.
            if (dtExpires < dtToday)
                tmpItem.Flags = ItemFlag.BOLD_TEXT;
            else if (dtToday >= dtExpires.AddDays(-((MainForm)TopLevelControl).PIOSettings.ExpiryDaysWarning))
                tmpItem.Flags = ItemFlag.BOLD_YELLOW;

            listCtrl1.Items.Add(tmpItem);
        }
        private void AddManufWarranty ()
        {
            string[]    sListText;
		    DateTime    dtExpires;
		    DateTime    dtToday;
            ListItem    tmpItem;
            DataRow[]   drManuf;


            m_bManufWarranty = true;
            // Queries the table rather than the filtered view, matching on both item and
            // manufacturer id. If there are several matches, the first is used.
            drManuf = m_Rec.WarrantyTable.Select(string.Format("ITEM_ID = {0} AND POLICY_ID = {1}", m_nItemId, ManufWarrantyId));

            // Assumes this item has a row with the manufacturer policy id; an empty Select result
            // throws.
            dtExpires  = (System.DateTime) drManuf[0]["EXPIRES"];
  		

            sListText = new string[] {"Manufacturers Warranty", 
                                    drManuf[0]["TERM"].ToString(), 
                                    dtExpires.ToShortDateString() };
		
			
		    tmpItem = new WarrantyListItem(sListText);
            dtToday = System.DateTime.Today;

            if (dtExpires < dtToday)
                tmpItem.Flags = ItemFlag.BOLD_TEXT;
            else if (dtToday >= dtExpires.AddDays(-((MainForm)TopLevelControl).PIOSettings.ExpiryDaysWarning))
                tmpItem.Flags = ItemFlag.BOLD_YELLOW;

            listCtrl1.Items.Add(tmpItem);
        }

        #endregion
        
        #region Buttons
        /// <summary>
        /// AddWarrantyForm returns PolicyId -1 when the user entered a manufacturer warranty. In
        /// that case the row gets the manufacturer id plus the dialog's term and expiry. Any other
        /// id stores only ITEM_ID and POLICY_ID.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            DataRow drWarranty;
            AddWarrantyForm dialog = new AddWarrantyForm((MainForm)this.TopLevelControl, m_bManufWarranty);
		    
		    if (dialog.ShowDialog(this) == DialogResult.OK)
		    {
                int nWarrId = dialog.PolicyId;

                // A new item is committed first: its warranties need its row in the table.
                ((MainForm)this.TopLevelControl).RaiseFileRequired();
                drWarranty = m_Rec.WarrantyTable.NewRow();
                drWarranty["ITEM_ID"] = this.m_nItemId; 
		        drWarranty["POLICY_ID"] = nWarrId;

                if (nWarrId == -1)
                {
                    nWarrId = ManufWarrantyId;
                    drWarranty["POLICY_ID"] = nWarrId;
                    drWarranty["TERM"] = dialog.Term;
                    drWarranty["EXPIRES"] = dialog.Expires;
                }

                drWarranty.EndEdit();
                m_Rec.WarrantyTable.Rows.Add(drWarranty);

                // Appends one list item for the new row instead of calling LoadItems, which would
                // rebuild the whole list.
                if (nWarrId == ManufWarrantyId)
                    AddManufWarranty();
                else
                    AddWarranty(nWarrId);
                    

                this.listCtrl1.Refresh();
		    }
        }
        /// <summary>
        /// A manufacturer warranty is edited in place, because its term and expiry live on the
        /// warranty row. For any other policy, the detail pane switches to page index 3 and selects
        /// that policy in the policy manager.
        /// </summary>
        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            if (IsManufWarranty)
            {
                TermEditDialog dialog = new TermEditDialog();
                int nIndex = (int) listCtrl1.SelectedIndices[0];

                dialog.Term = m_dvWarranty[nIndex]["TERM"].ToString();
                dialog.Expires = (System.DateTime) m_dvWarranty[nIndex]["EXPIRES"];

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    m_dvWarranty[nIndex]["TERM"] = dialog.Term;
                    m_dvWarranty[nIndex]["EXPIRES"] = dialog.Expires;
                    // Reloading recomputes the BOLD flags from the new expiry date.
                    this.LoadItems(this.m_nItemId);
		        } 
            }
            else
            {
                ((MainForm)this.TopLevelControl).Detail.GetPout().SetActivePage(3);
                ((MainForm)this.TopLevelControl).Detail.GetPolicyManager().SelectPolicy(this.SelectedPolicyId);
            }
        }
        /// <summary>
        /// The flag is reset only once the user confirms, so cancelling keeps m_bManufWarranty
        /// with the row that stays.
        /// </summary>
        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            // The index is read before the confirmation, so it still refers to the row the user
            // picked.
            int nIndex = (int) listCtrl1.SelectedIndices[0];
            
            if ( wdMsgBox.ShowIt("Are you sure you want to delete this warranty item?", 
                                "Delete Warranty",
                                wdMsgBoxButtons.OKCancel, wdMsgBoxImage.Question) == DialogResult.OK)
            {
                if (IsManufWarranty)
                    m_bManufWarranty = false;

                // Deleting through the view and then removing the list item at the same index
                // keeps the two aligned.
                m_dvWarranty.Delete(nIndex);

                listCtrl1.Items.RemoveAt(nIndex);
                // The removed row leaves no selection, so Edit and Remove are disabled again.
                listCtrl1.SelectItem(-1);
            }
            // The list is refreshed whether or not the user confirmed.
            this.listCtrl1.Refresh();
        }
        private void listCtrl1_SelectionChanged(object sender, System.EventArgs e)
        {
            // Edit and Remove both need a selected row, so they are enabled only while one exists.
            btnRemove.Enabled = btnEdit.Enabled = (listCtrl1.SelectedIndices.Count > 0);
        }
        private void listCtrl1_ItemClicked(object sender, torveTec.wdListingCtrl.ItemClickedEventArgs e)
        {
            // A double-click goes through the same path as the Edit button, so it also needs a
            // current selection; one on the blank part of the list has none.
            if (listCtrl1.SelectedIndices.Count > 0)
                btnEdit_Click(null, null);
        }
		#endregion
		
		
        #region driver methods
      
		/// <summary>
		/// Fires for a change in any row of the warranty table, and always reloads m_nItemId. In
		/// btnEdit_Click, each of the two assignments triggers a reload before its own explicit
		/// LoadItems call.
		/// </summary>
		private void OnWarrantyColumnChanged( object sender, DataColumnChangeEventArgs e)
        {
           if (e.Column.ColumnName == "NAME" ||
               e.Column.ColumnName == "TERM" ||
               e.Column.ColumnName == "EXPIRES")
               this.LoadItems(m_nItemId);
        }
        /// <summary>
        /// Paints the background in the selection or row colour, then the first two cells in the
        /// text colour. The expiry cell is drawn red or orange when flagged; otherwise it keeps the
        /// text colour already set on the shared brush.
        /// </summary>
        private void  listCtrl1_DrawItem(Object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            WarrantyListItem item = (WarrantyListItem)listCtrl1.Items[e.Index];

            StringFormat  strFormat = new StringFormat();
            // Set the text description to be centered vertically
            strFormat.LineAlignment = StringAlignment.Center;
            strFormat.Trimming = StringTrimming.EllipsisCharacter;
            strFormat.FormatFlags = StringFormatFlags.NoWrap ;
            
            DrawBrush.Color = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? listCtrl1.SelectionColor : listCtrl1.RowColor1;
            e.Graphics.FillRectangle(DrawBrush, e.Bounds);

            DrawBrush.Color = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? listCtrl1.SelectionTextColor : listCtrl1.ForeColor;

            e.Graphics.DrawString(item.Cells[0], this.Font, DrawBrush, listCtrl1.GetColumnRectangle(0, e.Bounds), strFormat);		
            e.Graphics.DrawString(item.Cells[1], this.Font, DrawBrush, listCtrl1.GetColumnRectangle(1, e.Bounds), strFormat);		

            // The flags are tested bitwise, and BOLD_TEXT is checked first, so it wins if both
            // bits are set.
            if (((int)item.Flags & (int)ItemFlag.BOLD_TEXT) == (int)ItemFlag.BOLD_TEXT)
                DrawBrush.Color = System.Drawing.Color.Red;
            else if (((int)item.Flags & (int)ItemFlag.BOLD_YELLOW) == (int)ItemFlag.BOLD_YELLOW)
                DrawBrush.Color = System.Drawing.Color.Orange;

            e.Graphics.DrawString(item.Cells[2], this.Font, DrawBrush, listCtrl1.GetColumnRectangle(2, e.Bounds), strFormat);		

            // The StringFormat is created for each row, so it is disposed here. The shared brush
            // is kept for the next row.
            strFormat.Dispose();
        }	
        #endregion



        /// <summary>
        /// The brush is created on first use with RowColor1; its colour is set for each cell while
        /// drawing.
        /// </summary>
        public SolidBrush DrawBrush
        {
            //brush for drawing items
            get
            {
                if (sb == null)
                    sb = new SolidBrush(listCtrl1.RowColor1);
                return sb;
            }
            set	{sb = value;}
        }

        #region global code

        #region memory management
        /// <summary>
        /// Disposes the designer container when disposing is true, then defers to UserControl.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region designer code
        /// <summary>
        /// Edit and Remove start disabled here. listCtrl1_SelectionChanged enables them once a row
        /// is selected.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new torveTec.wdCtrl.wdGroupBox();
            this.listCtrl1 = new torveTec.wdListingCtrl.wdListingCtrl();
            this.lvColumn1 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn2 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn3 = new torveTec.wdListingCtrl.lvColumn();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBox1
            //
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.BorderColor = System.Drawing.Color.Silver;
            this.groupBox1.Caption = "Warranty";
            this.groupBox1.Controls.Add(this.listCtrl1);
            this.groupBox1.Controls.Add(this.btnEdit);
            this.groupBox1.Controls.Add(this.btnRemove);
            this.groupBox1.Controls.Add(this.btnAdd);
            this.groupBox1.CornerType = torveTec.wdUtils.CornerType.All;
            this.groupBox1.ForeColor = System.Drawing.Color.DarkSlateBlue;
            this.groupBox1.GradientAngle = 0F;
            this.groupBox1.GradientColor1 = System.Drawing.Color.Empty;
            this.groupBox1.GradientColor2 = System.Drawing.Color.Empty;
            this.groupBox1.GradientFill = false;
            this.groupBox1.Location = new System.Drawing.Point(4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(303, 161);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            this.groupBox1.TextOnLine = false;
            //
            // listCtrl1
            //
            this.listCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listCtrl1.BorderColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.listCtrl1.Columns.AddRange(new torveTec.wdListingCtrl.lvColumn[] {
                                                                                    this.lvColumn1,
                                                                                    this.lvColumn2,
                                                                                    this.lvColumn3});
            this.listCtrl1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.listCtrl1.GradientColor1 = System.Drawing.Color.White;
            this.listCtrl1.GradientColor2 = System.Drawing.Color.Silver;
            this.listCtrl1.GridLineColor = System.Drawing.Color.Gainsboro;
            this.listCtrl1.HeaderBackColor = System.Drawing.SystemColors.Control;
            this.listCtrl1.HeaderHeight = 20;
            this.listCtrl1.Location = new System.Drawing.Point(8, 62);
            this.listCtrl1.Name = "listCtrl1";
            this.listCtrl1.RowColor1 = System.Drawing.Color.White;
            this.listCtrl1.RowColor2 = System.Drawing.Color.White;
            this.listCtrl1.SelectionColor = System.Drawing.Color.LightSteelBlue;
            this.listCtrl1.SelectionMode = torveTec.wdListingCtrl.ListSelectionMode.Single;
            this.listCtrl1.SelectionTextColor = System.Drawing.Color.White;
            this.listCtrl1.ShowFooter = false;
            this.listCtrl1.Size = new System.Drawing.Size(286, 90);
            this.listCtrl1.SortColor = System.Drawing.Color.RosyBrown;
            this.listCtrl1.SortColumn = -1;
            this.listCtrl1.StrokeColor = System.Drawing.Color.WhiteSmoke;
            this.listCtrl1.StrokeHiColor = System.Drawing.Color.MediumBlue;
            this.listCtrl1.TabIndex = 3;
            this.listCtrl1.TextHiColor = System.Drawing.Color.MediumBlue;
            //
            // lvColumn1
            //
            this.lvColumn1.Active = false;
            this.lvColumn1.AllowDrop = true;
            this.lvColumn1.Field = null;
            this.lvColumn1.Location = new System.Drawing.Point(0, 0);
            this.lvColumn1.Name = "lvColumn1";
            this.lvColumn1.Size = new System.Drawing.Size(130, 20);
            this.lvColumn1.Sortable = false;
            this.lvColumn1.TabIndex = 0;
            this.lvColumn1.TabStop = false;
            this.lvColumn1.Text = "Policy";
            this.lvColumn1.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn1.UseVisualStyleBackColor = true;
            //
            // lvColumn2
            //
            this.lvColumn2.Active = false;
            this.lvColumn2.AllowDrop = true;
            this.lvColumn2.Field = null;
            this.lvColumn2.Location = new System.Drawing.Point(130, 0);
            this.lvColumn2.Name = "lvColumn2";
            this.lvColumn2.Size = new System.Drawing.Size(75, 20);
            this.lvColumn2.Sortable = false;
            this.lvColumn2.TabIndex = 1;
            this.lvColumn2.TabStop = false;
            this.lvColumn2.Text = "Term";
            this.lvColumn2.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn2.UseVisualStyleBackColor = true;
            //
            // lvColumn3
            //
            this.lvColumn3.Active = false;
            this.lvColumn3.AllowDrop = true;
            this.lvColumn3.Field = null;
            this.lvColumn3.Location = new System.Drawing.Point(205, 0);
            this.lvColumn3.Name = "lvColumn3";
            this.lvColumn3.Size = new System.Drawing.Size(61, 20);
            this.lvColumn3.Sortable = false;
            this.lvColumn3.TabIndex = 2;
            this.lvColumn3.TabStop = false;
            this.lvColumn3.Text = "Expires";
            this.lvColumn3.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn3.UseVisualStyleBackColor = true;
            //
            // btnEdit
            //
            this.btnEdit.Enabled = false;
            this.btnEdit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnEdit.Location = new System.Drawing.Point(114, 30);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(75, 23);
            this.btnEdit.TabIndex = 1;
            this.btnEdit.Text = "Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            //
            // btnRemove
            //
            this.btnRemove.Enabled = false;
            this.btnRemove.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnRemove.Location = new System.Drawing.Point(195, 30);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 23);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            //
            // btnAdd
            //
            this.btnAdd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnAdd.Location = new System.Drawing.Point(33, 30);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            //
            // WarrantyControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "Warranty";
            this.Size = new System.Drawing.Size(310, 165);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Holds the strings for one list row in column order: policy, term, expiry. listCtrl1_DrawItem
    /// reads Cells 0 to 2 to match the three columns.
    /// </summary>
    internal class WarrantyListItem : torveTec.wdListingCtrl.ListItem
    {
        string[] sColumns;

        internal string[] Cells
        {
            get { return sColumns; }
            set { sColumns = value; }
        }

        public WarrantyListItem (string[] s)
        {
            sColumns = s;
        }
    }
}
