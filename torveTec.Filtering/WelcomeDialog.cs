using System;
using System.Drawing;
using System.Windows.Forms;

namespace torveTec.Filtering
{
	/// <summary>
	/// Shown on a first run and while no data folder is set: asks for the folder that holds the
	/// data files and their image folders, and keeps it in PIOSettings.PioFolder.
	/// </summary>
	internal class WelcomeDialog : Form
	{
		Label lblWelcome = new Label();
		TextBox tbFolder = new TextBox();
		Button btnFolder = new Button();
		Button btnOK = new Button();
		MainForm mainForm;

		internal WelcomeDialog(MainForm mainForm)
		{
			this.mainForm = mainForm;
			lblWelcome.Text = "Welcome to PIO 2. Choose the folder for your data files and their images:";
			lblWelcome.SetBounds(12, 9, 380, 30);
			tbFolder.SetBounds(12, 42, 310, 20);
			tbFolder.Text = mainForm.PIOSettings.PioFolder;
			btnFolder.SetBounds(329, 41, 63, 23);
			btnFolder.Text = "Browse";
			btnFolder.Click += new EventHandler(OnBrowseClick);
			btnOK.SetBounds(317, 76, 75, 23);
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Click += new EventHandler(OnOKClick);
			Controls.AddRange(new Control[] { lblWelcome, tbFolder, btnFolder, btnOK });
			AcceptButton = btnOK;
			ClientSize = new Size(404, 111);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Welcome";
		}

		void OnBrowseClick(object sender, EventArgs e)
		{
			FolderBrowserDialog dia = new FolderBrowserDialog();
			dia.SelectedPath = tbFolder.Text;
			if (dia.ShowDialog() == DialogResult.OK)
			{
				tbFolder.Text = dia.SelectedPath;
			}
		}
		void OnOKClick(object sender, EventArgs e)
		{
			mainForm.PIOSettings.PioFolder = tbFolder.Text;
		}
	}
}
