/*
 * Exposes each control's current value through a read-only property, so the caller reads them once
 * OK closes the dialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace torveTec.Filtering {
	/// <summary>
	/// Tools > Actions > Adjust Valuation: the percent every listed item's value changes by, and
	/// optionally the valuation date and type to set with it.
	/// </summary>
	public class PriceChangeDialog : Form {

		/// <summary>
		/// Percent added to the value; for example 10 makes 200.00 into 220.00, -50 halves it.
		/// </summary>
		public decimal Percent {
			// Limited to -100 through 1000 with one decimal place, so at worst a value drops to
			// zero.
			get { return this.nudPercent.Value; }
		}
		/// <summary>
		/// When false, ValuationDate still returns the picker's date, so callers check this first;
		/// the same holds for SetVType and VTCode.
		/// </summary>
		public bool UseDate {
			get { return this.chkDate.Checked; }
		}
		/// <summary>
		/// The valuation date written to VALUED when UseDate is set.
		/// </summary>
		public DateTime ValuationDate {
			get { return this.dtpValued.Value.Date; }
		}
		public bool SetVType {
			get { return this.chkType.Checked; }
		}
		/// <summary>
		/// Index into ValuationKind.
		/// </summary>
		public int VTCode {
			get { return this.cbType.SelectedIndex; }
		}

		public PriceChangeDialog() {
			InitializeComponent();
			// Items are added before SelectedIndex is set, because selecting index 0 in an empty
			// list would throw; names come in order of the enum's values.
			this.cbType.Items.AddRange(Enum.GetNames(typeof(ValuationKind)));
			this.cbType.SelectedIndex = 0;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.lblPercent = new System.Windows.Forms.Label();
			this.nudPercent = new System.Windows.Forms.NumericUpDown();
			this.chkDate = new System.Windows.Forms.CheckBox();
			this.dtpValued = new System.Windows.Forms.DateTimePicker();
			this.chkType = new System.Windows.Forms.CheckBox();
			this.cbType = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudPercent)).BeginInit();
			this.SuspendLayout();
			// 
			// lblPercent
			// 
			this.lblPercent.AutoSize = true;
			this.lblPercent.Location = new System.Drawing.Point(15, 18);
			this.lblPercent.Text = "Change value by %";
			// 
			// nudPercent
			// 
			this.nudPercent.DecimalPlaces = 1;
			this.nudPercent.Location = new System.Drawing.Point(140, 15);
			this.nudPercent.Minimum = new decimal(-100);
			this.nudPercent.Maximum = new decimal(1000);
			this.nudPercent.Size = new System.Drawing.Size(120, 20);
			this.nudPercent.TabIndex = 0;
			// 
			// chkDate
			// 
			this.chkDate.AutoSize = true;
			this.chkDate.Location = new System.Drawing.Point(15, 48);
			this.chkDate.TabIndex = 1;
			this.chkDate.Text = "Set valuation date";
			// 
			// dtpValued
			// 
			this.dtpValued.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpValued.Location = new System.Drawing.Point(140, 45);
			this.dtpValued.Size = new System.Drawing.Size(120, 20);
			this.dtpValued.TabIndex = 2;
			// 
			// chkType
			// 
			this.chkType.AutoSize = true;
			this.chkType.Location = new System.Drawing.Point(15, 78);
			this.chkType.TabIndex = 3;
			this.chkType.Text = "Set valuation type";
			// 
			// cbType
			// 
			this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbType.Location = new System.Drawing.Point(140, 75);
			this.cbType.Size = new System.Drawing.Size(120, 21);
			this.cbType.TabIndex = 4;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(51, 115);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(167, 115);
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// PriceChangeDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 152);
			this.Controls.Add(this.lblPercent);
			this.Controls.Add(this.nudPercent);
			this.Controls.Add(this.chkDate);
			this.Controls.Add(this.dtpValued);
			this.Controls.Add(this.chkType);
			this.Controls.Add(this.cbType);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Adjust Valuation";
			((System.ComponentModel.ISupportInitialize)(this.nudPercent)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.Windows.Forms.Label lblPercent;
		private System.Windows.Forms.NumericUpDown nudPercent;
		private System.Windows.Forms.CheckBox chkDate;
		private System.Windows.Forms.DateTimePicker dtpValued;
		private System.Windows.Forms.CheckBox chkType;
		private System.Windows.Forms.ComboBox cbType;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion
	}
}
