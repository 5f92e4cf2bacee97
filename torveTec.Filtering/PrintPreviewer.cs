/*
 * A modal print preview: ShowPreview stores the document and the page-count source, resets to the
 * first page and opens the form, and OnShown then hands the document to the preview control with
 * the page settings of a form-owned setup document. Keys, the navigation buttons and Shift plus
 * the mouse wheel all go through ProcessDialogKey, which moves CurrentPage, shows that page and
 * refreshes the buttons. The zoom box maps its index to a zoom. PageCount is asked of the
 * CountSource on each use, so Source must be set before the form is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace torveTec.Filtering
{
	/// <summary>
	/// Summary description for PrintPreviewer.
	/// </summary>
	public class PrintPreviewer : System.Windows.Forms.Form
	{
		#region Constructors and Destructor

		public PrintPreviewer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Add button handlers
			//
			this.btnFirst.Click += new System.EventHandler(this.Button_click);
			this.btnPrev.Click += new System.EventHandler(this.Button_click);
			this.btnNext.Click += new System.EventHandler(this.Button_click);
			this.btnLast.Click += new System.EventHandler(this.Button_click);
			this.btnPageSetup.Click += new System.EventHandler(this.setupPage);
			this.btnPrint.Click += new System.EventHandler(this.printDocument);

			this.cbScale.SelectedIndex = 0;
			this.cbScale.SelectedIndexChanged += new EventHandler(this.scale);
		}

		#endregion

		protected override void OnShown(EventArgs e) {
			base.OnShown(e);
			this.panelNav.Refresh();
			this.panelSide.Refresh();
			// The document set by ShowPreview reaches the preview control only here, so
			// PreviewDocument returns the new document only from this point on.
			this.printPreviewControl.Document = m_document;
			// Taking the settings from SetupDocument lets choices made in Page Setup carry over to
			// each document shown later by this form.
			this.printPreviewControl.Document.DefaultPageSettings = this.SetupDocument.DefaultPageSettings;
			this.printPreviewControl.InvalidatePreview();
			this.updateButtons();
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			panelNav.Location = new Point(printPreviewControl.Left + (printPreviewControl.Width-panelNav.Width)/2, 2);
		}

		/// <summary>
		/// Each case only changes CurrentPage or the zoom box. The shared tail then shows that page
		/// and refreshes the buttons, and returning true marks the key as handled. Other keys go to
		/// the base form.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			switch(keyData)
			{
				case Keys.Home:              //First page
					this.CurrentPage = 0;
					break;

				case Keys.End:               //Last page
					// With a PageCount of zero, this stays on page 0.
					this.CurrentPage = Math.Max(0, this.PageCount-1);
					break;

				case Keys.Prior:             //Previous
				case Keys.Left:
					if (this.CurrentPage > 0)
						this.CurrentPage--;
					break;

				case Keys.Next:              //Next
				case Keys.Right:
					// With 3 pages, page index 2 is the last, so Next does nothing there.
					if (this.CurrentPage < this.PageCount-1)
						this.CurrentPage++;
					break;

				case Keys.D0:                //Fit
				case Keys.NumPad0:
					this.cbScale.SelectedIndex = 0;
					break;

				// The zoom items run Fit, 200%, 100%, 75%, 50%, 25%, so key 1 selects index 2 and
				// key 2 selects index 1. No key selects 25%.
				case Keys.D1:                //100%
				case Keys.NumPad1:
					this.cbScale.SelectedIndex = 2;
					break;

				case Keys.D2:                //200%
				case Keys.NumPad2:
					this.cbScale.SelectedIndex = 1;
					break;

				case Keys.D7:                //75%
				case Keys.NumPad7:
					this.cbScale.SelectedIndex = 3;
					break;

				case Keys.D5:                //50%
				case Keys.NumPad5:
					this.cbScale.SelectedIndex = 4;
					break;

				default:
					return base.ProcessDialogKey (keyData);
			}

			this.printPreviewControl.StartPage = this.CurrentPage;
			updateButtons();
			return true;
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);
			Rectangle screenRect = new Rectangle(printPreviewControl.Location, printPreviewControl.Size);
			// The rectangle is in the form's client coordinates, as are e.X and e.Y. Turning the
			// wheel up (Delta > 0) with Shift held goes back a page.
			if(screenRect.Contains(new Point(e.X, e.Y)) && (Control.ModifierKeys & Keys.Shift)==Keys.Shift)
			{
				if(e.Delta>0 && printPreviewControl.StartPage>0)
				{
					ProcessDialogKey(Keys.Prior);
				}
				if (e.Delta<0 && printPreviewControl.StartPage < this.PageCount-1)
				{
					ProcessDialogKey(Keys.Next);
				}
			}
		}

		private void Button_click(object sender, System.EventArgs e)
		{
			Keys keyData = Keys.Escape;
			// The button is matched by its Name as set in InitializeComponent, so renaming a
			// button there breaks its mapping.
			switch(((Button)sender).Name)
			{
				case "btnFirst":
					keyData = Keys.Home;
					break;

				case "btnPrev":
					keyData = Keys.Left;
					break;

				case "btnNext":
					keyData = Keys.Right;
					break;

				case "btnLast":
					keyData = Keys.End;
					break;

				default:
					keyData = Keys.Escape;		// Hope that no one clicks on this button, but no harm will be done...
					break;
			}
			ProcessDialogKey(keyData);
		}

		private void scale(object sender, EventArgs e)
		{
			switch(cbScale.SelectedIndex)
			{
				case 0:
					// Index 0 (Fit) lets the control choose the zoom, and 1 stands for 100%.
					printPreviewControl.AutoZoom = true;
					break;

				case 1:
					printPreviewControl.Zoom = 2;
					break;

				case 2:
					printPreviewControl.Zoom = 1;
					break;

				case 3:
					printPreviewControl.Zoom = .75;
					break;

				case 4:
					printPreviewControl.Zoom = .50;
					break;

				case 5:
					printPreviewControl.Zoom = .25;
					break;
			}

		}

		private void setupPage(object sender, System.EventArgs e)
		{
			PageSetupDialog setup = new PageSetupDialog();
			// The margins from before the dialog are kept so they can be put back if it is not
			// confirmed with OK. Only on OK is the preview redrawn.
			Margins m = this.SetupDocument.DefaultPageSettings.Margins;
			setup.Document = this.SetupDocument;
			// Margins are held in hundredths of an inch; in a metric region the dialog converts them
			// to and from millimetres itself (Mono's dialog always does, .NET's with EnableMetric).
			setup.EnableMetric = true;
			if(setup.ShowDialog(this) != DialogResult.OK)
			{
   				this.SetupDocument.DefaultPageSettings.Margins = m;
			}
			else
			{
				printPreviewControl.InvalidatePreview();
			}

			updateButtons();
		}

		private void printDocument(object sender, System.EventArgs e)
		{
			PrintDialog printDlg = new PrintDialog();
			printDlg.Document = this.PreviewDocument;
			if (printDlg.ShowDialog(this) == DialogResult.OK)
			{
				// StandardPrintController prints without a progress dialog.
				this.PreviewDocument.PrintController = new StandardPrintController();
				this.PreviewDocument.Print();
			}
		}

		private void updateButtons()
		{
			// With PageCount 1, or 0, both comparisons are false and all four buttons are
			// disabled.
			btnFirst.Enabled = btnPrev.Enabled = (this.CurrentPage > 0);
			btnNext.Enabled = btnLast.Enabled = (this.CurrentPage < this.PageCount-1);
		}

		/// <summary>
		/// The MarginBounds a page of these settings is printed with: the paper, turned for
		/// landscape, less the margins. PageSettings.Bounds is the whole paper in .NET but already
		/// less the margins in Mono.
		/// </summary>
		internal static Rectangle MarginBounds(PageSettings page)
		{
			// For example, Letter paper of 850 by 1100 hundredths of an inch in landscape becomes
			// 1100 by 850, and with 100 on every margin the result is (100, 100, 900, 650).
			Margins m = page.Margins;
			Size paper = page.Landscape ? new Size(page.PaperSize.Height, page.PaperSize.Width) : new Size(page.PaperSize.Width, page.PaperSize.Height);
			return new Rectangle(m.Left, m.Top, paper.Width - m.Left - m.Right, paper.Height - m.Top - m.Bottom);
		}

		public void ShowPreview(PrintDocument document, CountSource source)
		{
			PreviewDocument = document;
			this.Source = source;
			// A new document starts at its first page, not where the last preview was left.
			this.printPreviewControl.StartPage = this.CurrentPage = 0;
			// Mono's PrintDialog leaves a status-dialog controller on the document, which its
			// PrintPreviewControl keeps (printing the preview to the printer), and the control
			// leaves its preview controller, which would take every later Print: the document
			// gets a printing controller before and after the preview.
			document.PrintController = new StandardPrintController();
			// ShowDialog blocks until the form closes, so the next line runs after the preview is
			// over.
			ShowDialog();
			document.PrintController = new StandardPrintController();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPreviewer));
			this.panelTop = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.cbScale = new System.Windows.Forms.ComboBox();
			this.panelNav = new System.Windows.Forms.Panel();
			this.panelSide = new System.Windows.Forms.Panel();
			this.btnPrint = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnPageSetup = new System.Windows.Forms.Button();
			this.printPreviewControl = new System.Windows.Forms.PrintPreviewControl();
			this.btnLast = new torveTec.wdCtrl.wdRoundedButton();
			this.btnNext = new torveTec.wdCtrl.wdRoundedButton();
			this.btnPrev = new torveTec.wdCtrl.wdRoundedButton();
			this.btnFirst = new torveTec.wdCtrl.wdRoundedButton();
			this.panel3.SuspendLayout();
			this.panelNav.SuspendLayout();
			this.panelSide.SuspendLayout();
			this.SuspendLayout();
			//
			// panel2
			//
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panel2";
			this.panelTop.Size = new System.Drawing.Size(398, 30);
			this.panelTop.TabIndex = 2;
			//
			// panel3
			//
			this.panel3.Controls.Add(this.cbScale);
			this.panel3.Controls.Add(this.panelNav);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 346);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(398, 36);
			this.panel3.TabIndex = 0;
			//
			// cbScale
			//
			this.cbScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbScale.FormattingEnabled = true;
			this.cbScale.Items.AddRange(new object[] {
			"Fit",
			"200%",
			"100%",
			"75%",
			"50%",
			"25%"});
			this.cbScale.Location = new System.Drawing.Point(27, 8);
			this.cbScale.Name = "cbScale";
			this.cbScale.Size = new System.Drawing.Size(67, 21);
			this.cbScale.TabIndex = 0;
			//
			// panelNav
			//
			this.panelNav.Controls.Add(this.btnLast);
			this.panelNav.Controls.Add(this.btnNext);
			this.panelNav.Controls.Add(this.btnPrev);
			this.panelNav.Controls.Add(this.btnFirst);
			this.panelNav.Location = new System.Drawing.Point(184, 0);
			this.panelNav.Name = "panelNav";
			this.panelNav.Size = new System.Drawing.Size(138, 36);
			this.panelNav.TabIndex = 0;
			//
			// panelSide
			//
			this.panelSide.BackColor = System.Drawing.SystemColors.Control;
			this.panelSide.Controls.Add(this.btnPrint);
			this.panelSide.Controls.Add(this.btnClose);
			this.panelSide.Controls.Add(this.btnPageSetup);
			this.panelSide.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelSide.Location = new System.Drawing.Point(0, 30);
			this.panelSide.Name = "panelSide";
			this.panelSide.Size = new System.Drawing.Size(120, 316);
			this.panelSide.TabIndex = 1;
			//
			// btnPrint
			//
			this.btnPrint.Location = new System.Drawing.Point(23, 93);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(75, 23);
			this.btnPrint.TabIndex = 1;
			this.btnPrint.Text = "&Print";
			this.btnPrint.UseVisualStyleBackColor = true;
			//
			// btnClose
			//
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(23, 268);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			//
			// btnPageSetup
			//
			this.btnPageSetup.Location = new System.Drawing.Point(23, 38);
			this.btnPageSetup.Name = "btnPageSetup";
			this.btnPageSetup.Size = new System.Drawing.Size(75, 23);
			this.btnPageSetup.TabIndex = 0;
			this.btnPageSetup.Text = "Page Se&tup";
			this.btnPageSetup.UseVisualStyleBackColor = true;
			//
			// printPreviewControl
			//
			this.printPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.printPreviewControl.Location = new System.Drawing.Point(120, 30);
			this.printPreviewControl.Name = "printPreviewControl1";
			this.printPreviewControl.Size = new System.Drawing.Size(278, 316);
			this.printPreviewControl.TabIndex = 2;
			//
			// btnLast
			//
			this.btnLast.CornerRadius = 15;
			this.btnLast.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnLast.FlatAppearance.BorderSize = 0;
			this.btnLast.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnLast.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
			this.btnLast.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLast.Image = ((System.Drawing.Image)(resources.GetObject("btnLast.Image")));
			this.btnLast.Location = new System.Drawing.Point(101, 2);
			this.btnLast.Name = "btnLast";
			this.btnLast.Size = new System.Drawing.Size(32, 32);
			this.btnLast.TabIndex = 3;
			this.btnLast.Text = ">|";
			this.btnLast.UseVisualStyleBackColor = true;
			//
			// btnNext
			//
			this.btnNext.CornerRadius = 15;
			this.btnNext.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnNext.FlatAppearance.BorderSize = 0;
			this.btnNext.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnNext.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
			this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnNext.Image = ((System.Drawing.Image)(resources.GetObject("btnNext.Image")));
			this.btnNext.Location = new System.Drawing.Point(69, 2);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(32, 32);
			this.btnNext.TabIndex = 2;
			this.btnNext.Text = ">";
			this.btnNext.UseVisualStyleBackColor = true;
			//
			// btnPrev
			//
			this.btnPrev.CornerRadius = 15;
			this.btnPrev.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnPrev.FlatAppearance.BorderSize = 0;
			this.btnPrev.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnPrev.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
			this.btnPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPrev.Image = ((System.Drawing.Image)(resources.GetObject("btnPrev.Image")));
			this.btnPrev.Location = new System.Drawing.Point(37, 2);
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Size = new System.Drawing.Size(32, 32);
			this.btnPrev.TabIndex = 1;
			this.btnPrev.Text = "<";
			this.btnPrev.UseVisualStyleBackColor = true;
			//
			// btnFirst
			//
			this.btnFirst.CornerRadius = 15;
			this.btnFirst.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnFirst.FlatAppearance.BorderSize = 0;
			this.btnFirst.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnFirst.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
			this.btnFirst.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnFirst.Image = ((System.Drawing.Image)(resources.GetObject("btnFirst.Image")));
			this.btnFirst.Location = new System.Drawing.Point(5, 2);
			this.btnFirst.Name = "btnFirst";
			this.btnFirst.Size = new System.Drawing.Size(32, 32);
			this.btnFirst.TabIndex = 0;
			this.btnFirst.Text = "|<";
			this.btnFirst.UseVisualStyleBackColor = true;
			//
			// PrintPreviewer
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(398, 382);
			this.Controls.Add(this.printPreviewControl);
			this.Controls.Add(this.panelSide);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panelTop);
			this.Name = "PrintPreviewer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PrintPreviewer";
			this.panel3.ResumeLayout(false);
			this.panelNav.ResumeLayout(false);
			this.panelSide.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region member fields
		private CountSource m_source;
		public CountSource Source {
			get {
				return m_source;
			}
			set {
				m_source = value;
			}
		}

		private int m_currentPage;
		/// <summary>
		/// The setter stores any value unchecked. ProcessDialogKey keeps the value within 0 to
		/// PageCount - 1, except that End gives 0 when there are no pages.
		/// </summary>
		public int CurrentPage {
			get {
				return m_currentPage;
			}
			set {
				m_currentPage = value;
			}
		}
		private System.Drawing.Printing.PrintDocument m_document;
		/// <summary>
		/// The getter reads the preview control's document, but the setter only stores the value
		/// for OnShown. A value just set is not returned until the form has been shown.
		/// </summary>
		public System.Drawing.Printing.PrintDocument PreviewDocument {
			get {
				return this.printPreviewControl.Document;
			}
			set {
				m_document = value;
			}
		}
		/// <summary>
		/// This document is created with the form and holds the page settings chosen in Page Setup
		/// across every ShowPreview call on this form.
		/// </summary>
		private System.Drawing.Printing.PrintDocument m_setupDocument = new System.Drawing.Printing.PrintDocument();
		private System.Drawing.Printing.PrintDocument SetupDocument {
			get {
				return m_setupDocument;
			}
			set {
				m_setupDocument = value;
			}
		}
		/// <summary>
		/// Source.GetCount is called on every use, so the count follows the source at the moment it
		/// is read.
		/// </summary>
		public int PageCount { get { return this.Source.GetCount(); } }

		// Required designer variable.
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panelNav;
		private System.Windows.Forms.Panel panelSide;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnPageSetup;
		private System.Windows.Forms.PrintPreviewControl printPreviewControl;
		private torveTec.wdCtrl.wdRoundedButton btnLast;
		private torveTec.wdCtrl.wdRoundedButton btnNext;
		private torveTec.wdCtrl.wdRoundedButton btnPrev;
		private torveTec.wdCtrl.wdRoundedButton btnFirst;
		private ComboBox cbScale;
		#endregion
	}
}
