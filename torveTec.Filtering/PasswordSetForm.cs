/*
 * Dialog for changing the data file password. When the store has a password, the existing entry
 * must hash to the store's PasswordHash, and the new entry must equal the repeat entry. Both
 * checks run on Validated as focus leaves a box, and again from OnOkClick, which sets DialogResult
 * to OK only when neither box carries error text in errorProvider1. The caller takes the result
 * from NewPassword; two empty new entries pass the checks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using torveTec.wdCtrl;

namespace torveTec.Filtering
{
	/// <summary>
	/// Form for setting the data file password.
	/// </summary>
	internal class PasswordSetForm : System.Windows.Forms.Form
	{
		#region private fields

		private DataFileStore	m_owner;
		private System.ComponentModel.IContainer		components			= null;
		private System.Windows.Forms.Label				labelExisting;
		private System.Windows.Forms.MaskedTextBox		textBoxExisting;
		private System.Windows.Forms.MaskedTextBox		textBoxNew;
		private System.Windows.Forms.Label				labelNew;
		private System.Windows.Forms.Label				labelRepeat;
		private System.Windows.Forms.MaskedTextBox		textBoxRepeat;
		private System.Windows.Forms.Button				btnOK;
		private System.Windows.Forms.Button				btnCancel;
		private torveTec.wdCtrl.wdHorzLine				wdHorzLine1;
		private ErrorProvider							errorProvider1;
		private wdGroupBox								panelNew;
		private wdGroupBox								panelExisting;

		#endregion

		#region public methods

		/// <summary>
		/// Holds whatever was typed even after Cancel, so it means something only when ShowDialog
		/// returned OK.
		/// </summary>
		public string NewPassword
		{
			get	{return textBoxNew.Text;}
		}

		public PasswordSetForm(DataFileStore owner)
		{
			InitializeComponent();
			
			m_owner = owner;
			// An empty password, or a stored hash equal to the hash of "", both count as no
			// password, so the existing-password panel is hidden.
			if(m_owner.Password == "" || m_owner.PasswordHash == m_owner.HashPassword(""))
			{
				panelExisting.Visible = false;
				// panelNew moves up from y 64 to panelExisting's top of 12.
				panelNew.Location = new Point(panelNew.Location.X, panelExisting.Top);
				// panelExisting.Bottom is 12 + 42 = 54, so the form loses 54 pixels of height.
				this.Height -= panelExisting.Bottom;
			}
			// The two new entries are compared only when focus leaves the repeat box, not the new
			// one.
			textBoxRepeat.Validated += new EventHandler(OnNewValidated);
			textBoxExisting.Validated += new EventHandler(OnExistingValidated);
			// btnOK gets no DialogResult in InitializeComponent, so the dialog stays open until
			// OnOkClick sets one.
			btnOK.Click += new EventHandler(OnOkClick);
		}

		#endregion
		#region Event handlers

		private void OnExistingValidated(object o, EventArgs e)
		{
			// Clearing first means a hidden existing box never keeps an old error that would block
			// OK.
			errorProvider1.SetError(textBoxExisting, "");
			// A box inside a hidden panel reports Visible as false, so no check is made when no
			// password exists.
			if(textBoxExisting.Visible)
			{
				if(m_owner.HashPassword(textBoxExisting.Text) != m_owner.PasswordHash)
				{
					errorProvider1.SetError(textBoxExisting, "Incorrect password entered");
					return;
				}
				errorProvider1.SetError(textBoxExisting, "");
			}
		}

		private void OnNewValidated(object o, EventArgs e)
		{
			if(textBoxNew.Text != textBoxRepeat.Text)
			{
				errorProvider1.SetError(textBoxRepeat, "Different values entered");
				return;
			}
			errorProvider1.SetError(textBoxRepeat, "");
		}

		private void OnOkClick(object o, EventArgs e)
		{
			// OK closes only with the right existing password and two equal new entries.
			OnExistingValidated(o, e);
			OnNewValidated(o, e);
			// GetError returns an empty string when no error is set on a control.
			if(errorProvider1.GetError(textBoxExisting) == "" && errorProvider1.GetError(textBoxRepeat) == "")
			{
				DialogResult = DialogResult.OK;
			}
		}
		#endregion

		#region OverRides

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		#region InitializeComponent

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelExisting = new System.Windows.Forms.Label();
			this.textBoxExisting = new System.Windows.Forms.MaskedTextBox();
			this.textBoxNew = new System.Windows.Forms.MaskedTextBox();
			this.labelNew = new System.Windows.Forms.Label();
			this.labelRepeat = new System.Windows.Forms.Label();
			this.textBoxRepeat = new System.Windows.Forms.MaskedTextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.wdHorzLine1 = new torveTec.wdCtrl.wdHorzLine();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.panelNew = new torveTec.wdCtrl.wdGroupBox();
			this.panelExisting = new torveTec.wdCtrl.wdGroupBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.panelNew.SuspendLayout();
			this.panelExisting.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelExisting
			// 
			this.labelExisting.AutoSize = true;
			this.labelExisting.Location = new System.Drawing.Point(5, 15);
			this.labelExisting.Name = "label1";
			this.labelExisting.Size = new System.Drawing.Size(92, 13);
			this.labelExisting.TabIndex = 0;
			this.labelExisting.Text = "Existing Password";
			// 
			// textBoxExisting
			// 
			this.textBoxExisting.Location = new System.Drawing.Point(107, 11);
			this.textBoxExisting.Name = "tbExisting";
			this.textBoxExisting.PasswordChar = '*';
			this.textBoxExisting.Size = new System.Drawing.Size(148, 20);
			this.textBoxExisting.TabIndex = 1;
			// 
			// textBoxNew
			// 
			this.textBoxNew.Location = new System.Drawing.Point(109, 7);
			this.textBoxNew.Name = "tbNew";
			this.textBoxNew.PasswordChar = '*';
			this.textBoxNew.Size = new System.Drawing.Size(148, 20);
			this.textBoxNew.TabIndex = 3;
			// 
			// labelNew
			// 
			this.labelNew.AutoSize = true;
			this.labelNew.Location = new System.Drawing.Point(7, 11);
			this.labelNew.Name = "label2";
			this.labelNew.Size = new System.Drawing.Size(78, 13);
			this.labelNew.TabIndex = 2;
			this.labelNew.Text = "New Password";
			// 
			// labelRepeat
			// 
			this.labelRepeat.AutoSize = true;
			this.labelRepeat.Location = new System.Drawing.Point(7, 37);
			this.labelRepeat.Name = "label4";
			this.labelRepeat.Size = new System.Drawing.Size(91, 13);
			this.labelRepeat.TabIndex = 4;
			this.labelRepeat.Text = "Repeat Password";
			// 
			// textBoxRepeat
			// 
			this.textBoxRepeat.Location = new System.Drawing.Point(109, 33);
			this.textBoxRepeat.Name = "tbRepeat";
			this.textBoxRepeat.PasswordChar = '*';
			this.textBoxRepeat.Size = new System.Drawing.Size(148, 20);
			this.textBoxRepeat.TabIndex = 5;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOK.Location = new System.Drawing.Point(52, 145);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(165, 145);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// wdHorzLine1
			// 
			this.wdHorzLine1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.wdHorzLine1.BackColor = System.Drawing.Color.Transparent;
			this.wdHorzLine1.FitWidth = false;
			this.wdHorzLine1.Location = new System.Drawing.Point(0, 135);
			this.wdHorzLine1.Name = "wdHorzLine1";
			this.wdHorzLine1.Size = new System.Drawing.Size(292, 2);
			this.wdHorzLine1.Style = System.Windows.Forms.Border3DStyle.Etched;
			this.wdHorzLine1.TabIndex = 10;
			this.wdHorzLine1.TabStop = false;
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// panelNew
			// 
			this.panelNew.BorderColor = System.Drawing.Color.DarkGray;
			this.panelNew.Controls.Add(this.textBoxNew);
			this.panelNew.Controls.Add(this.labelNew);
			this.panelNew.Controls.Add(this.labelRepeat);
			this.panelNew.Controls.Add(this.textBoxRepeat);
			this.panelNew.CornerType = ((torveTec.wdUtils.CornerType) ((((torveTec.wdUtils.CornerType.TopLeft | torveTec.wdUtils.CornerType.TopRight) 
            | torveTec.wdUtils.CornerType.BottomLeft) 
            | torveTec.wdUtils.CornerType.BottomRight)));
			this.panelNew.GradientAngle = 0F;
			this.panelNew.GradientColor1 = System.Drawing.Color.Empty;
			this.panelNew.GradientColor2 = System.Drawing.Color.Empty;
			this.panelNew.GradientFill = false;
			this.panelNew.Location = new System.Drawing.Point(8, 64);
			this.panelNew.Name = "panelNew";
			this.panelNew.Size = new System.Drawing.Size(278, 59);
			this.panelNew.TabIndex = 1;
			this.panelNew.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.panelNew.TextOnLine = false;
			// 
			// panelExisting
			// 
			this.panelExisting.BorderColor = System.Drawing.Color.DarkGray;
			this.panelExisting.Controls.Add(this.textBoxExisting);
			this.panelExisting.Controls.Add(this.labelExisting);
			this.panelExisting.CornerType = ((torveTec.wdUtils.CornerType) ((((torveTec.wdUtils.CornerType.TopLeft | torveTec.wdUtils.CornerType.TopRight) 
            | torveTec.wdUtils.CornerType.BottomLeft) 
            | torveTec.wdUtils.CornerType.BottomRight)));
			this.panelExisting.GradientAngle = 0F;
			this.panelExisting.GradientColor1 = System.Drawing.Color.Empty;
			this.panelExisting.GradientColor2 = System.Drawing.Color.Empty;
			this.panelExisting.GradientFill = false;
			this.panelExisting.Location = new System.Drawing.Point(8, 12);
			this.panelExisting.Name = "panelExisting";
			this.panelExisting.Size = new System.Drawing.Size(278, 42);
			this.panelExisting.TabIndex = 0;
			this.panelExisting.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.panelExisting.TextOnLine = false;
			// 
			// PasswordSet
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 176);
			this.Controls.Add(this.panelExisting);
			this.Controls.Add(this.panelNew);
			this.Controls.Add(this.wdHorzLine1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PasswordSet";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Set Password";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.panelNew.ResumeLayout(false);
			this.panelNew.PerformLayout();
			this.panelExisting.ResumeLayout(false);
			this.panelExisting.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		
	} // class
} // namespace
