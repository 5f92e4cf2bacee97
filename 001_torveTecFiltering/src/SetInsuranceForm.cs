using System;
using System.Data;
using System.Windows.Forms;

namespace torveTec.Filtering {
	/// <summary>
	/// Picks the insurance policy written to every listed item by Tools > Actions > Set Insurance.
	/// </summary>
	public class SetInsuranceForm : Form {

		/// <summary>
		/// ID of the chosen policy; -1 (no policy) when there is none to choose.
		/// </summary>
		public int SelectedPolicyId {
			get { return this.cbPolicy.SelectedValue == null ? -1 : (int)this.cbPolicy.SelectedValue; }
		}

		public SetInsuranceForm(InventoryDataSet ds) {
			InitializeComponent();
			// Only insurance policies (TYPE 0), as the item panel offers them.
			this.cbPolicy.DataSource = new DataView(ds.PolicyTable, "TYPE = 0", "NAME", DataViewRowState.CurrentRows);
			this.cbPolicy.DisplayMember = "NAME";
			this.cbPolicy.ValueMember = "ID";
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblPolicy = new System.Windows.Forms.Label();
			this.cbPolicy = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblPolicy
			// 
			this.lblPolicy.AutoSize = true;
			this.lblPolicy.Location = new System.Drawing.Point(15, 18);
			this.lblPolicy.Text = "Policy";
			// 
			// cbPolicy
			// 
			this.cbPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPolicy.Location = new System.Drawing.Point(100, 15);
			this.cbPolicy.Size = new System.Drawing.Size(160, 21);
			this.cbPolicy.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(51, 55);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(167, 55);
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// SetInsuranceForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 92);
			this.Controls.Add(this.lblPolicy);
			this.Controls.Add(this.cbPolicy);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set Insurance";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.Windows.Forms.Label lblPolicy;
		private System.Windows.Forms.ComboBox cbPolicy;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion
	}
}
