using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using torveTec.wdCtrl;
using torveTec.wdUtils;

namespace torveTec.Filtering {
	public class EditImageInfoForm : Form {

		#region Custom Functions

		public String InfoText {
			get { return this.txtEdit.Text; }
			set { this.txtEdit.Text = value; }
		}

		#endregion

		#region Class Initialize and Clean Up

		public EditImageInfoForm() {
			InitializeComponent();
		}
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.grpInfo = new torveTec.wdCtrl.wdGroupBox();
			this.txtEdit = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.grpInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpInfo
			// 
			this.grpInfo.BorderColor = System.Drawing.Color.DarkGray;
			this.grpInfo.Controls.Add(this.txtEdit);
			this.grpInfo.CornerType = torveTec.wdUtils.CornerType.All;
			this.grpInfo.ForeColor = System.Drawing.Color.MidnightBlue;
			this.grpInfo.GradientAngle = 0F;
			this.grpInfo.GradientColor1 = System.Drawing.Color.Empty;
			this.grpInfo.GradientColor2 = System.Drawing.Color.Empty;
			this.grpInfo.GradientFill = false;
			this.grpInfo.Location = new System.Drawing.Point(15, 12);
			this.grpInfo.Name = "wdGroupBox2";
			this.grpInfo.Size = new System.Drawing.Size(262, 60);
			this.grpInfo.TabIndex = 0;
			this.grpInfo.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.grpInfo.TextOnLine = false;
			// 
			// txtEdit
			// 
			this.txtEdit.Location = new System.Drawing.Point(14, 22);
			this.txtEdit.Name = "textBox1";
			this.txtEdit.Size = new System.Drawing.Size(234, 20);
			this.txtEdit.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(167, 89);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(51, 87);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// EditImageInfoForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 118);
			this.Controls.Add(this.grpInfo);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditImageInfoForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Edit Image Info";
			this.grpInfo.ResumeLayout(false);
			this.grpInfo.PerformLayout();
			this.ResumeLayout(false);

		}
		private torveTec.wdCtrl.wdGroupBox grpInfo;
		private System.Windows.Forms.TextBox txtEdit;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		#endregion
	}//end class
}//end namespace
