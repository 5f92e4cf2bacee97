/*
 * Dialog that returns a warranty choice. The constructor fills the policy list from the owner's
 * policy table, keeping warranty-type policies other than the owner's manufacturer-warranty
 * policy. OnChoiceChanged keeps the enabled states in step with the chosen radio button. After OK
 * the caller reads PolicyId, Term and Expires; Term and Expires are only editable when PolicyId is
 * -1.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace torveTec.Filtering
{
	/// <summary>
	/// Picks what warrants an item: the manufacturer warranty, with its own term and expiry date,
	/// or one of the warranty policies.
	/// </summary>
	internal class AddWarrantyForm : Form
	{
		private RadioButton rbManufacturer;
		private RadioButton rbPolicy;
		private ComboBox cbPolicy;
		private Label labelTerm;
		private TextBox textBoxTerm;
		private Label labelExpires;
		private DateTimePicker dateTimePickerExpires;
		private Button btnOK;
		private Button btnCancel;

		/// <summary>
		/// -1 stands for the manufacturer warranty.
		/// </summary>
		public int PolicyId
		{
			// Casting SelectedValue needs a selected row; under the policy choice OK is enabled
			// only when one is selected.
			get { return rbManufacturer.Checked ? -1 : (int)cbPolicy.SelectedValue; }
		}

		public string Term
		{
			get { return textBoxTerm.Text; }
		}

		public DateTime Expires
		{
			// Date drops the time of day that the picker value carries.
			get { return dateTimePickerExpires.Value.Date; }
		}

		public AddWarrantyForm(MainForm owner, bool hasManufWarranty)
		{
			InitializeComponent();

			// Warranty policies only; the system "Manufacturers Warranty" policy is offered by its
			// own button instead.
			string filter = string.Format("TYPE = {0} AND ID <> {1}", (int)CoverageType.Warranty, owner.WarrantyPolicyId);
			cbPolicy.DataSource = new DataView(owner.Data.PolicyTable, filter, "NAME", DataViewRowState.CurrentRows);
			cbPolicy.DisplayMember = "NAME";
			cbPolicy.ValueMember = "ID";

			// An item carries the manufacturer warranty once at most.
			rbManufacturer.Enabled = rbManufacturer.Checked = !hasManufWarranty;
			// When the item already has a manufacturer warranty, that choice is disabled and the
			// policy choice is preselected.
			rbPolicy.Checked = hasManufWarranty;

			// Both radios are in the same container, so checking either one changes
			// rbManufacturer.Checked, and this one handler catches both directions.
			rbManufacturer.CheckedChanged += new EventHandler(OnChoiceChanged);
			cbPolicy.SelectedIndexChanged += new EventHandler(OnChoiceChanged);
			// Run once so the enabled states match the initial choice before the dialog shows.
			OnChoiceChanged(null, null);
		}

		private void OnChoiceChanged(object sender, EventArgs e)
		{
			cbPolicy.Enabled = rbPolicy.Checked;
			textBoxTerm.Enabled = dateTimePickerExpires.Enabled = rbManufacturer.Checked;
			// If the filtered list is empty, OK stays disabled under the policy choice.
			btnOK.Enabled = rbManufacturer.Checked || cbPolicy.SelectedIndex != -1;
		}

		#region designer code
		private void InitializeComponent()
		{
			this.rbManufacturer = new System.Windows.Forms.RadioButton();
			this.labelTerm = new System.Windows.Forms.Label();
			this.textBoxTerm = new System.Windows.Forms.TextBox();
			this.labelExpires = new System.Windows.Forms.Label();
			this.dateTimePickerExpires = new System.Windows.Forms.DateTimePicker();
			this.rbPolicy = new System.Windows.Forms.RadioButton();
			this.cbPolicy = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// rbManufacturer
			//
			this.rbManufacturer.Location = new System.Drawing.Point(12, 10);
			this.rbManufacturer.Name = "rbManufacturer";
			this.rbManufacturer.Size = new System.Drawing.Size(220, 20);
			this.rbManufacturer.TabIndex = 0;
			this.rbManufacturer.Text = "Manufacturers Warranty";
			//
			// labelTerm
			//
			this.labelTerm.Location = new System.Drawing.Point(30, 39);
			this.labelTerm.Name = "labelTerm";
			this.labelTerm.Size = new System.Drawing.Size(50, 13);
			this.labelTerm.Text = "Term";
			//
			// textBoxTerm
			//
			this.textBoxTerm.Location = new System.Drawing.Point(86, 36);
			this.textBoxTerm.Name = "textBoxTerm";
			this.textBoxTerm.Size = new System.Drawing.Size(150, 20);
			this.textBoxTerm.TabIndex = 1;
			//
			// labelExpires
			//
			this.labelExpires.Location = new System.Drawing.Point(30, 67);
			this.labelExpires.Name = "labelExpires";
			this.labelExpires.Size = new System.Drawing.Size(50, 13);
			this.labelExpires.Text = "Expires";
			//
			// dateTimePickerExpires
			//
			this.dateTimePickerExpires.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerExpires.Location = new System.Drawing.Point(86, 64);
			this.dateTimePickerExpires.Name = "dateTimePickerExpires";
			this.dateTimePickerExpires.Size = new System.Drawing.Size(150, 20);
			this.dateTimePickerExpires.TabIndex = 2;
			//
			// rbPolicy
			//
			this.rbPolicy.Location = new System.Drawing.Point(12, 96);
			this.rbPolicy.Name = "rbPolicy";
			this.rbPolicy.Size = new System.Drawing.Size(220, 20);
			this.rbPolicy.TabIndex = 3;
			this.rbPolicy.Text = "Warranty Policy";
			//
			// cbPolicy
			//
			this.cbPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPolicy.Location = new System.Drawing.Point(30, 122);
			this.cbPolicy.Name = "cbPolicy";
			this.cbPolicy.Size = new System.Drawing.Size(206, 21);
			this.cbPolicy.TabIndex = 4;
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(80, 158);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(161, 158);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			//
			// AddWarrantyForm
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(250, 192);
			this.Controls.Add(this.rbManufacturer);
			this.Controls.Add(this.labelTerm);
			this.Controls.Add(this.textBoxTerm);
			this.Controls.Add(this.labelExpires);
			this.Controls.Add(this.dateTimePickerExpires);
			this.Controls.Add(this.rbPolicy);
			this.Controls.Add(this.cbPolicy);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddWarrantyForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Warranty";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
