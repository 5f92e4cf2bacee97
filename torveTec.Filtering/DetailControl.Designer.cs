using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using torveTec.wdTabs;
using torveTec.wdPout;

namespace torveTec.Filtering {
	public class DetailControl : UserControl {

		private InventoryDataSet _dataSet;

		#region Accessors

		internal torveTec.wdPout.wdPoutBase GetPout() {
			return this.wdPoutBar1.Pout;
		}

		internal CategoryManager GetLocationManager() {
			return this._locationManager;
		}

		internal CategoryManager GetCategoryManager() {
			return this._categoryManager;
		}

		internal ProviderManager GetProviderManager() {
			return this._providerManager;
		}

		internal PolicyManager GetPolicyManager() {
			return this._policyManager;
		}

		internal BeneficiaryManager GetBeneficiaryManager() {
			return this._beneficiaryManager;
		}

		#endregion

		#region Class Initialize and Clean Up

		public DetailControl() {

			this.InitializeComponent();

			//InitializeComponent() must be called first
			this.SetStyle(ControlStyles.UserPaint | 
			              ControlStyles.AllPaintingInWmPaint | 
						  ControlStyles.OptimizedDoubleBuffer, true);

			// Handle Pout events
			this.wdPoutBar1.Pout.ActivePageChanged += 
				new EventHandler(On_Pout_ActivePageChanged);
			wdPoutRight1.PinStateChanged += 
				new EventHandler(On_Pout_PinStateChanged);
			wdPoutRight1.ResizerEnd += 
				new EventHandler(On_Pout_ResizerEnd);
		}//end Constructor

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}//end Dispose

		#endregion

		#region Data and Managers

		internal void Startup() {
			((MainForm)this.TopLevelControl).FileRequired += new EventHandler(On_MainForm_FileRequired);
			this._itemCtrl.SubscribeToFileRequired();
			this.GetCategoryManager().RegisterHelp();
			this.GetLocationManager().RegisterHelp();
			this.GetProviderManager().InitializeHelp();
			this.GetPolicyManager().ConfigureHelp();
			this.GetBeneficiaryManager().InitializeHelp();
		}

		internal void SetDataSet(ref InventoryDataSet data) {
			this._dataSet = data;
			this._itemCtrl.BindDataSet(ref this._dataSet);
			this.GetCategoryManager().SetTable(this._dataSet.CategoryTable);
			this.GetLocationManager().SetTable(this._dataSet.LocationTable);
			this.GetProviderManager().BindProviders(this._dataSet);
			this.GetPolicyManager().BindPolicies(this._dataSet);
			this.GetBeneficiaryManager().BindDataSource(this._dataSet);
		}

		internal void SetStartPosition() {
			this.GetCategoryManager().BindList();
			this.GetLocationManager().BindList();
			this.GetProviderManager().ResetFilter();
			this.GetPolicyManager().ApplyRowFilters();
			this.GetBeneficiaryManager().ResetPosition();
			this._itemCtrl.RefreshItemView();
		}

		internal void SetActiveItem(int id) {
			this._itemCtrl.SelectItemById(id);
			((MainForm)this.TopLevelControl).ActivateView(this);
		}

		internal void Preview() {
			this._itemCtrl.ShowPrintPreview();
		}

		internal void Print() {
			this._itemCtrl.ShowPrintDialog();
		}

		#endregion

		#region Event Handlers

		private void On_MainForm_Shown(object sender, EventArgs e) {
			if (wdPoutRight1.InitiallyCollapsed && !this.DesignMode) {
				wdPoutRight1.Collapsed = true;
				wdPoutRight1.Location = new Point(wdPoutRight1.AnchorBar.Left, 0);
			}
			this.RestorePoutState();
		}

		private void On_MainForm_FileRequired(object sender, EventArgs e) {
			this.SavePoutState();
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			if (!this.DesignMode) {
				((MainForm)this.TopLevelControl).Shown += new EventHandler(On_MainForm_Shown);
			}
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			this.ArrangeControls();
		}

		private void On_Pout_ResizerEnd(object sender, EventArgs e) {
			this.ArrangeControls();
		}

		private void On_Pout_PinStateChanged(object sender, EventArgs e) {
			this.ArrangeControls();
		}

		private void On_Pout_ActivePageChanged(object sender, EventArgs e) {
			this.wdPoutBar1.Pout.Caption = string.Format("{0} Manager", this.wdPoutBar1.Pout.Caption);
		}

		#endregion

		#region Pout State and Layout

		private void RestorePoutState() {
			if (((MainForm)this.TopLevelControl).PIOSettings.PoutMgr == null) {
				return;
			}
			string state = ((MainForm)this.TopLevelControl).PIOSettings.PoutMgr;
			int width;
			string[] parts = state.Split(new char[] { ',' });
			int.TryParse(parts[0], out width);
			if (width > wdPoutRight1.MinimumResize) {
				wdPoutRight1.Width = width;
			}
			if (parts.Length > 1 && parts[1].ToLower() == "true") {
				wdPoutRight1.Pin();
				wdPoutRight1.SetActivePage(0);
			}
		}

		private void SavePoutState() {
			((MainForm)this.TopLevelControl).PIOSettings.PoutMgr = string.Format("{0},{1}", wdPoutRight1.Width, wdPoutRight1.Pinned);
		}

		private void ArrangeControls() {
			wdPoutRight1.Location = new Point(wdPoutRight1.AnchorBar.Left - (wdPoutRight1.Pinned || !wdPoutRight1.Collapsed ? wdPoutRight1.Width : 0), 0);
			this._panelDetail.Location = new Point(0, 0);
			this._panelDetail.Size = new Size(this.Width - this.wdPoutBar1.Width - (wdPoutRight1.Pinned ? wdPoutRight1.Width : 0), this.Height);
			this._itemCtrl.Location = new Point(Math.Max(0, (this._panelDetail.Width - this._itemCtrl.Width) / 2), Math.Max(0, (this._panelDetail.Height - this._itemCtrl.Height) / 2));
		}

		#endregion

		#region InitializeComponent

		private System.ComponentModel.IContainer components;
		private torveTec.wdPout.wdPoutBar wdPoutBar1;
		private torveTec.wdPout.wdPoutRight wdPoutRight1;
		private torveTec.wdPout.wdPoutPage wdPoutPageLocation;
		private torveTec.wdPout.wdPoutPage wdPoutPageCategory;
		private torveTec.wdPout.wdPoutPage wdPoutPageProvider;
		private torveTec.wdPout.wdPoutPage _pagePolicies;
		private torveTec.wdPout.wdPoutPage _pageHeirs;
		private CategoryManager _locationManager;
		private CategoryManager _categoryManager;
		private System.Windows.Forms.Panel _panelDetail;
		private ItemCtrl _itemCtrl;
		private ProviderManager _providerManager;
		private PolicyManager _policyManager;
		private BeneficiaryManager _beneficiaryManager;
		private System.Windows.Forms.ImageList _imageList20;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailControl));
			this._panelDetail = new System.Windows.Forms.Panel();
			this._itemCtrl = new torveTec.Filtering.ItemCtrl();
			this.wdPoutBar1 = new torveTec.wdPout.wdPoutBar();
			this.wdPoutRight1 = new torveTec.wdPout.wdPoutRight();
			this.wdPoutPageLocation = new torveTec.wdPout.wdPoutPage();
			this._locationManager = new torveTec.Filtering.CategoryManager();
			this.wdPoutPageCategory = new torveTec.wdPout.wdPoutPage();
			this._categoryManager = new torveTec.Filtering.CategoryManager();
			this.wdPoutPageProvider = new torveTec.wdPout.wdPoutPage();
			this._providerManager = new torveTec.Filtering.ProviderManager();
			this._pagePolicies = new torveTec.wdPout.wdPoutPage();
			this._policyManager = new torveTec.Filtering.PolicyManager();
			this._pageHeirs = new torveTec.wdPout.wdPoutPage();
			this._beneficiaryManager = new torveTec.Filtering.BeneficiaryManager();
			this._imageList20 = new System.Windows.Forms.ImageList(this.components);
			this._panelDetail.SuspendLayout();
			this.wdPoutRight1.SuspendLayout();
			this.wdPoutPageLocation.SuspendLayout();
			this.wdPoutPageCategory.SuspendLayout();
			this.wdPoutPageProvider.SuspendLayout();
			this._pagePolicies.SuspendLayout();
			this._pageHeirs.SuspendLayout();
			this.SuspendLayout();
			// 
			// _panelDetail
			// 
			this._panelDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left)));
			this._panelDetail.AutoScroll = true;
			this._panelDetail.BackColor = System.Drawing.SystemColors.Control;
			this._panelDetail.Controls.Add(this._itemCtrl);
			this._panelDetail.Location = new System.Drawing.Point(3, 0);
			this._panelDetail.Name = "_panelDetail";
			this._panelDetail.Size = new System.Drawing.Size(575, 423);
			this._panelDetail.TabIndex = 2;
			// 
			// _itemCtrl
			// 
			this._itemCtrl.BackColor = System.Drawing.SystemColors.Control;
			this._itemCtrl.Location = new System.Drawing.Point(0, 0);
			this._itemCtrl.Name = "_itemCtrl";
			this._itemCtrl.Size = new System.Drawing.Size(572, 350);
			this._itemCtrl.TabIndex = 0;
			// 
			// wdPoutBar1
			// 
			this.wdPoutBar1.BackColor = System.Drawing.Color.Gainsboro;
			this.wdPoutBar1.Dock = System.Windows.Forms.DockStyle.Right;
			this.wdPoutBar1.Location = new System.Drawing.Point(584, 0);
			this.wdPoutBar1.Name = "wdPoutBarManagers";
			this.wdPoutBar1.Pout = this.wdPoutRight1;
			this.wdPoutBar1.Size = new System.Drawing.Size(24, 426);
			this.wdPoutBar1.TabIndex = 0;
			// 
			// wdPoutRight1
			// 
			this.wdPoutRight1.AnchorBar = this.wdPoutBar1;
			this.wdPoutRight1.BackColor = System.Drawing.SystemColors.Control;
			this.wdPoutRight1.Caption = "Beneficiary";
			this.wdPoutRight1.CaptionColor = System.Drawing.Color.Gainsboro;
			this.wdPoutRight1.CaptionHeight = 24;
			this.wdPoutRight1.Controls.Add(this._pageHeirs);
			this.wdPoutRight1.Controls.Add(this.wdPoutPageLocation);
			this.wdPoutRight1.Controls.Add(this.wdPoutPageCategory);
			this.wdPoutRight1.Controls.Add(this.wdPoutPageProvider);
			this.wdPoutRight1.Controls.Add(this._pagePolicies);
			this.wdPoutRight1.Glyphs = this._imageList20;
			this.wdPoutRight1.GradientAngle = 0F;
			this.wdPoutRight1.GradientColor1 = System.Drawing.Color.LightGray;
			this.wdPoutRight1.GradientColor2 = System.Drawing.Color.WhiteSmoke;
			this.wdPoutRight1.InitiallyCollapsed = true;
			this.wdPoutRight1.Location = new System.Drawing.Point(418, 0);
			this.wdPoutRight1.MaximumPageSize = 250;
			this.wdPoutRight1.MinimumPageSize = 150;
			this.wdPoutRight1.Name = "wdPoutRight1";
			this.wdPoutRight1.NoPinIndex = 2;
			this.wdPoutRight1.PagePadding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.wdPoutRight1.Pages.AddRange(new torveTec.wdPout.wdPoutPage[] {
            this.wdPoutPageLocation,
            this.wdPoutPageCategory,
            this.wdPoutPageProvider,
            this._pagePolicies,
            this._pageHeirs});
			this.wdPoutRight1.PinIndex = 0;
			this.wdPoutRight1.ResizerColor = System.Drawing.Color.SeaGreen;
			this.wdPoutRight1.Size = new System.Drawing.Size(166, 426);
			this.wdPoutRight1.StrokeColor = System.Drawing.Color.LightSlateGray;
			this.wdPoutRight1.TabGradientAngle = 0F;
			this.wdPoutRight1.TabGradientColor1 = System.Drawing.Color.Silver;
			this.wdPoutRight1.TabGradientColor2 = System.Drawing.Color.White;
			this.wdPoutRight1.TabIndex = 1;
			this.wdPoutRight1.TabStrokeColor = System.Drawing.Color.LightSlateGray;
			this.wdPoutRight1.TabTextColor = System.Drawing.Color.Black;
			// 
			// wdPoutPageLocation
			// 
			this.wdPoutPageLocation.BorderColor = System.Drawing.SystemColors.GradientActiveCaption;
			this.wdPoutPageLocation.Controls.Add(this._locationManager);
			this.wdPoutPageLocation.Glyphs = null;
			this.wdPoutPageLocation.IsVertical = true;
			this.wdPoutPageLocation.Location = new System.Drawing.Point(4, 25);
			this.wdPoutPageLocation.Name = "wdPoutPageLocation";
			this.wdPoutPageLocation.Size = new System.Drawing.Size(161, 401);
			this.wdPoutPageLocation.TabIndex = 1;
			this.wdPoutPageLocation.TabTitle = "Location";
			this.wdPoutPageLocation.Title = "Location";
			// 
			// _locationManager
			// 
			this._locationManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this._locationManager.Location = new System.Drawing.Point(0, 0);
			this._locationManager.Name = "_locationManager";
			this._locationManager.Padding = new System.Windows.Forms.Padding(6);
			this._locationManager.Size = new System.Drawing.Size(161, 401);
			this._locationManager.TabIndex = 0;
			// 
			// wdPoutPageCategory
			// 
			this.wdPoutPageCategory.BorderColor = System.Drawing.SystemColors.GradientActiveCaption;
			this.wdPoutPageCategory.Controls.Add(this._categoryManager);
			this.wdPoutPageCategory.Glyphs = null;
			this.wdPoutPageCategory.IsVertical = true;
			this.wdPoutPageCategory.Location = new System.Drawing.Point(4, 25);
			this.wdPoutPageCategory.Name = "wdPoutPageCategory";
			this.wdPoutPageCategory.Size = new System.Drawing.Size(161, 401);
			this.wdPoutPageCategory.TabIndex = 2;
			this.wdPoutPageCategory.TabTitle = "Category";
			this.wdPoutPageCategory.Title = "Category";
			// 
			// _categoryManager
			// 
			this._categoryManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this._categoryManager.Location = new System.Drawing.Point(0, 0);
			this._categoryManager.Name = "_categoryManager";
			this._categoryManager.Padding = new System.Windows.Forms.Padding(6);
			this._categoryManager.Size = new System.Drawing.Size(161, 401);
			this._categoryManager.TabIndex = 0;
			// 
			// wdPoutPageProvider
			// 
			this.wdPoutPageProvider.BorderColor = System.Drawing.SystemColors.GradientActiveCaption;
			this.wdPoutPageProvider.Controls.Add(this._providerManager);
			this.wdPoutPageProvider.Glyphs = null;
			this.wdPoutPageProvider.IsVertical = true;
			this.wdPoutPageProvider.Location = new System.Drawing.Point(4, 25);
			this.wdPoutPageProvider.Name = "wdPoutPageProvider";
			this.wdPoutPageProvider.Size = new System.Drawing.Size(161, 401);
			this.wdPoutPageProvider.TabIndex = 3;
			this.wdPoutPageProvider.TabTitle = "Provider";
			this.wdPoutPageProvider.Title = "Provider";
			// 
			// _providerManager
			// 
			this._providerManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this._providerManager.Location = new System.Drawing.Point(0, 0);
			this._providerManager.Name = "_providerManager";
			this._providerManager.Size = new System.Drawing.Size(161, 401);
			this._providerManager.TabIndex = 0;
			// 
			// _pagePolicies
			// 
			this._pagePolicies.BorderColor = System.Drawing.SystemColors.GradientActiveCaption;
			this._pagePolicies.Controls.Add(this._policyManager);
			this._pagePolicies.Glyphs = null;
			this._pagePolicies.IsVertical = true;
			this._pagePolicies.Location = new System.Drawing.Point(4, 25);
			this._pagePolicies.Name = "wdPoutPagePolicy";
			this._pagePolicies.Size = new System.Drawing.Size(161, 401);
			this._pagePolicies.TabIndex = 4;
			this._pagePolicies.TabTitle = "Policy";
			this._pagePolicies.Title = "Policy";
			// 
			// _policyManager
			// 
			this._policyManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this._policyManager.PolicyView = null;
			this._policyManager.Location = new System.Drawing.Point(0, 0);
			this._policyManager.Name = "_policyManager";
			this._policyManager.Size = new System.Drawing.Size(161, 401);
			this._policyManager.TabIndex = 0;
			// 
			// _pageHeirs
			// 
			this._pageHeirs.BorderColor = System.Drawing.SystemColors.GradientActiveCaption;
			this._pageHeirs.Controls.Add(this._beneficiaryManager);
			this._pageHeirs.Glyphs = null;
			this._pageHeirs.IsVertical = true;
			this._pageHeirs.Location = new System.Drawing.Point(4, 25);
			this._pageHeirs.Name = "wdPoutPageHeirs";
			this._pageHeirs.Size = new System.Drawing.Size(161, 401);
			this._pageHeirs.TabIndex = 5;
			this._pageHeirs.TabTitle = "Heirs";
			this._pageHeirs.Title = "Beneficiary";
			// 
			// _beneficiaryManager
			// 
			this._beneficiaryManager.AutoScroll = true;
			this._beneficiaryManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this._beneficiaryManager.Location = new System.Drawing.Point(0, 0);
			this._beneficiaryManager.Name = "_beneficiaryManager";
			this._beneficiaryManager.Size = new System.Drawing.Size(161, 401);
			this._beneficiaryManager.TabIndex = 0;
			// 
			// _imageList20
			// 
			this._imageList20.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20.ImageStream")));
			this._imageList20.TransparentColor = System.Drawing.Color.Transparent;
			this._imageList20.Images.SetKeyName(0, "Pinned.png");
			this._imageList20.Images.SetKeyName(1, "PinnedH.png");
			this._imageList20.Images.SetKeyName(2, "NotPinned.png");
			this._imageList20.Images.SetKeyName(3, "NotPinnedH.png");
			// 
			// DetailCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.wdPoutBar1);
			this.Controls.Add(this.wdPoutRight1);
			this.Controls.Add(this._panelDetail);
			this.Name = "DetailCtrl";
			this.Size = new System.Drawing.Size(608, 426);
			this._panelDetail.ResumeLayout(false);
			this.wdPoutRight1.ResumeLayout(false);
			this.wdPoutPageLocation.ResumeLayout(false);
			this.wdPoutPageCategory.ResumeLayout(false);
			this.wdPoutPageProvider.ResumeLayout(false);
			this._pagePolicies.ResumeLayout(false);
			this._pageHeirs.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}//end class 
}//end namespace
