using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using torveTec.wdCtrl;

namespace torveTec.Filtering
{
	/// <summary>
	/// The Images tab of the item panel: one ImagePane per image of the current item. Image files
	/// live in MainForm.ImageFolder and the IMAGES rows hold their names relative to it.
	/// </summary>
	public class ImageControl : UserControl
	{
		#region members
		private System.ComponentModel.IContainer components;
		private Panel panelButtons;
		private Button btnAdd;
		internal FlowLayoutPanel pp;
		internal ToolTip wdToolTip;

		private const string ImageFilter = "Image Files|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|All Files|*.*";
		private InventoryDataSet m_Rec;
		private DataView m_dvImages;
		private PageViewCollection m_Panes;
		private int m_nItemId = -1;
		private int m_nImageMargin;
		private int m_nSelectedIndex = -1;
		private Color m_PanelColor;
		private Color m_SelectedBorderColor;
		private Color m_SelectedColor;
		#endregion

		public ImageControl()
		{
			InitializeComponent();
			m_Panes = new PageViewCollection(this);
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
		}

		#region properties
		/// <summary>
		/// Space around each pane.
		/// </summary>
		public int ImageMargin
		{
			get { return m_nImageMargin; }
			set { m_nImageMargin = value; }
		}
		/// <summary>
		/// Fill of a pane's image area.
		/// </summary>
		public Color PanelColor
		{
			get { return m_PanelColor; }
			set { m_PanelColor = value; }
		}
		/// <summary>
		/// Fill of the selected pane's caption.
		/// </summary>
		public Color SelectedBorderColor
		{
			get { return m_SelectedBorderColor; }
			set { m_SelectedBorderColor = value; }
		}
		/// <summary>
		/// Text of the selected pane's caption.
		/// </summary>
		public Color SelectedColor
		{
			get { return m_SelectedColor; }
			set { m_SelectedColor = value; }
		}
		public int SelectedIndex
		{
			get { return m_nSelectedIndex; }
			set { m_nSelectedIndex = value; }
		}
		#endregion

		#region item panel calls
		internal void BindData(ref InventoryDataSet dsRecord)
		{
			m_Rec = dsRecord;
			// Shows no item until LoadImages names one.
			m_dvImages = new DataView(m_Rec.ImageTable, "ITEM_ID = -1", "ID", DataViewRowState.CurrentRows);
		}

		internal void LoadImages(int itemId)
		{
			m_nItemId = itemId;
			m_dvImages.RowFilter = string.Format("ITEM_ID = {0}", itemId);
			RefreshContents();
		}

		/// <summary>
		/// Rebuilds the panes from the view, in view order, so pane index and view index match.
		/// </summary>
		internal void RefreshContents()
		{
			string folder = ((MainForm)TopLevelControl).ImageFolder;

			pp.SuspendLayout();
			for (int i = m_Panes.Count - 1; i >= 0; i--)
			{
				ImagePane old = m_Panes[i];
				m_Panes.RemoveAt(i);
				old.Dispose();
			}
			foreach (DataRowView drvImage in m_dvImages)
			{
				ImagePane pane = new ImagePane(this, Path.Combine(folder, drvImage["FILENAME"].ToString()), drvImage["INFO"].ToString());
				pane.Margin = new Padding(ImageMargin);
				m_Panes.Add(pane);
			}
			pp.ResumeLayout();
			SelectedIndex = -1;
		}

		/// <summary>
		/// Deletes the current item's image rows. The files stay in the image folder: the rows come
		/// back if the data file is not saved.
		/// </summary>
		internal void DeleteImages()
		{
			for (int i = m_dvImages.Count - 1; i >= 0; i--)
				m_dvImages.Delete(i);
			RefreshContents();
		}
		#endregion

		#region pane calls
		public void NotifySelected(ImagePane pane)
		{
			foreach (ImagePane other in m_Panes)
			{
				if (other != pane)
					other.Selected = false;
			}
			SelectedIndex = m_Panes.IndexOf(pane);
		}

		/// <summary>
		/// Opens the viewer on the pane's picture; it pages through the item's other pictures whose
		/// files are there.
		/// </summary>
		public void ViewImage(ImagePane pane)
		{
			if (!File.Exists(pane.FilePath))
				return;

			ArrayList files = new ArrayList();
			ArrayList captions = new ArrayList();
			int index = 0;
			foreach (ImagePane p in m_Panes)
			{
				if (!File.Exists(p.FilePath))
					continue;
				if (p == pane)
					index = files.Count;
				files.Add(p.FilePath);
				captions.Add(p.Caption);
			}

			wdImageViewer viewer = new wdImageViewer();
			viewer.ImageFiles = files;
			viewer.InfoText = captions;
			viewer.InitialImageIndex = index;
			viewer.ShowDialog(this);
			viewer.Dispose();
		}

		/// <summary>
		/// Edits the selected image's caption.
		/// </summary>
		public void LabelEdit()
		{
			ImagePane pane = m_Panes[SelectedIndex];
			EditImageInfoForm form = new EditImageInfoForm();
			form.InfoText = pane.Caption;
			if (form.ShowDialog(this) == DialogResult.OK)
			{
				m_dvImages[SelectedIndex].Row["INFO"] = form.InfoText;
				pane.Caption = form.InfoText;
			}
			form.Dispose();
		}

		/// <summary>
		/// Lets the user locate a missing file and takes it into the image folder. Returns false
		/// if the user cancels.
		/// </summary>
		public bool LocateImageFile(ImagePane pane)
		{
			OpenFileDialog browse = new OpenFileDialog();
			browse.Filter = ImageFilter;
			browse.FileName = Path.GetFileName(pane.FilePath);
			if (browse.ShowDialog(this) != DialogResult.OK)
				return false;

			string name = StoreImageFile(browse.FileName);
			m_dvImages[m_Panes.IndexOf(pane)].Row["FILENAME"] = name;
			pane.FilePath = Path.Combine(((MainForm)TopLevelControl).ImageFolder, name);
			return true;
		}
		#endregion

		#region adding images
		private void btnAdd_Click(object sender, EventArgs e)
		{
			OpenFileDialog browse = new OpenFileDialog();
			browse.Filter = ImageFilter;
			browse.Multiselect = true;
			if (browse.ShowDialog(this) != DialogResult.OK)
				return;

			// A new item is committed first: its images need its row in the table.
			((MainForm)TopLevelControl).RaiseFileRequired();
			foreach (string file in browse.FileNames)
			{
				DataRow drImage = m_Rec.ImageTable.NewRow();
				drImage["ITEM_ID"] = m_nItemId;
				drImage["FILENAME"] = StoreImageFile(file);
				drImage["INFO"] = Path.GetFileNameWithoutExtension(file);
				m_Rec.ImageTable.Rows.Add(drImage);
			}
			RefreshContents();
		}

		/// <summary>
		/// Moves or copies the file into the image folder, as the "Image Files" option says, and
		/// returns its name there. A file already in the folder stays as it is; a different file
		/// of the same name already there keeps its name and the new one gets a numbered name.
		/// </summary>
		private string StoreImageFile(string file)
		{
			MainForm mainForm = (MainForm)TopLevelControl;
			string folder = mainForm.ImageFolder;
			string name = Path.GetFileName(file);

			if (Path.GetFullPath(Path.GetDirectoryName(file)).TrimEnd(Path.DirectorySeparatorChar) == Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar))
				return name;

			Directory.CreateDirectory(folder);
			for (int n = 2; File.Exists(Path.Combine(folder, name)); n++)
				name = string.Format("{0} ({1}){2}", Path.GetFileNameWithoutExtension(file), n, Path.GetExtension(file));

			if (mainForm.PIOSettings.MoveImageFiles)
				File.Move(file, Path.Combine(folder, name));
			else
				File.Copy(file, Path.Combine(folder, name));
			return name;
		}
		#endregion

		#region memory management
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region designer code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnAdd = new System.Windows.Forms.Button();
			this.pp = new System.Windows.Forms.FlowLayoutPanel();
			this.wdToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			//
			// panelButtons
			//
			this.panelButtons.Controls.Add(this.btnAdd);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(552, 30);
			this.panelButtons.TabIndex = 0;
			//
			// btnAdd
			//
			this.btnAdd.Location = new System.Drawing.Point(8, 3);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 0;
			this.btnAdd.Text = "Add...";
			this.btnAdd.UseVisualStyleBackColor = true;
			//
			// pp
			//
			this.pp.AutoScroll = true;
			this.pp.BackColor = System.Drawing.Color.White;
			this.pp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pp.Name = "pp";
			this.pp.TabIndex = 1;
			//
			// ImageControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pp);
			this.Controls.Add(this.panelButtons);
			this.Name = "ImageControl";
			this.Size = new System.Drawing.Size(552, 251);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
