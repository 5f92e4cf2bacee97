/*
 * A one-field dialog: OK and Cancel close it with their DialogResult through AcceptButton and
 * CancelButton, and the caller reads ReceiptLocation afterwards.
 */
using System;
using System.Windows.Forms;

namespace torveTec.Filtering {
	/// <summary>
	/// Takes the receipt location text written to every listed item by Tools > Actions > Receipt Location.
	/// </summary>
	public class CategoryDialog : Form {

		public string ReceiptLocation {
			// The text is returned exactly as typed, neither trimmed nor checked.
			get { return this.tbLocation.Text; }
		}

		public CategoryDialog() {
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblLocation = new System.Windows.Forms.Label();
			this.tbLocation = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblLocation
			// 
			this.lblLocation.AutoSize = true;
			this.lblLocation.Location = new System.Drawing.Point(15, 18);
			this.lblLocation.Text = "Receipt Location";
			// 
			// tbLocation
			// 
			this.tbLocation.Location = new System.Drawing.Point(115, 15);
			this.tbLocation.Size = new System.Drawing.Size(160, 20);
			this.tbLocation.TabIndex = 0;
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
			// CategoryDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 92);
			this.Controls.Add(this.lblLocation);
			this.Controls.Add(this.tbLocation);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set Receipt Location";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.TextBox tbLocation;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion
	}
}
