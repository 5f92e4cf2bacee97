/*
 * A fixed-size About dialog whose constructor lays out the logo, three text labels and an OK
 * button by hand; the owner fills the labels through SetVersion, SetStats and SetUser before
 * showing it. OK is both the accept and the cancel button, so Enter, Escape and the button all
 * close the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace torveTec.Filtering
{
	/// <summary>
	/// Help > About: the logo with the version, data counts and user lines that MainForm sets.
	/// </summary>
	public class AboutForm : Form
	{
		PictureBox pictureLogo = new PictureBox();
		Label lblVersion = new Label();
		Label lblStats = new Label();
		Label lblUser = new Label();
		Button btnOK = new Button();

		public AboutForm()
		{
			pictureLogo.BackgroundImage = Properties.ImageResources.Logo;
			pictureLogo.BackgroundImageLayout = ImageLayout.Stretch;
			pictureLogo.SetBounds(12, 12, 60, 60);
			lblVersion.SetBounds(84, 12, 300, 20);
			// This label is 36 px high, leaving room for two lines of counts.
			lblStats.SetBounds(84, 36, 300, 36);
			lblUser.SetBounds(84, 76, 300, 20);
			btnOK.SetBounds(309, 104, 75, 23);
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			Controls.AddRange(new Control[] { pictureLogo, lblVersion, lblStats, lblUser, btnOK });
			AcceptButton = CancelButton = btnOK;
			ClientSize = new Size(396, 139);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "About PIO 2";
		}

		internal void SetVersion(string text)
		{
			lblVersion.Text = text;
		}
		internal void SetStats(string text)
		{
			lblStats.Text = text;
		}
		internal void SetUser(string text)
		{
			lblUser.Text = text;
		}
	}
}
