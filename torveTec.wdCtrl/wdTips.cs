/*
 * Dialog that reads the embedded wdTips.txt resource, splits it into non-empty lines and shows one
 * tip at a time, wrapping around on Next Tip. The startup checkbox is exposed through AtStartUp
 * for the caller to set before showing and read afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace torveTec.wdCtrl
{
	/// <summary>
	/// Tips dialog: shows one tip from wdTips.txt (one tip a line), steps through them with Next
	/// Tip, and keeps the "show at startup" choice in AtStartUp.
	/// </summary>
	public class wdTips : Form
	{
		private System.ComponentModel.Container components = null;
		private Label lblTip;
		private wdHorzLine wdHorzLine1;
		private CheckBox cbStartUp;
		private Button btnNext;
		private Button btnClose;
		string[] m_tips;
		int m_index;

		public wdTips()
		{
			InitializeComponent();
			using (StreamReader reader = new StreamReader(typeof(wdTips).Assembly.GetManifestResourceStream(typeof(wdTips), "wdTips.txt")))
			{
				// Splitting on both CR and LF and dropping empty entries turns a CRLF into one
				// break, so blank lines never become tips.
				m_tips = reader.ReadToEnd().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			}
			// m_index is still 0 here, so the first tip shows.
			lblTip.Text = m_tips[m_index];
			this.btnNext.Click += new EventHandler(btnNext_Click);
		}

		public bool AtStartUp
		{
			get { return cbStartUp.Checked; }
			set { cbStartUp.Checked = value; }
		}

		void btnNext_Click(object sender, EventArgs e)
		{
			// After the last tip it starts again at the first.
			m_index = (m_index + 1) % m_tips.Length;
			lblTip.Text = m_tips[m_index];
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblTip = new System.Windows.Forms.Label();
			this.wdHorzLine1 = new torveTec.wdCtrl.wdHorzLine();
			this.cbStartUp = new System.Windows.Forms.CheckBox();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTip
			// 
			this.lblTip.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblTip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblTip.Location = new System.Drawing.Point(12, 12);
			this.lblTip.Name = "lblTip";
			this.lblTip.Padding = new System.Windows.Forms.Padding(8);
			this.lblTip.Size = new System.Drawing.Size(336, 100);
			this.lblTip.TabIndex = 0;
			// 
			// wdHorzLine1
			// 
			this.wdHorzLine1.BackColor = System.Drawing.Color.Transparent;
			this.wdHorzLine1.Location = new System.Drawing.Point(0, 122);
			this.wdHorzLine1.Name = "wdHorzLine1";
			this.wdHorzLine1.Size = new System.Drawing.Size(360, 2);
			this.wdHorzLine1.Style = System.Windows.Forms.Border3DStyle.Etched;
			// 
			// cbStartUp
			// 
			this.cbStartUp.AutoSize = true;
			this.cbStartUp.Location = new System.Drawing.Point(12, 136);
			this.cbStartUp.Name = "cbStartUp";
			this.cbStartUp.TabIndex = 3;
			this.cbStartUp.Text = "&Show tips at startup";
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(192, 132);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.TabIndex = 1;
			this.btnNext.Text = "&Next Tip";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(273, 132);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			// 
			// wdTips
			// 
			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(360, 166);
			this.Controls.Add(this.lblTip);
			this.Controls.Add(this.wdHorzLine1);
			this.Controls.Add(this.cbStartUp);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "wdTips";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Tips";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
