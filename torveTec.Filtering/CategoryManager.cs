/*
 * Lists the NAME column of a DataTable sorted by name, and lets the user add, rename and delete
 * its rows. The caller hands over the table with SetTable and fills the list with BindList.
 * RegisterHelp is called once the control sits in a MainForm, and it also hooks up every event
 * handler. Add and Edit share one edit panel, and the isAdding flag tells OK whether to add a new
 * row or rename the selected one. A row whose ID is 0 can be neither edited nor deleted.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using torveTec.wdCtrl;


namespace torveTec.Filtering
{
	public class CategoryManager : UserControl
	{
        private DataTable table;
        private DataView view;
        /// <summary>
        /// Disposes the previous view before storing the new one, so each BindList call releases
        /// the view it replaces.
        /// </summary>
        DataView View
        {
            get

            {
                return view;
            }
            set
            {
                if (view != null)
                {
                    view.Dispose();
                }
                view = value;
            }
        }

        /// <summary>
        /// Set by Add and cleared by Cancel or OK; while false, OK renames the selected row.
        /// </summary>
        bool isAdding;
        private System.ComponentModel.IContainer components;
        private ListBox lbData;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnDelete;
        private Panel panelEdit;
        private Button btnCancel;
        private Button btnOK;
        private TextBox txbEdit;
        private Panel panelButtons;


        public CategoryManager()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// Besides the help keyword, this subscribes all the handlers, so the list and buttons do
        /// nothing until it runs. Each further call subscribes them again. The cast needs the
        /// top-level control to be a MainForm.
        /// </summary>
        internal void RegisterHelp()
        {
            ((MainForm)TopLevelControl).HelpProvider.SetHelpNavigator(this, HelpNavigator.KeywordIndex);
            ((MainForm)TopLevelControl).HelpProvider.SetHelpKeyword(this, "Managers");

            lbData.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
            btnAdd.Click += new EventHandler(OnAddClick);
            btnEdit.Click += new EventHandler(OnEditClick);
            btnDelete.Click += new EventHandler(OnDeleteClick);
            btnOK.Click += new EventHandler(OnOkClick);
            btnCancel.Click += new EventHandler(OnCancelClick);
        }


        /// <summary>
        /// Only stores the table; the list shows nothing new until BindList runs.
        /// </summary>
        internal void SetTable(DataTable dataTable)
        {
            table = dataTable;
        }


        /// <summary>
        /// Builds a fresh view with no filter, sorted by NAME and holding current rows only, so
        /// deleted rows leave the list.
        /// </summary>
        internal void BindList()
        {
        //Fill the list box with the data table

            View = new DataView(table, "", "NAME", DataViewRowState.CurrentRows);
            lbData.DataSource = View;
            lbData.DisplayMember = "NAME";
            lbData.ValueMember = "ID";
            // Starting with no selection keeps Edit and Delete disabled until the user picks a
            // row. Mono's ListBox raises no SelectedIndexChanged for -1, nor when a change of the
            // list (a file's AcceptChanges, a rename's Refresh) drops its selection: the buttons
            // follow the selection after each change as well.
            lbData.SelectedIndex = -1;
            ((CurrencyManager)BindingContext[View]).ItemChanged += delegate { OnSelectedIndexChanged(lbData, EventArgs.Empty); };
            OnSelectedIndexChanged(lbData, EventArgs.Empty);
        }


        //position controls on resize
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Centres the button panel and sets it above the bottom padding: Width 150, panel 90
            // gives left 30; Height 358, panel 90, padding 6 gives top 262.
            int left = (Width - panelButtons.Width) / 2;
            int top = Height - panelButtons.Height - Padding.Bottom;
            panelButtons.Location = new Point(left, top);

            // Centres the edit panel and places it 10 pixels below the list.
            left = (Width - panelEdit.Width) / 2;
            top = lbData.Bottom + 10;
            panelEdit.Location = new Point(left, top);
        }


        void OnDeleteClick(object sender, EventArgs e)
        { //Delete

            // The row with ID 0 is protected, and clicking Delete on it does nothing.
            if ((int)View[lbData.SelectedIndex].Row["ID"] == 0)
                return;

            // Capitalises only the first letter, so a TableName of "CATEGORY" gives "Category".
            string tableType = string.Format("{0}{1}",
                char.ToUpper(table.TableName[0]),
                table.TableName.Substring(1).ToLower());

            string text =
                string.Format("Are you sure you want to delete\n{1}: {0}\nAll items with this {1} will be deleted.",
                View[lbData.SelectedIndex]["NAME"].ToString(), tableType);
            string caption = string.Format("Delete {0}", table.TableName);
            
            if (wdMsgBox.ShowIt(text, caption,
                wdMsgBoxButtons.OKCancel, wdMsgBoxImage.Question) == DialogResult.OK)
            {
                // Only the location relation deletes its items itself; a category's are deleted here.
                foreach (DataRow item in View[lbData.SelectedIndex].Row.GetChildRows(table.ChildRelations[0]))
                    item.Delete();
                // Children are deleted first, then the row itself through the view.
                View[lbData.SelectedIndex].Delete();
            }
        }

        void OnEditClick(object sender, EventArgs e)
        { //Edit Name
            // The text box already holds the selected name, copied there when the selection
            // changed.
            panelEdit.Visible = panelEdit.Enabled = true;
            txbEdit.Focus();
        }

        void OnAddClick(object sender, EventArgs e)
        { //Add
            isAdding = true;
            txbEdit.Clear();
            panelEdit.Visible = panelEdit.Enabled = true;
            txbEdit.Focus();
        }

        void OnCancelClick(object sender, EventArgs e)
        { //Cancel Edit
            isAdding = false;
            panelEdit.Visible = panelEdit.Enabled = false;
        }

        void OnOkClick(object sender, EventArgs e)
        { //OK Edit
            panelEdit.Visible = false;

            if (isAdding)
            {
                isAdding = false;
                // Only NAME is set; EndEdit commits the new row to the table.
                DataRowView drv = View.AddNew();
                drv["NAME"] = txbEdit.Text;
                drv.EndEdit();
            }
            else
            {
                View[lbData.SelectedIndex]["NAME"] = txbEdit.Text;
                View[lbData.SelectedIndex].EndEdit();
                // Mono's ListBox does not follow a renamed row to its new sorted place; without
                // this its rows and the view's disagree, and Edit or Delete hit the wrong row.
                ((CurrencyManager)BindingContext[View]).Refresh();
            }
        }


        void OnSelectedIndexChanged(object sender, EventArgs e)
        { //set enabled state of buttons
            // -1 stands for no selection, so Edit and Delete stay enabled only for a selected row
            // whose ID is not 0.
            int id = -1;
            if (lbData.SelectedIndex != -1)
                id = (int)View[lbData.SelectedIndex].Row["ID"];

            btnEdit.Enabled = btnDelete.Enabled =
                lbData.SelectedIndices.Count > 0 && id != 0;

            // Keeps the edit box showing the selected name so Edit starts from it.
            if (lbData.SelectedIndex != -1)
                txbEdit.Text = View[lbData.SelectedIndex]["name"].ToString();
        }


        internal void SelectIndex(int index)
        {
            // Also scrolls the list so the chosen row is the top visible one.
            lbData.SelectedIndex = lbData.TopIndex = index;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            lbData = new ListBox();
            btnAdd = new Button();
            btnEdit = new Button();
            btnDelete = new Button();
            panelEdit = new Panel();
            btnCancel = new Button();
            btnOK = new Button();
            txbEdit = new TextBox();
            panelButtons = new Panel();

            panelEdit.SuspendLayout();
            panelButtons.SuspendLayout();
            SuspendLayout();
            // 
            // lbData
            // 
            lbData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom
            | AnchorStyles.Left | AnchorStyles.Right;
            lbData.FormattingEnabled = true;
            lbData.Location = new Point(7, 4);
            lbData.Name = "listBox1";
            lbData.Size = new Size(137, 186);
            lbData.TabIndex = 0;
            // 
            // btnAdd
            // 
            btnAdd.Location = new Point(8, 5);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(75, 23);
            btnAdd.TabIndex = 1;
            btnAdd.Text = "&Add";
            btnAdd.UseVisualStyleBackColor = true;
            // 
            // btnEdit
            // 
            btnEdit.Enabled = false;
            btnEdit.Location = new Point(8, 34);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(75, 23);
            btnEdit.TabIndex = 2;
            btnEdit.Text = "&Edit";
            btnEdit.UseVisualStyleBackColor = true;
            // 
            // btnDelete
            // 
            btnDelete.Enabled = false;
            btnDelete.Location = new Point(8, 63);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(75, 23);
            btnDelete.TabIndex = 3;
            btnDelete.Text = "&Delete";
            btnDelete.UseVisualStyleBackColor = true;
            // 
            // panelEdit
            // 
            panelEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            panelEdit.Controls.Add(btnCancel);
            panelEdit.Controls.Add(btnOK);
            panelEdit.Controls.Add(txbEdit);
            panelEdit.Location = new Point(3, 200);
            panelEdit.Name = "panelEdit";
            panelEdit.Size = new Size(145, 52);
            panelEdit.TabIndex = 4;
            panelEdit.Visible = false;
            // 
            // btnCancel
            // 
            btnCancel.AutoSize = true;
            btnCancel.Location = new Point(79, 29);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(55, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.AutoSize = true;
            btnOK.Location = new Point(10, 29);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(55, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // txbEdit
            // 
            txbEdit.Location = new Point(10, 6);
            txbEdit.Name = "textBox1";
            txbEdit.Size = new Size(124, 20);
            txbEdit.TabIndex = 0;
            // 
            // panelButtons
            // 
            panelButtons.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            panelButtons.Controls.Add(btnEdit);
            panelButtons.Controls.Add(btnAdd);
            panelButtons.Controls.Add(btnDelete);
            panelButtons.Location = new Point(30, 258);
            panelButtons.Name = "panelButtons";
            panelButtons.Size = new Size(90, 90);
            panelButtons.TabIndex = 5;
            // 
            // CatManager
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelButtons);
            Controls.Add(panelEdit);
            Controls.Add(lbData);
            Name = "CatManager";
            Padding = new Padding(6);
            Size = new Size(150, 358);
            panelEdit.ResumeLayout(false);
            panelEdit.PerformLayout();
            panelButtons.ResumeLayout(false);
            ResumeLayout(false);

        }

	}
}
