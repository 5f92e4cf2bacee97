/*
 * Window that shows a list of image files through an embedded viewer control, with paging, zoom
 * and print actions. Its properties pass straight through to that control. Toolbar buttons and the
 * arrow and plus/minus keys both feed HandleKeyPress, which calls the control and then refreshes
 * which buttons are enabled. The File menu items forward to the control's page setup, preview and
 * print methods. ImageFiles has to be assigned before InitialImageIndex is set or the form loads,
 * because both read its Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Printing;
using System.ComponentModel;

namespace torveTec.wdCtrl
{
	/// <summary>
	/// Window hosting the image viewer control, with paging and zoom buttons that share the
	/// keyboard path.
	/// </summary>
	public class wdImageViewer : Form
	{
		private IContainer components;
		private ToolStripPanel BottomToolStripPanel;
		private ToolStripPanel TopToolStripPanel;
		private ToolStripPanel RightToolStripPanel;
		private ToolStripPanel LeftToolStripPanel;
		private ToolStripContentPanel ContentPanel;
		private Panel panel1;
		private wdImageViewerCtrl wdImageViewerCtrl1;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem toolStripMenuItem1;
		private ToolStripMenuItem MenuItemSetup;
		private ToolStripMenuItem MenuItemPreview;
		private ToolStripMenuItem MenuItemPrint;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem MenuItemExit;
		private wdRoundedButton btnPrevious;
		private wdRoundedButton btnZin;
		private wdRoundedButton btnNext;
		private wdRoundedButton btnZout;
		private ToolTip wToolTip;
		private Panel panelButtons;

		/// <summary>
		/// components owns the tooltip, so disposing it also releases the tooltip.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
			this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnZin = new torveTec.wdCtrl.wdRoundedButton();
			this.btnNext = new torveTec.wdCtrl.wdRoundedButton();
			this.btnZout = new torveTec.wdCtrl.wdRoundedButton();
			this.btnPrevious = new torveTec.wdCtrl.wdRoundedButton();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemSetup = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.MenuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.MenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
			this.wToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.wdImageViewerCtrl1 = new torveTec.wdCtrl.wdImageViewerCtrl();
			this.panel1.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// BottomToolStripPanel
			// 
			this.BottomToolStripPanel.Location = new System.Drawing.Point(0, 0);
			this.BottomToolStripPanel.Name = "BottomToolStripPanel";
			this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.BottomToolStripPanel.Size = new System.Drawing.Size(0, 0);
			// 
			// TopToolStripPanel
			// 
			this.TopToolStripPanel.Location = new System.Drawing.Point(0, 0);
			this.TopToolStripPanel.Name = "TopToolStripPanel";
			this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.TopToolStripPanel.Size = new System.Drawing.Size(0, 0);
			// 
			// RightToolStripPanel
			// 
			this.RightToolStripPanel.Location = new System.Drawing.Point(0, 0);
			this.RightToolStripPanel.Name = "RightToolStripPanel";
			this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.RightToolStripPanel.Size = new System.Drawing.Size(0, 0);
			// 
			// LeftToolStripPanel
			// 
			this.LeftToolStripPanel.Location = new System.Drawing.Point(0, 0);
			this.LeftToolStripPanel.Name = "LeftToolStripPanel";
			this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.LeftToolStripPanel.Size = new System.Drawing.Size(0, 0);
			// 
			// ContentPanel
			// 
			this.ContentPanel.Size = new System.Drawing.Size(292, 241);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panelButtons);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 24);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(300, 34);
			this.panel1.TabIndex = 0;
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnPrevious);
			this.panelButtons.Controls.Add(this.btnZin);
			this.panelButtons.Controls.Add(this.btnNext);
			this.panelButtons.Controls.Add(this.btnZout);
			this.panelButtons.Location = new System.Drawing.Point(58, 0);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(184, 34);
			this.panelButtons.TabIndex = 4;
			// 
			// btnZin
			// 
			this.btnZin.CornerRadius = 15;
			this.btnZin.DrawFocus = false;
			this.btnZin.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnZin.FlatAppearance.BorderSize = 0;
			this.btnZin.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnZin.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
			this.btnZin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnZin.Image = Properties.Resources.zoom_in;
			this.btnZin.Location = new System.Drawing.Point(152, 1);
			this.btnZin.Name = "btnZin";
			this.btnZin.Size = new System.Drawing.Size(32, 32);
			this.btnZin.TabIndex = 3;
			this.wToolTip.SetToolTip(this.btnZin, "Zoom In");
			this.btnZin.UseVisualStyleBackColor = true;
			// 
			// btnNext
			// 
			this.btnNext.CornerRadius = 15;
			this.btnNext.DrawFocus = false;
			this.btnNext.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnNext.FlatAppearance.BorderSize = 0;
			this.btnNext.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnNext.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
			this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnNext.Image = Properties.Resources.button_next;
			this.btnNext.Location = new System.Drawing.Point(40, 1);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(32, 32);
			this.btnNext.TabIndex = 1;
			this.wToolTip.SetToolTip(this.btnNext, "Next Image");
			this.btnNext.UseVisualStyleBackColor = true;
			// 
			// btnZout
			// 
			this.btnZout.CornerRadius = 15;
			this.btnZout.DrawFocus = false;
			this.btnZout.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnZout.FlatAppearance.BorderSize = 0;
			this.btnZout.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnZout.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
			this.btnZout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnZout.Image = Properties.Resources.zoom_out;
			this.btnZout.Location = new System.Drawing.Point(120, 1);
			this.btnZout.Name = "btnZout";
			this.btnZout.Size = new System.Drawing.Size(32, 32);
			this.btnZout.TabIndex = 2;
			this.wToolTip.SetToolTip(this.btnZout, "Zoom Out");
			this.btnZout.UseVisualStyleBackColor = true;
			// 
			// btnPrevious
			// 
			this.btnPrevious.CornerRadius = 15;
			this.btnPrevious.DrawFocus = false;
			this.btnPrevious.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnPrevious.FlatAppearance.BorderSize = 0;
			this.btnPrevious.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnPrevious.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
			this.btnPrevious.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPrevious.Image = global::torveTec.wdCtrl.Properties.Resources.button_previous;
			this.btnPrevious.Location = new System.Drawing.Point(0, 1);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new System.Drawing.Size(32, 32);
			this.btnPrevious.TabIndex = 0;
			this.wToolTip.SetToolTip(this.btnPrevious, "Previous Image");
			this.btnPrevious.UseVisualStyleBackColor = true;
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.menuStrip1.Size = new System.Drawing.Size(300, 24);
			this.menuStrip1.TabIndex = 3;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItemSetup,
            this.MenuItemPreview,
            this.MenuItemPrint,
            this.toolStripSeparator1,
            this.MenuItemExit});
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(35, 20);
			this.toolStripMenuItem1.Text = "&File";
			// 
			// MenuItemSetup
			// 
			this.MenuItemSetup.Name = "MenuItemSetup";
			this.MenuItemSetup.Size = new System.Drawing.Size(148, 22);
			this.MenuItemSetup.Text = "Print Se&tup";
			// 
			// MenuItemPreview
			// 
			this.MenuItemPreview.Name = "MenuItemPreview";
			this.MenuItemPreview.Size = new System.Drawing.Size(148, 22);
			this.MenuItemPreview.Text = "Print Pre&view";
			// 
			// MenuItemPrint
			// 
			this.MenuItemPrint.Name = "MenuItemPrint";
			this.MenuItemPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
			this.MenuItemPrint.Size = new System.Drawing.Size(148, 22);
			this.MenuItemPrint.Text = "&Print";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(145, 6);
			// 
			// MenuItemExit
			// 
			this.MenuItemExit.Name = "MenuItemExit";
			this.MenuItemExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt)));
			this.MenuItemExit.Size = new System.Drawing.Size(148, 22);
			this.MenuItemExit.Text = "E&xit";
			// 
			// wToolTip
			// 
			this.wToolTip.ShowAlways = true;
			// 
			// wdImageViewerCtrl1
			// 
			this.wdImageViewerCtrl1.BackColor = System.Drawing.Color.White;
			this.wdImageViewerCtrl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wdImageViewerCtrl1.ImageFiles = null;
			this.wdImageViewerCtrl1.Location = new System.Drawing.Point(0, 58);
			this.wdImageViewerCtrl1.Name = "wdImageViewerCtrl1";
			this.wdImageViewerCtrl1.Size = new System.Drawing.Size(300, 292);
			this.wdImageViewerCtrl1.TabIndex = 2;
			// 
			// wdImageViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(300, 350);
			this.Controls.Add(this.wdImageViewerCtrl1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "wdImageViewer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Image Viewer";
			this.panel1.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region "Properties"
		/// <summary>
		/// The list is held only by the viewer control, so reading this property after the control
		/// is replaced returns the new control's list.
		/// </summary>
		public ArrayList ImageFiles {
			get { return this.wdImageViewerCtrl1.ImageFiles; }
			set { this.wdImageViewerCtrl1.ImageFiles = value; }
		}

		public ArrayList InfoText {
			get { return this.wdImageViewerCtrl1.InfoText; }
			set { this.wdImageViewerCtrl1.InfoText = value; }
		}

		/// <summary>
		/// An index past the last file falls back to the first image; ImageFiles must be set before
		/// this.
		/// </summary>
		public int InitialImageIndex {
			set {
				// Example: with 3 files, setting 5 gives 5 > 2, so the viewer opens at index 0.
				if(value > this.ImageFiles.Count - 1)
					value = 0;
				this.wdImageViewerCtrl1.CurrentIdx = value;
			}
		}
		#endregion

		/// <summary>
		/// Handlers are attached after InitializeComponent because the menu items and buttons are
		/// created there.
		/// </summary>
		public wdImageViewer() {
			this.InitializeComponent();
			this.MenuItemExit.Click += new EventHandler(MenuItemExit_Click);
			this.MenuItemPreview.Click += new EventHandler(MenuItemPreview_Click);
			this.MenuItemPrint.Click += new EventHandler(MenuItemPrint_Click);
			this.MenuItemSetup.Click += new EventHandler(MenuItemSetup_Click);
			this.btnPrevious.Click += new EventHandler(btnPrevious_Click);
			this.btnNext.Click += new EventHandler(btnNext_Click);
			this.btnZin.Click += new EventHandler(btnZin_Click);
			this.btnZout.Click += new EventHandler(btnZout_Click);
		}

		void MenuItemSetup_Click(object sender, EventArgs e) {
			this.wdImageViewerCtrl1.PageSetup();
		}

		void MenuItemPrint_Click(object sender, EventArgs e) {
			this.wdImageViewerCtrl1.Print();
		}

		void MenuItemPreview_Click(object sender, EventArgs e) {
			this.wdImageViewerCtrl1.PrintPreview();
		}

		private void MenuItemExit_Click(object sender, EventArgs e) {
			this.Close();
		}

		void btnZout_Click(object sender, EventArgs e) {
			this.HandleKeyPress(Keys.Subtract);
		}

		void btnZin_Click(object sender, EventArgs e) {
			this.HandleKeyPress(Keys.Add);
		}

		void btnNext_Click(object sender, EventArgs e) {
			this.HandleKeyPress(Keys.Right);
		}

		void btnPrevious_Click(object sender, EventArgs e) {
			this.HandleKeyPress(Keys.Left);
		}

		/// <summary>
		/// The designer sets ImageFiles to null, and SetButtonStatus reads its Count. A caller must
		/// therefore assign the list before Show, so the first refresh runs against real data.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			this.SetButtonStatus();
		}

		/// <summary>
		/// Plus, minus and the left and right arrows are taken here so they page and zoom instead
		/// of moving focus.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData) {
			// keyData is matched exactly, so a combination such as Shift+Left falls through to the
			// base handling.
			switch(keyData) {
				case Keys.Add:
					this.HandleKeyPress(Keys.Add);
					return true;
				case Keys.Subtract:
					this.HandleKeyPress(Keys.Subtract);
					return true;
				case Keys.Left:
					this.HandleKeyPress(Keys.Left);
					return true;
				case Keys.Right:
					this.HandleKeyPress(Keys.Right);
					return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			// Keeps the button group centred; Math.Max stops it going off the left edge when the
			// window is narrower than the group.
			this.panelButtons.Location = new System.Drawing.Point(Math.Max(0, (this.Width - this.panelButtons.Width) / 2), 0);
		}

		/// <summary>
		/// Buttons call this too, so button state is refreshed after every action either way.
		/// </summary>
		private void HandleKeyPress(Keys key) {
			switch(key) {
				case Keys.Add:
					this.wdImageViewerCtrl1.ZoomAdjust(1);
					break;
				case Keys.Subtract:
					this.wdImageViewerCtrl1.ZoomAdjust(-1);
					break;
				case Keys.Left:
					this.wdImageViewerCtrl1.MoveToPrevious();
					break;
				case Keys.Right:
					this.wdImageViewerCtrl1.MoveToNext();
					break;
			}
			// This runs after every action, so the zoom limits and paging state shown on the
			// buttons follow the control's new values.
			this.SetButtonStatus();
		}

		private void SetButtonStatus() {
			// Zoom steps are limited to the range above 0.25 and below 8.
			this.btnZout.Enabled = this.wdImageViewerCtrl1.Zoom > 0.25;
			this.btnZin.Enabled = this.wdImageViewerCtrl1.Zoom < 8;
			// With a single file at index 0 both paging buttons are disabled. With two or more
			// files, the count test keeps both enabled at every index.
			this.btnPrevious.Enabled = this.wdImageViewerCtrl1.CurrentIdx > 0 || this.wdImageViewerCtrl1.ImageFiles.Count > 1;
			this.btnNext.Enabled = this.wdImageViewerCtrl1.CurrentIdx < this.wdImageViewerCtrl1.ImageFiles.Count - 1 || this.wdImageViewerCtrl1.ImageFiles.Count > 1;
		}
	}
}
