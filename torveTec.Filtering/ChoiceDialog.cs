/*
 * Base dialog for one-value picks. Subclasses pass a title and caption to the protected
 * constructor, fill the protected cbChoice, and read SelectedId after OK. The combo is a drop-down
 * list, so only listed values can be chosen.
 */
using System;
using System.Windows.Forms;

namespace torveTec.Filtering {
	/// <summary>
	/// The layout the Tools > Actions dialogs that pick one value share: a caption, the list to
	/// choose from, OK and Cancel.
	/// </summary>
	public class ChoiceDialog : Form {

		protected ChoiceDialog(string title, string caption) {
			InitializeComponent();
			this.Text = title;
			this.lblChoice.Text = caption;
		}

		/// <summary>
		/// Value of the chosen row; -1 (none) when there is none to choose.
		/// </summary>
		protected int SelectedId {
			// A null SelectedValue, as with an empty list, gives -1; any other value must be a
			// boxed int or the cast throws.
			get { return this.cbChoice.SelectedValue == null ? -1 : (int)this.cbChoice.SelectedValue; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblChoice = new System.Windows.Forms.Label();
			this.cbChoice = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblChoice
			// 
			this.lblChoice.AutoSize = true;
			this.lblChoice.Location = new System.Drawing.Point(15, 18);
			// 
			// cbChoice
			// 
			this.cbChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbChoice.Location = new System.Drawing.Point(100, 15);
			this.cbChoice.Size = new System.Drawing.Size(160, 21);
			this.cbChoice.TabIndex = 0;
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
			// ChoiceDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 92);
			this.Controls.Add(this.lblChoice);
			this.Controls.Add(this.cbChoice);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.Windows.Forms.Label lblChoice;
		/// <summary>
		/// Protected so that subclasses can bind the list, and through btnOK, adjust the OK button.
		/// </summary>
		protected System.Windows.Forms.ComboBox cbChoice;
		protected System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion
	}
}
