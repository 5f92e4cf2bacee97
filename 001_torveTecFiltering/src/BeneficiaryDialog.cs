using System;
using System.Data;
using System.Windows.Forms;

namespace torveTec.Filtering {
	/// <summary>
	/// Picks the heir written to every listed item by Tools > Actions > Set Beneficiary.
	/// </summary>
	public class BeneficiaryDialog : Form {

		/// <summary>
		/// ID of the chosen heir; -1 (unassigned) when there is none to choose.
		/// </summary>
		public int SelectedBeneficiary {
			get { return this.cbBeneficiary.SelectedValue == null ? -1 : (int)this.cbBeneficiary.SelectedValue; }
		}

		public BeneficiaryDialog(InventoryDataSet ds) {
			InitializeComponent();
			// Listed as in the item panel: DISPLAY names sorted by surname.
			this.cbBeneficiary.DataSource = new DataView(ds.BeneficiaryTable, "", "SURNAME", DataViewRowState.CurrentRows);
			this.cbBeneficiary.DisplayMember = "DISPLAY";
			this.cbBeneficiary.ValueMember = "ID";
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblBeneficiary = new System.Windows.Forms.Label();
			this.cbBeneficiary = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblBeneficiary
			// 
			this.lblBeneficiary.AutoSize = true;
			this.lblBeneficiary.Location = new System.Drawing.Point(15, 18);
			this.lblBeneficiary.Text = "Beneficiary";
			// 
			// cbBeneficiary
			// 
			this.cbBeneficiary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBeneficiary.Location = new System.Drawing.Point(100, 15);
			this.cbBeneficiary.Size = new System.Drawing.Size(160, 21);
			this.cbBeneficiary.TabIndex = 0;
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
			// BeneficiaryDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 92);
			this.Controls.Add(this.lblBeneficiary);
			this.Controls.Add(this.cbBeneficiary);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set Beneficiary";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.Windows.Forms.Label lblBeneficiary;
		private System.Windows.Forms.ComboBox cbBeneficiary;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion
	}
}
