/*
 * Edits one inventory item at a time from the dataset's items table, across detail, images and
 * policies tabs, and prints that item as a report. BindDataSet must be called first. It sets
 * column defaults, adds a computed DISPLAY column to the beneficiary table, binds every box
 * through BindData, and only then takes the CurrencyManager that navigation, the handlers and
 * printing all read through. A change of position runs HandleNavigation and RefreshImages, which
 * refill the insurance, warranty, beneficiary and image parts from the current row. Column and row
 * events on the items, policy and warranty tables keep the check boxes and the main form's status
 * panel in step, and are ignored while the main form reports it is loading. Printing draws the
 * detail block on the first page and then pages of images, with PageCount and PrintPrintPage
 * sharing the image counters.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using torveTec.wdCtrl;
using torveTec.wdTabs;

using System.Drawing.Printing;
using System.Collections.Generic;
using torveTec.wdUtils;
using System.Drawing;
using System.IO;

namespace torveTec.Filtering
{
	public class ItemCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The dataset given to BindDataSet; every binding, view and lookup here reads it, so
		/// nothing in this control works before that call.
		/// </summary>
		private InventoryDataSet mDS;
		/// <summary>
		/// Position manager for the items table, taken from this control's BindingContext; Position
		/// -1 means no current item, which several handlers check before casting Current.
		/// </summary>
		private CurrencyManager mItemMgr;
		/// <summary>
		/// Created in the constructor with this control and handed with the print document to the
		/// previewer in ShowPrintPreview.
		/// </summary>
		private BindingCountSource _countSource;

		private int _currentRow;
		/// <summary>
		/// Pages drawn so far in the current print job; page 0 is the only one that carries the
		/// detail block.
		/// </summary>
		private int _currentPage;
		/// <summary>
		/// Image rows of the item being printed; set by ShowPrintPreview before previewing and
		/// again when page 0 is drawn, and read by PageCount.
		/// </summary>
		private int _imageCount;
		/// <summary>
		/// Images drawn so far in the job, so each page's DrawImages carries on from the next
		/// image.
		/// </summary>
		private int _imagesRendered;
		private int m_NoOfPages;

		/// <summary>
		/// Policy rows with TYPE = 0, sorted by NAME; the list cbPolicy offers.
		/// </summary>
		private DataView mPolicyListView;
		/// <summary>
		/// Narrowed to the policy chosen for the current item; RefreshPolicyCtrl shows its first
		/// row.
		/// </summary>
		private DataView mPoliciesView;

		PrintDocument _printDocument = new PrintDocument();

		/// <summary>
		/// Height of one printed line in page units; the detail grid places its rows two lines
		/// apart.
		/// </summary>
		int _lineHeight = 20;
		/// <summary>
		/// Space each printed image gets; DrawImages draws its frame 10 units smaller in each
		/// direction and adds two caption lines below.
		/// </summary>
		Size _imageBoxSize = new Size(150, 150);
		int _imageBoxMargin = 10;
		/// <summary>
		/// Printed column widths, left to right; GetCellBounds adds those before a column to find
		/// its left edge, e.g. column 2 starts 100 + 170 = 270 right of the left margin.
		/// </summary>
		int[] _columns = { 100, 170, 110, 100, 80, 70 };

		#region Controls
		private System.ComponentModel.IContainer components;
		private wdTabCtrl wdTabCtrl1;
		private wdTabPage wdTabPageDetail;
		private System.Windows.Forms.Panel panelDetail;
		private System.Windows.Forms.ComboBox cbCategory;
		private System.Windows.Forms.ComboBox cbLocation;
		private wdRoundedButton btnLocMgr;
		private wdRoundedButton btnCatMgr;
		private System.Windows.Forms.TextBox tbNote;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel panelText;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label11;
		private wdGroupBox panelValue;
		private System.Windows.Forms.ComboBox cbVType;
		private System.Windows.Forms.ComboBox cbCondition;
		private TextBoxDummy tbTotalValue;
		private System.Windows.Forms.DateTimePicker dtpVDate;
		private System.Windows.Forms.Label label6;
		private NumericTextBox tbValue;
		private System.Windows.Forms.TextBox tbSerial;
		private wdGroupBox panelPurchase;
		private System.Windows.Forms.TextBox tbReceiptLoc;
		private System.Windows.Forms.TextBox tbPFrom;
		private TextBoxDummy tbTotalCost;
		private System.Windows.Forms.DateTimePicker dtpPDate;
		private NumericTextBox tbCost;
		private System.Windows.Forms.TextBox tbQty;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbModel;
		private System.Windows.Forms.Label label1;
		private wdTabPage wdTabPageImages;
		private wdTabPage wdTabPagePolicies;
		private System.Windows.Forms.Panel panelInsurance;
		private System.Windows.Forms.CheckBox chqInsured;
		private wdGroupBox groupBoxIns;
		private wdRoundedButton btnPolicyMgr;
		private wdHorzLine wdHorzLine1;
		private System.Windows.Forms.Label lblIExpires;
		private System.Windows.Forms.Label lblPolicyNumber;
		private System.Windows.Forms.Label lblProvider;
		private System.Windows.Forms.Label lblIPolicyLocation;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.ComboBox cbPolicy;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private wdGroupBox wdGroupBox1;
		private System.Windows.Forms.CheckBox chkAssigned;
		private wdRoundedButton btnBeneficiaryMgr;
		private System.Windows.Forms.ComboBox cbBeneficiary;
		private wdRoundedButton btnLast;
		private wdRoundedButton btnNext;
		private wdRoundedButton btnPrev;
		private wdRoundedButton btnFirst;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.ImageList imageList20;
		private WarrantyControl _warrantyCtrl;
		private ImageControl _imageCtrl;
		private System.Windows.Forms.ImageList imageList24;
		private System.Windows.Forms.Label lblItemDescPolicyPage;
		private System.Windows.Forms.Label lblItemDescImgPage;
		#endregion

		private void RefreshImages()
		{
			if (mItemMgr.Position != -1)
			{
				// ID is cast straight to int, so the current row must hold a non-null ID.
				_imageCtrl.LoadImages((int)((DataRowView)mItemMgr.Current)["ID"]);
			}
		}

		#region Data Binding
		/// <summary>
		/// Binds each detail box to a column of the current items row. UnBindData runs first so
		/// that calling this again does not add a second binding to the same property, which
		/// Windows Forms rejects with an exception.
		/// </summary>
		void BindData()
		{
			UnBindData();

			tbQty.DataBindings.Add(new Binding("TEXT", mDS, "items.Qty"));
			tbCost.DataBindings.Add(new Binding("TEXT", mDS, "items.cost"));
			tbValue.DataBindings.Add(new Binding("TEXT", mDS, "items.value"));

			dtpPDate.DataBindings.Add(new Binding("Value", mDS, "items.PURCHASED"));
			dtpVDate.DataBindings.Add(new Binding("Value", mDS, "items.valued"));

			tbDescription.DataBindings.Add(new Binding("TEXT", mDS, "items.description"));
			tbModel.DataBindings.Add(new Binding("TEXT", mDS, "items.model"));
			tbSerial.DataBindings.Add(new Binding("TEXT", mDS, "items.serial"));
			tbNote.DataBindings.Add(new Binding("TEXT", mDS, "items.note"));

			// The combo lists categories sorted by NAME, and SelectedValue carries the ID into
			// items.CAT_ID, so the row holds the id while the user sees the name.
			cbCategory.DataSource = new DataView(mDS.CategoryTable, "", "NAME", DataViewRowState.CurrentRows);
			cbCategory.DisplayMember = "NAME";
			cbCategory.ValueMember = "ID";
			cbCategory.DataBindings.Add("SelectedValue", mDS, "items.CAT_ID");

			cbLocation.DataSource = new DataView(mDS.LocationTable, "", "Name", DataViewRowState.CurrentRows);
			cbLocation.DisplayMember = "Name";
			cbLocation.ValueMember = "ID";
			cbLocation.DataBindings.Add("SelectedValue", mDS, "items.location_id");

			// Condition and valuation type are stored as the index picked in lists filled from
			// enum names in value order. Printing turns them back with Enum.GetName, so each
			// enum's values must run from 0 in steps of 1 for the two to agree.
			cbCondition.DataBindings.Add("SelectedIndex", mDS, "items.condition");
			cbVType.DataBindings.Add("SelectedIndex", mDS, "items.vtype");

			tbPFrom.DataBindings.Add("TEXT", mDS, "items.pfrom");
			tbReceiptLoc.DataBindings.Add("TEXT", mDS, "items.receipt_location");

			// Sorted by SURNAME but shown by the DISPLAY column that BindDataSet adds, so that
			// column must exist before this runs.
			cbBeneficiary.DataSource = new DataView(mDS.BeneficiaryTable, "", "SURNAME", DataViewRowState.CurrentRows);
			cbBeneficiary.DisplayMember = "DISPLAY";
			cbBeneficiary.ValueMember = "ID";
			cbBeneficiary.DataBindings.Add("SelectedValue", mDS, "items.beneficiary");


			// WireEventHanders also sets cbPolicy's list and binding, so it must run before the
			// loop below reads cbPolicy's DataSource and DataBindings[0].
			WireEventHanders();
			// Mono's combo refills whenever its list changes (loading, AcceptChanges, a new row) and
			// drops its selection, or takes a lone entry: each reads the item's value again.
			foreach (ComboBox box in new ComboBox[] { cbCategory, cbLocation, cbBeneficiary, cbPolicy })
				((DataView)box.DataSource).ListChanged += delegate { box.DataBindings[0].ReadValue(); };
			// Fetched after the bindings exist; BindingContext hands back the same manager for the
			// mDS and "items" pair that the "items.x" bindings use, so moving it moves every box.
			mItemMgr = (CurrencyManager)BindingContext[mDS, "items"];
		}


		/// <summary>
		/// Removes the binding from every box that BindData binds, so BindData can add them again.
		/// </summary>
		void UnBindData()
		{
			dtpPDate.DataBindings.Clear();
			dtpVDate.DataBindings.Clear();
			tbDescription.DataBindings.Clear();
			tbModel.DataBindings.Clear();
			tbSerial.DataBindings.Clear();
			tbNote.DataBindings.Clear();
			tbCost.DataBindings.Clear();
			tbValue.DataBindings.Clear();
			tbQty.DataBindings.Clear();

			cbCategory.DataBindings.Clear();
			cbLocation.DataBindings.Clear();
			cbCondition.DataBindings.Clear();
			cbVType.DataBindings.Clear();
			tbPFrom.DataBindings.Clear();
			tbReceiptLoc.DataBindings.Clear();
			cbBeneficiary.DataBindings.Clear();
			cbPolicy.DataBindings.Clear();
		}

		/// <summary>
		/// Hooks the table events that keep the check boxes and the status panel current, and
		/// builds the two policy views.
		/// </summary>
		void WireEventHanders()
		{
			mDS.ItemsTable.ColumnChanged += new DataColumnChangeEventHandler(mDS_items_ColumnChanged);
			mDS.PolicyTable.ColumnChanged += new DataColumnChangeEventHandler(mDS_policies_ColumnChanged);
			mDS.WarrantyTable.ColumnChanged += new DataColumnChangeEventHandler(mDS_warranties_ColumnChanged);
			// Row changes and deletions share one handler, which acts only on Add and Delete
			// actions.
			mDS.PolicyTable.RowChanged += new DataRowChangeEventHandler(mDS_expiry_RowAddedOrDeleted);
			mDS.WarrantyTable.RowChanged += new DataRowChangeEventHandler(mDS_expiry_RowAddedOrDeleted);
			mDS.PolicyTable.RowDeleted += new DataRowChangeEventHandler(mDS_expiry_RowAddedOrDeleted);
			mDS.WarrantyTable.RowDeleted += new DataRowChangeEventHandler(mDS_expiry_RowAddedOrDeleted);

			// Starts unfiltered; HandleNavigation and onPolicyChanged narrow it to one ID. Its
			// ListChanged reruns onPolicyChanged, so edits to policies refresh the labels shown.
			mPoliciesView = new DataView(mDS.PolicyTable, "", "", DataViewRowState.CurrentRows);
			mPoliciesView.ListChanged += new ListChangedEventHandler(onPoliciesChanged);

			mPolicyListView = new DataView(mDS.PolicyTable, "TYPE = 0", "NAME", DataViewRowState.CurrentRows);
			cbPolicy.DataSource = mPolicyListView;
			cbPolicy.DisplayMember = "Name";
			cbPolicy.ValueMember = "ID";
			cbPolicy.DataBindings.Add("SelectedValue", mDS, "items.ipolicy");
		}

		/// <summary>
		/// Recomputes both totals from the three boxes' text on each change. Text that fails to
		/// parse counts as 0, e.g. quantity 3 and cost 2.50 show 7.50, while an empty value box
		/// gives a total value of 0.00.
		/// </summary>
		private void ComputeValues_TextChanged(object sender, System.EventArgs e)
		{
			double quantity, cost, unitValue;

			double.TryParse(tbQty.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out quantity);
			double.TryParse(tbCost.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out cost);
			double.TryParse(tbValue.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out unitValue);

			decimal total = (decimal)(quantity * cost);
			tbTotalCost.Text = string.Format("{0:F}", total);
			total = (decimal)(quantity * unitValue);
			tbTotalValue.Text = string.Format("{0:F}", total);
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Builds the controls and wires every handler that needs no data; anything that reads mDS
		/// or mItemMgr must wait for BindDataSet.
		/// </summary>
		public ItemCtrl()
		{
			InitializeComponent();

			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.ResizeRedraw = false;

            foreach (String name in Enum.GetNames(typeof(ValuationKind)))
            {
				cbVType.Items.Add(name);
			}

			foreach (String name in Enum.GetNames(typeof(ItemCondition)))
            {
				cbCondition.Items.Add(name);
			}

			// All six item buttons share onNavigate, which tells them apart by sender.
			btnFirst.Click += new EventHandler(onNavigate);
			btnPrev.Click += new EventHandler(onNavigate);
			btnNext.Click += new EventHandler(onNavigate);
			btnLast.Click += new EventHandler(onNavigate);
			btnNew.Click += new EventHandler(onNavigate);
			btnDelete.Click += new EventHandler(onNavigate);

			btnCatMgr.Click += new EventHandler(OnCatMgr);
			btnLocMgr.Click += new EventHandler(OnLocMgr);
			btnPolicyMgr.Click += new EventHandler(onPolicyMgr);
			btnBeneficiaryMgr.Click += new EventHandler(onBeneficiaryMgr);

			tbQty.TextChanged += new EventHandler(ComputeValues_TextChanged);
			tbCost.TextChanged += new EventHandler(ComputeValues_TextChanged);
			tbValue.TextChanged += new EventHandler(ComputeValues_TextChanged);

			// Click fires only when the user toggles the box, so only a manual uncheck clears the
			// policy. CheckedChanged also follows the Checked values that HandleNavigation sets,
			// and it only enables or greys the group.
			chqInsured.Click += new EventHandler(onInsuredClick);
			chqInsured.CheckedChanged += new EventHandler(onInsuredChanged);

			cbPolicy.SelectedValueChanged += new EventHandler(onPolicyChanged);

			chkAssigned.Click += new EventHandler(onBeneficiaryClick);
			chkAssigned.CheckedChanged += new EventHandler(onBeneciaryChanged);

			cbBeneficiary.SelectedValueChanged += new EventHandler(onBenficiarySelectionChanged);

			_countSource = new BindingCountSource(this);

			// BeginPrint resets the counters before each job, so preview and print both start from
			// page 0.
			_printDocument.BeginPrint += new PrintEventHandler(PrintBeginPrint);
			_printDocument.PrintPage += new PrintPageEventHandler(PrintPrintPage);
		}
		#endregion

		#region Buttons
		/// <summary>
		/// Moves, adds or deletes for whichever button was clicked, then sets the buttons' enabled
		/// state from the new position and count.
		/// </summary>
		private void onNavigate(object sender, System.EventArgs e)
		{
			if (sender.Equals(btnFirst))
			{
				mItemMgr.Position = 0;
			}
			else
				if (sender.Equals(btnLast))
			{
				mItemMgr.Position = mItemMgr.Count - 1;
			}
			else
				if (sender.Equals(btnPrev))
			{
				Prev();
			}
			else
				if (sender.Equals(btnNext))
			{
				Next();
			}
			else
				if (sender.Equals(btnNew))
			{
				// AddNew appends a row that takes the column defaults from BindDataSet and makes
				// it current; the row stays a pending edit until EndCurrentEdit.
				mItemMgr.AddNew();

				// dirty hack!!!
				tbDescription.Focus();
			}
			else
				if (sender.Equals(btnDelete))
			{
				// The item is deleted only when the user answers OK.
				if (wdMsgBox.ShowIt("Are you sure you want to delete this item?", "Delete Item", wdMsgBoxButtons.OKCancel, wdMsgBoxImage.Question) == DialogResult.OK)
				{
					DeleteItem();
				}
			}
			EnableButtons();
		}

		/// <summary>
		/// Stays on the first item rather than going below 0.
		/// </summary>
		private void Prev()
		{
			if (mItemMgr.Position > 0)
				mItemMgr.Position--;
		}

		/// <summary>
		/// Stays on the last item rather than going past Count - 1.
		/// </summary>
		private void Next()
		{
			if (mItemMgr.Position < (mItemMgr.Count - 1))
				mItemMgr.Position++;
		}

		/// <summary>
		/// With one item both pairs are disabled, because position 0 is also Count - 1. With no
		/// items the tab control is disabled too, so no box can be edited without a current row.
		/// </summary>
		void EnableButtons()
		{
			btnFirst.Enabled = btnPrev.Enabled = (mItemMgr.Count > 0) && (mItemMgr.Position > 0);
			btnLast.Enabled = btnNext.Enabled = (mItemMgr.Count > 0) && (mItemMgr.Position < (mItemMgr.Count - 1));
			btnDelete.Enabled = mItemMgr.Count > 0;

			wdTabCtrl1.Enabled = mItemMgr.Count > 0;
		}
		#endregion

		#region form manipulation
		/// <summary>
		/// Casts TopLevelControl to MainForm, so it must be called once the control sits on that
		/// form; it is a step separate from BindDataSet.
		/// </summary>
		internal void SubscribeToFileRequired()
		{
			((MainForm)TopLevelControl).FileRequired += new EventHandler(onFileRequired);
		}

		/// <summary>
		/// Must run once, before any navigation or printing. A second call would add a second
		/// DISPLAY column, which the column collection refuses because the name is taken.
		/// </summary>
		internal void BindDataSet(ref InventoryDataSet ds)
		{
			mDS = ds;

			// Rows made by AddNew start with today's dates, zero quantity, cost, value and
			// condition, and -1 as the category id.
			mDS.ItemsTable.VALUEDColumn.DefaultValue = DateTime.Today;
			mDS.ItemsTable.PURCHASEDColumn.DefaultValue = DateTime.Today;
			mDS.ItemsTable.QTYColumn.DefaultValue = 0;
		    mDS.ItemsTable.COSTColumn.DefaultValue = 0;
			mDS.ItemsTable.VALUEColumn.DefaultValue = 0;
			mDS.ItemsTable.CONDITIONColumn.DefaultValue = 0;
			mDS.ItemsTable.CAT_IDColumn.DefaultValue = -1;

			// Joins the non-empty name parts with single spaces, e.g. FIRST 'A', MIDDLE '' and
			// SURNAME 'B' give 'A B'.
			string exp = @"IIF(FIRST <> '', FIRST+' ', '') + IIF(MIDDLE <> '', MIDDLE+' ', '') + SURNAME";
			DataColumn column = new DataColumn("DISPLAY", typeof(string), exp, MappingType.Hidden);
			mDS.BeneficiaryTable.Columns.Add(column);

			// BindData shows DISPLAY in cbBeneficiary, so the column is added first.
			BindData();

			_warrantyCtrl.BindData(ref mDS);
			_imageCtrl.BindData(ref mDS);

			// Hooked after BindData because mItemMgr is only set there.
			mItemMgr.PositionChanged += new EventHandler(mItemMgr_PositionChanged);
			mDS.ItemsTable.RowChanged += new DataRowChangeEventHandler(mDS_items_RowChanged);
		}

		/// <summary>
		/// Does what a position change does, without needing the position to move, and also has the
		/// image control refresh its contents.
		/// </summary>
		internal void RefreshItemView()
		{
			EnableButtons();

			HandleNavigation();
			RefreshImages();
			_imageCtrl.RefreshContents();
		}
		#endregion

		#region Category Manager
		/// <summary>
		/// Opens page 1 of the main form's detail pane and passes the combo's index, its place in
		/// the name-sorted view, which is -1 when nothing is picked.
		/// </summary>
		void OnCatMgr(object sender, System.EventArgs e)
		{
			((MainForm)TopLevelControl).Detail.GetPout().SetActivePage(1);
			((MainForm)TopLevelControl).Detail.GetCategoryManager().SelectIndex(cbCategory.SelectedIndex);
		}
		#endregion

		#region Location Manager
		/// <summary>
		/// Opens page 0 of the detail pane and passes the location combo's index in its name-sorted
		/// view.
		/// </summary>
		void OnLocMgr(object sender, System.EventArgs e)
		{
			((MainForm)TopLevelControl).Detail.GetPout().SetActivePage(0);
			((MainForm)TopLevelControl).Detail.GetLocationManager().SelectIndex(cbLocation.SelectedIndex);
		}
		#endregion

		#region Policy Manager
		/// <summary>
		/// Reads IPOLICY straight from the current row, so it needs a current item whose policy is
		/// not null.
		/// </summary>
		void onPolicyMgr(object sender, EventArgs e)
		{
			((MainForm)TopLevelControl).Detail.GetPout().SetActivePage(3);
			((MainForm)TopLevelControl).Detail.GetPolicyManager().SelectPolicy((int)((DataRowView)mItemMgr.Current)["IPOLICY"]);
		}
		#endregion

		#region Beneficiary Manager
		/// <summary>
		/// Reads BENEFICIARY the same way, so it needs a current item whose beneficiary is not
		/// null.
		/// </summary>
		void onBeneficiaryMgr(object sender, EventArgs e)
		{
			((MainForm)TopLevelControl).Detail.GetPout().SetActivePage(4);
			((MainForm)TopLevelControl).Detail.GetBeneficiaryManager().SelectBeneficiary((int)((DataRowView)mItemMgr.Current)["BENEFICIARY"]);
		}
		#endregion


		#region Event Handlers
		/// <summary>
		/// Mono's CurrencyManager does not push a change of the current row made while the panel
		/// is disabled (the report's actions) into the bound boxes, which would later write their
		/// old text back.
		/// </summary>
		private void mDS_items_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Acts only on an edit to the row now shown; additions, deletions and edits to other
			// rows are left to the normal binding path.
			if (!Enabled && e.Action == DataRowAction.Change && mItemMgr.Position != -1 && e.Row == ((DataRowView)mItemMgr.Current).Row)
				foreach (Binding binding in mItemMgr.Bindings)
					binding.ReadValue();
		}

		/// <summary>
		/// Ignores the -1 that an emptied list reports. Otherwise it copies the description to the
		/// captions on the images and policies tabs and reloads the per-item parts.
		/// </summary>
		private void mItemMgr_PositionChanged(object sender, EventArgs e)
		{
			if (mItemMgr.Position == -1)
			{
				return;
			}

			lblItemDescImgPage.Text = lblItemDescPolicyPage.Text = ((DataRowView)mItemMgr.Current)["Description"].ToString();

			HandleNavigation();
			RefreshImages();
		}

		/// <summary>
		/// When nothing is picked, a null SelectedValue filters on -1, the value that stands for no
		/// policy throughout this control, so the view empties and RefreshPolicyCtrl blanks the
		/// labels.
		/// </summary>
		private void onPolicyChanged(object sender, System.EventArgs e)
		{
			// Get the new selected policy ID
			int policyID = (cbPolicy.SelectedValue == null) ? -1 : (int)cbPolicy.SelectedValue;

			// update the displayed policy details according to the newly selected policy
			mPoliciesView.RowFilter = string.Format("ID = {0}", policyID);
			RefreshPolicyCtrl();
		}

		/// <summary>
		/// A manual uncheck clears the policy in both the combo and the row. Writing the column
		/// raises mDS_items_ColumnChanged, which keeps the box unchecked.
		/// </summary>
		private void onInsuredClick(object sender, System.EventArgs e)
		{
			if (!chqInsured.Checked)
			{
				cbPolicy.SelectedValue = -1;
				((DataRowView)mItemMgr.Current)["IPOLICY"] = -1;
			}
		}

		private void onInsuredChanged(object sender, System.EventArgs e)
		{
			groupBoxIns.Enabled = chqInsured.Checked;
		}

		/// <summary>
		/// Any change to the policy table's current rows reruns the selection logic, so edits made
		/// elsewhere to policies show here.
		/// </summary>
		private void onPoliciesChanged(object sender, ListChangedEventArgs e)
		{
			onPolicyChanged(null, null);
		}

		/// <summary>
		/// A manual uncheck clears the beneficiary in both the combo and the row, the same way as
		/// for insurance.
		/// </summary>
		private void onBeneficiaryClick(object sender, System.EventArgs e)
		{
			if (!chkAssigned.Checked)
			{
				cbBeneficiary.SelectedValue = -1;
				((DataRowView)mItemMgr.Current)["BENEFICIARY"] = -1;
			}
		}

		private void onBeneciaryChanged(object sender, System.EventArgs e)
		{
			cbBeneficiary.Enabled = chkAssigned.Checked;
		}

		/// <summary>
		/// The manager button can be used only while a beneficiary is picked.
		/// </summary>
		private void onBenficiarySelectionChanged(object sender, System.EventArgs e)
		{
			btnBeneficiaryMgr.Enabled = cbBeneficiary.SelectedIndex != -1;
		}

		/// <summary>
		/// Keeps the two check boxes matched to the current item's IPOLICY and BENEFICIARY columns
		/// whenever those change, by any path. It does nothing while the main form is loading.
		/// </summary>
		private void mDS_items_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			if (!((MainForm)TopLevelControl).IsLoading)
			{
				InventoryDataSet.ItemsRow current = (InventoryDataSet.ItemsRow)((DataRowView)mItemMgr.Current).Row;
				InventoryDataSet.ItemsRow changed = e.Row as InventoryDataSet.ItemsRow;
				// Rows are matched by ID, so changes to items other than the one shown are
				// ignored.
				if (changed.ID == current.ID)
				{
					if (e.Column.ColumnName == "IPOLICY")
					{
						chqInsured.Checked = changed.IPOLICY != -1;
					}

					if (e.Column.ColumnName == "BENEFICIARY")
					{
						chkAssigned.Checked = changed.BENEFICIARY != -1;
					}
				}
			}
		}

		/// <summary>
		/// Only edits to EXPIRES redraw the main form's status panel.
		/// </summary>
		private void mDS_policies_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			if (!((MainForm)TopLevelControl).IsLoading)
			{
				if (e.Column.ColumnName == "EXPIRES")
				{
					((MainForm)TopLevelControl).UpdateStatusPanel();
				}
			}
		}

		/// <summary>
		/// Same rule as for policies, applied to warranty rows.
		/// </summary>
		private void mDS_warranties_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			if (!((MainForm)TopLevelControl).IsLoading)
			{
				if (e.Column.ColumnName == "EXPIRES")
				{
					((MainForm)TopLevelControl).UpdateStatusPanel();
				}
			}
		}

		/// <summary>
		/// A new policy or warranty gets its EXPIRES before it is in its table, where the status
		/// panel looks, so the panel is updated again once the row is added, and once one is deleted.
		/// </summary>
		private void mDS_expiry_RowAddedOrDeleted(object sender, DataRowChangeEventArgs e)
		{
			// Change actions are left to the two ColumnChanged handlers above.
			if ((e.Action == DataRowAction.Add || e.Action == DataRowAction.Delete) && !((MainForm)TopLevelControl).IsLoading)
			{
				((MainForm)TopLevelControl).UpdateStatusPanel();
			}
		}
		#endregion

		#region Insurance
		/// <summary>
		/// Sets the insurance, warranty and beneficiary parts from the current row. A null IPOLICY
		/// or BENEFICIARY counts as -1, and -1 leaves the matching box unchecked.
		/// </summary>
		private void HandleNavigation()
		{
			int policyID = -1;
			if (mItemMgr.Position == -1)
			{
				return;
			}

			DataRowView view = (DataRowView)mItemMgr.Current;
			if (!view.Row.IsNull("IPOLICY"))
				policyID = (int)((DataRowView)mItemMgr.Current)["IPOLICY"];

			mPoliciesView.RowFilter = string.Format("ID = {0}", policyID);
			// Setting Checked raises CheckedChanged, which enables or greys groupBoxIns. It does
			// not raise Click, so the row is not written back.
			chqInsured.Checked = policyID != -1 ? true : false;

			RefreshPolicyCtrl();

			_warrantyCtrl.LoadItems((int)view["ID"]);

			int beneficiaryID = -1;
			if (!view.Row.IsNull("BENEFICIARY"))
				beneficiaryID = (int)((DataRowView)mItemMgr.Current)["BENEFICIARY"];

			chkAssigned.Checked = beneficiaryID != -1 ? true : false;
			// Recomputed here because SelectedValueChanged fires only when the value differs, and
			// two items with the same beneficiary would not raise it.
			btnBeneficiaryMgr.Enabled = cbBeneficiary.SelectedIndex != -1;
		}

		/// <summary>
		/// Shows the first row of the filtered policy view, or blanks all four labels when nothing
		/// matches the chosen ID.
		/// </summary>
		void RefreshPolicyCtrl()
		{
			if (mPoliciesView.Count > 0)
			{
				// A row the view still lists but whose current version is gone throws
				// VersionNotFoundException; the labels then keep what they already showed.
				try
				{
					DataRowView row = mPoliciesView[0];
					lblIPolicyLocation.Text = row["LOCATED"].ToString();
					lblPolicyNumber.Text = row["NUMBER"].ToString();
					lblIExpires.Text = ((DateTime)row["EXPIRES"]).ToShortDateString();

					lblProvider.Text = mDS.ProviderTable.FindByID((int)row["PROVIDER_ID"])["NAME"].ToString();
				}
				catch (VersionNotFoundException)
				{
				}
			}
			else
			{
				lblIExpires.Text = lblIPolicyLocation.Text = lblPolicyNumber.Text = lblProvider.Text = "";
			}
		}
		#endregion

		#region UnSaved Contents Handler
		/// <summary>
		/// Commits the current item's pending edit when its contents have been changed
		/// but not yet written to the dataset.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void onFileRequired(object sender, EventArgs e)
		{
			// With no current item there is nothing to commit.
			if (mItemMgr.Position == -1)
				return;

			// A combo pick or typed text reaches the row only when its box is left, and Mono's
			// EndCurrentEdit does not pull it in, so every enabled box is read into the row; a
			// greyed policy or beneficiary combo is not, as its item has none. That sets every
			// column: a saved row left holding what it held is put back as unchanged.
			DataRow row = ((DataRowView)mItemMgr.Current).Row;
			// The values are copied only for a row with no pending changes, so they can be
			// compared after the boxes are read.
			object[] held = row.RowState == DataRowState.Unchanged ? row.ItemArray : null;
			ValidateChildren(ValidationConstraints.Enabled);
			mItemMgr.EndCurrentEdit();
			// A row is put back only if it was Unchanged and now differs by nothing or only by
			// DBNull against -1, e.g. BENEFICIARY DBNull before and -1 after. Real edits and new
			// rows stay.
			if (held != null && row.RowState == DataRowState.Modified && Alike(held, row.ItemArray))
				row.RejectChanges();
		}

		/// <summary>Whether two rows hold the same values; DBNull and -1 both stand for "none".</summary>
		static bool Alike(object[] held, object[] read)
		{
			// Compares position by position; both arrays come from the same row, so their lengths
			// match.
			for (int i = 0; i < held.Length; i++)
				if (!held[i].Equals(read[i]) && !(IsNone(held[i]) && IsNone(read[i])))
					return false;
			return true;
		}

		/// <summary>
		/// Equals(-1) holds only for a boxed int -1, so a -1 held in a decimal or long column is
		/// not treated as none.
		/// </summary>
		static bool IsNone(object value)
		{
			return value == DBNull.Value || value.Equals(-1);
		}
		#endregion

		#region Win32 messages

		/// <summary>
		/// Handles Escape and Return for the whole control before the focused box treats them as
		/// dialog keys; every other key goes to the base.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Masking with KeyCode lets Escape count even when it is held with Shift or Ctrl.
			if ((keyData & Keys.KeyCode) == Keys.Escape)
			{
				// Under Mono the Escape of an open drop-down list comes here; it closes the list only.
				foreach (ComboBox box in new ComboBox[] { cbCategory, cbLocation, cbCondition, cbVType, cbBeneficiary, cbPolicy })
					if (box.DroppedDown)
					{
						box.DroppedDown = false;
						return true;
					}
				// With no list open, Escape drops the pending edit of the current item; for a row
				// just made by AddNew, that removes the row.
				mItemMgr.CancelCurrentEdit();

				return true;
			}

			if ((keyData & Keys.KeyCode) == Keys.Return)
			{
				// Mono's EndCurrentEdit does not first pull the focused box's text into the row.
				ValidateChildren(ValidationConstraints.Enabled);
				mItemMgr.EndCurrentEdit();

				// Returning true consumes Return after the commit, so it goes no further.
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}
		#endregion

		#region DeleteItem
		/// <summary>
		/// The image control's images are deleted before the row is removed.
		/// </summary>
		private void DeleteItem()
		{
			_imageCtrl.DeleteImages();

			mItemMgr.RemoveAt(mItemMgr.Position);
			// The position often stays the same, so PositionChanged does not bring the tabs to
			// the item now current.
			mItemMgr_PositionChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Goto Item
		/// <summary>
		/// Selects the item with the given id.
		/// </summary>
		/// <param name="id"></param>
		internal void SelectItemById(int id)
		{
			// Sorts the managed view by ID so that Find can search it; Find returns -1 for an
			// unknown id. The sort stays in place afterwards, so the navigation buttons then step
			// through items in ID order.
			DataView itemView = (DataView)mItemMgr.List;
			itemView.Sort = "ID";
			mItemMgr.Position = itemView.Find(id);
			EnableButtons();
		}
		#endregion

		#region Printing

		public int PageCount
		{
			get
			{
				// The pages PrintPrintPage draws: on the first the images start below the 17 detail
				// lines and the taller of the 5 note lines and the warranty lines, on later pages at
				// the top margin, and DrawImages fits whole rows of images above MarginBounds.Bottom.
				Rectangle bounds = PrintPreviewer.MarginBounds(_printDocument.DefaultPageSettings);
				// Needs a current item, because its ID is read to count the warranties.
				int warrantyLines = ((MainForm)TopLevelControl).Report.CountWarrantyRows(((InventoryDataSet.ItemsRow)((DataRowView)mItemMgr.Current).Row).ID);
				int perRow = bounds.Width / _imageBoxSize.Width;
				int rowHeight = _imageBoxSize.Height + _lineHeight * 2;
				// e.g. margins 650 wide and 900 high with 3 warranty lines: perRow = 650 / 150 =
				// 4, rowHeight = 150 + 40 = 190, first = (900 - 20 × 22) / 190 × 4 = 460 / 190 × 4
				// = 8, later = 900 / 190 × 4 = 16.
				int first = Math.Max(0, bounds.Height - _lineHeight * (17 + Math.Max(warrantyLines, 5))) / rowHeight * perRow;
				int later = bounds.Height / rowHeight * perRow;

				// Margins that leave no room for a row of images count one page.
				m_NoOfPages = _imageCount <= first || later <= 0 ? 1 : 2 + (_imageCount - first - 1) / later;
				return m_NoOfPages;
			}
		}


		internal void ShowPrintPreview()
		{
			PrintPreviewer previewer = ((MainForm)TopLevelControl).Previewer;
			// PageCount is read before the first page is printed, which counts the images.
			_imageCount = ((MainForm)TopLevelControl).Report.CountImageRows(((InventoryDataSet.ItemsRow)((DataRowView)mItemMgr.Current).Row).ID);
			previewer.ShowPreview(_printDocument, _countSource);
		}

		/// <summary>
		/// The dialog works on the shared document's printer settings, so a later preview's
		/// PageCount uses them too. _imageCount need not be set first, because page 0 counts the
		/// images before PageCount is read.
		/// </summary>
		internal void ShowPrintDialog()
		{
			PrintDialog printDialog = new PrintDialog();
			printDialog.Document = _printDocument;

			if (printDialog.ShowDialog(this) == DialogResult.OK) 
				_printDocument.Print();
		}

		void PrintBeginPrint(object sender, PrintEventArgs e)
		{
			_currentRow = _currentPage = _imagesRendered = 0;
		}

		/// <summary>
		/// Draws one page for the current item. Page 0 holds the detail grid on even line numbers
		/// across the _columns columns, with images below it; later pages hold images only, from
		/// the top margin.
		/// </summary>
		void PrintPrintPage(object sender, PrintPageEventArgs e)
		{
			int warrantyLines = 0;
			int detailLines = 0;

			int noteLines = 5;	// lines reserved for the note.

			int imageBoxTop = e.MarginBounds.Top;

			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;

			InventoryDataSet.ItemsRow item = (InventoryDataSet.ItemsRow)((DataRowView)mItemMgr.Current).Row;
			MainForm mainForm = (MainForm)TopLevelControl;

			if (_currentPage == 0)
			{
				format.Alignment = StringAlignment.Near;
				DrawCell(0, 0, 0, _lineHeight, "Description", format, e);
				// A non-zero width overrides the column width, letting the description run 400
				// units wide.
				DrawCell(1, 0, 400, _lineHeight, item.DESCRIPTION, format, e);
				DrawCell(0, 2, 0, _lineHeight, "Model", format, e);
				DrawCell(1, 2, 0, _lineHeight, item.MODEL, format, e);
				DrawCell(2, 2, 0, _lineHeight, "Location", format, e);
				DrawCell(3, 2, 200, _lineHeight, mainForm.Report.LocationName(item.LOCATION_ID), format, e);
				DrawCell(0, 4, 0, _lineHeight, "Serial", format, e);
				DrawCell(1, 4, 0, _lineHeight, item.SERIAL, format, e);
				DrawCell(2, 4, 200, _lineHeight, "Category", format, e);
				DrawCell(3, 4, 0, _lineHeight, mainForm.Report.CategoryName(item.CAT_ID), format, e);

				format.Alignment = StringAlignment.Near;
				DrawCell(0, 6, 0, _lineHeight, "Purchased From", format, e);
				DrawCell(1, 6, 0, _lineHeight, item.PFROM, format, e);
				DrawCell(2, 6, 0, _lineHeight, "Receipt Location", format, e);
				DrawCell(3, 6, 0, _lineHeight, item.RECEIPT_LOCATION, format, e);

				format.Alignment = StringAlignment.Near;
				DrawCell(0, 8, 0, _lineHeight, "Purchase Date", format, e);
				DrawCell(1, 8, 0, _lineHeight, item.PURCHASED.ToShortDateString(), format, e);
				DrawCell(2, 8, 0, _lineHeight, "Qty", format, e);
				DrawCell(3, 8, 0, _lineHeight, item.QTY.ToString("N"), format, e);
				format.Alignment = StringAlignment.Far;
				DrawCell(3, 8, 0, _lineHeight, "Cost", format, e);
				DrawCell(4, 8, 0, _lineHeight, item.COST.ToString("N"), format, e);
				// Totals come from the row's decimals, not from the on-screen total boxes, e.g.
				// QTY 3 × COST 2.50 prints 7.50.
				decimal total = item.QTY * item.COST;
				DrawCell(5, 8, 0, _lineHeight, total.ToString("N"), format, e);

				format.Alignment = StringAlignment.Near;
				DrawCell(0, 10, 0, _lineHeight, "Valuation Date", format, e);
				DrawCell(1, 10, 0, _lineHeight, item.VALUED.ToShortDateString(), format, e);
				format.Alignment = StringAlignment.Far;
				DrawCell(3, 10, 0, _lineHeight, "Value", format, e);
				DrawCell(4, 10, 0, _lineHeight, item.VALUE.ToString("N"), format, e);
				total = item.QTY * item.VALUE;
				DrawCell(5, 10, 0, _lineHeight, total.ToString("N"), format, e);

				format.Alignment = StringAlignment.Near;
				DrawCell(0, 12, 0, _lineHeight, "Condition", format, e);
				DrawCell(1, 12, 0, _lineHeight, Enum.GetName(typeof(ItemCondition), item.CONDITION), format, e);
				DrawCell(2, 12, 0, _lineHeight, "Valuation Type", format, e);
				DrawCell(3, 12, 0, _lineHeight, Enum.GetName(typeof(ValuationKind), item.VTYPE), format, e);

				DrawCell(0, 14, 0, _lineHeight, "Insurance", format, e);
				// An item with a null IPOLICY prints the Insurance label with no name; a null
				// BENEFICIARY is handled the same way below.
				if (!item.IsIPOLICYNull())
				{
					DrawCell(1, 14, 0, _lineHeight, mainForm.Report.PolicyName(item.IPOLICY), format, e);
				}
				DrawCell(2, 14, 0, _lineHeight, "Beneficiary", format, e);
				if (!item.IsBENEFICIARYNull())
				{
					DrawCell(3, 14, 200, _lineHeight, mainForm.Report.GetBeneficiaryName(item.BENEFICIARY), format, e);
				}

				format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Near;
				DrawCell(0, 16, 0, _lineHeight, "Note", format, e);
				DrawCell(1, 16, 0, _lineHeight * noteLines, item.NOTE, format, e);
				DrawCell(3, 16, 0, _lineHeight, "Warranty", format, e);

				warrantyLines = mainForm.Report.CountWarrantyRows(item.ID);
				if (warrantyLines > 0)
				{
					DrawWarranties(4, 16, 0, _lineHeight * warrantyLines, e, item);
				}

				detailLines = 17;
				_imageCount = mainForm.Report.CountImageRows(item.ID);
				// e.g. 3 warranties put the images 20 × (17 + 5) = 440 below the top margin; 8
				// warranties put them 20 × 25 = 500 below.
				imageBoxTop = e.MarginBounds.Top + _lineHeight * (detailLines + (warrantyLines > noteLines ? warrantyLines : noteLines));
			}

			if (_imageCount > 0)
			{
				DrawImages(imageBoxTop, e, item);
			}

			format.Dispose();

			// Pages continue until every image counted for the item has been drawn, on the pages
			// PageCount counts: margins that leave no room for a row of images end them.
			if (_imagesRendered < _imageCount && _currentPage < PageCount - 1)
			{
				_currentPage++;
				e.HasMorePages = true;
				return;
			}

			// The job ends on the last page PageCount allows, even if images remain, so the
			// preview and the page count agree.
			e.HasMorePages = false;
		}

		/// <summary>
		/// Writes the name of each warranty's parent policy, reached through the FK_POLICY_WARRANTY
		/// relation, one line apart from the given cell, each in a cell 200 wide.
		/// </summary>
		void DrawWarranties(int column, int row, int width, int height, PrintPageEventArgs e, InventoryDataSet.ItemsRow item)
		{
			Rectangle bounds = GetCellBounds(column, row, 200, height, e);
			int firstTop = bounds.Top;
			InventoryDataSet.WarrantyRow[] warranties = item.GetWarrantyRows();

			for (int index = 0; index < warranties.Length; index++)
			{
				bounds.Y = firstTop + index * _lineHeight;
				e.Graphics.DrawString(((InventoryDataSet.PolicyRow)warranties[index].GetParentRow("FK_POLICY_WARRANTY")).NAME, this.Font, Brushes.Black, bounds);
			}
		}

		/// <summary>
		/// A width of 0 takes the column's own width from _columns.
		/// </summary>
		void DrawCell(int column, int row, int width, int height, string text, StringFormat format, PrintPageEventArgs e)
		{
			e.Graphics.DrawString(text, this.Font, Brushes.Black, GetCellBounds(column, row, width, height, e), format);
		}

		/// <summary>
		/// Draws as many whole rows of boxes as fit between imageBoxTop and the bottom margin, each
		/// row holding MarginBounds.Width / 150 boxes. It starts at image _imagesRendered, so a
		/// later page picks up where the last one stopped.
		/// </summary>
		void DrawImages(int imageBoxTop, PrintPageEventArgs e, InventoryDataSet.ItemsRow item)
		{
			int maxHeight = e.MarginBounds.Bottom - imageBoxTop;
			int maxWidth = e.MarginBounds.Width / _imageBoxSize.Width;
			int imageBoxHeight = _imageBoxSize.Height + _lineHeight * 2;	// room for the legend below each image.
			// e.g. 460 units left below imageBoxTop fit 460 / 190 = 2 rows; a remainder under 190
			// stays blank.
			int maxIntervals = maxHeight / imageBoxHeight;

			Rectangle r = Rectangle.Empty;

			int currImage = _imagesRendered;

			// Indexing into this array assumes it holds at least _imageCount rows, in the same
			// order the count was taken.
			InventoryDataSet.ImagesRow[] images = item.GetImagesRows();

			for (int interval = 0; interval < maxIntervals && _imagesRendered < _imageCount; interval++)
			{
				int image = 0;
				while (image < maxWidth && _imagesRendered < _imageCount)
				{
					r.X = e.MarginBounds.Left + image * _imageBoxSize.Width;
					r.Y = imageBoxTop + interval * imageBoxHeight;
					// The frame is 140 units square, leaving 10 between boxes; Inflate(-2, -2)
					// then keeps the picture 2 units inside the frame.
					r.Width = _imageBoxSize.Width - _imageBoxMargin;
					r.Height = _imageBoxSize.Height - _imageBoxMargin;
					e.Graphics.DrawRectangle(Pens.Silver, r);

					r.Inflate(-2, -2);

					RenderImage(e.Graphics, currImage, r, images[currImage]);

					// Draw the image caption below the box.
					r.Y = r.Bottom;
					r.Height = _lineHeight * 2;
					e.Graphics.DrawString(images[currImage++].FILENAME, this.Font, Brushes.Black, r);

					image++;
					_imagesRendered++;
				}
			}
		}

		/// <summary>
		/// Draws the file from the main form's image folder, scaled to fit r with its aspect ratio
		/// kept and centred in r; a missing file draws a red cross over r instead.
		/// </summary>
		void RenderImage(Graphics g, int index, Rectangle r, InventoryDataSet.ImagesRow row)
		{
			string fileName = Path.Combine(((MainForm)TopLevelControl).ImageFolder, row.FILENAME);

			if (File.Exists(fileName))
			{
				/*
				 * Normal sizing just makes use of the whole available r.
				 * Constrained sizing respects the aspect ratio of the image.
				 */
				Image img = Image.FromFile(fileName);

				// e.g. a 400 × 200 image in a 136 × 136 box: aspect 2, width min(400, 136) = 136,
				// height 68, placed (136 - 68) / 2 = 34 below the box top.
				decimal aspect = decimal.Divide(img.Width, img.Height);

				int width = 0;
				int height = 0;

				// A small image is not scaled up, because the width or height is capped by the
				// image's own size.
				if (aspect >= 1)
				{
					width = Math.Min(img.Width, r.Width);
					height = (int)(width / aspect);
				}
				else
				{
					height = Math.Min(img.Height, r.Height);
					width = (int)(height * aspect);
				}

				Rectangle constrainedSize = new Rectangle(r.Left + (r.Width - width) / 2, r.Top + (r.Height - height) / 2, width, height);
				g.DrawImage(img, constrainedSize);
				// Disposing releases the file, which Image.FromFile keeps open for as long as the
				// image lives.
				img.Dispose();
				return;
			}

			g.DrawLine(Pens.Red, r.Left, r.Top, r.Right, r.Bottom);
			g.DrawLine(Pens.Red, r.Right, r.Top, r.Left, r.Bottom);
		}

		/// <summary>
		/// The left edge is the margin plus the widths of every column before the given one, and
		/// the row counts whole lines down from the top margin. For example, column 3, row 8 gives
		/// left = margin + 380 and top = margin + 160. With width 0, column must be 0 to 5.
		/// </summary>
		Rectangle GetCellBounds(int column, int row, int width, int height, PrintPageEventArgs e)
		{
			int left = e.MarginBounds.Left;
			int index = 0;

			for (; index < _columns.Length; index++)
			{
				if (index == column)
					break;

				left += _columns[index];
			}

			if (width == 0)
				width = _columns[index];

			return new Rectangle(left, e.MarginBounds.Top + row * _lineHeight, width, height);
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Disposes the designer's components container, which owns the two image lists.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Builds and lays out the child controls; the constructor and BindDataSet then add the
		/// handlers and bindings in code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemCtrl));
			this.imageList24 = new System.Windows.Forms.ImageList(this.components);
			this.imageList20 = new System.Windows.Forms.ImageList(this.components);
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.btnLast = new wdRoundedButton();
			this.btnNext = new wdRoundedButton();
			this.btnPrev = new wdRoundedButton();
			this.btnFirst = new wdRoundedButton();
			this.wdTabCtrl1 = new wdTabCtrl();
			this.wdTabPagePolicies = new wdTabPage();
			this.lblItemDescPolicyPage = new System.Windows.Forms.Label();
			this._warrantyCtrl = new WarrantyControl();
			this.panelInsurance = new System.Windows.Forms.Panel();
			this.chqInsured = new System.Windows.Forms.CheckBox();
			this.groupBoxIns = new wdGroupBox();
			this.btnPolicyMgr = new wdRoundedButton();
			this.wdHorzLine1 = new wdHorzLine();
			this.lblIExpires = new System.Windows.Forms.Label();
			this.lblPolicyNumber = new System.Windows.Forms.Label();
			this.lblProvider = new System.Windows.Forms.Label();
			this.lblIPolicyLocation = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.cbPolicy = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.wdGroupBox1 = new wdGroupBox();
			this.chkAssigned = new System.Windows.Forms.CheckBox();
			this.btnBeneficiaryMgr = new wdRoundedButton();
			this.cbBeneficiary = new System.Windows.Forms.ComboBox();
			this.wdTabPageDetail = new wdTabPage();
			this.panelDetail = new System.Windows.Forms.Panel();
			this.panelText = new System.Windows.Forms.Panel();
			this.label20 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.btnLocMgr = new wdRoundedButton();
			this.btnCatMgr = new wdRoundedButton();
			this.cbCategory = new System.Windows.Forms.ComboBox();
			this.cbLocation = new System.Windows.Forms.ComboBox();
			this.tbNote = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.panelValue = new wdGroupBox();
			this.cbVType = new System.Windows.Forms.ComboBox();
			this.cbCondition = new System.Windows.Forms.ComboBox();
			this.tbTotalValue = new TextBoxDummy();
			this.dtpVDate = new System.Windows.Forms.DateTimePicker();
			this.label6 = new System.Windows.Forms.Label();
			this.tbValue = new NumericTextBox();
			this.tbSerial = new System.Windows.Forms.TextBox();
			this.panelPurchase = new wdGroupBox();
			this.tbReceiptLoc = new System.Windows.Forms.TextBox();
			this.tbPFrom = new System.Windows.Forms.TextBox();
			this.tbTotalCost = new TextBoxDummy();
			this.dtpPDate = new System.Windows.Forms.DateTimePicker();
			this.tbCost = new NumericTextBox();
			this.tbQty = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbModel = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.wdTabPageImages = new wdTabPage();
			this.lblItemDescImgPage = new System.Windows.Forms.Label();
			this._imageCtrl = new ImageControl();
			this.wdTabCtrl1.SuspendLayout();
			this.wdTabPagePolicies.SuspendLayout();
			this.panelInsurance.SuspendLayout();
			this.groupBoxIns.SuspendLayout();
			this.wdGroupBox1.SuspendLayout();
			this.wdTabPageDetail.SuspendLayout();
			this.panelDetail.SuspendLayout();
			this.panelText.SuspendLayout();
			this.panelValue.SuspendLayout();
			this.panelPurchase.SuspendLayout();
			this.wdTabPageImages.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList24
			// 
			this.imageList24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList24.ImageStream")));
			this.imageList24.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList24.Images.SetKeyName(0, "Jump2MgrH.png");
			this.imageList24.Images.SetKeyName(1, "Jump2Mgr.png");
			// 
			// imageList20
			// 
			this.imageList20.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20.ImageStream")));
			this.imageList20.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList20.Images.SetKeyName(0, "NavF20.png");
			this.imageList20.Images.SetKeyName(1, "NavF20H.png");
			this.imageList20.Images.SetKeyName(2, "NavP20.png");
			this.imageList20.Images.SetKeyName(3, "NavP20H.png");
			this.imageList20.Images.SetKeyName(4, "NavN20.png");
			this.imageList20.Images.SetKeyName(5, "NavN20H.png");
			this.imageList20.Images.SetKeyName(6, "NavL20.png");
			this.imageList20.Images.SetKeyName(7, "NavL20H.png");
			this.imageList20.Images.SetKeyName(8, "Detail20.png");
			this.imageList20.Images.SetKeyName(9, "Images20.png");
			this.imageList20.Images.SetKeyName(10, "Policy20.png");
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnDelete.AutoSize = true;
			this.btnDelete.Location = new System.Drawing.Point(89, 312);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(71, 23);
			this.btnDelete.TabIndex = 12;
			this.btnDelete.Text = "Delete Item";
			this.btnDelete.UseVisualStyleBackColor = true;
			// 
			// btnNew
			// 
			this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnNew.AutoSize = true;
			this.btnNew.Location = new System.Drawing.Point(12, 312);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(65, 23);
			this.btnNew.TabIndex = 11;
			this.btnNew.Text = "New Item";
			this.btnNew.UseVisualStyleBackColor = true;
			// 
			// btnLast
			// 
			this.btnLast.CornerRadius = 3;
			this.btnLast.DisabledBackColor = System.Drawing.SystemColors.Control;
			this.btnLast.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnLast.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnLast.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.btnLast.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLast.ImageIndex = 6;
			this.btnLast.ImageIndexHot = 7;
			this.btnLast.ImageList = this.imageList20;
			this.btnLast.Location = new System.Drawing.Point(326, 312);
			this.btnLast.Name = "btnLast";
			this.btnLast.Padding = new System.Windows.Forms.Padding(2);
			this.btnLast.Size = new System.Drawing.Size(28, 25);
			this.btnLast.TabIndex = 16;
			this.btnLast.UseVisualStyleBackColor = true;
			// 
			// btnNext
			// 
			this.btnNext.CornerRadius = 3;
			this.btnNext.DisabledBackColor = System.Drawing.SystemColors.Control;
			this.btnNext.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnNext.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnNext.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnNext.ImageIndex = 4;
			this.btnNext.ImageIndexHot = 5;
			this.btnNext.ImageList = this.imageList20;
			this.btnNext.Location = new System.Drawing.Point(299, 312);
			this.btnNext.Name = "btnNext";
			this.btnNext.Padding = new System.Windows.Forms.Padding(2);
			this.btnNext.Size = new System.Drawing.Size(28, 25);
			this.btnNext.TabIndex = 15;
			this.btnNext.UseVisualStyleBackColor = true;
			// 
			// btnPrev
			// 
			this.btnPrev.CornerRadius = 3;
			this.btnPrev.DisabledBackColor = System.Drawing.SystemColors.Control;
			this.btnPrev.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnPrev.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnPrev.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.btnPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPrev.ImageIndex = 2;
			this.btnPrev.ImageIndexHot = 3;
			this.btnPrev.ImageList = this.imageList20;
			this.btnPrev.Location = new System.Drawing.Point(272, 312);
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Padding = new System.Windows.Forms.Padding(2);
			this.btnPrev.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btnPrev.Size = new System.Drawing.Size(28, 25);
			this.btnPrev.TabIndex = 14;
			this.btnPrev.UseVisualStyleBackColor = true;
			// 
			// btnFirst
			// 
			this.btnFirst.CornerRadius = 3;
			this.btnFirst.DisabledBackColor = System.Drawing.Color.Empty;
			this.btnFirst.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnFirst.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnFirst.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.btnFirst.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnFirst.ImageIndex = 0;
			this.btnFirst.ImageIndexHot = 1;
			this.btnFirst.ImageList = this.imageList20;
			this.btnFirst.Location = new System.Drawing.Point(245, 312);
			this.btnFirst.Name = "btnFirst";
			this.btnFirst.Padding = new System.Windows.Forms.Padding(2);
			this.btnFirst.Size = new System.Drawing.Size(28, 25);
			this.btnFirst.TabIndex = 13;
			this.btnFirst.UseVisualStyleBackColor = true;
			// 
			// wdTabCtrl1
			// 
			this.wdTabCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.wdTabCtrl1.BlendPos = 0.1F;
			this.wdTabCtrl1.Controls.Add(this.wdTabPagePolicies);
			this.wdTabCtrl1.Controls.Add(this.wdTabPageDetail);
			this.wdTabCtrl1.Controls.Add(this.wdTabPageImages);
			this.wdTabCtrl1.FirstTabIndent = 60;
			this.wdTabCtrl1.GradientColor1 = System.Drawing.Color.Silver;
			this.wdTabCtrl1.GradientColor2 = System.Drawing.Color.White;
			this.wdTabCtrl1.Location = new System.Drawing.Point(6, 4);
			this.wdTabCtrl1.Name = "wdTabCtrl1";
			this.wdTabCtrl1.Padding = 2;
			this.wdTabCtrl1.Pages.AddRange(new wdTabPage[] {
				this.wdTabPageDetail,
				this.wdTabPageImages,
				this.wdTabPagePolicies});
			this.wdTabCtrl1.SelectedPageIndex = 2;
			this.wdTabCtrl1.Size = new System.Drawing.Size(564, 295);
			this.wdTabCtrl1.StrokeColor = System.Drawing.Color.Gray;
			this.wdTabCtrl1.TabGap = 10;
			this.wdTabCtrl1.TabHeight = 24;
			this.wdTabCtrl1.TabIndex = 0;
			this.wdTabCtrl1.Tabstyle = TabStyle.Rounded;
			this.wdTabCtrl1.TextColor = System.Drawing.Color.Black;
			this.wdTabCtrl1.TextHiColor = System.Drawing.Color.MediumBlue;
			this.wdTabCtrl1.TopSpace = 1;
			// 
			// wdTabPagePolicies
			// 
			this.wdTabPagePolicies.Controls.Add(this.lblItemDescPolicyPage);
			this.wdTabPagePolicies.Controls.Add(this._warrantyCtrl);
			this.wdTabPagePolicies.Controls.Add(this.panelInsurance);
			this.wdTabPagePolicies.Controls.Add(this.wdGroupBox1);
			this.wdTabPagePolicies.ImageIndex = 10;
			this.wdTabPagePolicies.Location = new System.Drawing.Point(2, 1);
			this.wdTabPagePolicies.Name = "wdTabPagePolicies";
			this.wdTabPagePolicies.Padding = new System.Windows.Forms.Padding(4);
			this.wdTabPagePolicies.Size = new System.Drawing.Size(560, 292);
			this.wdTabPagePolicies.TabImage = this.imageList20;
			this.wdTabPagePolicies.TabIndex = 2;
			this.wdTabPagePolicies.TabStop = true;
			this.wdTabPagePolicies.Title = "Policies";
			// 
			// lblItemDescPolicyPage
			// 
			this.lblItemDescPolicyPage.ForeColor = System.Drawing.Color.DimGray;
			this.lblItemDescPolicyPage.Location = new System.Drawing.Point(180, 28);
			this.lblItemDescPolicyPage.Name = "lblItemDescPolicyPage";
			this.lblItemDescPolicyPage.Size = new System.Drawing.Size(200, 14);
			this.lblItemDescPolicyPage.TabIndex = 10;
			this.lblItemDescPolicyPage.Text = "label22";
			this.lblItemDescPolicyPage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// _warrantyCtrl
			// 
			this._warrantyCtrl.Location = new System.Drawing.Point(235, 46);
			this._warrantyCtrl.Name = "_warrantyCtrl";
			this._warrantyCtrl.Size = new System.Drawing.Size(313, 184);
			this._warrantyCtrl.TabIndex = 9;
			// 
			// panelInsurance
			// 
			this.panelInsurance.Controls.Add(this.chqInsured);
			this.panelInsurance.Controls.Add(this.groupBoxIns);
			this.panelInsurance.Location = new System.Drawing.Point(9, 51);
			this.panelInsurance.Name = "panelInsurance";
			this.panelInsurance.Size = new System.Drawing.Size(224, 180);
			this.panelInsurance.TabIndex = 7;
			// 
			// chqInsured
			// 
			this.chqInsured.AutoSize = true;
			this.chqInsured.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.chqInsured.Location = new System.Drawing.Point(21, -1);
			this.chqInsured.Name = "chqInsured";
			this.chqInsured.Size = new System.Drawing.Size(61, 17);
			this.chqInsured.TabIndex = 0;
			this.chqInsured.Text = "Insured";
			this.chqInsured.UseVisualStyleBackColor = true;
			// 
			// groupBoxIns
			// 
			this.groupBoxIns.BackGroundImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.groupBoxIns.BorderColor = System.Drawing.Color.Silver;
			this.groupBoxIns.Caption = "x";
			this.groupBoxIns.Controls.Add(this.btnPolicyMgr);
			this.groupBoxIns.Controls.Add(this.wdHorzLine1);
			this.groupBoxIns.Controls.Add(this.lblIExpires);
			this.groupBoxIns.Controls.Add(this.lblPolicyNumber);
			this.groupBoxIns.Controls.Add(this.lblProvider);
			this.groupBoxIns.Controls.Add(this.lblIPolicyLocation);
			this.groupBoxIns.Controls.Add(this.label21);
			this.groupBoxIns.Controls.Add(this.cbPolicy);
			this.groupBoxIns.Controls.Add(this.label7);
			this.groupBoxIns.Controls.Add(this.label8);
			this.groupBoxIns.Controls.Add(this.label10);
			this.groupBoxIns.Controls.Add(this.label9);
			this.groupBoxIns.CornerType = CornerType.All;
			this.groupBoxIns.Enabled = false;
			this.groupBoxIns.GradientAngle = 0F;
			this.groupBoxIns.GradientColor1 = System.Drawing.Color.Empty;
			this.groupBoxIns.GradientColor2 = System.Drawing.Color.Empty;
			this.groupBoxIns.GradientFill = false;
			this.groupBoxIns.Location = new System.Drawing.Point(3, -3);
			this.groupBoxIns.Name = "groupBoxIns";
			this.groupBoxIns.Size = new System.Drawing.Size(213, 181);
			this.groupBoxIns.TabIndex = 1;
			this.groupBoxIns.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.groupBoxIns.TextOnLine = false;
			// 
			// btnPolicyMgr
			// 
			this.btnPolicyMgr.DisabledBackColor = System.Drawing.SystemColors.Control;
			this.btnPolicyMgr.DrawFocus = false;
			this.btnPolicyMgr.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnPolicyMgr.FlatAppearance.BorderSize = 0;
			this.btnPolicyMgr.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnPolicyMgr.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnPolicyMgr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnPolicyMgr.ImageIndex = 0;
			this.btnPolicyMgr.ImageIndexHot = 1;
			this.btnPolicyMgr.ImageList = this.imageList24;
			this.btnPolicyMgr.Location = new System.Drawing.Point(55, 25);
			this.btnPolicyMgr.Name = "btnPolicyMgr";
			this.btnPolicyMgr.Size = new System.Drawing.Size(26, 26);
			this.btnPolicyMgr.TabIndex = 3;
			this.btnPolicyMgr.UseVisualStyleBackColor = true;
			// 
			// wdHorzLine1
			// 
			this.wdHorzLine1.BackColor = System.Drawing.Color.Transparent;
			this.wdHorzLine1.FitWidth = false;
			this.wdHorzLine1.Location = new System.Drawing.Point(14, 59);
			this.wdHorzLine1.Name = "wdHorzLine1";
			this.wdHorzLine1.Size = new System.Drawing.Size(184, 2);
			this.wdHorzLine1.Style = System.Windows.Forms.Border3DStyle.Etched;
			this.wdHorzLine1.TabIndex = 9;
			this.wdHorzLine1.TabStop = false;
			// 
			// lblIExpires
			// 
			this.lblIExpires.Location = new System.Drawing.Point(94, 123);
			this.lblIExpires.Name = "lblIExpires";
			this.lblIExpires.Size = new System.Drawing.Size(104, 20);
			this.lblIExpires.TabIndex = 8;
			this.lblIExpires.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPolicyNumber
			// 
			this.lblPolicyNumber.Location = new System.Drawing.Point(94, 75);
			this.lblPolicyNumber.Name = "lblPolicyNumber";
			this.lblPolicyNumber.Size = new System.Drawing.Size(104, 20);
			this.lblPolicyNumber.TabIndex = 8;
			this.lblPolicyNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblProvider
			// 
			this.lblProvider.Location = new System.Drawing.Point(94, 100);
			this.lblProvider.Name = "lblProvider";
			this.lblProvider.Size = new System.Drawing.Size(104, 20);
			this.lblProvider.TabIndex = 8;
			this.lblProvider.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblIPolicyLocation
			// 
			this.lblIPolicyLocation.Location = new System.Drawing.Point(94, 148);
			this.lblIPolicyLocation.Name = "lblIPolicyLocation";
			this.lblIPolicyLocation.Size = new System.Drawing.Size(104, 20);
			this.lblIPolicyLocation.TabIndex = 8;
			this.lblIPolicyLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label21.Location = new System.Drawing.Point(10, 79);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(44, 13);
			this.label21.TabIndex = 0;
			this.label21.Text = "Number";
			// 
			// cbPolicy
			// 
			this.cbPolicy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPolicy.FormattingEnabled = true;
			this.cbPolicy.Location = new System.Drawing.Point(94, 28);
			this.cbPolicy.Name = "cbPolicy";
			this.cbPolicy.Size = new System.Drawing.Size(104, 21);
			this.cbPolicy.TabIndex = 4;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label7.Location = new System.Drawing.Point(10, 104);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(39, 13);
			this.label7.TabIndex = 0;
			this.label7.Text = "Insurer";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label8.Location = new System.Drawing.Point(10, 32);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(35, 13);
			this.label8.TabIndex = 2;
			this.label8.Text = "Policy";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label10.Location = new System.Drawing.Point(10, 152);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(79, 13);
			this.label10.TabIndex = 6;
			this.label10.Text = "Policy Location";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label9.Location = new System.Drawing.Point(10, 127);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(41, 13);
			this.label9.TabIndex = 4;
			this.label9.Text = "Expires";
			// 
			// wdGroupBox1
			// 
			this.wdGroupBox1.BackGroundImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.wdGroupBox1.BorderColor = System.Drawing.Color.Silver;
			this.wdGroupBox1.Caption = "Beneficiary";
			this.wdGroupBox1.Controls.Add(this.chkAssigned);
			this.wdGroupBox1.Controls.Add(this.btnBeneficiaryMgr);
			this.wdGroupBox1.Controls.Add(this.cbBeneficiary);
			this.wdGroupBox1.CornerType = CornerType.All;
			this.wdGroupBox1.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.wdGroupBox1.GradientAngle = 0F;
			this.wdGroupBox1.GradientColor1 = System.Drawing.Color.Empty;
			this.wdGroupBox1.GradientColor2 = System.Drawing.Color.Empty;
			this.wdGroupBox1.GradientFill = false;
			this.wdGroupBox1.Location = new System.Drawing.Point(12, 235);
			this.wdGroupBox1.Name = "wdGroupBox1";
			this.wdGroupBox1.Size = new System.Drawing.Size(534, 48);
			this.wdGroupBox1.TabIndex = 8;
			this.wdGroupBox1.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.wdGroupBox1.TextOnLine = false;
			// 
			// chkAssigned
			// 
			this.chkAssigned.AutoSize = true;
			this.chkAssigned.Location = new System.Drawing.Point(65, 22);
			this.chkAssigned.Name = "chkAssigned";
			this.chkAssigned.Size = new System.Drawing.Size(69, 17);
			this.chkAssigned.TabIndex = 4;
			this.chkAssigned.Text = "Assigned";
			this.chkAssigned.UseVisualStyleBackColor = true;
			// 
			// btnBeneficiaryMgr
			// 
			this.btnBeneficiaryMgr.DisabledBackColor = System.Drawing.SystemColors.Control;
			this.btnBeneficiaryMgr.DrawFocus = false;
			this.btnBeneficiaryMgr.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnBeneficiaryMgr.FlatAppearance.BorderSize = 0;
			this.btnBeneficiaryMgr.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnBeneficiaryMgr.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnBeneficiaryMgr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnBeneficiaryMgr.ImageIndex = 0;
			this.btnBeneficiaryMgr.ImageIndexHot = 1;
			this.btnBeneficiaryMgr.ImageList = this.imageList24;
			this.btnBeneficiaryMgr.Location = new System.Drawing.Point(385, 15);
			this.btnBeneficiaryMgr.Name = "btnBeneficiaryMgr";
			this.btnBeneficiaryMgr.Size = new System.Drawing.Size(26, 26);
			this.btnBeneficiaryMgr.TabIndex = 3;
			this.btnBeneficiaryMgr.UseVisualStyleBackColor = true;
			// 
			// cbBeneficiary
			// 
			this.cbBeneficiary.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBeneficiary.Enabled = false;
			this.cbBeneficiary.FormattingEnabled = true;
			this.cbBeneficiary.Location = new System.Drawing.Point(154, 18);
			this.cbBeneficiary.Name = "cbBeneficiary";
			this.cbBeneficiary.Size = new System.Drawing.Size(213, 21);
			this.cbBeneficiary.TabIndex = 0;
			// 
			// wdTabPageDetail
			// 
			this.wdTabPageDetail.Controls.Add(this.panelDetail);
			this.wdTabPageDetail.ImageIndex = 8;
			this.wdTabPageDetail.Location = new System.Drawing.Point(2, 1);
			this.wdTabPageDetail.Name = "wdTabPageDetail";
			this.wdTabPageDetail.Padding = new System.Windows.Forms.Padding(4);
			this.wdTabPageDetail.Size = new System.Drawing.Size(560, 292);
			this.wdTabPageDetail.TabImage = this.imageList20;
			this.wdTabPageDetail.TabIndex = 0;
			this.wdTabPageDetail.Title = "Detail";
			// 
			// panelDetail
			// 
			this.panelDetail.Controls.Add(this.panelText);
			this.panelDetail.Controls.Add(this.btnLocMgr);
			this.panelDetail.Controls.Add(this.btnCatMgr);
			this.panelDetail.Controls.Add(this.cbCategory);
			this.panelDetail.Controls.Add(this.cbLocation);
			this.panelDetail.Controls.Add(this.tbNote);
			this.panelDetail.Controls.Add(this.label13);
			this.panelDetail.Controls.Add(this.label12);
			this.panelDetail.Controls.Add(this.label4);
			this.panelDetail.Controls.Add(this.panelValue);
			this.panelDetail.Controls.Add(this.tbSerial);
			this.panelDetail.Controls.Add(this.panelPurchase);
			this.panelDetail.Controls.Add(this.label3);
			this.panelDetail.Controls.Add(this.tbDescription);
			this.panelDetail.Controls.Add(this.label2);
			this.panelDetail.Controls.Add(this.tbModel);
			this.panelDetail.Controls.Add(this.label1);
			this.panelDetail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDetail.Location = new System.Drawing.Point(4, 28);
			this.panelDetail.Name = "panelDetail";
			this.panelDetail.Size = new System.Drawing.Size(552, 260);
			this.panelDetail.TabIndex = 1;
			// 
			// panelText
			// 
			this.panelText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.panelText.Controls.Add(this.label20);
			this.panelText.Controls.Add(this.label19);
			this.panelText.Controls.Add(this.label17);
			this.panelText.Controls.Add(this.label18);
			this.panelText.Controls.Add(this.label16);
			this.panelText.Controls.Add(this.label15);
			this.panelText.Controls.Add(this.label14);
			this.panelText.Controls.Add(this.label11);
			this.panelText.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.panelText.Location = new System.Drawing.Point(358, 14);
			this.panelText.Name = "panelText";
			this.panelText.Size = new System.Drawing.Size(86, 231);
			this.panelText.TabIndex = 12;
			// 
			// label20
			// 
			this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label20.Location = new System.Drawing.Point(-1, 156);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(88, 17);
			this.label20.TabIndex = 6;
			this.label20.Text = "Receipt Location";
			this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label19
			// 
			this.label19.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label19.Location = new System.Drawing.Point(4, 204);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(78, 17);
			this.label19.TabIndex = 6;
			this.label19.Text = "Valuation Type";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label17
			// 
			this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label17.Location = new System.Drawing.Point(18, 182);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(51, 13);
			this.label17.TabIndex = 5;
			this.label17.Text = "Condition";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label18
			// 
			this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label18.Location = new System.Drawing.Point(3, 134);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(81, 13);
			this.label18.TabIndex = 4;
			this.label18.Text = "Purchased from";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label16
			// 
			this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label16.Location = new System.Drawing.Point(8, 108);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(70, 13);
			this.label16.TabIndex = 3;
			this.label16.Text = "Total Amount";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label15
			// 
			this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label15.Location = new System.Drawing.Point(11, 82);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(65, 13);
			this.label15.TabIndex = 2;
			this.label15.Text = "Unit Amount";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label14
			// 
			this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label14.Location = new System.Drawing.Point(28, 30);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(30, 13);
			this.label14.TabIndex = 0;
			this.label14.Text = "Date";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label11
			// 
			this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label11.Location = new System.Drawing.Point(20, 56);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(46, 13);
			this.label11.TabIndex = 1;
			this.label11.Text = "Quantity";
			// 
			// btnLocMgr
			// 
			this.btnLocMgr.DisabledBackColor = System.Drawing.SystemColors.Control;
			this.btnLocMgr.DrawFocus = false;
			this.btnLocMgr.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnLocMgr.FlatAppearance.BorderSize = 0;
			this.btnLocMgr.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnLocMgr.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.btnLocMgr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLocMgr.ImageIndex = 0;
			this.btnLocMgr.ImageIndexHot = 1;
			this.btnLocMgr.ImageList = this.imageList24;
			this.btnLocMgr.Location = new System.Drawing.Point(179, 99);
			this.btnLocMgr.Name = "btnLocMgr";
			this.btnLocMgr.Size = new System.Drawing.Size(26, 26);
			this.btnLocMgr.TabIndex = 7;
			this.btnLocMgr.UseVisualStyleBackColor = true;
			// 
			// btnCatMgr
			// 
			this.btnCatMgr.DisabledBackColor = System.Drawing.SystemColors.Control;
			this.btnCatMgr.DrawFocus = false;
			this.btnCatMgr.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnCatMgr.FlatAppearance.BorderSize = 0;
			this.btnCatMgr.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
			this.btnCatMgr.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
			this.btnCatMgr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCatMgr.ImageIndex = 0;
			this.btnCatMgr.ImageIndexHot = 1;
			this.btnCatMgr.ImageList = this.imageList24;
			this.btnCatMgr.Location = new System.Drawing.Point(179, 135);
			this.btnCatMgr.Name = "btnCatMgr";
			this.btnCatMgr.Size = new System.Drawing.Size(26, 26);
			this.btnCatMgr.TabIndex = 9;
			this.btnCatMgr.UseVisualStyleBackColor = true;
			// 
			// cbCategory
			// 
			this.cbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCategory.FormattingEnabled = true;
			this.cbCategory.Location = new System.Drawing.Point(60, 138);
			this.cbCategory.Name = "cbCategory";
			this.cbCategory.Size = new System.Drawing.Size(113, 21);
			this.cbCategory.TabIndex = 9;
			// 
			// cbLocation
			// 
			this.cbLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLocation.FormattingEnabled = true;
			this.cbLocation.Location = new System.Drawing.Point(60, 102);
			this.cbLocation.Name = "cbLocation";
			this.cbLocation.Size = new System.Drawing.Size(113, 21);
			this.cbLocation.TabIndex = 7;
			// 
			// tbNote
			// 
			this.tbNote.Location = new System.Drawing.Point(60, 174);
			this.tbNote.Multiline = true;
			this.tbNote.Name = "tbNote";
			this.tbNote.Size = new System.Drawing.Size(164, 71);
			this.tbNote.TabIndex = 11;
			// 
			// label13
			// 
			this.label13.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label13.Location = new System.Drawing.Point(-1, 178);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(60, 13);
			this.label13.TabIndex = 10;
			this.label13.Text = "Note";
			this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label12
			// 
			this.label12.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label12.Location = new System.Drawing.Point(-1, 142);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(60, 13);
			this.label12.TabIndex = 8;
			this.label12.Text = "Category";
			this.label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label4
			// 
			this.label4.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label4.Location = new System.Drawing.Point(-1, 106);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Location";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// panelValue
			// 
			this.panelValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.panelValue.BackColor = System.Drawing.SystemColors.Control;
			this.panelValue.BackGroundImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.panelValue.BorderColor = System.Drawing.SystemColors.Control;
			this.panelValue.Caption = null;
			this.panelValue.Controls.Add(this.cbVType);
			this.panelValue.Controls.Add(this.cbCondition);
			this.panelValue.Controls.Add(this.tbTotalValue);
			this.panelValue.Controls.Add(this.dtpVDate);
			this.panelValue.Controls.Add(this.label6);
			this.panelValue.Controls.Add(this.tbValue);
			this.panelValue.CornerType = CornerType.All;
			this.panelValue.GradientAngle = 0F;
			this.panelValue.GradientColor1 = System.Drawing.Color.Transparent;
			this.panelValue.GradientColor2 = System.Drawing.Color.FromArgb(245, 245, 250);
			this.panelValue.GradientFill = true;
			this.panelValue.Location = new System.Drawing.Point(437, 14);
			this.panelValue.Name = "panelValue";
			this.panelValue.Padding = new System.Windows.Forms.Padding(3);
			this.panelValue.Size = new System.Drawing.Size(112, 231);
			this.panelValue.TabIndex = 14;
			this.panelValue.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.panelValue.TextOnLine = false;
			// 
			// cbVType
			// 
			this.cbVType.FormattingEnabled = true;
			this.cbVType.Location = new System.Drawing.Point(15, 202);
			this.cbVType.Name = "cbVType";
			this.cbVType.Size = new System.Drawing.Size(82, 21);
			this.cbVType.TabIndex = 3;
			// 
			// cbCondition
			// 
			this.cbCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCondition.FormattingEnabled = true;
			this.cbCondition.Location = new System.Drawing.Point(15, 176);
			this.cbCondition.Name = "cbCondition";
			this.cbCondition.Size = new System.Drawing.Size(82, 21);
			this.cbCondition.TabIndex = 2;
			// 
			// tbTotalValue
			// 
			this.tbTotalValue.BackColor = System.Drawing.SystemColors.Window;
			this.tbTotalValue.Location = new System.Drawing.Point(15, 104);
			this.tbTotalValue.Name = "tbTotalValue";
			this.tbTotalValue.Size = new System.Drawing.Size(82, 20);
			this.tbTotalValue.TabIndex = 2;
			this.tbTotalValue.TextAlign = System.Drawing.StringAlignment.Far;
			// 
			// dtpVDate
			// 
			this.dtpVDate.CustomFormat = "dd-MM-yyyy";
			this.dtpVDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpVDate.Location = new System.Drawing.Point(14, 26);
			this.dtpVDate.Name = "dtpVDate";
			this.dtpVDate.Size = new System.Drawing.Size(84, 20);
			this.dtpVDate.TabIndex = 0;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label6.Location = new System.Drawing.Point(30, 5);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(51, 13);
			this.label6.TabIndex = 6;
			this.label6.Text = "Valuation";
			// 
			// tbValue
			// 
			this.tbValue.Location = new System.Drawing.Point(15, 78);
			this.tbValue.MaxLength = 32767;
			this.tbValue.Name = "tbValue";
			this.tbValue.Size = new System.Drawing.Size(82, 20);
			this.tbValue.TabIndex = 1;
			this.tbValue.Twin = null;
			// 
			// tbSerial
			// 
			this.tbSerial.Location = new System.Drawing.Point(60, 66);
			this.tbSerial.Name = "tbSerial";
			this.tbSerial.Size = new System.Drawing.Size(113, 20);
			this.tbSerial.TabIndex = 5;
			// 
			// panelPurchase
			// 
			this.panelPurchase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.panelPurchase.BackColor = System.Drawing.SystemColors.Control;
			this.panelPurchase.BackGroundImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.panelPurchase.BorderColor = System.Drawing.SystemColors.Control;
			this.panelPurchase.Caption = null;
			this.panelPurchase.Controls.Add(this.tbReceiptLoc);
			this.panelPurchase.Controls.Add(this.tbPFrom);
			this.panelPurchase.Controls.Add(this.tbTotalCost);
			this.panelPurchase.Controls.Add(this.dtpPDate);
			this.panelPurchase.Controls.Add(this.tbCost);
			this.panelPurchase.Controls.Add(this.tbQty);
			this.panelPurchase.Controls.Add(this.label5);
			this.panelPurchase.CornerType = CornerType.All;
			this.panelPurchase.GradientAngle = 0F;
			this.panelPurchase.GradientColor1 = System.Drawing.Color.FromArgb(245, 250, 245);
			this.panelPurchase.GradientColor2 = System.Drawing.Color.Transparent;
			this.panelPurchase.GradientFill = true;
			this.panelPurchase.Location = new System.Drawing.Point(241, 14);
			this.panelPurchase.Name = "panelPurchase";
			this.panelPurchase.Padding = new System.Windows.Forms.Padding(3);
			this.panelPurchase.Size = new System.Drawing.Size(118, 231);
			this.panelPurchase.TabIndex = 13;
			this.panelPurchase.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.panelPurchase.TextOnLine = false;
			// 
			// tbReceiptLoc
			// 
			this.tbReceiptLoc.Location = new System.Drawing.Point(6, 154);
			this.tbReceiptLoc.Name = "tbReceiptLoc";
			this.tbReceiptLoc.Size = new System.Drawing.Size(104, 20);
			this.tbReceiptLoc.TabIndex = 5;
			// 
			// tbPFrom
			// 
			this.tbPFrom.Location = new System.Drawing.Point(6, 130);
			this.tbPFrom.Name = "tbPFrom";
			this.tbPFrom.Size = new System.Drawing.Size(104, 20);
			this.tbPFrom.TabIndex = 4;
			// 
			// tbTotalCost
			// 
			this.tbTotalCost.BackColor = System.Drawing.SystemColors.Window;
			this.tbTotalCost.Location = new System.Drawing.Point(17, 104);
			this.tbTotalCost.Name = "tbTotalCost";
			this.tbTotalCost.Size = new System.Drawing.Size(82, 20);
			this.tbTotalCost.TabIndex = 3;
			this.tbTotalCost.TextAlign = System.Drawing.StringAlignment.Far;
			// 
			// dtpPDate
			// 
			this.dtpPDate.CustomFormat = "";
			this.dtpPDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpPDate.Location = new System.Drawing.Point(16, 26);
			this.dtpPDate.Name = "dtpPDate";
			this.dtpPDate.Size = new System.Drawing.Size(84, 20);
			this.dtpPDate.TabIndex = 0;
			// 
			// tbCost
			// 
			this.tbCost.Location = new System.Drawing.Point(17, 78);
			this.tbCost.MaxLength = 32767;
			this.tbCost.Name = "tbCost";
			this.tbCost.Size = new System.Drawing.Size(82, 20);
			this.tbCost.TabIndex = 2;
			this.tbCost.Twin = null;
			// 
			// tbQty
			// 
			this.tbQty.Location = new System.Drawing.Point(57, 52);
			this.tbQty.Name = "tbQty";
			this.tbQty.Size = new System.Drawing.Size(42, 20);
			this.tbQty.TabIndex = 1;
			this.tbQty.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label5.Location = new System.Drawing.Point(30, 5);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(52, 13);
			this.label5.TabIndex = 6;
			this.label5.Text = "Purchase";
			// 
			// label3
			// 
			this.label3.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label3.Location = new System.Drawing.Point(-1, 69);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Serial";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tbDescription
			// 
			this.tbDescription.Location = new System.Drawing.Point(60, 14);
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.Size = new System.Drawing.Size(164, 20);
			this.tbDescription.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label2.Location = new System.Drawing.Point(-1, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(60, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Model";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tbModel
			// 
			this.tbModel.Location = new System.Drawing.Point(60, 40);
			this.tbModel.Name = "tbModel";
			this.tbModel.Size = new System.Drawing.Size(113, 20);
			this.tbModel.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.DarkSlateBlue;
			this.label1.Location = new System.Drawing.Point(-1, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Description";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// wdTabPageImages
			// 
			this.wdTabPageImages.Controls.Add(this.lblItemDescImgPage);
			this.wdTabPageImages.Controls.Add(this._imageCtrl);
			this.wdTabPageImages.ImageIndex = 9;
			this.wdTabPageImages.Location = new System.Drawing.Point(2, 1);
			this.wdTabPageImages.Name = "wdTabPageImages";
			this.wdTabPageImages.Padding = new System.Windows.Forms.Padding(4);
			this.wdTabPageImages.Size = new System.Drawing.Size(560, 292);
			this.wdTabPageImages.TabImage = this.imageList20;
			this.wdTabPageImages.TabIndex = 1;
			this.wdTabPageImages.Title = "Images";
			// 
			// lblItemDescImgPage
			// 
			this.lblItemDescImgPage.ForeColor = System.Drawing.Color.DimGray;
			this.lblItemDescImgPage.Location = new System.Drawing.Point(180, 28);
			this.lblItemDescImgPage.Name = "lblItemDescImgPage";
			this.lblItemDescImgPage.Size = new System.Drawing.Size(200, 14);
			this.lblItemDescImgPage.TabIndex = 11;
			this.lblItemDescImgPage.Text = "label22";
			this.lblItemDescImgPage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// _imageCtrl
			// 
			this._imageCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._imageCtrl.ImageMargin = 0;
			this._imageCtrl.Location = new System.Drawing.Point(4, 28);
			this._imageCtrl.Name = "_imageCtrl";
			this._imageCtrl.PanelColor = System.Drawing.Color.WhiteSmoke;
			this._imageCtrl.SelectedBorderColor = System.Drawing.Color.LightSteelBlue;
			this._imageCtrl.SelectedColor = System.Drawing.Color.White;
			this._imageCtrl.SelectedIndex = -1;
			this._imageCtrl.Size = new System.Drawing.Size(552, 251);
			this._imageCtrl.TabIndex = 0;
			// 
			// ItemCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnLast);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnPrev);
			this.Controls.Add(this.btnFirst);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.wdTabCtrl1);
			this.Name = "ItemCtrl";
			this.Size = new System.Drawing.Size(575, 350);
			this.wdTabCtrl1.ResumeLayout(false);
			this.wdTabPagePolicies.ResumeLayout(false);
			this.panelInsurance.ResumeLayout(false);
			this.panelInsurance.PerformLayout();
			this.groupBoxIns.ResumeLayout(false);
			this.groupBoxIns.PerformLayout();
			this.wdGroupBox1.ResumeLayout(false);
			this.wdGroupBox1.PerformLayout();
			this.wdTabPageDetail.ResumeLayout(false);
			this.panelDetail.ResumeLayout(false);
			this.panelDetail.PerformLayout();
			this.panelText.ResumeLayout(false);
			this.panelValue.ResumeLayout(false);
			this.panelValue.PerformLayout();
			this.panelPurchase.ResumeLayout(false);
			this.panelPurchase.PerformLayout();
			this.wdTabPageImages.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
