/*
 * A navigator-style editor for heirs: three text boxes are bound through one BindingManagerBase to
 * a surname-sorted DataView of the beneficiary table. Record buttons, New and Delete, and a
 * Save/Cancel strip shown only while adding all route to OnButtonClick, which moves the position
 * or changes rows and then calls UpdateButtons to resync visibility and enabled states.
 * BindDataSource must run before any button, key, ResetPosition or SelectBeneficiary call, because
 * they all use bindingManager. InitializeHelp hooks the MainForm's FileRequired event so that
 * pending edits are committed before the data file is used.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using torveTec.wdCtrl;

namespace torveTec.Filtering
{
	/// <summary>
	/// BeneficiaryManager lets the user browse, add, edit and delete heirs (Who Gets What).
	/// </summary>
	public class BeneficiaryManager : UserControl
	{
		private TextBox tbFirst;
		private TextBox tbMiddle;
		private TextBox tbSurname;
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
		/// Stays null until BindDataSource sets it.
		/// </summary>
		private BindingManagerBase bindingManager=null;
		private DataView heirView;
		/// <summary>
		/// True from New until Save or Cancel; it decides which button strip is usable.
		/// </summary>
		private bool isAdding=false;

		#region UI
		private void InitializeComponent()
		{
			panelDetails=new Panel();
			panelNew=new Panel();
			panelButtons=new Panel();
			this.SuspendLayout();
			panelDetails.Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
			panelDetails.Location=new Point(0,30);
			panelDetails.Size=new Size(172,78);
			tbFirst=(TextBox)AddField("First",new TextBox(),0);
			tbMiddle=(TextBox)AddField("Middle",new TextBox(),1);
			tbSurname=(TextBox)AddField("Surname",new TextBox(),2);

			panelNew.Location=new Point(27,114);
			panelNew.Size=new Size(120,24);
			panelNew.Visible=false;
			btnOK=AddButton(panelNew,"Save",4,0,52);
			btnCancel=AddButton(panelNew,"Cancel",62,0,52);

			panelButtons.Location=new Point(26,138);
			panelButtons.Size=new Size(120,62);
			btnNew=AddButton(panelButtons,"New",4,5,52);
			btnDelete=AddButton(panelButtons,"Delete",62,5,52);
			btnFirst=AddButton(panelButtons,"|<",4,34,23);
			btnPrev=AddButton(panelButtons,"<",33,34,23);
			btnNext=AddButton(panelButtons,">",62,34,23);
			btnLast=AddButton(panelButtons,">|",91,34,23);

			this.AutoScaleDimensions=new SizeF(6F,13F);
			this.AutoScaleMode=AutoScaleMode.Font;
			Controls.Add(panelNew);
			Controls.Add(panelButtons);
			Controls.Add(panelDetails);
			Name="BeneficiaryManager";
			Size=new Size(174,342);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Each field takes a 26 px row of panelDetails (row 0 at y 0, row 1 at 26, row 2 at 52),
		/// with its label 4 px lower so it lines up with the text; the row number also becomes the
		/// tab order.
		/// </summary>
		private Control AddField(string caption,Control field,int row)
		{
			Label label=new Label();
			label.AutoSize=true;
			label.Location=new Point(5,4+row*26);
			label.Text=caption;
			field.Anchor=AnchorStyles.Top|AnchorStyles.Left|AnchorStyles.Right;
			field.Location=new Point(56,row*26);
			field.Size=new Size(112,20);
			field.TabIndex=row;
			panelDetails.Controls.Add(label);
			panelDetails.Controls.Add(field);
			return field;
		}

		private Button AddButton(Panel panel,string text,int x,int y,int width)
		{
			Button button=new Button();
			button.Location=new Point(x,y);
			button.Size=new Size(width,23);
			button.Text=text;
			button.UseVisualStyleBackColor=true;
			// Every button shares one handler, which tells them apart by sender.
			button.Click+=new EventHandler(this.OnButtonClick);
			panel.Controls.Add(button);
			return button;
		}
		#endregion

		/// <summary>
		/// Replacing the view disposes the previous one, so calling BindDataSource again does not
		/// leave the old view alive.
		/// </summary>
		private DataView HeirView
		{
			get
			{
				return heirView;
			}
			set
			{
				if(heirView!=null)
					heirView.Dispose();
				heirView=value;
			}
		}

		public BeneficiaryManager()
		{
			InitializeComponent();
		}

		private void OnButtonClick(object sender, EventArgs ea)
		{
			if(sender.Equals(btnFirst))
				bindingManager.Position=0;
			else if(sender.Equals(btnLast))
				bindingManager.Position=bindingManager.Count-1;
			else if(sender.Equals(btnPrev))
				bindingManager.Position=Math.Max(0,bindingManager.Position-1);
			else if(sender.Equals(btnNext))
				bindingManager.Position=Math.Min(bindingManager.Count-1,bindingManager.Position+1);
			else if(sender.Equals(btnNew))
			{
				// AddNew appends a row and moves to it; the early return skips the shared
				// UpdateButtons call below, since it was already called here with isAdding set.
				bindingManager.AddNew();
				isAdding=true;
				UpdateButtons();
				tbFirst.Focus();
				return;
			}
			else if(sender.Equals(btnDelete))
			{
				DataRowView heir=(DataRowView)bindingManager.Current;
				string s=string.Format(
					"Are you sure you want to delete\n{0}\nItems left to this heir will be left to no one.",
					heir["DISPLAY"]);
				if(wdMsgBox.ShowIt(s,"Delete Heir",wdMsgBoxButtons.OKCancel,wdMsgBoxImage.Question)==
					DialogResult.OK)
				{
					// Before removal, every item linked through the HEIRS_ITEMS relation has its
					// BENEFICIARY set to -1, which matches the warning text.
					foreach(DataRow item in heir.Row.GetChildRows("HEIRS_ITEMS"))
						item["BENEFICIARY"]=-1;
					bindingManager.RemoveAt(bindingManager.Position);
				}
			}
			else if(sender.Equals(btnCancel))
			{
				isAdding=false;
				// Cancelling the edit of a row created by AddNew discards that row from the view.
				bindingManager.CancelCurrentEdit();
			}
			else if(sender.Equals(btnOK))
			{
				isAdding=false;
				// Mono's EndCurrentEdit does not first pull the focused box's text into the row.
				ValidateChildren();
				bindingManager.EndCurrentEdit();
			}
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			panelNew.Visible=isAdding;
			panelButtons.Enabled=!isAdding;
			// With no heirs, the fields and Delete are disabled; First and Prev need a position
			// above 0, and Next and Last need one below the last row.
			panelDetails.Enabled=bindingManager.Count>0;
			btnFirst.Enabled=btnPrev.Enabled=bindingManager.Count>0 && bindingManager.Position>0;
			btnNext.Enabled=btnLast.Enabled=bindingManager.Count>0 && bindingManager.Position<(bindingManager.Count-1);
			btnDelete.Enabled=bindingManager.Count>0;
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
		/// Loads the heirs and binds the detail fields to them, sorted by surname as in the item
		/// panel.
		/// </summary>
		internal void BindDataSource(InventoryDataSet ds)
		{
			dataSet=ds;
			// The HeirView setter disposes the previous view.
			HeirView=new DataView(dataSet.BeneficiaryTable,"","SURNAME",DataViewRowState.CurrentRows);

			// Clears the bindings of every panel child, labels included, so a second
			// BindDataSource does not stack duplicate bindings on the boxes.
			foreach(Control field in panelDetails.Controls)
				field.DataBindings.Clear();
			tbFirst.DataBindings.Add(new Binding("TEXT",HeirView,"FIRST"));
			tbMiddle.DataBindings.Add(new Binding("TEXT",HeirView,"MIDDLE"));
			tbSurname.DataBindings.Add(new Binding("TEXT",HeirView,"SURNAME"));

			// All three bindings use the same HeirView object, so BindingContext returns the one
			// manager they share, and moving its position moves all three fields together.
			bindingManager=this.BindingContext[HeirView];
		}

		internal void ResetPosition()
		{
			bindingManager.Position=0;
			this.UpdateButtons();
		}

		/// <summary>
		/// Shows the heir with the given ID; -1 (no one) leaves the position as it is.
		/// </summary>
		internal void SelectBeneficiary(int heirId)
		{
			// There is no break, so if IDs repeat the last match wins; an ID with no match, such
			// as -1, leaves the position unchanged.
			for(int index=0;index<HeirView.Count;index++)
				if((int)HeirView[index]["ID"]==heirId)
					bindingManager.Position=index;
			this.UpdateButtons();
		}
		#endregion

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Recentres both strips below the details panel on every resize; at width 174 the
			// 120-wide strips land at x 27.
			panelNew.Location=new Point((this.Width-panelNew.Width)/2,panelDetails.Bottom+5);
			panelButtons.Location=new Point((this.Width-panelButtons.Width)/2,panelDetails.Bottom+30);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape with any modifier cancels, while Enter saves only without modifiers.
			if((keyData & Keys.KeyCode) == Keys.Escape)
			{
				this.OnButtonClick(btnCancel,null);
				// Returning true marks the key as handled, so the parent form never sees it;
				// Escape and Enter also act when not adding, cancelling or ending the current
				// edit.
				return true;
			}
			if(keyData==Keys.Return)
			{
				this.OnButtonClick(btnOK,null);
				return true;
			}
			return base.ProcessDialogKey (keyData);
		}

		private void OnFileRequired(object sender, EventArgs ea)
		{
			// Position -1 means the view has no current row, so there is nothing to commit.
			if(bindingManager.Position==-1)
				return;
			DataRowView cr=(DataRowView)bindingManager.Current;
			// Commits pending edits into the table before the data file is used. A row in edit
			// stays Unchanged until the edit ends.
			if(cr.IsEdit || cr.Row.RowState!=DataRowState.Unchanged)
				bindingManager.EndCurrentEdit();
		}
	}
}
