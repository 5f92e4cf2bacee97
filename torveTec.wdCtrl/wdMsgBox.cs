/*
 * Modal message box with a caption, a message painted into a panel, up to three buttons and an
 * optional icon. ShowIt keeps one static instance: it creates it on first use, hooks the panel's
 * Paint event only then, and reconfigures the instance on each call before ShowDialog. Because the
 * instance is reused, the ButtonType and Image setters reset the visibility of the buttons and the
 * icon each time. The button row is recentered under the message whenever visibility changes.
 */
using System;
using System.Windows.Forms;

namespace torveTec.wdCtrl
{
	/// <summary>
	/// <c>
	/// wdMsgBox.ShowIt(message, caption, buttons, image)
	/// </c>
	/// </summary>
	/// <example>
	///	string title = "確定要新增嗎？";
	///	string msg = "新增成功！";
	///	wdMsgBox.ShowIt(msg, title, wdMsgBoxButtons.YesNoCancel, wdMsgBoxImage.Question);
	/// </example>
	public class wdMsgBox : System.Windows.Forms.Form
	{
		/// <summary>
		/// One dialog is shared by every ShowIt call, and the static paint handler reads the
		/// message and format from it.
		/// </summary>
		static wdMsgBox m_MsgBox;
		string m_msg;
		wdMsgBoxImage m_img;
		System.Drawing.StringFormat stringFormatCenterCenter;
		
		/// <value>
		/// Message Button Type
		/// </value>
		wdMsgBoxButtons m_btnType = wdMsgBoxButtons.OKCancel;
		
		/// <value>
		/// Required designer variable.
		/// </value>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PictureBox pbIcon;
		private System.Windows.Forms.Panel panelMsg;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button3;
		private wdHorzLine wdHorzLine1;
		
		public wdMsgBox()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelMsg = new System.Windows.Forms.Panel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.pbIcon = new System.Windows.Forms.PictureBox();
			this.wdHorzLine1 = new torveTec.wdCtrl.wdHorzLine();
			this.flowLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMsg
			// 
			this.panelMsg.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panelMsg.Location = new System.Drawing.Point(68, 8);
			this.panelMsg.Name = "panelMsg";
			this.panelMsg.Size = new System.Drawing.Size(200, 80);
			this.panelMsg.TabIndex = 2;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this.button1);
			this.flowLayoutPanel1.Controls.Add(this.button2);
			this.flowLayoutPanel1.Controls.Add(this.button3);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(18, 104);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(243, 29);
			this.flowLayoutPanel1.TabIndex = 0;
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button1.Location = new System.Drawing.Point(3, 3);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 0;
			this.button1.Text = "OK";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// button2
			// 
			this.button2.AutoSize = true;
			this.button2.DialogResult = System.Windows.Forms.DialogResult.No;
			this.button2.Location = new System.Drawing.Point(84, 3);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(75, 23);
			this.button2.TabIndex = 1;
			this.button2.Text = "Other";
			this.button2.UseVisualStyleBackColor = true;
			// 
			// button3
			// 
			this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button3.Location = new System.Drawing.Point(165, 3);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(75, 23);
			this.button3.TabIndex = 2;
			this.button3.Text = "Cancel";
			this.button3.UseVisualStyleBackColor = true;
			// 
			// pbIcon
			// 
			this.pbIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pbIcon.Image = torveTec.wdCtrl.Properties.Resources.head_question;
			this.pbIcon.Location = new System.Drawing.Point(10, 24);
			this.pbIcon.Name = "pictureBox1";
			this.pbIcon.Size = new System.Drawing.Size(48, 48);
			this.pbIcon.TabIndex = 0;
			this.pbIcon.TabStop = false;
			// 
			// wdHorzLine1
			// 
			this.wdHorzLine1.BackColor = System.Drawing.Color.Transparent;
			this.wdHorzLine1.FitWidth = false;
			this.wdHorzLine1.Location = new System.Drawing.Point(0, 97);
			this.wdHorzLine1.Name = "wdHorzLine1";
			this.wdHorzLine1.Size = new System.Drawing.Size(278, 2);
			this.wdHorzLine1.Style = System.Windows.Forms.Border3DStyle.Etched;
			this.wdHorzLine1.TabIndex = 1;
			this.wdHorzLine1.TabStop = false;
			// 
			// wdMsgBox
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.button3;
			this.ClientSize = new System.Drawing.Size(278, 138);
			this.Controls.Add(this.wdHorzLine1);
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.panelMsg);
			this.Controls.Add(this.pbIcon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "wdMsgBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "wdMsgBox";
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}	
		#endregion

		#region Properties
		internal wdMsgBoxButtons ButtonType
		{
			get
			{
				return m_btnType;
			}
			set
			{
				m_btnType = value;

				// Results come from each button's fixed DialogResult: button1 returns OK even when
				// labeled Yes, button2 returns No, and button3 returns Cancel.
				if (m_btnType == wdMsgBoxButtons.OK)
				{
					button1.Text = "OK";
					
					button1.Visible = true;
					button2.Visible = button3.Visible = false;
				}
				else if (m_btnType == wdMsgBoxButtons.OKCancel)
				{
					button1.Text = "OK";
					button3.Text = "Cancel";
					
					button1.Visible = button3.Visible = true;
					button2.Visible = false;
				}
				else if (m_btnType == wdMsgBoxButtons.YesNo)
				{
					button1.Text = "Yes";
					button2.Text = "No";

					button1.Visible = button2.Visible = true;
					button3.Visible = false;
				}
				else if (m_btnType == wdMsgBoxButtons.YesNoCancel)
				{
					button1.Text = "Yes";
					button2.Text = "No";
					button3.Text = "Cancel";
					
					button1.Visible = button2.Visible = button3.Visible = true;						
				}
			}
		}
		
		public wdMsgBoxImage Image
		{
			get
			{
				return m_img;
			}
			set
			{
				m_img = value;

				if (m_img == wdMsgBoxImage.None)
				{
					this.pbIcon.Hide();
					// Without an icon, the message panel is centered on the form's width, and the
					// setter returns before the icon is shown again.
					this.panelMsg.Location = new System.Drawing.Point((this.Width - this.panelMsg.Width) / 2, 8);
					return;
				}
				else if (m_img == wdMsgBoxImage.Question)
				{
					this.pbIcon.Image = torveTec.wdCtrl.Properties.Resources.head_question;
				}
				else if (m_img == wdMsgBoxImage.Info)
				{
					this.pbIcon.Image = torveTec.wdCtrl.Properties.Resources.really;
				}
				else if (m_img == wdMsgBoxImage.Sad)
				{
					this.pbIcon.Image = torveTec.wdCtrl.Properties.Resources.sad;
				}
				else if (m_img == wdMsgBoxImage.Error)
				{
					this.pbIcon.Image = torveTec.wdCtrl.Properties.Resources.error;
				}
				else if (m_img == wdMsgBoxImage.Warning)
				{
					this.pbIcon.Image = torveTec.wdCtrl.Properties.Resources.warning;
				}
				
				this.pbIcon.Visible = true;
				// The panel starts 10 pixels to the right of the icon, at x = 68 given the
				// designer's icon at 10 with width 48.
				this.panelMsg.Location = new System.Drawing.Point(this.pbIcon.Right + 10, 8);
			}
		}
		
		System.Drawing.StringFormat strFmt
		{
			get
			{
				if (stringFormatCenterCenter == null)
				{
					this.stringFormatCenterCenter = new System.Drawing.StringFormat();
					this.stringFormatCenterCenter.Alignment = System.Drawing.StringAlignment.Center;
					this.stringFormatCenterCenter.LineAlignment = System.Drawing.StringAlignment.Center;
				}
				return stringFormatCenterCenter;
			}
			set
			{
				this.stringFormatCenterCenter = value;
			}
		}
		#endregion
		
		#region ShowIt Method

		public static DialogResult ShowIt(string msg, string caption)
		{
			return ShowIt(msg, caption, wdMsgBoxButtons.OKCancel, wdMsgBoxImage.None);
		}

		public static DialogResult ShowIt(string msg, string caption, wdMsgBoxButtons buttons)
		{
			return wdMsgBox.ShowIt(msg, caption, buttons, wdMsgBoxImage.None);
		}

		public static DialogResult ShowIt(string msg, string caption, wdMsgBoxButtons buttons, wdMsgBoxImage img)
		{
			if (m_MsgBox == null)
			{
				m_MsgBox = new wdMsgBox();
				// The handler is attached only here, once, so repeated ShowIt calls do not add
				// duplicate handlers.
				m_MsgBox.panelMsg.Paint += new System.Windows.Forms.PaintEventHandler(m_MsgBox_panelMsg_Paint);
			}			
			m_MsgBox.Text = caption;
			m_MsgBox.m_msg = msg;
			m_MsgBox.ButtonType = buttons;
			m_MsgBox.Image = img;

			return m_MsgBox.ShowDialog();
		}
		
		#endregion

		#region Events
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			
			// The button panel autosizes to its visible buttons, so it is recentered each time and
			// placed 15 pixels below the message panel (y = 103 with the designer layout).
			this.flowLayoutPanel1.Location = new System.Drawing.Point((this.Width - this.flowLayoutPanel1.Width) / 2, this.panelMsg.Bottom + 15);
		}
		
		static void m_MsgBox_panelMsg_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			
			System.Drawing.Rectangle rec = m_MsgBox.panelMsg.ClientRectangle;
			// The rectangle is shrunk by one so that DrawRectangle's right and bottom edges land
			// inside the panel.
			rec.Width -= 1;
			rec.Height -= 1;
			e.Graphics.DrawRectangle(System.Drawing.Pens.Silver, rec);
			
			// strFmt centers the message both horizontally and vertically in the panel.
			e.Graphics.DrawString(m_MsgBox.m_msg, m_MsgBox.Font, System.Drawing.Brushes.Black, m_MsgBox.panelMsg.ClientRectangle, m_MsgBox.strFmt);
		}
		#endregion
	}
}
