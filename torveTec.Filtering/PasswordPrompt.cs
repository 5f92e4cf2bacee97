/*
 * Password dialog built in code that stays open until the typed text, passed through the store's
 * HashPassword, equals the store's PasswordHash. Only then does OnOkClick set DialogResult to OK
 * and close it. A wrong entry keeps the dialog open and shows an error beside the box, while
 * Cancel closes it through the button's DialogResult. After OK, the caller reads the accepted text
 * from Password.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace torveTec.Filtering
{
	/// <summary>
	/// Asks for a data file's password; closes with OK only when the entry matches the file's key.
	/// </summary>
	internal class PasswordPrompt : Form
	{
		private DataFileStore m_owner;
		private Label labelFile = new Label();
		private MaskedTextBox textBoxPassword = new MaskedTextBox();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();
		private ErrorProvider errorProvider1 = new ErrorProvider();

		public string Password
		{
			get { return textBoxPassword.Text; }
		}

		public PasswordPrompt(DataFileStore owner, string fileName)
		{
			m_owner = owner;
			labelFile.SetBounds(10, 12, 270, 15);
			labelFile.Text = string.Format("Password for {0}", Path.GetFileName(fileName));
			textBoxPassword.SetBounds(12, 32, 250, 20);
			textBoxPassword.PasswordChar = '*';
			btnOK.SetBounds(52, 68, 75, 23);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(OnOkClick);
			btnCancel.SetBounds(165, 68, 75, 23);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			errorProvider1.ContainerControl = this;
			Controls.AddRange(new Control[] { labelFile, textBoxPassword, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(292, 100);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Password";
		}

		private void OnOkClick(object o, EventArgs e)
		{
			// btnOK has no DialogResult of its own, so a wrong entry leaves the dialog open for
			// another try.
			if(m_owner.HashPassword(textBoxPassword.Text) == m_owner.PasswordHash)
			{
				DialogResult = DialogResult.OK;
				return;
			}
			errorProvider1.SetError(textBoxPassword, "Incorrect password entered");
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// This ErrorProvider belongs to no components container, so it is disposed by
				// hand.
				errorProvider1.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
