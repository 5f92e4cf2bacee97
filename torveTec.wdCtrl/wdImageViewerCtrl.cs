/*
 * Shows one image from a list of file paths, either centered or scrollable at a zoom level, and
 * prints it with a line of info text beneath. CurrentIdx selects both the file in ImageFiles and
 * the text in InfoText, so the two lists are indexed in parallel. Loading disposes the previous
 * image, invalidates the control and writes the file name and zoom into the parent's Text; OnPaint
 * then lays out and draws the image. Page settings are edited on pageDefaults and applied to
 * printDoc, whose PrintPage handler draws the current image.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace torveTec.wdCtrl
{
	/// <summary>
	/// Summary description for wdImageViewerCtrl.
	/// </summary>
	public class wdImageViewerCtrl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		ArrayList m_imageFiles;
		ArrayList m_infoText;
		string filename;
		int currentImageIdx;
		Image image;
		float zoomLevel = 1.0f;
		RectangleF imagebox;
		/// <summary>
		/// This is the document that is actually printed or previewed; its PrintPage event is wired
		/// in the constructor.
		/// </summary>
		System.Drawing.Printing.PrintDocument printDoc = new System.Drawing.Printing.PrintDocument();
		/// <summary>
		/// Holds the page settings the user edits in PageSetup; it is never printed itself.
		/// </summary>
		System.Drawing.Printing.PrintDocument pageDefaults = new System.Drawing.Printing.PrintDocument();
		
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(image != null)
				{
					image.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// wdImageViewerCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "wdImageViewerCtrl";
			this.Size = new System.Drawing.Size(228, 234);
			this.ResumeLayout(false);

		}
		#endregion

		

		#region Properties

		public ArrayList ImageFiles
		{
			get
			{
				return m_imageFiles;
			}
			set
			{
				m_imageFiles = value;
			}
		}
		internal ArrayList InfoText
		{
			get
			{
				return m_infoText;
			}
			set
			{
				m_infoText = value;
			}
		}

		internal int CurrentIdx
		{
			get
			{
				return currentImageIdx;
			}
			set
			{
				currentImageIdx = value;
			}
		}

        internal float Zoom
		{
			get
			{
				return zoomLevel;
			}
			set
			{
				zoomLevel = value;
			}
		}
		#endregion

		#region Constructors
		public wdImageViewerCtrl()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
			this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
			
			// Create callback delegate for printing
			this.printDoc.PrintPage += new PrintPageEventHandler (Print_Page);
		}
		#endregion
		
		#region Events

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			
			// Nothing is shown unless ImageFiles is assigned before the control loads.
			if (ImageFiles != null)
			{
				ShowCurrentImage();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if (image != null)
			{
				CalculateLayout();

				e.Graphics.Clear(Color.White);				
				e.Graphics.DrawImage(image, imagebox.X, imagebox.Y, imagebox.Width, imagebox.Height);
			}
		}
		#endregion
		#region Layout
		void CalculateLayout()
		{
			// The zoomed size is truncated to whole pixels and becomes AutoScrollMinSize, so
			// scroll bars appear once it exceeds the client area.
			SizeF boxsz = image.Size;
			boxsz.Width *= zoomLevel;
			boxsz.Height *= zoomLevel;
			Size sz = new Size((int)boxsz.Width, (int)boxsz.Height);

			if (sz.Width <= ClientSize.Width && sz.Height <= ClientSize.Height)
			{
				// Client rectangle is larger than image
				imagebox = new System.Drawing.Rectangle(
					(ClientSize.Width-sz.Width)/2, 
					(ClientSize.Height-sz.Height)/2, 
					sz.Width, sz.Height);
			}
			else
			{
				int dx = 0;
				int dy = 0;

				// When only one side overflows, the image is centered on the other axis. A 200 by
				// 150 client and a 300 by 100 image give dx 0 and dy 25; the scroll position,
				// which is zero or negative, shifts the overflowing axis.
				if (sz.Width > ClientSize.Width)
				{
					// Image width is larger than client
					if (sz.Height < ClientSize.Height)
					{
						dy = (ClientSize.Height - sz.Height) / 2;
					}
				}

				if (sz.Height > ClientSize.Height)
				{
					// Image height is larger than client
					if (sz.Width < ClientSize.Width)
					{
						dx = (ClientSize.Width - sz.Width) / 2;
					}
				}

				imagebox = new Rectangle(
					AutoScrollPosition.X + dx, 
					AutoScrollPosition.Y + dy, 
					sz.Width, sz.Height);
			}
			AutoScrollMinSize = new Size(sz.Width, sz.Height);
		}
		#endregion

		#region Image Manipulation
		void ShowCurrentImage()
		{
			LoadImage ();
		}

		void LoadImage()
		{
			// The list must hold an entry at CurrentIdx, and the file must be an image
			// Image.FromFile can open; otherwise an exception escapes here.
			filename = ImageFiles[CurrentIdx].ToString();
			if (image != null)
			{
				image.Dispose();
			}
			image = Image.FromFile(filename);
			this.Invalidate();
			FormatParentTitle();
		}

		void FormatParentTitle()
		{
			string s = System.IO.Path.GetFileName(filename);
			// From here on, filename holds only the bare file name.
			filename = s;
			if (zoomLevel != 1)
			{
				// Adds the zoom as a percentage in the current culture's format; for example, 2
				// shows as roughly "200 %".
				s = string.Format("{0} - {1:P}", s, zoomLevel);
			}
			// Parent must be set, or this line throws.
			Parent.Text = s;
		}
		#endregion
		#region Image Viewer Commands


		internal void ZoomAdjust(float direction)
		{
			// Any direction above zero doubles the zoom, and zero or below halves it. The result
			// is clamped to 0.25 through 8, so doubling 8 leaves 8.
			if (direction > 0)
			{
				zoomLevel *= 2;
			}
			else
			{
				zoomLevel /= 2;
			}
			
			zoomLevel = Math.Max(zoomLevel, 0.25f);
			zoomLevel = Math.Min(zoomLevel, 8);

			this.Invalidate();
			FormatParentTitle();
		}

		internal void MoveToNext()
		{
			// Wraps from the last index to 0, and MoveToPrevious wraps from 0 to the last. Both
			// assume the list is not empty.
			if (CurrentIdx < ImageFiles.Count - 1)
			{
				++CurrentIdx;
			}
			else
			{
				CurrentIdx = 0;
			}
			ShowCurrentImage();
		}

		internal void MoveToPrevious()
		{
			if (CurrentIdx > 0)
			{
				--CurrentIdx;
			}
			else
			{
				CurrentIdx = ImageFiles.Count - 1;
			}
			ShowCurrentImage();
		}

		PrintDocument SetPageInfo(PrintDocument doc)
		{
			// Gives printDoc the page settings chosen on pageDefaults before a preview or print.
			printDoc.DefaultPageSettings = doc.DefaultPageSettings;
			return printDoc;
		}

		internal void PrintPreview()
		{
			PrintPreviewDialog dialog = new PrintPreviewDialog();
			dialog.Document = this.SetPageInfo(pageDefaults);
			dialog.ShowDialog(this);
			dialog.Dispose();
		}

		internal void PageSetup()
		{
			PageSetupDialog setupDialog = new PageSetupDialog();
			// Saves the margins as they were before the dialog, so they can be put back if the
			// user cancels.
			Margins margins = pageDefaults.DefaultPageSettings.Margins;
			setupDialog.Document = pageDefaults;

			// In metric regions, each margin is scaled by 2.54 before the dialog shows it; for
			// example, 100 becomes 254.
			if (RegionInfo.CurrentRegion.IsMetric)
			{
				// convert margins for metric regions
				setupDialog.PageSettings.Margins = new Margins(
					(int)(pageDefaults.DefaultPageSettings.Margins.Left*25.4/10),
					(int)(pageDefaults.DefaultPageSettings.Margins.Right*25.4/10),
					(int)(pageDefaults.DefaultPageSettings.Margins.Top*25.4/10),
					(int)(pageDefaults.DefaultPageSettings.Margins.Bottom*25.4/10));
			}

			if (setupDialog.ShowDialog(this) != DialogResult.OK)
			{
				pageDefaults.DefaultPageSettings.Margins = margins;
			}
		}

		internal void Print()
		{
			PrintDialog dialog = new PrintDialog();
			dialog.Document = this.SetPageInfo(pageDefaults);
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				printDoc.Print();
			}
		}

		void Print_Page (object sender, PrintPageEventArgs ev)
		{
			// Fits the longer side: a wide image is limited by width and a tall one by height, and
			// neither is enlarged beyond its pixel size. An 800 by 600 image with a 650 margin
			// width prints at 650 by 487, centered on the whole page rather than on the margins.
			decimal imageaspectratio = decimal.Divide(image.Width, image.Height);
			int printWidth = 0, printHeight = 0;
			if (imageaspectratio >= 1)
			{
				printWidth = Math.Min(image.Width, ev.MarginBounds.Width);
				printHeight = (int)(printWidth / imageaspectratio);
			}
			else
			{
				printHeight = Math.Min(image.Height, ev.MarginBounds.Height);
				printWidth = (int)(printHeight * imageaspectratio);
			}

			Rectangle rectImage = new Rectangle((ev.PageBounds.Width - printWidth) / 2, (ev.PageBounds.Height - printHeight) / 2, printWidth, printHeight);
			ev.Graphics.DrawImage(image, rectImage);

			// The info text goes into a box the size of the image, 20 units below it; InfoText
			// needs an entry at CurrentIdx.
			rectImage.Offset(0, rectImage.Height + 20);
			ev.Graphics.DrawString(InfoText[CurrentIdx].ToString(),this.Font, Brushes.Black, rectImage);
		}
		#endregion
		
	}
}
