using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using torveTec.wdCtrl;

namespace torveTec.Filtering
{
	/// <summary>
	/// PolicyManager lets the user browse, add, edit and delete policies. The manufacturer's
	/// warranty policy (MainForm.WarrantyPolicyId) is kept out of the list.
	/// </summary>
	public class PolicyManager : UserControl
	{
		private TextBox tbName;
		private TextBox tbNumber;
		private TextBox tbTerm;
		private TextBox tbLocated;
		private DateTimePicker dtpExpires;
		private NumericTextBox tbSumInsured;
		private ComboBox cbType;
		private ComboBox cbProvider;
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
		private BindingManagerBase bindingManager=null;
		private DataView policyView;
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
			panelDetails.Size=new Size(172,208);
			tbName=(TextBox)AddField("Name",new TextBox(),0);
			tbNumber=(TextBox)AddField("Number",new TextBox(),1);
			tbTerm=(TextBox)AddField("Term",new TextBox(),2);
			tbLocated=(TextBox)AddField("Located",new TextBox(),3);
			dtpExpires=(DateTimePicker)AddField("Expires",new DateTimePicker(),4);
			dtpExpires.Format=DateTimePickerFormat.Short;
			tbSumInsured=(NumericTextBox)AddField("Insured",new NumericTextBox(),5);
			cbType=(ComboBox)AddField("Type",new ComboBox(),6);
			cbType.DropDownStyle=ComboBoxStyle.DropDownList;
			foreach(string name in Enum.GetNames(typeof(CoverageType)))
				cbType.Items.Add(name);
			cbProvider=(ComboBox)AddField("Provider",new ComboBox(),7);
			cbProvider.DropDownStyle=ComboBoxStyle.DropDownList;

			panelNew.Location=new Point(27,244);
			panelNew.Size=new Size(120,24);
			panelNew.Visible=false;
			btnOK=AddButton(panelNew,"Save",4,0,52);
			btnCancel=AddButton(panelNew,"Cancel",62,0,52);

			panelButtons.Location=new Point(26,268);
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
			Name="PolicyManager";
			Size=new Size(174,342);
			this.ResumeLayout(false);
		}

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
			button.Click+=new EventHandler(this.OnButtonClick);
			panel.Controls.Add(button);
			return button;
		}
		#endregion

		/// <summary>
		/// Replacing the view disposes the previous one, so calling BindPolicies again does not
		/// leave the old view alive.
		/// </summary>
		public DataView PolicyView
		{
			get
			{
				return policyView;
			}
			set
			{
				if(policyView!=null)
					policyView.Dispose();
				policyView=value;
			}
		}

		public PolicyManager()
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
				bindingManager.AddNew();
				isAdding=true;
				// A new policy starts with the first provider in the list, or with the #System#
				// one (the column default) when there is none.
				if(cbProvider.Items.Count>0)
					cbProvider.SelectedIndex=0;
				UpdateButtons();
				tbName.Focus();
				return;
			}
			else if(sender.Equals(btnDelete))
			{
				DataRowView policy=(DataRowView)bindingManager.Current;
				string s=string.Format(
					"Are you sure you want to delete\n{0}\nAll warranties under this policy will be deleted\nand its items will not be insured.",
					policy["NAME"]);
				if(wdMsgBox.ShowIt(s,"Delete Policy",wdMsgBoxButtons.OKCancel,wdMsgBoxImage.Question)==
					DialogResult.OK)
				{
					foreach(DataRow item in policy.Row.GetChildRows("POLICY_ITEMS"))
						item["IPOLICY"]=-1;
					bindingManager.RemoveAt(bindingManager.Position);
				}
			}
			else if(sender.Equals(btnCancel))
			{
				isAdding=false;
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
		internal void ConfigureHelp()
		{
			(TopLevelControl as MainForm).HelpProvider.SetHelpNavigator(this, HelpNavigator.KeywordIndex);
			(TopLevelControl as MainForm).HelpProvider.SetHelpKeyword(this, @"Managers");

			(TopLevelControl as MainForm).FileRequired+=new EventHandler(OnFileRequired);
		}

		/// <summary>
		/// Loads the policy data and binds the detail fields to it.
		/// </summary>
		internal void BindPolicies(InventoryDataSet ds)
		{
			dataSet=ds;
			// A new policy is an insurance policy expiring today with nothing insured.
			dataSet.PolicyTable.Columns["TYPE"].DefaultValue=(int)CoverageType.Insurance;
			dataSet.PolicyTable.Columns["EXPIRES"].DefaultValue=DateTime.Today;
			dataSet.PolicyTable.Columns["SUM_INSURED"].DefaultValue=0m;
			PolicyView=new DataView(dataSet.PolicyTable,"","NAME",DataViewRowState.CurrentRows);

			cbProvider.DataBindings.Clear();
			cbProvider.DataSource=new DataView(dataSet.ProviderTable,"","NAME",DataViewRowState.CurrentRows);
			cbProvider.DisplayMember="NAME";
			cbProvider.ValueMember="ID";

			foreach(Control field in panelDetails.Controls)
				field.DataBindings.Clear();
			tbName.DataBindings.Add(new Binding("TEXT",PolicyView,"NAME"));
			tbNumber.DataBindings.Add(new Binding("TEXT",PolicyView,"NUMBER"));
			tbTerm.DataBindings.Add(new Binding("TEXT",PolicyView,"TERM"));
			tbLocated.DataBindings.Add(new Binding("TEXT",PolicyView,"LOCATED"));
			dtpExpires.DataBindings.Add(new Binding("Value",PolicyView,"EXPIRES"));
			tbSumInsured.DataBindings.Add(new Binding("TEXT",PolicyView,"SUM_INSURED"));
			cbType.DataBindings.Add(new Binding("SelectedIndex",PolicyView,"TYPE"));
			cbProvider.DataBindings.Add(new Binding("SelectedValue",PolicyView,"PROVIDER_ID"));

			bindingManager=this.BindingContext[PolicyView];
		}

		/// <summary>
		/// The system rows exist once the file is loaded: the manufacturer's warranty policy and
		/// the #System# provider are hidden from the lists.
		/// </summary>
		internal void ApplyRowFilters()
		{
			// Mono's CurrencyManager keeps a position past the end when a filter hides rows,
			// so the first row is made current before the filter.
			bindingManager.Position=0;
			PolicyView.RowFilter=string.Format("ID <> {0}",(TopLevelControl as MainForm).WarrantyPolicyId);
			dataSet.PolicyTable.Columns["PROVIDER_ID"].DefaultValue=(TopLevelControl as MainForm).SystemProviderId;
			// With no provider to choose, Save writes the #System# one rather than none.
			cbProvider.DataBindings[0].DataSourceNullValue=(TopLevelControl as MainForm).SystemProviderId;
			((DataView)cbProvider.DataSource).RowFilter=string.Format("ID <> {0}",(TopLevelControl as MainForm).SystemProviderId);
			this.UpdateButtons();
		}

		/// <summary>
		/// Shows the policy with the given ID; -1 (no policy) leaves the position as it is.
		/// </summary>
		internal void SelectPolicy(int policyId)
		{
			for(int index=0;index<PolicyView.Count;index++)
				if((int)PolicyView[index]["ID"]==policyId)
					bindingManager.Position=index;
			this.UpdateButtons();
		}
		#endregion

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			panelNew.Location=new Point((this.Width-panelNew.Width)/2,panelDetails.Bottom+5);
			panelButtons.Location=new Point((this.Width-panelButtons.Width)/2,panelDetails.Bottom+30);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape with any modifier cancels, while Enter saves only without modifiers.
			if((keyData & Keys.KeyCode) == Keys.Escape)
			{
				this.OnButtonClick(btnCancel,null);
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
