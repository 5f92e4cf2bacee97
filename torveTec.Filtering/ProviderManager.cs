/*
 * Shows one provider at a time from a sorted, filtered DataView over the data set's provider
 * table, with text boxes bound through the control's BindingContext. Calls must come in order:
 * once the control is on MainForm, InitializeHelp hooks help and the FileRequired event.
 * BindProviders must then run before any button, key or ResetFilter uses the binding manager. New
 * rows are edited in the same text boxes, with isAdding swapping the navigation panel for the
 * Save/Cancel panel until the edit ends, and UpdateButtons recomputes the enabled buttons after
 * every change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using torveTec.wdCtrl;
using torveTec.wdUtils;

namespace torveTec.Filtering
{
	/// <summary>
	/// ProviderManager lets the user browse, add, edit and delete providers
	/// </summary>
	public class ProviderManager : UserControl
	{
		private System.ComponentModel.IContainer components=null;
		private TextBox tbName;
		private Label label1;
		private TextBox tbContact;
		private Label label2;
		private TextBox tbPhone;
		private Label label3;
		private TextBox tbEmail;
		private Label label4;
		private TextBox tbWeb;
		private Label label5;
		private Button btnFirst;
		private Button btnPrev;
		private Button btnNext;
		private Button btnLast;
		private Panel panelButtons;
		private Button btnDelete;
		private Button btnNew;
		private Panel panelDetails;
		private Panel panelNew;
		private Button btnCancel;
		private Button btnOK;

		private InventoryDataSet dataSet;
		/// <summary>
		/// The currency manager for ProviderView; its Position is the row the text boxes show, and
		/// it is -1 when the view is empty.
		/// </summary>
		private BindingManagerBase bindingManager=null;
		private DataView providerView;
		/// <summary>
		/// True between New and Save or Cancel; UpdateButtons reads it to choose which panel is
		/// active.
		/// </summary>
		private bool isAdding=false;

		protected override void Dispose(bool disposing)
		{
			if(disposing && components!=null)
                components.Dispose();
			base.Dispose(disposing);
		}

		#region UI
		/// <summary>
		/// Control initialisation
		/// </summary>
		private void InitializeComponent()
		{
			tbName = new System.Windows.Forms.TextBox();
			label1 = new System.Windows.Forms.Label();
			tbContact = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			tbPhone = new System.Windows.Forms.TextBox();
			label3 = new System.Windows.Forms.Label();
			tbEmail = new System.Windows.Forms.TextBox();
			label4 = new System.Windows.Forms.Label();
			tbWeb = new System.Windows.Forms.TextBox();
			label5 = new System.Windows.Forms.Label();
			btnFirst = new System.Windows.Forms.Button();
			btnPrev = new System.Windows.Forms.Button();
			btnNext = new System.Windows.Forms.Button();
			btnLast = new System.Windows.Forms.Button();
			panelButtons = new System.Windows.Forms.Panel();
			btnDelete = new System.Windows.Forms.Button();
			btnNew = new System.Windows.Forms.Button();
			panelDetails = new System.Windows.Forms.Panel();
			panelNew = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			panelButtons.SuspendLayout();
			panelDetails.SuspendLayout();
			panelNew.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbName
			// 
			tbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			tbName.Location = new System.Drawing.Point(52, 0);
			tbName.Name = "tbName";
			tbName.Size = new System.Drawing.Size(116, 20);
			tbName.TabIndex = 1;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(5, 4);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(35, 13);
			label1.TabIndex = 0;
			label1.Text = "Name";
			// 
			// tbContact
			// 
			tbContact.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			tbContact.Location = new System.Drawing.Point(52, 26);
			tbContact.Name = "tbContact";
			tbContact.Size = new System.Drawing.Size(116, 20);
			tbContact.TabIndex = 3;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(5, 30);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(44, 13);
			label2.TabIndex = 2;
			label2.Text = "Contact";
			// 
			// tbPhone
			// 
			tbPhone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			tbPhone.Location = new System.Drawing.Point(52, 52);
			tbPhone.Name = "tbPhone";
			tbPhone.Size = new System.Drawing.Size(116, 20);
			tbPhone.TabIndex = 5;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(5, 56);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(38, 13);
			label3.TabIndex = 4;
			label3.Text = "Phone";
			// 
			// tbEmail
			// 
			tbEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			tbEmail.Location = new System.Drawing.Point(52, 78);
			tbEmail.Name = "tbEmail";
			tbEmail.Size = new System.Drawing.Size(116, 20);
			tbEmail.TabIndex = 7;
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(5, 82);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(31, 13);
			label4.TabIndex = 6;
			label4.Text = "email";
			// 
			// tbWeb
			// 
			tbWeb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			tbWeb.Location = new System.Drawing.Point(52, 104);
			tbWeb.Name = "tbWeb";
			tbWeb.Size = new System.Drawing.Size(116, 20);
			tbWeb.TabIndex = 9;
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(5, 108);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(30, 13);
			label5.TabIndex = 8;
			label5.Text = "Web";
			// 
			// btnFirst
			// 
			btnFirst.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			btnFirst.Location = new System.Drawing.Point(4, 34);
			btnFirst.Name = "btnFirst";
			btnFirst.Size = new System.Drawing.Size(23, 23);
			btnFirst.TabIndex = 2;
			btnFirst.Text = "|<";
			btnFirst.UseVisualStyleBackColor = true;
			// 
			// btnPrev
			// 
			btnPrev.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			btnPrev.Location = new System.Drawing.Point(33, 34);
			btnPrev.Name = "btnPrev";
			btnPrev.Size = new System.Drawing.Size(23, 23);
			btnPrev.TabIndex = 3;
			btnPrev.Text = "<";
			btnPrev.UseVisualStyleBackColor = true;
			// 
			// btnNext
			// 
			btnNext.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			btnNext.Location = new System.Drawing.Point(62, 34);
			btnNext.Name = "btnNext";
			btnNext.Size = new System.Drawing.Size(23, 23);
			btnNext.TabIndex = 4;
			btnNext.Text = ">";
			btnNext.UseVisualStyleBackColor = true;
			// 
			// btnLast
			// 
			btnLast.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			btnLast.Location = new System.Drawing.Point(91, 34);
			btnLast.Name = "btnLast";
			btnLast.Size = new System.Drawing.Size(23, 23);
			btnLast.TabIndex = 5;
			btnLast.Text = ">|";
			btnLast.UseVisualStyleBackColor = true;
			// 
			// panelButtons
			// 
			panelButtons.Controls.Add(btnDelete);
			panelButtons.Controls.Add(btnNew);
			panelButtons.Controls.Add(btnPrev);
			panelButtons.Controls.Add(btnLast);
			panelButtons.Controls.Add(btnFirst);
			panelButtons.Controls.Add(btnNext);
			panelButtons.Location = new System.Drawing.Point(26, 214);
			panelButtons.Name = "panelButtons";
			panelButtons.Size = new System.Drawing.Size(120, 62);
			panelButtons.TabIndex = 2;
			// 
			// btnDelete
			// 
			btnDelete.Location = new System.Drawing.Point(62, 5);
			btnDelete.Name = "btnDelete";
			btnDelete.Size = new System.Drawing.Size(52, 23);
			btnDelete.TabIndex = 1;
			btnDelete.Text = "Delete";
			btnDelete.UseVisualStyleBackColor = true;
			// 
			// btnNew
			// 
			btnNew.Location = new System.Drawing.Point(4, 5);
			btnNew.Name = "btnNew";
			btnNew.Size = new System.Drawing.Size(52, 23);
			btnNew.TabIndex = 0;
			btnNew.Text = "New";
			btnNew.UseVisualStyleBackColor = true;
			// 
			// panelDetails
			// 
			panelDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			panelDetails.Controls.Add(label5);
			panelDetails.Controls.Add(tbContact);
			panelDetails.Controls.Add(label4);
			panelDetails.Controls.Add(tbName);
			panelDetails.Controls.Add(label3);
			panelDetails.Controls.Add(tbPhone);
			panelDetails.Controls.Add(label2);
			panelDetails.Controls.Add(tbEmail);
			panelDetails.Controls.Add(label1);
			panelDetails.Controls.Add(tbWeb);
			panelDetails.Location = new System.Drawing.Point(0, 30);
			panelDetails.Name = "panelDetails";
			panelDetails.Size = new System.Drawing.Size(172, 142);
			panelDetails.TabIndex = 0;
			// 
			// panelNew
			// 
			panelNew.Controls.Add(this.btnCancel);
			panelNew.Controls.Add(this.btnOK);
			panelNew.Location = new System.Drawing.Point(27, 182);
			panelNew.Name = "panelNew";
			panelNew.Size = new System.Drawing.Size(120, 24);
			panelNew.TabIndex = 1;
			panelNew.Visible = false;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(62, 0);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(52, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(4, 0);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(52, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "Save";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// ProviderManager
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(panelNew);
			Controls.Add(panelButtons);
			Controls.Add(panelDetails);
			Name = "ProviderManager";
			Size = new System.Drawing.Size(174, 342);
			panelButtons.ResumeLayout(false);
			panelDetails.ResumeLayout(false);
			panelDetails.PerformLayout();
			panelNew.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Replacing the view disposes the previous one, so calling BindProviders again does not
		/// leave the old view alive.
		/// </summary>
		private DataView ProviderView
		{
			get
			{
				return providerView;
			}
			set
			{
				if(providerView!=null)
					providerView.Dispose();
				providerView=value;
			}
		}

		/// <summary>
		/// All six panel buttons share OnButtonClick, which tells them apart by comparing sender;
		/// Save and Cancel have their own handlers.
		/// </summary>
		public ProviderManager()
		{
			InitializeComponent();
			// Init event handlers
			btnNew.Click+=new EventHandler(this.OnButtonClick);
			btnDelete.Click+=new EventHandler(this.OnButtonClick);
			btnFirst.Click+=new EventHandler(this.OnButtonClick);
			btnPrev.Click+=new EventHandler(this.OnButtonClick);
			btnNext.Click+=new EventHandler(this.OnButtonClick);
			btnLast.Click+=new EventHandler(this.OnButtonClick);
			this.btnCancel.Click+=new EventHandler(this.OnCancelClick);
			this.btnOK.Click+=new EventHandler(this.OnSaveClick);
		}

		private void OnButtonClick(object sender, EventArgs ea)
		{
			// First and Last set Position directly, while Prev and Next check bounds first.
			if(sender.Equals(btnFirst))
				bindingManager.Position=0;
			else if(sender.Equals(btnLast))
				bindingManager.Position=bindingManager.Count-1;
			else if(sender.Equals(btnPrev))
				MovePrevious();
			else if(sender.Equals(btnNext))
				MoveNext();
			else if(sender.Equals(btnNew))
			{
				// isAdding keeps navigation disabled and Save/Cancel shown until OnSaveClick or
				// OnCancelClick ends the new row's edit.
				bindingManager.AddNew();
				isAdding=true;
				UpdateButtons();
				tbName.Focus();
				return;
			}
			else if(sender.Equals(btnDelete))
			{
				// Requires a current row. UpdateButtons disables Delete when Count is zero.
				string s=string.Format(
					"Are you sure you want to delete\n{0}\nAll policies with this provider will be deleted.",
					((DataRowView)bindingManager.Current)["NAME"]);
				// On OK the current row is removed from the view, and the final UpdateButtons
				// recomputes the buttons for the shorter list.
				if(wdMsgBox.ShowIt(s,"Delete Provider",wdMsgBoxButtons.OKCancel,wdMsgBoxImage.Question)==
					DialogResult.OK)
					bindingManager.RemoveAt(bindingManager.Position);
			}
			UpdateButtons();
		}
		
		private void MovePrevious()
		{
			if(bindingManager.Position>0)
				bindingManager.Position-=1;
		}
		/// <summary>
		/// With Count 3 and Position 2, Next does nothing.
		/// </summary>
		private void MoveNext()
		{
			if(bindingManager.Position<(bindingManager.Count-1))
				bindingManager.Position+=1;
		}

		private void OnCancelClick(object sender, EventArgs ea)
		{
			// Cleared before UpdateButtons so it shows the navigation panel again; OnSaveClick
			// does the same.
			isAdding=false;
			// Discards the unsaved new row or the pending field edits.
			bindingManager.CancelCurrentEdit();
			UpdateButtons();
		}
		private void OnSaveClick(object sender, EventArgs ea)
		{
			isAdding=false;
			// Mono's EndCurrentEdit does not first pull the focused box's text into the row.
			ValidateChildren();
			bindingManager.EndCurrentEdit();
			UpdateButtons();
		}

		/// <summary>
		/// In add mode the view already holds the new row, so Count is at least one and the details
		/// stay editable.
		/// </summary>
		private void UpdateButtons()
		{
			if(isAdding)
			{
				panelNew.Visible=true;
				panelButtons.Enabled=false;
				panelDetails.Enabled=bindingManager.Count>0;
			}
			else
			{
				panelNew.Visible=false;
				panelButtons.Enabled=true;
				panelDetails.Enabled=bindingManager.Count>0;
				// With Count 3, Position 0 disables First/Prev and enables Next/Last. Position 2
				// does the reverse.
				btnFirst.Enabled=btnPrev.Enabled=bindingManager.Count>0 && bindingManager.Position>0;
				btnNext.Enabled=btnLast.Enabled=bindingManager.Count>0 && bindingManager.Position<(bindingManager.Count-1);
				btnDelete.Enabled=bindingManager.Count>0;
			}
		}

		#region Interface
        /// <summary>
        /// TopLevelControl must already be a MainForm, so call this only after the control is
        /// placed on it.
        /// </summary>
        internal void InitializeHelp()
        {
            (TopLevelControl as MainForm).HelpProvider.SetHelpNavigator(this, HelpNavigator.KeywordIndex);
            (TopLevelControl as MainForm).HelpProvider.SetHelpKeyword(this, @"Managers");

            (TopLevelControl as MainForm).FileRequired+=new EventHandler(OnFileRequired);
        }

		/// <summary>
		/// Loads the provider data and binds the detail fields to it.
		/// </summary>
		internal void BindProviders(InventoryDataSet ds)
		{
			dataSet=ds;
			// Keeps the default provider out of this list, so it cannot be edited or deleted here.
			// With SystemProviderId 1 the filter is "ID <> 1".
			string s=string.Format("ID <> {0}",(TopLevelControl as MainForm).SystemProviderId);
			// Sorted by NAME and showing current rows only, so deleted rows drop out of the list.
			ProviderView=new DataView(dataSet.ProviderTable,s,"NAME",DataViewRowState.CurrentRows);

			// Clearing first is needed because binding the same property twice throws when
			// rebinding.
			tbName.DataBindings.Clear();
			tbContact.DataBindings.Clear();
			tbPhone.DataBindings.Clear();
			tbEmail.DataBindings.Clear();
			tbWeb.DataBindings.Clear();

			// All five bindings use the same ProviderView instance, so they share the one currency
			// manager that BindingContext returns for it below, and moving its Position moves
			// every text box together.
			tbName.DataBindings.Add(new Binding("TEXT",ProviderView,"name"));
			tbContact.DataBindings.Add(new Binding("TEXT",ProviderView,"contact"));
			tbPhone.DataBindings.Add(new Binding("TEXT",ProviderView,"phone"));
			tbEmail.DataBindings.Add(new Binding("TEXT",ProviderView,"email"));
			tbWeb.DataBindings.Add(new Binding("TEXT",ProviderView,"web"));

			// Every other member assumes BindProviders has run, because bindingManager stays null
			// until then.
			bindingManager=this.BindingContext[ProviderView];
		}

		internal void ResetFilter()
		{
			// Reapplies the same filter BindProviders builds, reading SystemProviderId again, then
			// shows the first row and refreshes the buttons.
			ProviderView.RowFilter=string.Format("ID <> {0}",(TopLevelControl as MainForm).SystemProviderId);
			bindingManager.Position=0;
			this.UpdateButtons();
		}
		#endregion

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Keeps both panels centred under the details. With Width 174 and panelNew 120 wide, x
			// is 27.
			panelNew.Location=new Point((this.Width-panelNew.Width)/2,panelDetails.Bottom+5);
			// panelNew is 24 high, so at Bottom+5 it ends at Bottom+29 and the navigation buttons
			// sit just below it.
			panelButtons.Location=new Point((this.Width-panelButtons.Width)/2,panelDetails.Bottom+30);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape with any modifier cancels, while Enter saves only without modifiers.
			if((keyData & Keys.KeyCode) == Keys.Escape)
			{
				this.OnCancelClick(null,null);
				return true;
			}
			// Enter runs OnSaveClick even when nothing is being added, which commits any pending
			// edits to the current row.
			if(keyData==Keys.Return)
			{
				this.OnSaveClick(null,null);
				return true;
			}
			return base.ProcessDialogKey (keyData);
		}

		/// <summary>
		/// Subscribed by InitializeHelp, so this runs on every FileRequired event that MainForm
		/// raises.
		/// </summary>
		private void OnFileRequired(object sender, EventArgs ea)
		{
			// Position -1 means the list is empty, and reading Current would fail.
			if(bindingManager.Position==-1)
				return;
			DataRowView cr=(DataRowView)bindingManager.Current;
			// Commits pending text box edits into the table before the data file is used. A row in
			// edit stays Unchanged until the edit ends.
			if(cr.IsEdit || cr.Row.RowState!=DataRowState.Unchanged)
				bindingManager.EndCurrentEdit();
		}
	}
}
