/*
 * Options dialog that copies the owner MainForm's PIOSettings into its controls in OnLoad and
 * writes them back in OnOKClick, which runs before the OK button's DialogResult closes the form.
 * The data folder takes a separate path: OnBrowseClick stores it in the settings as soon as the
 * folder browser is confirmed. The owner passed to the constructor supplies both the settings and
 * the HelpProvider that OnLoad uses.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace torveTec.Filtering
{
	/// <summary>
	/// OptionsForm is a class that displays Options dialog to the user!
	/// With this one the user can set the data folder, image move or copy,
	/// what is loaded at startup and the policy expiry warning period
	/// </summary>
	public class OptionsForm : Form
	{
		#region Members
		private System.ComponentModel.IContainer components=null;

		private Button btnOK;
		private Button btnCancel;
		private torveTec.wdCtrl.wdGroupBox gbStartup;
		private torveTec.wdCtrl.wdGroupBox gbFolder;
		private Button btnFolder;
		private TextBox tbFolder;
		private RadioButton rbLast;
		private RadioButton rbNone;
		private Label label1;
		private RadioButton rbCopy;
		private RadioButton rbMove;
		private Panel panel1;
		private torveTec.wdCtrl.wdGroupBox gbPolicies;
		private Label label2;
		private Label label3;
		private NumericUpDown numericUpDownExpiry;

		/// <summary>
		/// Owner whose PIOSettings this dialog both reads and writes. OnLoad and both handlers
		/// dereference it.
		/// </summary>
		private MainForm mainForm;
		#endregion

		protected override void Dispose(bool disposing)
		{
			if(disposing && components!=null)
				components.Dispose();
			base.Dispose( disposing );
		}

		#region UI
		/// <summary>
		/// Control Initializations
		/// </summary>
		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbStartup = new torveTec.wdCtrl.wdGroupBox();
			this.rbLast = new System.Windows.Forms.RadioButton();
			this.rbNone = new System.Windows.Forms.RadioButton();
			this.gbFolder = new torveTec.wdCtrl.wdGroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.rbMove = new System.Windows.Forms.RadioButton();
			this.rbCopy = new System.Windows.Forms.RadioButton();
			this.tbFolder = new System.Windows.Forms.TextBox();
			this.btnFolder = new System.Windows.Forms.Button();
			this.numericUpDownExpiry = new System.Windows.Forms.NumericUpDown();
			this.gbPolicies = new torveTec.wdCtrl.wdGroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.gbStartup.SuspendLayout();
			this.gbFolder.SuspendLayout();
			this.panel1.SuspendLayout();
			this.numericUpDownExpiry.BeginInit();
			this.gbPolicies.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(292, 142);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(OnOKClick);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(292, 187);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// wdGroupBox4
			// 
			this.gbStartup.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.gbStartup.Caption = "At Startup";
			this.gbStartup.Controls.Add(this.rbLast);
			this.gbStartup.Controls.Add(this.rbNone);
			this.gbStartup.CornerType = (torveTec.wdUtils.CornerType)(torveTec.wdUtils.CornerType.TopLeft | torveTec.wdUtils.CornerType.TopRight | torveTec.wdUtils.CornerType.BottomLeft | torveTec.wdUtils.CornerType.BottomRight);
			this.gbStartup.ForeColor = System.Drawing.Color.MidnightBlue;
			this.gbStartup.GradientAngle = 0F;
			this.gbStartup.GradientColor1 = System.Drawing.Color.Empty;
			this.gbStartup.GradientColor2 = System.Drawing.Color.Empty;
			this.gbStartup.GradientFill = false;
			this.gbStartup.Location = new System.Drawing.Point(12, 108);
			this.gbStartup.Name = "groupBox1";
			this.gbStartup.Size = new System.Drawing.Size(224, 74);
			this.gbStartup.TabIndex = 1;
			this.gbStartup.Text = "On Start up";
			this.gbStartup.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.gbStartup.TextOnLine = false;
			// 
			// rbLast
			// 
			this.rbLast.AutoSize = true;
			this.rbLast.Checked = true;
			this.rbLast.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbLast.Location = new System.Drawing.Point(58, 21);
			this.rbLast.Name = "rbLast";
			this.rbLast.Size = new System.Drawing.Size(114, 18);
			this.rbLast.TabIndex = 0;
			this.rbLast.TabStop = true;
			this.rbLast.Text = "Load last data file";
			this.rbLast.UseVisualStyleBackColor = true;
			// 
			// rbNone
			// 
			this.rbNone.AutoSize = true;
			this.rbNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbNone.Location = new System.Drawing.Point(58, 45);
			this.rbNone.Name = "rbNone";
			this.rbNone.Size = new System.Drawing.Size(95, 18);
			this.rbNone.TabIndex = 1;
			this.rbNone.Text = "Load Nothing";
			this.rbNone.UseVisualStyleBackColor = true;
			// 
			// wdGroupBox2
			// 
			this.gbFolder.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.gbFolder.Caption = "Data Folder";
			this.gbFolder.Controls.Add(this.panel1);
			this.gbFolder.Controls.Add(this.tbFolder);
			this.gbFolder.Controls.Add(this.btnFolder);
			this.gbFolder.CornerType = (torveTec.wdUtils.CornerType)(torveTec.wdUtils.CornerType.TopLeft | torveTec.wdUtils.CornerType.TopRight | torveTec.wdUtils.CornerType.BottomLeft | torveTec.wdUtils.CornerType.BottomRight);
			this.gbFolder.ForeColor = System.Drawing.Color.MidnightBlue;
			this.gbFolder.GradientAngle = 0F;
			this.gbFolder.GradientColor1 = System.Drawing.Color.Empty;
			this.gbFolder.GradientColor2 = System.Drawing.Color.Empty;
			this.gbFolder.GradientFill = false;
			this.gbFolder.Location = new System.Drawing.Point(12, 10);
			this.gbFolder.Name = "groupBox2";
			this.gbFolder.Size = new System.Drawing.Size(394, 90);
			this.gbFolder.TabIndex = 0;
			this.gbFolder.Text = "DataFile Folder";
			this.gbFolder.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.gbFolder.TextOnLine = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.rbMove);
			this.panel1.Controls.Add(this.rbCopy);
			this.panel1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panel1.Location = new System.Drawing.Point(71, 57);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(223, 25);
			this.panel1.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Image Files";
			// 
			// rbMove
			// 
			this.rbMove.AutoSize = true;
			this.rbMove.Checked = true;
			this.rbMove.Location = new System.Drawing.Point(85, 3);
			this.rbMove.Name = "rbMove";
			this.rbMove.Size = new System.Drawing.Size(52, 17);
			this.rbMove.TabIndex = 3;
			this.rbMove.TabStop = true;
			this.rbMove.Text = "Move";
			this.rbMove.UseVisualStyleBackColor = true;
			// 
			// rbCopy
			// 
			this.rbCopy.AutoSize = true;
			this.rbCopy.Location = new System.Drawing.Point(164, 3);
			this.rbCopy.Name = "rbCopy";
			this.rbCopy.Size = new System.Drawing.Size(49, 17);
			this.rbCopy.TabIndex = 4;
			this.rbCopy.Text = "Copy";
			this.rbCopy.UseVisualStyleBackColor = true;
			// 
			// tbFolder
			// 
			this.tbFolder.Location = new System.Drawing.Point(13, 30);
			this.tbFolder.Name = "tbFolder";
			this.tbFolder.Size = new System.Drawing.Size(310, 20);
			this.tbFolder.TabIndex = 0;
			// 
			// btnFolder
			// 
			this.btnFolder.AutoSize = true;
			this.btnFolder.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnFolder.Location = new System.Drawing.Point(329, 29);
			this.btnFolder.Name = "btnFolder";
			this.btnFolder.Size = new System.Drawing.Size(57, 23);
			this.btnFolder.TabIndex = 1;
			this.btnFolder.Text = "Browse";
			this.btnFolder.UseVisualStyleBackColor = true;
			this.btnFolder.Click += new System.EventHandler(OnBrowseClick);
			// 
			// numericUpDownExpiry
			// 
			this.numericUpDownExpiry.Location = new System.Drawing.Point(128, 16);
			this.numericUpDownExpiry.Maximum = new System.Decimal(new int[] {
			31,
			0,
			0,
			0});
			this.numericUpDownExpiry.Minimum = new System.Decimal(new int[] {
			1,
			0,
			0,
			-2147483648});
			this.numericUpDownExpiry.Name = "numericUpDownExpiry";
			this.numericUpDownExpiry.Size = new System.Drawing.Size(38, 20);
			this.numericUpDownExpiry.TabIndex = 4;
			// 
			// wdGroupBox1
			// 
			this.gbPolicies.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.gbPolicies.Caption = "Policies";
			this.gbPolicies.Controls.Add(this.label3);
			this.gbPolicies.Controls.Add(this.label2);
			this.gbPolicies.Controls.Add(this.numericUpDownExpiry);
			this.gbPolicies.CornerType = (torveTec.wdUtils.CornerType)(torveTec.wdUtils.CornerType.TopLeft | torveTec.wdUtils.CornerType.TopRight | torveTec.wdUtils.CornerType.BottomLeft | torveTec.wdUtils.CornerType.BottomRight);
			this.gbPolicies.ForeColor = System.Drawing.Color.MidnightBlue;
			this.gbPolicies.GradientAngle = 0F;
			this.gbPolicies.GradientColor1 = System.Drawing.Color.Empty;
			this.gbPolicies.GradientColor2 = System.Drawing.Color.Empty;
			this.gbPolicies.GradientFill = false;
			this.gbPolicies.Location = new System.Drawing.Point(15, 191);
			this.gbPolicies.Name = "wdGroupBox1";
			this.gbPolicies.Size = new System.Drawing.Size(220, 44);
			this.gbPolicies.TabIndex = 5;
			this.gbPolicies.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.gbPolicies.TextOnLine = false;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label3.Location = new System.Drawing.Point(172, 20);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(31, 13);
			this.label3.TabIndex = 6;
			this.label3.Text = "Days";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label2.Location = new System.Drawing.Point(10, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(107, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Expiry warning period";
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(418, 246);
			this.Controls.Add(this.gbPolicies);
			this.Controls.Add(this.gbFolder);
			this.Controls.Add(this.gbStartup);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Options";
			this.gbStartup.ResumeLayout(false);
			this.gbStartup.PerformLayout();
			this.gbFolder.ResumeLayout(false);
			this.gbFolder.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.numericUpDownExpiry.EndInit();
			this.gbPolicies.ResumeLayout(false);
			this.gbPolicies.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		public OptionsForm(MainForm owner)
		{
			InitializeComponent();
			mainForm=owner;
		}

		#region Events
		/// <summary>
		/// Action to Browse the folder
		/// </summary>
		private void OnBrowseClick(object sender, EventArgs ea)
		{
			FolderBrowserDialog dia=new FolderBrowserDialog();
			// The browser opens at the stored folder. Text typed straight into tbFolder is never
			// written back; only a folder picked here reaches PioFolder.
			dia.SelectedPath=mainForm.PIOSettings.PioFolder;
			// The folder is stored as soon as the browser is confirmed, so Cancel on this dialog
			// does not undo it.
			if(dia.ShowDialog()==DialogResult.OK)
				mainForm.PIOSettings.PioFolder=tbFolder.Text=dia.SelectedPath;
			// The browser is created anew on every click, so it is disposed here.
			dia.Dispose();
		}

		/// <summary>
		/// Runs before the dialog closes with DialogResult.OK. Cancel writes none of these
		/// settings.
		/// </summary>
		private void OnOKClick(object sender, EventArgs ea)
		{
			mainForm.PIOSettings.StartWithNone=rbNone.Checked;
			mainForm.PIOSettings.MoveImageFiles=this.rbMove.Checked;
			  // Value is a decimal. With DecimalPlaces left at its default of 0 the control holds
			  // whole numbers, so the cast to int loses nothing.
			  mainForm.PIOSettings.ExpiryDaysWarning=(int)numericUpDownExpiry.Value;
		}

		/// <summary>
		/// When forms load for the first time set the values to controls
		/// </summary>
		protected override void OnLoad(EventArgs ea)
		{
			base.OnLoad(ea);

			// Pressing F1 in this dialog opens the help keyword index at "Options".
			mainForm.HelpProvider.SetHelpNavigator(this, HelpNavigator.KeywordIndex);
			mainForm.HelpProvider.SetHelpKeyword(this, "Options");

			tbFolder.Text=mainForm.PIOSettings.PioFolder;
			rbNone.Checked=mainForm.PIOSettings.StartWithNone;
			rbLast.Checked=!mainForm.PIOSettings.StartWithNone;
			// rbMove is checked by default. Checking rbCopy clears it, since both share panel1.
			rbCopy.Checked=!mainForm.PIOSettings.MoveImageFiles;
			// A stored value above the control's Maximum of 31 makes this assignment throw.
			numericUpDownExpiry.Value=mainForm.PIOSettings.ExpiryDaysWarning;
		}
		#endregion
	}
}
