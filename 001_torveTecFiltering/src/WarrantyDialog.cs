using System;
using System.Windows.Forms;

namespace torveTec.Filtering {
	/// <summary>
	/// Picks the valuation type (VTYPE) written to every listed item by Tools > Actions > Set Valuation Type.
	/// </summary>
	public class WarrantyDialog : Form {

		/// <summary>
		/// Index into ValuationKind, the same order as the item panel's valuation type list.
		/// </summary>
		public int SelectedType {
			get { return this.cbType.SelectedIndex; }
		}

		public WarrantyDialog() {
			InitializeComponent();
			this.cbType.Items.AddRange(Enum.GetNames(typeof(ValuationKind)));
			this.cbType.SelectedIndex = 0;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblType = new System.Windows.Forms.Label();
			this.cbType = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblType
			// 
			this.lblType.AutoSize = true;
			this.lblType.Location = new System.Drawing.Point(15, 18);
			this.lblType.Text = "Valuation Type";
			// 
			// cbType
			// 
			this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbType.Location = new System.Drawing.Point(100, 15);
			this.cbType.Size = new System.Drawing.Size(160, 21);
			this.cbType.TabIndex = 0;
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
			// WarrantyDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 92);
			this.Controls.Add(this.lblType);
			this.Controls.Add(this.cbType);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set Valuation Type";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ComboBox cbType;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion
	}
}
