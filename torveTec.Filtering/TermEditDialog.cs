/*
 * Modal dialog for editing a text term and a date. Callers set Term and Expires, show the dialog,
 * and read both back when the result is OK.
 */
using System;
using System.Windows.Forms;

namespace torveTec.Filtering
{
	/// <summary>
	/// Edits the term and expiry date that an item's manufacturer warranty keeps on its own row.
	/// </summary>
	internal class TermEditDialog : Form
	{
		private Label labelTerm;
		private TextBox textBoxTerm;
		private Label labelExpires;
		private DateTimePicker dateTimePickerExpires;
		private Button btnOK;
		private Button btnCancel;

		public string Term
		{
			get { return textBoxTerm.Text; }
			set { textBoxTerm.Text = value; }
		}

		public DateTime Expires
		{
			// Returns only the date part, so a value set with a time of day reads back at
			// midnight.
			get { return dateTimePickerExpires.Value.Date; }
			set { dateTimePickerExpires.Value = value; }
		}

		public TermEditDialog()
		{
			InitializeComponent();
		}

		#region designer code
		private void InitializeComponent()
		{
			this.labelTerm = new System.Windows.Forms.Label();
			this.textBoxTerm = new System.Windows.Forms.TextBox();
			this.labelExpires = new System.Windows.Forms.Label();
			this.dateTimePickerExpires = new System.Windows.Forms.DateTimePicker();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// labelTerm
			//
			this.labelTerm.Location = new System.Drawing.Point(12, 15);
			this.labelTerm.Name = "labelTerm";
			this.labelTerm.Size = new System.Drawing.Size(60, 13);
			this.labelTerm.Text = "Term";
			//
			// textBoxTerm
			//
			this.textBoxTerm.Location = new System.Drawing.Point(78, 12);
			this.textBoxTerm.Name = "textBoxTerm";
			this.textBoxTerm.Size = new System.Drawing.Size(150, 20);
			this.textBoxTerm.TabIndex = 0;
			//
			// labelExpires
			//
			this.labelExpires.Location = new System.Drawing.Point(12, 45);
			this.labelExpires.Name = "labelExpires";
			this.labelExpires.Size = new System.Drawing.Size(60, 13);
			this.labelExpires.Text = "Expires";
			//
			// dateTimePickerExpires
			//
			this.dateTimePickerExpires.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerExpires.Location = new System.Drawing.Point(78, 42);
			this.dateTimePickerExpires.Name = "dateTimePickerExpires";
			this.dateTimePickerExpires.Size = new System.Drawing.Size(150, 20);
			this.dateTimePickerExpires.TabIndex = 1;
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(72, 78);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(153, 78);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			//
			// TermEditDialog
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(242, 112);
			this.Controls.Add(this.labelTerm);
			this.Controls.Add(this.textBoxTerm);
			this.Controls.Add(this.labelExpires);
			this.Controls.Add(this.dateTimePickerExpires);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TermEditDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Manufacturers Warranty";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
