using System;
using System.Windows.Forms;

namespace torveTec.Filtering {
	/// <summary>
	/// Picks the condition written to every listed item by Tools > Actions > Set Condition.
	/// </summary>
	public class SetConditionForm : Form {

		/// <summary>
		/// Index into ItemCondition, the same order as the item panel's condition list.
		/// </summary>
		public int SelectedConditionIndex {
			get { return this.cbCondition.SelectedIndex; }
		}

		public SetConditionForm() {
			InitializeComponent();
			this.cbCondition.Items.AddRange(Enum.GetNames(typeof(ItemCondition)));
			this.cbCondition.SelectedIndex = 0;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblCondition = new System.Windows.Forms.Label();
			this.cbCondition = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblCondition
			// 
			this.lblCondition.AutoSize = true;
			this.lblCondition.Location = new System.Drawing.Point(15, 18);
			this.lblCondition.Text = "Condition";
			// 
			// cbCondition
			// 
			this.cbCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCondition.Location = new System.Drawing.Point(100, 15);
			this.cbCondition.Size = new System.Drawing.Size(160, 21);
			this.cbCondition.TabIndex = 0;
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
			// SetConditionForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 92);
			this.Controls.Add(this.lblCondition);
			this.Controls.Add(this.cbCondition);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set Condition";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.Windows.Forms.Label lblCondition;
		private System.Windows.Forms.ComboBox cbCondition;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion
	}
}
