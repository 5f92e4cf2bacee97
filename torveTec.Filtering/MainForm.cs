/*
 * The main window of an inventory program. At load it checks for a licence. It holds one
 * InventoryDataSet at a time, which it creates, opens, imports and saves through DataFileStore,
 * and it switches a lower panel between a detail view and a report view. Every path that loads
 * data runs StartFile to replace the dataset, fills it, then runs EnsureSystemProvider before
 * ManufacturerWarranty, and ends with Display, which refreshes both views and the expiry plaque.
 * SaveFileX is the one save path: it runs before New, Open and Import and on closing, and it also
 * writes the window position and the settings. Warning CS0618 for members marked Obsolete is
 * turned off for this file.
 */
#pragma warning disable 0618

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.IO;
using System.Data;

using torveTec.wdCtrl;

namespace torveTec.Filtering
{
	public class MainForm : Form
	{
		const string DataFileExtension = "pio";
		const string DataFilter = "PIO Data files (*.pio)|*.pio";
		const string licenceError = "Licence missing";
		const string appError = "Application Error";
		/// <summary>
		/// Appended on a new line by ShowErrorMessage when a message is halting.
		/// </summary>
		const string termError = "PIO cannot continue\nand will now exit";
		/// <summary>
		/// The constructor replaces this bare name with a full path under the startup folder.
		/// </summary>
		string _licenceFileName = "PIO.Licence";
		/// <summary>
		/// True while OpenFile or ImportPreviousVersion rebuilds the dataset; SaveFileX then skips
		/// RaiseFileRequired.
		/// </summary>
		bool _loading = false;
		/// <summary>
		/// Set by NewFile and by a started import. It makes SaveFileX ask for a file name and write
		/// even with no pending changes. It is cleared after a save or a cancelled file-name
		/// dialog.
		/// </summary>
		bool _new;
		/// <summary>
		/// Null until the first New, Open or Import. StartFile replaces it and hands the new
		/// instance by ref to both panels.
		/// </summary>
		InventoryDataSet _dataset;
		LicenceChecker _licence;
		PioConfig _options;
		DataFileStore _workspace;
		PrintPreviewer _printManager = new PrintPreviewer();
		/// <summary>
		/// Used only when OnLoad opens the last data file; it keeps the panels hidden for 900 ms.
		/// </summary>
		Timer _pauseTimer = new Timer();
		HelpProvider _helpProvider = new HelpProvider();
		/// <summary>
		/// Set by EnsureSystemProvider on every load; ManufacturerWarranty uses it as the provider
		/// of the warranty policy.
		/// </summary>
		int _systemProviderId;
		/// <summary>
		/// Set by ManufacturerWarranty; GetWarrantyStatus compares each warranty's POLICY_ID
		/// against it.
		/// </summary>
		int _warrantyPolicyId;

		IContainer components;
		MenuStrip menuStrip;
		ToolStripMenuItem menuItemFile;
		ToolStripMenuItem menuItemNew;
		ToolStripMenuItem menuItemOpen;
		ToolStripMenuItem menuItemSave;
		ToolStripSeparator menuSeparator2;
		ToolStripMenuItem menuItemExit;
		ToolStripMenuItem menuItemTools;
		ToolStripMenuItem menuItemManagers;
		ToolStripMenuItem menuItemCategoryManager;
		ToolStripMenuItem menuItemLocationManager;
		ToolStripMenuItem menuItemProviderManager;
		ToolStripMenuItem menuItemPolicyManager;
		ToolStripMenuItem menuItemWhoGetsWhat;
		ToolStripMenuItem menuItemOptions;
		ToolStripMenuItem menuItemHelp;
		ToolStripMenuItem menuItemHelpContents;
		ToolStripMenuItem menuItemTips;
		ToolStripMenuItem menuItemRegister;
		ToolStripMenuItem menuItemAbout;
		Panel panelHeader;
		Panel lowerPanel;
		DetailControl _itemPanel;
		ReportCtrl _reportPanel;
		ToolStripMenuItem menuItemPassword;
		ToolStripMenuItem menuItemPrintManager;
		ToolStripSeparator menuSeparator1;
		ToolStripMenuItem menuItemPrint;
		wdRoundedButton btnReport;
		wdRoundedButton btnDetail;
		ToolStripMenuItem menuItemActions;
		ToolStripMenuItem menuItemAdjustValuation;
		ToolStripMenuItem menuItemSetBeneficiary;
		ToolStripMenuItem menuItemSetInsurance;
		Panel panelButtons;
		ToolStripMenuItem menuItemSetCondition;
		ToolStripMenuItem menuItemReceiptLocation;
		ToolStripMenuItem menuItemImport;
		ToolStripMenuItem menuItemSetValuationType;
		wdPlaquePanel plaqueExpiry;
		ToolTip toolTip;

		//PROPERTIES***************************************************
		internal bool IsLoading
		{
			get { return _loading; }
			set { _loading = value; }
		}
		internal InventoryDataSet Data
		{
			get { return _dataset; }
			set { _dataset = value; }
		}
		internal DataFileStore Workspace
		{
			get { return _workspace; }
			set { _workspace = value; }
		}
		internal DetailControl Detail
		{
			get { return _itemPanel; }
		}
		internal ReportCtrl Report
		{
			get { return _reportPanel; }
		}
		internal PrintPreviewer Previewer
		{
			get { return _printManager; }
		}
		internal PioConfig PIOSettings
		{
			get { return _options; }
		}
		/// <summary>
		/// A folder named after the data file, placed in PioFolder. For example, PioFolder "C:\Pio"
		/// with DataFile "C:\Pio\home.pio" gives "C:\Pio\home". It is null when PioFolder is null.
		/// </summary>
		internal string ImageFolder
		{
			get
			{
				if (PIOSettings.PioFolder == null)
				{
					return null;
				}
				return Path.Combine(PIOSettings.PioFolder, Path.GetFileNameWithoutExtension(PIOSettings.DataFile));
			}
		}
		internal bool ImageFolderExists
		{
			// Directory.Exists returns false for a null path, so no PioFolder reads as a missing
			// folder.
			get { return Directory.Exists(ImageFolder); }
		}
		public string FileFilter
		{
			get { return DataFilter; }
		}
		internal string LicenceFile
		{
			get { return _licenceFileName; }
		}
		internal LicenceChecker Licence
		{
			get { return _licence; }
			set { _licence = value; }
		}
		public HelpProvider HelpProvider
		{
			get { return _helpProvider; }
		}
		public int SystemProviderId
		{
			get { return _systemProviderId; }
			set { _systemProviderId = value; }
		}
		public int WarrantyPolicyId
		{
			get { return _warrantyPolicyId; }
			set { _warrantyPolicyId = value; }
		}

		/// <summary>
		/// InitializeComponent must run first, because the lines after it use the panels and
		/// buttons it creates. Config and workspace are only built here; OnLoad's Initialise reads
		/// and checks them.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			_licenceFileName = string.Format("{0}\\PIO.Licence", Application.StartupPath);
			_options = new PioConfig(this);
			Workspace = new DataFileStore(this);
			_itemPanel.Dock = DockStyle.Fill;
			_reportPanel.Dock = DockStyle.Fill;
			btnDetail.Click += new EventHandler(OnShowDetail);
			btnReport.Click += new EventHandler(OnShowReport);
		}

		//EXPIRY STATUS***************************************************
		internal void UpdateStatusPanel()
		{
			if (PIOSettings.ExpiryDaysWarning == -1)
			{
				plaqueExpiry.Visible = false;
				return;
			}
			DateTime today = DateTime.Today;
			bool policyExpired = false;
			bool policyExpiring = false;
			bool warrantyExpired = false;
			bool warrantyExpiring = false;
			// With ExpiryDaysWarning 30, a policy expiring today+30 gives today >= today, so it
			// counts as expiring; one expiring today+31 does not; one expiring today is not yet
			// expired but is expiring.
			foreach (InventoryDataSet.PolicyRow policy in _dataset.PolicyTable)
			{
				// Warranty-type policies are judged by GetWarrantyStatus, not here.
				if (policy.TYPE == (int)CoverageType.Warranty)
				{
					continue;
				}
				if (policy.EXPIRES < today)
				{
					policyExpired = true;
				}
				else if (today >= policy.EXPIRES.AddDays(-PIOSettings.ExpiryDaysWarning))
				{
					policyExpiring = true;
				}
			}
			int warrantyStatus = GetWarrantyStatus();
			if (warrantyStatus == -1)
			{
				warrantyExpired = true;
			}
			else if (warrantyStatus == 1)
			{
				warrantyExpiring = true;
			}
			if (!policyExpired && !policyExpiring && !warrantyExpired && !warrantyExpiring)
			{
				plaqueExpiry.Visible = false;
				toolTip.SetToolTip(plaqueExpiry, "");
				return;
			}
			// Tomato only when both kinds have expired. Any policy problem otherwise wins
			// LightSalmon, even over an expired warranty. Plum means a warranty problem alone.
			if (policyExpired && warrantyExpired)
			{
				plaqueExpiry.PanelColor = Color.Tomato;
			}
			else if (policyExpired || policyExpiring)
			{
				plaqueExpiry.PanelColor = Color.LightSalmon;
			}
			else if (warrantyExpired || warrantyExpiring)
			{
				plaqueExpiry.PanelColor = Color.Plum;
			}
			// Empty parts stay as blanks, e.g. an expired policy alone gives "Policy Expired  ".
			string tip = string.Format("{0} {1} {2} {3}",
				policyExpired || policyExpiring ? "Policy" : "",
				policyExpired ? "Expired" : policyExpiring ? "Expires Soon" : "",
				warrantyExpired || warrantyExpiring ? "Warranty" : "",
				warrantyExpired ? "Expired" : warrantyExpiring ? "Expires Soon" : "");
			// The caption says "Expired" if either kind has expired, even when the other is only
			// expiring.
			plaqueExpiry.Caption = policyExpired || warrantyExpired ? "Expired" : "Expires Soon";
			toolTip.SetToolTip(plaqueExpiry, tip);
			plaqueExpiry.Visible = true;
		}
		/// <summary>
		/// Returns -1 if any warranty has expired, 1 if none has expired but one falls inside the
		/// warning window, and 0 otherwise. Expired wins over expiring.
		/// </summary>
		int GetWarrantyStatus()
		{
			DateTime today = DateTime.Today;
			bool expired = false;
			bool expiring = false;
			foreach (InventoryDataSet.WarrantyRow warranty in _dataset.WarrantyTable)
			{
				DateTime expires;
				// A warranty filed under another policy takes that parent policy's expiry through
				// the FK_POLICY_WARRANTY relation. One on the manufacturer warranty policy uses
				// its own EXPIRES, and is skipped when that is null.
				if (warranty.POLICY_ID != WarrantyPolicyId)
				{
					InventoryDataSet.PolicyRow policy = (InventoryDataSet.PolicyRow)warranty.GetParentRow("FK_POLICY_WARRANTY");
					expires = policy.EXPIRES;
				}
				else
				{
					if (warranty.IsEXPIRESNull())
					{
						continue;
					}
					expires = warranty.EXPIRES;
				}
				if (expires < today)
				{
					expired = true;
				}
				else if (today >= expires.AddDays(-PIOSettings.ExpiryDaysWarning))
				{
					expiring = true;
				}
			}
			if (expired)
			{
				return -1;
			}
			if (expiring)
			{
				return 1;
			}
			return 0;
		}

		//EVENTS***************************************************
		override protected void OnLoad(EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			base.OnLoad(e);
			if (!Initialise())
			{
				Application.Exit();
				return;
			}
			panelHeader.Visible = lowerPanel.Visible = false;
			if(!File.Exists(PIOSettings.DataFile))
			{
				PIOSettings.DataFile = "";
			}
			if (!PIOSettings.StartWithNone && PIOSettings.DataFile != "")
			{
				_pauseTimer.Tick += new EventHandler(OnPauseTimedOut);
				_pauseTimer.Interval = 900;
				_pauseTimer.Start();
				OpenFile(PIOSettings.DataFile);
			}
			this.Cursor = Cursors.Default;
		}
		/// <summary>
		/// Stopped at its first tick, so the panels are revealed once, 900 ms after the startup
		/// load began.
		/// </summary>
		void OnPauseTimedOut(object sender, EventArgs e)
		{
			_pauseTimer.Stop();
			panelHeader.Visible = lowerPanel.Visible = true;
		}
		override protected void OnShown(EventArgs e)
		{
			// A start that failed has already closed the window in OnLoad, but Mono still shows it.
			if (IsDisposed)
			{
				return;
			}
			base.OnShown(e);
			// The welcome dialog opens before the tips dialog when both apply.
			if(PIOSettings.FirstRunRecorded)
			{
				this.ShowWelcome();
			}
			if(PIOSettings.TipsAtStartup)
			{
				this.ShowTips();
			}
		}
		/// <summary>
		/// Order matters. The licence file must exist before LicenceChecker is built, and the
		/// config must be read before the licence starts and before RestoreWindowPosition reads
		/// WindowPos. The first step that fails returns false, and OnLoad then exits.
		/// </summary>
		bool Initialise()
		{
			if(!LicenceStartup())
			{
				return false;
			}
			if (!PIOSettings.InitializeConfig())
			{
				return false;
			}
			if (!_licence.Startup())
			{
				return false;
			}
			_itemPanel.Startup();
			_reportPanel.InitEvents();
			this.RestoreWindowPosition();
			HelpSetup();
			return true;
		}
		/// <summary>
		/// A missing licence file shows the halting message ("Licence missing" plus termError). No
		/// LicenceChecker is created, so _licence stays null and SaveFileX saves nothing on exit.
		/// </summary>
		bool LicenceStartup()
		{
            if(!File.Exists(LicenceFile))
			{
				ShowErrorMessage(licenceError, true);
				return false;
			}
			Licence = new LicenceChecker(this);
			return true;
		}
        /// <summary>
        /// Points F1 on the form and on each of the three views to a keyword in PIO2.chm's index,
        /// taken from the startup folder.
        /// </summary>
        void HelpSetup()
		{
			_helpProvider.HelpNamespace = Path.Combine(Application.StartupPath, "PIO2.chm");
			_helpProvider.SetHelpNavigator(this, HelpNavigator.KeywordIndex);
			_helpProvider.SetHelpKeyword(this, "Workspace");
			_helpProvider.SetHelpNavigator(_printManager, HelpNavigator.KeywordIndex);
			_helpProvider.SetHelpKeyword(_printManager, "Print Manager");
			_helpProvider.SetHelpNavigator(_itemPanel, HelpNavigator.KeywordIndex);
			_helpProvider.SetHelpKeyword(_itemPanel, "Item Panel");
			_helpProvider.SetHelpNavigator(_reportPanel, HelpNavigator.KeywordIndex);
			_helpProvider.SetHelpKeyword(_reportPanel, "Report Panel");
		}
		//SAVE/OPEN/CLOSE=====================================
		void StartFile()
		{
			if(_dataset != null)
			{
				_dataset.Clear();
				_dataset.Dispose();
			}
			_dataset = new InventoryDataSet();
			_itemPanel.SetDataSet(ref _dataset);
			_reportPanel.SetDB(ref _dataset);
			// The panels still list the old file's rows, so they stay hidden, through any message
			// or dialog of the load, until Display shows the new file.
			lowerPanel.Visible = false;
		}
		/// <summary>
		/// When the file was not read, DataFile is cleared first, so SetText shows no file name and
		/// the panels end up hidden. Both views are then reset to the new data and the plaque is
		/// recomputed.
		/// </summary>
		void Display(bool fileNameOK)
		{
			if (!fileNameOK)
			{
				PIOSettings.DataFile = "";
			}
            SetText();
			_itemPanel.SetStartPosition();
			_reportPanel.ResetAndRefresh();
			UpdateStatusPanel();
			// While the startup pause timer runs, the panels are left for OnPauseTimedOut to show.
			if(!_pauseTimer.Enabled)
			{
				panelHeader.Visible = lowerPanel.Visible = true;
			}
			if(!fileNameOK)
            {
                panelHeader.Visible = lowerPanel.Visible = false;
            } 
        }
		void OnShowReport(object sender, EventArgs e)
		{
			ActivateView(_reportPanel);
		}
		void OnShowDetail(object sender, EventArgs e)
		{
			ActivateView(_itemPanel);
		}
		/// <summary>
		/// Brings the chosen view to the front and disables every other control in the lower panel.
		/// The print commands and the Tools menu read _itemPanel.Enabled to tell which view is
		/// active.
		/// </summary>
		internal void ActivateView(Control view)
		{
			foreach (Control control in lowerPanel.Controls)
			{
				if (control == view)
				{
					control.BringToFront();
					control.Enabled = true;
				}
				else
				{
					control.Enabled = false;
				}
			}
		}
		/// <summary>
		/// The current file is saved, prompting for a name if it is new, before the base class
		/// raises Closing.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			SaveFileX();
			base.OnClosing(e);
		}
		/// <summary>
		/// Double-clicking the form background acts like File &gt; Open.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			OnFileOpen(null, null);
		}
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Centres the button panel horizontally. For example, width 610 with panel 274 gives x
			// = 168. Math.Max keeps x at 0 on a window narrower than the panel.
			panelButtons.Location = new Point(Math.Max(0, this.Width - panelButtons.Width) / 2, 0);
		}

		#region UI EVENTS==================================================
		void OnOpeningFileMenu(object sender, EventArgs e)
		{
			// Save is also enabled for a new or imported file that has not yet been saved, and for a
			// new password. Pending edits are committed first, so they count as changes.
			if (_dataset != null) RaiseFileRequired();
			menuItemSave.Enabled = (_dataset != null && (_dataset.HasChanges() || Workspace.IsPasswordProtected)) || _new;
		}
		void OnFileNew(object sender, EventArgs e)
		{
			NewFile();
		}
		/// <summary>
		/// The current file is saved first. Cancelling the dialog then leaves that file open.
		/// </summary>
		void OnFileOpen(object sender, EventArgs e)
		{
            if (_dataset != null)
            {
                SaveFileX();
            }
            OpenFileDialog Browse = new OpenFileDialog()
            {
                InitialDirectory = PIOSettings.PioFolder,
                Filter = DataFilter
            };

            if (Browse.ShowDialog() == DialogResult.OK)
			{
				this.Cursor = Cursors.WaitCursor;
				this.Refresh();
				OpenFile(Browse.FileName);
				this.Cursor = Cursors.Default;
			}
		}
		void OnFileSave(object sender, EventArgs e)
		{
			SaveFileX();
		}
		void OnFileImportPreviousVersion(object sender, EventArgs e)
		{
			ImportPreviousVersion();
		}
		void OnMenuPassword(object sender, EventArgs e)
		{
			Workspace.PromptNewPassword();
		}
		void OnExit(object sender, EventArgs e)
		{
			this.Close();
		}
		/// <summary>
		/// An enabled item panel means the detail view is active, as set by ActivateView; otherwise
		/// the report view is printed.
		/// </summary>
		void OnPrintManager(object sender, EventArgs e)
		{
			if(_itemPanel.Enabled)
			{
				_itemPanel.Preview();
			}
			else
			{
				_reportPanel.PrintPreview();
			}
		}
		void OnMenuPrint(object sender, EventArgs e)
		{
			if(_itemPanel.Enabled)
			{
				_itemPanel.Print();
			}
			else
			{
				_reportPanel.ShowPrintDialog();
			}
		}
		/// <summary>
		/// Each manager item opens one page of the item panel's page set, by index 0 to 4.
		/// </summary>
		void OnMenuLocation(object sender, EventArgs e)
		{
			_itemPanel.GetPout().SetActivePage(0);
		}
		void OnMenuCategory(object sender, EventArgs e)
		{
			_itemPanel.GetPout().SetActivePage(1);
		}
		void OnMenuProvider(object sender, EventArgs e)
		{
			_itemPanel.GetPout().SetActivePage(2);
		}
		void OnMenuPolicy(object sender, EventArgs e)
		{
			_itemPanel.GetPout().SetActivePage(3);
		}
		void OnMenuHeir(object sender, EventArgs e)
		{
			_itemPanel.GetPout().SetActivePage(4);
		}
		void OnOptions(object sender, EventArgs e)
		{
			OptionsForm options = new OptionsForm(this);
			options.ShowDialog();
		}
		/// <summary>
		/// Managers shows only in the detail view and Actions only in the report view, following
		/// ActivateView's Enabled states.
		/// </summary>
		void OnOpeningToolsMenu(object sender, EventArgs e)
		{
			menuItemManagers.Visible = _itemPanel.Enabled;
			menuItemActions.Visible = !_itemPanel.Enabled;
		}
		void OnActions(object sender, EventArgs e)
		{
		}
		void OnMenuSetInsurance(object sender, EventArgs e)
		{
			_reportPanel.ShowPolicyDialog();
		}
		void OnMenuAdjustValuation(object sender, EventArgs e)
		{
			_reportPanel.ShowPriceChangeDialog();
		}
		void OnMenuSetBeneficiary(object sender, EventArgs e)
		{
			_reportPanel.ShowBeneficiaryDialog();
		}
		void OnMenuSetCondition(object sender, EventArgs e)
		{
			_reportPanel.ShowConditionDialog();
		}
		void OnMenuSetReceiptLocation(object sender, EventArgs e)
		{
			_reportPanel.ShowReceiptLocationDialog();
		}
		void OnMenuSetValuationType(object sender, EventArgs e)
		{
			_reportPanel.ShowValuationTypeDialog();
		}
		void OnMenuTips(object sender, EventArgs e)
		{
            ShowTips();
		}
		void OnMenuRegister(object sender, EventArgs e)
		{
			ShowRegistration();
		}
		/// <summary>
		/// Shows the version, counts of each table when a file is open, and the licence owner.
		/// SetUser adds "Registered to: " only for a non-evaluation licence.
		/// </summary>
		void OnMenuAbout(object sender, EventArgs e)
		{
			AboutForm about = new AboutForm();
			about.SetVersion(string.Format("Version: {0}", Application.ProductVersion));
			// With no data file open there is nothing to count.
			if (_dataset != null)
			{
				about.SetStats(string.Format(
					"Items: {0} Images {1}, Locations: {2} Categories {3} \nProviders: {4} Policies {5} Heirs: {6}", 
					_dataset.ItemsTable.Count, _dataset.ImageTable.Count, _dataset.LocationTable.Count, _dataset.CategoryTable.Count,
					_dataset.ProviderTable.Count, _dataset.PolicyTable.Count, _dataset.BeneficiaryTable.Count));
			}
			about.SetUser(string.Format("{0}{1}", _licence.IsEvaluation ? "" : "Registered to: ", _licence.Owner));
			about.ShowDialog(this);
		}
		void OnHelpContents(object sender, EventArgs e)
		{
			Help.ShowHelp(this, "PIO2.chm", HelpNavigator.TableOfContents);
		}
		#endregion
		#region CONTROLLER ACTIONS============================
		/// <summary>
		/// The current file is saved first, and DataFile is cleared so the new data is not written
		/// over it. PIOCatLoc.txt seeds the categories and locations. The system provider must come
		/// before the warranty policy. _new makes the first save ask for a file name.
		/// </summary>
		internal void NewFile()
		{
            if (_dataset != null)
            {
                SaveFileX();
            }
            PIOSettings.DataFile = "";
			Workspace = new DataFileStore(this); // a new file starts without a password
			StartFile();
			NewDataset();
			EnsureSystemProvider();
			ManufacturerWarranty();
			_new = true;
			Display(true);
		}
		/// <summary>
		/// A refused password leaves the title bare and the panels hidden, and no load is
		/// attempted. DataFile is set before LoadDataFile, which takes no path.
		/// </summary>
		void OpenFile(string filePath)
		{
			if (!Workspace.CheckArchivePassword(filePath))
			{
				this.Text = "PIO 2";
				lowerPanel.Visible = false;
				return;
			}
			IsLoading = true;
			PIOSettings.DataFile = filePath;
			StartFile();
			// LoadDataFile returning false means the file was not read. Display then clears
			// DataFile and hides the panels, and any rows added by EnsureSystemProvider and
			// ManufacturerWarranty are rejected.
			bool fileExists = Workspace.LoadDataFile();
			EnsureSystemProvider();
			ManufacturerWarranty();
			Display(fileExists);
			// Accepting after the load makes the seeded provider and warranty rows count as loaded
			// data, so opening a file leaves nothing pending to save.
			if(fileExists)
			{
				_dataset.AcceptChanges();
			}
            else
            {
                _dataset.RejectChanges();
            }
            IsLoading = false;
		}
		/// <summary>
		/// Saves the current file and remembers its path, then lets ImportTask fill a fresh
		/// dataset. Setting _new makes SaveFileX ask for a new file name. Complete runs only after
		/// a successful save. IsLoading keeps SaveFileX from raising FileRequired during the
		/// import.
		/// </summary>
		internal void ImportPreviousVersion()
		{
			this.Cursor = Cursors.WaitCursor;
			SaveFileX();
			ImportTask import = new ImportTask(this);
			IsLoading = true;
			string previous = PIOSettings.DataFile;
			bool saved = false;
			StartFile();
			if (import.Start())
			{
				EnsureSystemProvider();
				ManufacturerWarranty();
				_new = true;
				saved = SaveFileX();
				if (saved)
				{
					import.Complete();
				}
				else
				{
					_dataset.RejectChanges();
					_new = false;
				}
				Display(saved);
			}
			if (!saved && previous != "")
			{
				// A cancelled or failed import reopens the file that was open, so its empty
				// replacement is never shown or saved over it.
				OpenFile(previous);
			}
			IsLoading = false;
			this.Cursor = Cursors.Default;
		}
        /// <summary>
        /// Returns false when there is no licence, when an evaluation has expired, or when the
        /// file-name dialog for a new file is cancelled; that cancel also rejects its changes.
        /// Otherwise it writes the data file if needed and returns true.
        /// </summary>
        bool SaveFileX()
		{
			// A start that failed before the licence was read, or an expired evaluation, saves
			// nothing, including the config and the window position.
			if (_licence == null || _licence.IsEvaluation && _licence.IsExpired)
			{
				return false;
			}
			Cursor = Cursors.WaitCursor;
			this.Refresh();
			// FileRequired is not raised during open or import, so subscribers are not disturbed
			// while the dataset is being rebuilt. With no data file open only the settings are saved.
			if (!IsLoading && _dataset != null)
			{
				RaiseFileRequired();
			}
			// _new forces a write even with no pending changes, as for a new or imported file that
			// has never been saved; so does a new password.
			if (_dataset != null && (_dataset.HasChanges() || _new || Workspace.IsPasswordProtected))
			{
				if (_new)
				{
					SaveFileDialog Browse = new SaveFileDialog();
					Browse.InitialDirectory = PIOSettings.PioFolder;
					Browse.AddExtension = true;
					Browse.DefaultExt = DataFileExtension;
					Browse.Filter = DataFilter;
					if (Browse.ShowDialog(this) == DialogResult.OK)
					{
						PIOSettings.DataFile = Browse.FileName;
						SetText();
					}
					else
					{
						_dataset.RejectChanges();
						_new = false;
						Cursor = Cursors.Default;
						return false;
					}
				}
				Workspace.SaveDataFile();
				_dataset.AcceptChanges();
			}
			// ImageFolder equals PioFolder when the data file name adds nothing to the path; that
			// folder is never created here as an image folder.
			if (!ImageFolderExists && ImageFolder != PIOSettings.PioFolder)
			{
				Directory.CreateDirectory(ImageFolder);
			}
			// The window position and config are written on every successful path, even with no
			// data file open.
			SaveWindowPosition();
			PIOSettings.SaveConfig();
			_new = false;
			Cursor = Cursors.Default;
			return true;
		}
		void SetText()
		{
			// For example, DataFile "C:\Pio\home.pio" gives the title "PIO 2 - home".
			this.Text = string.Format("PIO 2 - {0}", Path.GetFileNameWithoutExtension(PIOSettings.DataFile));
		}
		void ShowTips()
		{
			wdTips tips = new wdTips();
			tips.Text = "PIO Tips";
			// The dialog's own startup setting is written back, so unticking it stops tips at the
			// next start.
			tips.AtStartUp = PIOSettings.TipsAtStartup;
			tips.ShowDialog(this);
			PIOSettings.TipsAtStartup = tips.AtStartUp;
		}
		#endregion
		#region MANAGEMENT=====================================
		void ShowWelcome()
		{
			WelcomeDialog dialog = new WelcomeDialog(this);
			dialog.ShowDialog();
		}
		internal void ShowRegistration()
		{
			RegistrationForm registration = new RegistrationForm(this);
			registration.ShowDialog();
		}
		/// <summary>
		/// Reads "left,top,width,height,state" as written by SaveWindowPosition. Math.Abs turns
		/// negative values positive, so "-8,-8,1296,1000,2" gives location (8,8), size 1296x1000
		/// and state Maximized, which is 2 in FormWindowState.
		/// </summary>
		private void RestoreWindowPosition()
		{
			if (PIOSettings.WindowPos == null || PIOSettings.WindowPos == "")
			{
				this.Size = new Size(610, 450);
				StartPosition = FormStartPosition.CenterScreen;
				return;
			}
			string[] formData = PIOSettings.WindowPos.Split(',');
			int[] intFormData = new int[formData.Length];
			for (int i = 0; i < formData.Length; i++)
			{
				intFormData[i] = Math.Abs(Convert.ToInt32(formData[i]));
			}
			StartPosition = FormStartPosition.Manual;
			this.Location = new Point(intFormData[0], intFormData[1]);
			this.Size = new Size(intFormData[2], intFormData[3]);
			this.WindowState = (FormWindowState)intFormData[4];
		}
		private void SaveWindowPosition()
		{
			FormWindowState state = WindowState;
			if (state == FormWindowState.Minimized)
			{
				PIOSettings.WindowPos = "";
				// A minimized window's bounds are not kept; an empty string makes RestoreWindowPosition fall
				// back to 610x450 centred on screen.
				return;
			}
			// For example, a normal window at (100,50) sized 800x600 is stored as
			// "100,50,800,600,0".
			PIOSettings.WindowPos = string.Format("{0},{1},{2},{3},{4}", this.Left, this.Top, this.Width, this.Height, (int)state);
		}
		/// <summary>
		/// Any load path must run this before ManufacturerWarranty.
		/// </summary>
		private void EnsureSystemProvider()
		{
			// Finds or creates the "#System#" provider and keeps its ID in SystemProviderId for the
			// warranty policy.
			DataRow[] rows = _dataset.ProviderTable.Select("Name = '#System#'");
			if (rows.Length == 0)
			{
				DataRow provider = _dataset.ProviderTable.NewRow();
				provider["Name"] = "#System#";
				provider["Contact"] = provider["Phone"] = provider["email"] = provider["web"] = "";
				provider.EndEdit();
				SystemProviderId = (int)provider["ID"];
				_dataset.ProviderTable.Rows.Add(provider);
			}
			else
			{
				SystemProviderId = (int)rows[0]["ID"];
			}
		}
		/// <summary>
		/// Finds the "Manufacturers Warranty" policy by name or creates it. A new one expires today
		/// and has a sum insured of 0.
		/// </summary>
		private void ManufacturerWarranty()
		{
			string warrantyName = "Manufacturers Warranty";
			string filter = string.Format("Name = '{0}'", warrantyName);
			DataRow[] rows = _dataset.PolicyTable.Select(filter);
			if (rows.Length == 0)
			{
				DataRow policy = _dataset.PolicyTable.NewRow();
				policy["Name"] = warrantyName;
				policy["Number"] = policy["Term"] = policy["Located"] = "";
				policy["Expires"] = DateTime.Today;
				policy["sum_insured"] = 0;
				policy["Type"] = (int)CoverageType.Warranty;
				// The warranty policy is tied to the "#System#" provider, so EnsureSystemProvider must run
				// before this method.
				policy["Provider_id"] = SystemProviderId;
				policy.EndEdit();
				// WarrantyPolicyId keeps this policy's id; GetWarrantyStatus uses it to tell warranties
				// carrying their own expiry date from those covered by a policy.
				WarrantyPolicyId = (int)policy["id"];
				_dataset.PolicyTable.Rows.Add(policy);
			}
			else
			{
				WarrantyPolicyId = (int)rows[0]["id"];
			}
		}
		/// <summary>
		/// Fills the new dataset from PIOCatLoc.txt in the startup folder. Blank lines and lines
		/// starting with ";" are skipped. "#" lines containing CATEGORY or LOCATION switch the
		/// target table, and other "#" lines are ignored. Lines before any header count as
		/// categories. A missing file makes StreamReader throw FileNotFoundException.
		/// </summary>
		private void NewDataset()
		{
			string line;
			int index = 0;
			bool readingCategories = true;
			string fileName = string.Format("{0}\\PIOCatLoc.txt", Application.StartupPath);
			using (StreamReader reader = new StreamReader(fileName))
			{
				while ((line = reader.ReadLine()) != null)
				{
					if (line == string.Empty || line.StartsWith(";"))
					{
						continue;
					}
					if (line.StartsWith("#"))
					{
						if (line.Contains("CATEGORY"))
						{
							readingCategories = true;
						}
						else if (line.Contains("LOCATION"))
						{
							// Only the LOCATION header restarts numbering. For example,
							// "#CATEGORY, Art, Books, #LOCATION, Hall" gives categories 0 Art and
							// 1 Books, and location 0 Hall.
							index = 0;
							readingCategories = false;
						}
					}
					else if (readingCategories)
					{
						// Each row gets the running index and the line as its first two column
						// values.
						_dataset.CategoryTable.Rows.Add(index++, line);
					}
					else
					{
						_dataset.LocationTable.Rows.Add(index++, line);
					}
				}
			}
		}
		
		//ERROR MANAGEMENT==================================
		internal event EventHandler FileRequired;
		/// <summary>
		/// Raised by SaveFileX, outside loading, and when the File menu opens, each time before
		/// HasChanges is read.
		/// </summary>
		internal void RaiseFileRequired()
		{
			if(FileRequired != null)
			{
                FileRequired(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// A halting message reads, for example, "Licence missing", then termError on the next
		/// lines. A non-halting one ends with an empty line. Nothing exits here; the caller
		/// decides.
		/// </summary>
		internal void ShowErrorMessage(string message, bool haltingMessage)
		{
			string text = string.Format("{0}\n{1}", message, (haltingMessage ? termError : ""));
            wdMsgBox.ShowIt(text, appError, 
                            wdMsgBoxButtons.OK, wdMsgBoxImage.Warning);
		}
		#endregion

		/// <summary>
		/// Disposes the designer's component container, which holds the tooltip, before the base
		/// form disposes itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the menus, the header holding the expiry plaque and view buttons, and the lower
		/// panel holding both views. Controls are added lower panel first and menu last, so the
		/// menu and header dock at the top and the fill-docked lower panel takes the space left
		/// below them.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
			StringFormat stringFormat = new StringFormat();
			menuStrip = new MenuStrip();
			menuItemFile = new ToolStripMenuItem();
			menuItemNew = new ToolStripMenuItem();
			menuItemOpen = new ToolStripMenuItem();
			menuItemSave = new ToolStripMenuItem();
			menuItemImport = new ToolStripMenuItem();
			menuItemPassword = new ToolStripMenuItem();
			menuSeparator2 = new ToolStripSeparator();
			menuItemPrintManager = new ToolStripMenuItem();
			menuItemPrint = new ToolStripMenuItem();
			menuSeparator1 = new ToolStripSeparator();
			menuItemExit = new ToolStripMenuItem();
			menuItemTools = new ToolStripMenuItem();
			menuItemManagers = new ToolStripMenuItem();
			menuItemCategoryManager = new ToolStripMenuItem();
			menuItemLocationManager = new ToolStripMenuItem();
			menuItemProviderManager = new ToolStripMenuItem();
			menuItemPolicyManager = new ToolStripMenuItem();
			menuItemWhoGetsWhat = new ToolStripMenuItem();
			menuItemActions = new ToolStripMenuItem();
			menuItemAdjustValuation = new ToolStripMenuItem();
			menuItemSetBeneficiary = new ToolStripMenuItem();
			menuItemSetInsurance = new ToolStripMenuItem();
			menuItemSetCondition = new ToolStripMenuItem();
			menuItemReceiptLocation = new ToolStripMenuItem();
			menuItemSetValuationType = new ToolStripMenuItem();
			menuItemOptions = new ToolStripMenuItem();
			menuItemHelp = new ToolStripMenuItem();
			menuItemHelpContents = new ToolStripMenuItem();
			menuItemTips = new ToolStripMenuItem();
			menuItemRegister = new ToolStripMenuItem();
			menuItemAbout = new ToolStripMenuItem();
			panelHeader = new Panel();
			plaqueExpiry = new wdPlaquePanel();
			panelButtons = new Panel();
			btnDetail = new wdRoundedButton();
			btnReport = new wdRoundedButton();
			lowerPanel = new Panel();
			_itemPanel = new DetailControl();
			_reportPanel = new ReportCtrl();
			toolTip = new ToolTip(components);
			menuStrip.SuspendLayout();
			panelHeader.SuspendLayout();
			panelButtons.SuspendLayout();
			lowerPanel.SuspendLayout();
			this.SuspendLayout();
			// menuStrip
			menuStrip.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			menuStrip.Items.AddRange(new ToolStripItem[] {
				menuItemFile,
				menuItemTools,
				menuItemHelp});
			menuStrip.Location = new Point(0, 0);
			menuStrip.Name = "menuStrip1";
			menuStrip.Size = new Size(592, 24);
			menuStrip.TabIndex = 4;
			menuStrip.Text = "menuStrip1";
			// menuItemFile
			menuItemFile.DropDownItems.AddRange(new ToolStripItem[] {
				menuItemNew,
				menuItemOpen,
				menuItemSave,
				menuItemImport,
				menuItemPassword,
				menuSeparator2,
				menuItemPrintManager,
				menuItemPrint,
				menuSeparator1,
				menuItemExit});
			menuItemFile.Name = "fileToolStripMenuItem";
			menuItemFile.Size = new Size(35, 20);
			menuItemFile.Text = "File";
			menuItemFile.DropDownOpening += new EventHandler(OnOpeningFileMenu);
			// Save's state shows only while the menu is open: closed, Save is enabled again, since a
			// disabled item ignores Ctrl+S, and SaveFileX writes no data file when nothing is pending.
			menuItemFile.DropDownClosed += delegate { menuItemSave.Enabled = true; };
			// menuItemNew
			menuItemNew.Name = "newToolStripMenuItem";
			menuItemNew.ShortcutKeyDisplayString = "";
			menuItemNew.ShortcutKeys = Keys.Control | Keys.N;
			menuItemNew.Size = new Size(192, 22);
			menuItemNew.Text = "&New";
			menuItemNew.Click += new EventHandler(OnFileNew);
			// menuItemOpen
			menuItemOpen.Name = "openToolStripMenuItem";
			menuItemOpen.ShortcutKeyDisplayString = "Ctrl+O";
			menuItemOpen.ShortcutKeys = Keys.Control | Keys.O;
			menuItemOpen.Size = new Size(192, 22);
			menuItemOpen.Text = "&Open";
			menuItemOpen.Click += new EventHandler(OnFileOpen);
			// menuItemSave
			menuItemSave.Name = "saveToolStripMenuItem";
			menuItemSave.ShortcutKeys = Keys.Control | Keys.S;
			menuItemSave.Size = new Size(192, 22);
			menuItemSave.Text = "&Save";
			menuItemSave.Click += new EventHandler(OnFileSave);
			// menuItemImport
			menuItemImport.Name = "importPreviousVToolStripMenuItem";
			menuItemImport.Size = new Size(192, 22);
			menuItemImport.Text = "&Import DataFile";
			menuItemImport.Click += new EventHandler(OnFileImportPreviousVersion);
			// menuItemPassword
			menuItemPassword.Name = "passwordMenuItem";
			menuItemPassword.Size = new Size(192, 22);
			menuItemPassword.Text = "Pass&word";
			menuItemPassword.Click += new EventHandler(OnMenuPassword);
			// menuSeparator2
			menuSeparator2.Name = "toolStripSeparator2";
			menuSeparator2.Size = new Size(189, 6);
			// menuItemPrintManager
			menuItemPrintManager.Name = "previewToolStripMenuItem";
			menuItemPrintManager.ShortcutKeys = Keys.Control | Keys.M;
			menuItemPrintManager.Size = new Size(192, 22);
			menuItemPrintManager.Text = "Print &Manager";
			menuItemPrintManager.Click += new EventHandler(OnPrintManager);
			// menuItemPrint
			menuItemPrint.Name = "printToolStripMenuItem";
			menuItemPrint.ShortcutKeys = Keys.Control | Keys.P;
			menuItemPrint.Size = new Size(192, 22);
			menuItemPrint.Text = "&Print";
			menuItemPrint.Click += new EventHandler(OnMenuPrint);
			// menuSeparator1
			menuSeparator1.Name = "toolStripSeparator1";
			menuSeparator1.Size = new Size(189, 6);
			// menuItemExit
			menuItemExit.Name = "exitToolStripMenuItem";
			menuItemExit.Size = new Size(192, 22);
			menuItemExit.Text = "E&xit";
			menuItemExit.Click += new EventHandler(OnExit);
			// menuItemTools
			menuItemTools.DropDownItems.AddRange(new ToolStripItem[] {
				menuItemManagers,
				menuItemActions,
				menuItemOptions});
			menuItemTools.Name = "toolsToolStripMenuItem";
			menuItemTools.Size = new Size(44, 20);
			menuItemTools.Text = "&Tools";
			menuItemTools.DropDownOpening += new EventHandler(OnOpeningToolsMenu);
			// menuItemManagers
			menuItemManagers.DropDownItems.AddRange(new ToolStripItem[] {
				menuItemCategoryManager,
				menuItemLocationManager,
				menuItemProviderManager,
				menuItemPolicyManager,
				menuItemWhoGetsWhat});
			menuItemManagers.Name = "managersToolStripMenuItem";
			menuItemManagers.Size = new Size(132, 22);
			menuItemManagers.Text = "&Managers";
			// menuItemCategoryManager
			menuItemCategoryManager.Name = "categoryManagerToolStripMenuItem";
			menuItemCategoryManager.Size = new Size(206, 22);
			menuItemCategoryManager.Text = "&Category Manager";
			menuItemCategoryManager.Click += new EventHandler(OnMenuCategory);
			// menuItemLocationManager
			menuItemLocationManager.Name = "locationManagerToolStripMenuItem";
			menuItemLocationManager.Size = new Size(206, 22);
			menuItemLocationManager.Text = "&Location Manager";
			menuItemLocationManager.Click += new EventHandler(OnMenuLocation);
			// menuItemProviderManager
			menuItemProviderManager.Name = "providerManagerToolStripMenuItem";
			menuItemProviderManager.Size = new Size(206, 22);
			menuItemProviderManager.Text = "P&rovider Manager";
			menuItemProviderManager.Click += new EventHandler(OnMenuProvider);
			// menuItemPolicyManager
			menuItemPolicyManager.Name = "policyManagerToolStripMenuItem1";
			menuItemPolicyManager.Size = new Size(206, 22);
			menuItemPolicyManager.Text = "&Policy Manager";
			menuItemPolicyManager.Click += new EventHandler(OnMenuPolicy);
			// menuItemWhoGetsWhat
			menuItemWhoGetsWhat.Name = "whoGetsWhatManagerToolStripMenuItem1";
			menuItemWhoGetsWhat.Size = new Size(206, 22);
			menuItemWhoGetsWhat.Text = "&Who Gets What Manager";
			menuItemWhoGetsWhat.Click += new EventHandler(OnMenuHeir);
			// menuItemActions
			menuItemActions.DropDownItems.AddRange(new ToolStripItem[] {
				menuItemAdjustValuation,
				menuItemSetBeneficiary,
				menuItemSetInsurance,
				menuItemSetCondition,
				menuItemReceiptLocation,
				menuItemSetValuationType});
			menuItemActions.Name = "actionsToolStripMenuItem";
			menuItemActions.Size = new Size(132, 22);
			menuItemActions.Text = "&Actions";
			menuItemActions.DropDownOpening += new EventHandler(OnActions);
			// menuItemAdjustValuation
			menuItemAdjustValuation.Name = "adjustValuationToolStripMenuItem";
			menuItemAdjustValuation.Size = new Size(175, 22);
			menuItemAdjustValuation.Text = "&Adjust Valuation";
			menuItemAdjustValuation.Click += new EventHandler(OnMenuAdjustValuation);
			// menuItemSetBeneficiary
			menuItemSetBeneficiary.Name = "heirToolStripMenuItem";
			menuItemSetBeneficiary.Size = new Size(175, 22);
			menuItemSetBeneficiary.Text = "Set &Beneficiary";
			menuItemSetBeneficiary.Click += new EventHandler(OnMenuSetBeneficiary);
			// menuItemSetInsurance
			menuItemSetInsurance.Name = "insuranceToolStripMenuItem";
			menuItemSetInsurance.Size = new Size(175, 22);
			menuItemSetInsurance.Text = "Set &Insurance";
			menuItemSetInsurance.Click += new EventHandler(OnMenuSetInsurance);
			// menuItemSetCondition
			menuItemSetCondition.Name = "conditionToolStripMenuItem";
			menuItemSetCondition.Size = new Size(175, 22);
			menuItemSetCondition.Text = "Set &Condition";
			menuItemSetCondition.Click += new EventHandler(OnMenuSetCondition);
			// menuItemReceiptLocation
			menuItemReceiptLocation.Name = "rLocationToolStripMenuItem";
			menuItemReceiptLocation.Size = new Size(175, 22);
			menuItemReceiptLocation.Text = "&Receipt Location";
			menuItemReceiptLocation.Click += new EventHandler(OnMenuSetReceiptLocation);
			// menuItemSetValuationType
			menuItemSetValuationType.Name = "setValuationTypeToolStripMenuItem";
			menuItemSetValuationType.Size = new Size(175, 22);
			menuItemSetValuationType.Text = "Set &Valuation Type";
			menuItemSetValuationType.Click += new EventHandler(OnMenuSetValuationType);
			// menuItemOptions
			menuItemOptions.Name = "optionsToolStripMenuItem";
			menuItemOptions.Size = new Size(132, 22);
			menuItemOptions.Text = "&Options";
			menuItemOptions.Click += new EventHandler(OnOptions);
			// menuItemHelp
			menuItemHelp.DropDownItems.AddRange(new ToolStripItem[] {
				menuItemHelpContents,
				menuItemTips,
				menuItemRegister,
				menuItemAbout});
			menuItemHelp.Name = "helpToolStripMenuItem";
			menuItemHelp.Size = new Size(40, 20);
			menuItemHelp.Text = "&Help";
			// menuItemHelpContents
			menuItemHelpContents.Name = "MenuItemHelpContents";
			menuItemHelpContents.ShortcutKeys = Keys.Control | Keys.F1;
			menuItemHelpContents.Size = new Size(197, 22);
			menuItemHelpContents.Text = "&Help Contents";
			menuItemHelpContents.Click += new EventHandler(OnHelpContents);
			// menuItemTips
			menuItemTips.Name = "MenuItemTips";
			menuItemTips.Size = new Size(197, 22);
			menuItemTips.Text = "&Tips";
			menuItemTips.Click += new EventHandler(OnMenuTips);
			// menuItemRegister
			menuItemRegister.Name = "MenuItemRegister";
			menuItemRegister.Size = new Size(197, 22);
			menuItemRegister.Text = "&Registration Request";
			menuItemRegister.Click += new EventHandler(OnMenuRegister);
			// menuItemAbout
			menuItemAbout.Name = "MenuItemAbout";
			menuItemAbout.Size = new Size(197, 22);
			menuItemAbout.Text = "&About";
			menuItemAbout.Click += new EventHandler(OnMenuAbout);
			// panelHeader
			panelHeader.BackColor = SystemColors.ActiveCaption;
			panelHeader.Controls.Add(plaqueExpiry);
			panelHeader.Controls.Add(panelButtons);
			panelHeader.Dock = DockStyle.Top;
			panelHeader.Location = new Point(0, 24);
			panelHeader.Name = "_hdrPanel";
			panelHeader.Size = new Size(592, 40);
			panelHeader.TabIndex = 5;
			// plaqueExpiry
			plaqueExpiry.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			plaqueExpiry.BorderColor = Color.White;
			plaqueExpiry.BorderWidth = 1;
			plaqueExpiry.Caption = "EXPIRED";
			plaqueExpiry.CurveFactor = 0.15f;
			plaqueExpiry.Font = new Font("Microsoft Sans Serif", 6.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			plaqueExpiry.Location = new Point(520, 11);
			plaqueExpiry.Name = "wdPlaquePanel1";
			plaqueExpiry.PanelColor = Color.Coral;
			plaqueExpiry.Size = new Size(60, 16);
			plaqueExpiry.TabIndex = 3;
			// panelButtons
			panelButtons.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			panelButtons.Controls.Add(btnDetail);
			panelButtons.Controls.Add(btnReport);
			panelButtons.Location = new Point(8, 0);
			panelButtons.Name = "panelButtons";
			panelButtons.Size = new Size(274, 40);
			panelButtons.TabIndex = 2;
			// btnDetail
			btnDetail.BackColor = SystemColors.ActiveCaption;
			btnDetail.CornerRadius = 4;
			btnDetail.FlatAppearance.BorderColor = Color.Gray;
			btnDetail.FlatAppearance.MouseDownBackColor = SystemColors.ActiveCaption;
			btnDetail.FlatAppearance.MouseOverBackColor = SystemColors.GradientInactiveCaption;
			btnDetail.FlatStyle = FlatStyle.Flat;
			btnDetail.Image = (Image)resources.GetObject("btnDetail.Image");
			btnDetail.ImageAlign = ContentAlignment.MiddleLeft;
			btnDetail.Location = new Point(2, 3);
			btnDetail.Name = "btnDetail";
			btnDetail.Size = new Size(111, 34);
			btnDetail.TabIndex = 0;
			btnDetail.Text = "&Detail";
			btnDetail.TextAlign = ContentAlignment.MiddleRight;
			btnDetail.UseVisualStyleBackColor = false;
			// btnReport
			btnReport.BackColor = SystemColors.ActiveCaption;
			btnReport.CornerRadius = 4;
			btnReport.FlatAppearance.BorderColor = Color.Gray;
			btnReport.FlatAppearance.MouseDownBackColor = SystemColors.ActiveCaption;
			btnReport.FlatAppearance.MouseOverBackColor = SystemColors.GradientInactiveCaption;
			btnReport.FlatStyle = FlatStyle.Flat;
			btnReport.Image = (Image)resources.GetObject("btnReport.Image");
			btnReport.ImageAlign = ContentAlignment.MiddleRight;
			btnReport.Location = new Point(146, 3);
			btnReport.Name = "btnReport";
			btnReport.Size = new Size(113, 34);
			btnReport.TabIndex = 1;
			btnReport.Text = "&Report";
			btnReport.TextAlign = ContentAlignment.MiddleLeft;
			btnReport.UseVisualStyleBackColor = false;
			// lowerPanel
			lowerPanel.Controls.Add(_itemPanel);
			lowerPanel.Controls.Add(_reportPanel);
			lowerPanel.Dock = DockStyle.Fill;
			lowerPanel.Location = new Point(0, 64);
			lowerPanel.Name = "_lowerPanel";
			lowerPanel.Size = new Size(592, 362);
			lowerPanel.TabIndex = 6;
			// _itemPanel
			_itemPanel.Location = new Point(0, 0);
			_itemPanel.Name = "_detailCtrl";
			_itemPanel.Size = new Size(336, 368);
			_itemPanel.TabIndex = 0;
			// _reportPanel
			((Control)_reportPanel).BackColor = SystemColors.Control;
			_reportPanel.GroupCaption = null;
			stringFormat.Alignment = StringAlignment.Far;
			stringFormat.FormatFlags = StringFormatFlags.NoWrap;
			stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;
			_reportPanel.ItemStringFormat = stringFormat;
			_reportPanel.IsDrilledDown = false;
			_reportPanel.HeaderRowColor = Color.Empty;
			_reportPanel.BackColor = Color.FromArgb(250, 250, 250);
			_reportPanel.Location = new Point(361, 18);
			_reportPanel.Name = "_reportCtrl";
			_reportPanel.Size = new Size(204, 322);
			_reportPanel.TabIndex = 1;
			// MainForm
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.AppWorkspace;
			this.ClientSize = new Size(592, 426);
			this.Controls.Add(lowerPanel);
			this.Controls.Add(panelHeader);
			this.Controls.Add(menuStrip);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Name = "pioForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "PIO 2";
			menuStrip.ResumeLayout(false);
			menuStrip.PerformLayout();
			panelHeader.ResumeLayout(false);
			panelButtons.ResumeLayout(false);
			lowerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
