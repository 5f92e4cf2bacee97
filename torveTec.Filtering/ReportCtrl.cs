/*
 * Lists the inventory items that pass a filter, grouped by location, category, beneficiary or
 * policy, and shows each group's total value as a pie chart that can be drilled into. SetDB builds
 * the shared DataViews and hooks the item table's change events. RefreshItems clears the list and
 * calls one grouping method, which sets the view's RowFilter per group. AddGroupRows adds the item
 * rows, a GroupTotalItem closes each group, and grand totals build up in qTotalCost and
 * qTotalValue. DrawReportItem paints every row on screen and in print, while UpdateChart turns the
 * total rows into slices. Bulk edits and printing reuse the same list rows, and InitEvents and
 * SetDB need the control to already sit inside a MainForm.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Text;

using torveTec.wdChart;
using torveTec.wdListingCtrl;
using System.Drawing.Printing;

namespace torveTec.Filtering
{
    /// <summary>
    /// Class representing a report of the inventory items. This control allows the
    /// inventory items to be shown in a grouped manner, and through the use of
    /// a pie chart.
    /// </summary>
    public class ReportCtrl : UserControl
    {
        /// <summary>
        /// Pairs an item ID with one line total (cost or value times quantity), so ProcessSummary
        /// can sort items by that amount.
        /// </summary>
        private struct ValueEntry
        {
            internal int Id;
            internal decimal Amount;
            internal ValueEntry(int id, decimal amount)
            {
                this.Id = id;
                Amount = amount;
            }
        }

        /// <summary>
        /// Orders boxed ValueEntry values by Amount, smallest first. Any other element type fails
        /// the cast with an InvalidCastException.
        /// </summary>
        public class CostComparer : System.Collections.IComparer
        {
            int System.Collections.IComparer.Compare( Object x, Object y )
            {
                ValueEntry listValueX = (ValueEntry)x;
                ValueEntry listValueY = (ValueEntry)y;

                return decimal.Compare(listValueX.Amount, listValueY.Amount);
            }
        }		
        
        /// <summary>
        /// Orders list rows by Text using string.CompareTo, which compares by culture.
        /// BuildGroupedRows places the sort key in Text just for this sort.
        /// </summary>
        public class TextComparer : System.Collections.IComparer
        {
            int System.Collections.IComparer.Compare( Object x, Object y )
            {
                ListItem listValueX = x as ListItem;
                ListItem listValueY = y as ListItem;

                return listValueX.Text.CompareTo(listValueY.Text);
            }
        }		

        /// <summary>
        /// Summary row added after each group's item rows. Its Special and Summary flags make
        /// DrawReportItem paint the group totals instead of an item, and UpdateChart reads its Value as
        /// the slice size.
        /// </summary>
        private class GroupTotalItem : GridItem
        {
            /// <summary>
            /// Quantity-weighted cost and value for this group, painted in columns 6 and 7 and used
            /// by UpdateChart as the slice size.
            /// </summary>
            internal Totals Summary;
            /// <summary>
            /// Both numbers are -1, so GetColumn is -1 here and PopulateItemIDList and
            /// DrawReportItem treat the row as a non-item row.
            /// </summary>
            internal GroupTotalItem(Totals totals) : base(-1, -1, ItemFlag.Special | ItemFlag.Summary, "")
            {
                Summary = totals;
            }
        }

        /// <summary>
        /// Running sums of cost×QTY and value×QTY. As a struct it is returned by value from each
        /// row builder and added into the grand totals.
        /// </summary>
        internal struct Totals
        {
            internal decimal Cost;
            internal decimal Value;
        }

        /// <summary>
        /// View sort strings for which AddGroupRows takes the ProcessGroupSummary path instead of
        /// plain view order. IsSummarySort compares dv.Sort to these exactly. The "+" entries are
        /// not view columns and are reached through sortSpecial.
        /// </summary>
        private string[] Sorts = new string[10]{"COST", "VALUE", "CAT_ID", "LOCATION_ID", "CONDITION", "VTYPE", "IPOLICY", "BENEFICIARY", "+warranty", "+images"};
        
        /// <summary>
        /// Initializes a new instance of the ReportCtrl class
        /// </summary>
        public ReportCtrl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Puts all painting in this control's paint path and paints through an off-screen
            // buffer.
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);

            // Resizing the bottom filter panel changes the space left for the report, so the
            // layout is redone.
            wdPoutBottom1.ResizerEnd += new EventHandler(pinBar_ResizerEnd);
            // Pinning or unpinning decides whether the top panel gives up the panel's height (see
            // PositionControls).
            wdPoutBottom1.PinStateChanged += new EventHandler(pinBar_PinStateChanged);
            
            // Every list row, group header and total row is painted by DrawReportItem.
            ItemListing.DrawItem += new torveTec.wdListingCtrl.DrawItem(wdListingCtrlReport_DrawItem);
            // A header click changes the sort and rebuilds all rows.
            ItemListing.ColumnHeaderClicked += new torveTec.wdListingCtrl.ColumnHeaderClickedEventHandler(wdListingCtrlReport_ColumnHeaderClicked);
            // The footer shows the grand cost and value totals from the last RefreshItems.
            ItemListing.PaintFooter += new PaintEventHandler(Footer_Paint);
            // A double-click opens the item in the detail view.
            ItemListing.ListDoubleClick += new ListDoubleClickEventHandler(wdListingCtrlReport_ListDoubleClick);
            // Shows a tooltip when a cell's text is wider than its column.
            ItemListing.ListMouseMove +=new ListMouseMoveEventHandler(wdListingCtrlReport_ListMouseMove);

            // Room for one line of totals.
            ItemListing.Footer.Height = 16;
            
            // A slice click drills into a group, and a click beside the slices goes back.
            wdPieChart2D1.ChartClicked += new ChartClickedEventHandler(wdPieChart2D1_ChartClicked);
            // Moving the mouse over the chart switches the cursor to show what a click would do.
            wdPieChart2D1.ChartMouseMove += new ChartMouseMoveEventHandler(wdPieChart2D1_ChartMouseMove);
            wdPieChart2D1.ChartPanel.MouseLeave += new EventHandler(ChartPanel_MouseLeave);
            // One chained assignment sets Active and Sortable to false on legend columns 0, 1 and
            // 2.
            wdPieChart2D1.Legend.Columns[0].Active = wdPieChart2D1.Legend.Columns[0].Sortable = wdPieChart2D1.Legend.Columns[1].Active = wdPieChart2D1.Legend.Columns[1].Sortable = wdPieChart2D1.Legend.Columns[2].Active = wdPieChart2D1.Legend.Columns[2].Sortable = false;
            // Keeps the chart panel's scroll area wide enough for the chart.
            wdPieChart2D1.SizeChanged +=new EventHandler(wdPieChart2D1_SizeChanged);
            
            // Handed to the previewer together with printDocument in PrintPreview.
            entryCountSource = new EntryCountSource(this);

            // Resets the row and page counters before each print or preview run.
            printDocument.BeginPrint += new PrintEventHandler(printDocument_BeginPrint);
            // Draws one page on each call, either the report or the chart, depending on the
            // selected tab.
            printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components (tooltip, image list) are released only on an explicit Dispose,
            // not from the finalizer.
            if( disposing )
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the layout: a "Report" tab holding the listing and a "Chart" tab holding the pie
        /// chart and its label, inside a top panel, with a bottom pull-out panel that holds the
        /// filter control. The order of the columns in AddRange gives the indexes hard-coded
        /// elsewhere: 0 description, 1 model, 2 serial, 3 location, 4 category, 5 qty, 6 cost, 7
        /// value, 8 purchased, 9 from, 10 receipt location, 11 valued, 12 valuation type, 13
        /// condition, 14 insurance, 15 beneficiary, 16 warranty, 17 images. DrawReportItem,
        /// Footer_Paint and PrintReport rely on that order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportCtrl));
            this.wdTabCtrl1 = new torveTec.wdTabs.wdTabCtrl();
            this.wdTabPage1 = new torveTec.wdTabs.wdTabPage();
            this.wdListingCtrlReport = new torveTec.wdListingCtrl.wdListingCtrl();
            this.lvColumn1 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn2 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn3 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn4 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn5 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn6 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn7 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn8 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn17 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn9 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn10 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn18 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn12 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn11 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn13 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn14 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn16 = new torveTec.wdListingCtrl.lvColumn();
            this.lvColumn15 = new torveTec.wdListingCtrl.lvColumn();
            this.wdTabPage2 = new torveTec.wdTabs.wdTabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblGroup = new System.Windows.Forms.Label();
            this.wdPieChart2D1 = new torveTec.wdChart.wdPieChart2D();
            this.wdTabIcon1 = new System.Windows.Forms.ImageList(this.components);
            this.panelTop = new System.Windows.Forms.Panel();
            this.wdPoutBar1 = new torveTec.wdPout.wdPoutBar();
            this.wdPoutBottom1 = new torveTec.wdPout.wdPoutBottom();
            this.wdPoutPage1 = new torveTec.wdPout.wdPoutPage();
            this.filterCtrl1 = new FilterControl();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.wdTabCtrl1.SuspendLayout();
            this.wdTabPage1.SuspendLayout();
            this.wdTabPage2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.wdPoutBottom1.SuspendLayout();
            this.wdPoutPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // wdTabCtrl1
            // 
            this.wdTabCtrl1.BlendPos = 0.3F;
            this.wdTabCtrl1.Controls.Add(this.wdTabPage1);
            this.wdTabCtrl1.Controls.Add(this.wdTabPage2);
            this.wdTabCtrl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wdTabCtrl1.GradientColor1 = System.Drawing.Color.Silver;
            this.wdTabCtrl1.GradientColor2 = System.Drawing.Color.White;
            this.wdTabCtrl1.Location = new System.Drawing.Point(0, 0);
            this.wdTabCtrl1.Name = "wdTabCtrl1";
            this.wdTabCtrl1.Pages.AddRange(new torveTec.wdTabs.wdTabPage[] {
            this.wdTabPage1,
            this.wdTabPage2});
            this.wdTabCtrl1.SelectedPageIndex = 0;
            this.wdTabCtrl1.Size = new System.Drawing.Size(536, 321);
            this.wdTabCtrl1.StrokeColor = System.Drawing.Color.Gray;
            this.wdTabCtrl1.TabIndex = 1;
            this.wdTabCtrl1.Tabstyle = torveTec.wdTabs.TabStyle.Rounded;
            this.wdTabCtrl1.TextColor = System.Drawing.Color.Black;
            this.wdTabCtrl1.TextHiColor = System.Drawing.Color.MediumBlue;
            // 
            // wdTabPage1
            // 
            this.wdTabPage1.Controls.Add(this.wdListingCtrlReport);
            this.wdTabPage1.ImageIndex = 0;
            this.wdTabPage1.Location = new System.Drawing.Point(10, 10);
            this.wdTabPage1.Name = "wdTabPage1";
            this.wdTabPage1.Padding = new System.Windows.Forms.Padding(5, 10, 5, 5);
            this.wdTabPage1.Size = new System.Drawing.Size(516, 301);
            this.wdTabPage1.TabImage = null;
            this.wdTabPage1.TabIndex = 1;
            this.wdTabPage1.TabStop = true;
            this.wdTabPage1.Title = "Report";
            // 
            // wdListingCtrlReport
            // 
            this.wdListingCtrlReport.AllowHideColumns = true;
            this.wdListingCtrlReport.BorderColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.wdListingCtrlReport.Columns.AddRange(new torveTec.wdListingCtrl.lvColumn[] {
            this.lvColumn1,
            this.lvColumn2,
            this.lvColumn3,
            this.lvColumn4,
            this.lvColumn5,
            this.lvColumn6,
            this.lvColumn7,
            this.lvColumn8,
            this.lvColumn17,
            this.lvColumn9,
            this.lvColumn10,
            this.lvColumn18,
            this.lvColumn12,
            this.lvColumn11,
            this.lvColumn13,
            this.lvColumn14,
            this.lvColumn16,
            this.lvColumn15});
            this.wdListingCtrlReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wdListingCtrlReport.GradientColor1 = System.Drawing.Color.White;
            this.wdListingCtrlReport.GradientColor2 = System.Drawing.Color.Silver;
            this.wdListingCtrlReport.GridLineColor = System.Drawing.Color.Gainsboro;
            this.wdListingCtrlReport.HeaderBackColor = System.Drawing.SystemColors.Control;
            this.wdListingCtrlReport.HeaderHeight = 35;
            this.wdListingCtrlReport.Location = new System.Drawing.Point(5, 30);
            this.wdListingCtrlReport.Name = "wdListingCtrlReport";
            this.wdListingCtrlReport.RowColor1 = System.Drawing.Color.White;
            this.wdListingCtrlReport.RowColor2 = System.Drawing.Color.White;
            this.wdListingCtrlReport.SelectionColor = System.Drawing.Color.LightSteelBlue;
            this.wdListingCtrlReport.SelectionMode = torveTec.wdListingCtrl.ListSelectionMode.Single;
            this.wdListingCtrlReport.SelectionTextColor = System.Drawing.Color.White;
            this.wdListingCtrlReport.Size = new System.Drawing.Size(506, 266);
            this.wdListingCtrlReport.SortColor = System.Drawing.Color.DarkSalmon;
            this.wdListingCtrlReport.SortColumn = -1;
            this.wdListingCtrlReport.StrokeColor = System.Drawing.Color.LightSlateGray;
            this.wdListingCtrlReport.StrokeHiColor = System.Drawing.Color.MediumBlue;
            this.wdListingCtrlReport.TabIndex = 0;
            this.wdListingCtrlReport.TextHiColor = System.Drawing.Color.MediumBlue;
            // 
            // lvColumn1
            // 
            this.lvColumn1.AllowDrop = true;
            this.lvColumn1.Field = "DESCRIPTION";
            this.lvColumn1.Location = new System.Drawing.Point(0, 0);
            this.lvColumn1.Name = "lvColumn1";
            this.lvColumn1.Size = new System.Drawing.Size(100, 35);
            this.lvColumn1.TabIndex = 0;
            this.lvColumn1.TabStop = false;
            this.lvColumn1.Text = "Description";
            this.lvColumn1.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn1.UseVisualStyleBackColor = true;
            // 
            // lvColumn2
            // 
            this.lvColumn2.AllowDrop = true;
            this.lvColumn2.Field = "MODEL";
            this.lvColumn2.Location = new System.Drawing.Point(100, 0);
            this.lvColumn2.Name = "lvColumn2";
            this.lvColumn2.Size = new System.Drawing.Size(75, 35);
            this.lvColumn2.TabIndex = 1;
            this.lvColumn2.TabStop = false;
            this.lvColumn2.Text = "Model";
            this.lvColumn2.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn2.UseVisualStyleBackColor = true;
            // 
            // lvColumn3
            // 
            this.lvColumn3.AllowDrop = true;
            this.lvColumn3.Field = "SERIAL";
            this.lvColumn3.Location = new System.Drawing.Point(175, 0);
            this.lvColumn3.Name = "lvColumn3";
            this.lvColumn3.Size = new System.Drawing.Size(75, 35);
            this.lvColumn3.TabIndex = 2;
            this.lvColumn3.TabStop = false;
            this.lvColumn3.Text = "Serial";
            this.lvColumn3.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn3.UseVisualStyleBackColor = true;
            // 
            // lvColumn4
            // 
            this.lvColumn4.AllowDrop = true;
            this.lvColumn4.Field = "LOCATION_ID";
            this.lvColumn4.Location = new System.Drawing.Point(250, 0);
            this.lvColumn4.Name = "lvColumn4";
            this.lvColumn4.Size = new System.Drawing.Size(75, 35);
            this.lvColumn4.TabIndex = 3;
            this.lvColumn4.TabStop = false;
            this.lvColumn4.Text = "Location";
            this.lvColumn4.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn4.UseVisualStyleBackColor = true;
            // 
            // lvColumn5
            // 
            this.lvColumn5.AllowDrop = true;
            this.lvColumn5.Field = "CAT_ID";
            this.lvColumn5.Location = new System.Drawing.Point(325, 0);
            this.lvColumn5.Name = "lvColumn5";
            this.lvColumn5.Size = new System.Drawing.Size(75, 35);
            this.lvColumn5.TabIndex = 4;
            this.lvColumn5.TabStop = false;
            this.lvColumn5.Text = "Category";
            this.lvColumn5.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn5.UseVisualStyleBackColor = true;
            // 
            // lvColumn6
            // 
            this.lvColumn6.AllowDrop = true;
            this.lvColumn6.Field = "QTY";
            this.lvColumn6.Location = new System.Drawing.Point(400, 0);
            this.lvColumn6.Name = "lvColumn6";
            this.lvColumn6.Size = new System.Drawing.Size(30, 35);
            this.lvColumn6.TabIndex = 5;
            this.lvColumn6.TabStop = false;
            this.lvColumn6.Text = "Qty";
            this.lvColumn6.TextAlign = System.Drawing.StringAlignment.Far;
            this.lvColumn6.UseVisualStyleBackColor = true;
            // 
            // lvColumn7
            // 
            this.lvColumn7.AllowDrop = true;
            this.lvColumn7.Field = "COST";
            this.lvColumn7.Location = new System.Drawing.Point(430, 0);
            this.lvColumn7.Name = "lvColumn7";
            this.lvColumn7.Size = new System.Drawing.Size(75, 35);
            this.lvColumn7.TabIndex = 6;
            this.lvColumn7.TabStop = false;
            this.lvColumn7.Text = "Cost";
            this.lvColumn7.TextAlign = System.Drawing.StringAlignment.Far;
            this.lvColumn7.UseVisualStyleBackColor = true;
            // 
            // lvColumn8
            // 
            this.lvColumn8.AllowDrop = true;
            this.lvColumn8.Field = "VALUE";
            this.lvColumn8.Location = new System.Drawing.Point(505, 0);
            this.lvColumn8.Name = "lvColumn8";
            this.lvColumn8.Size = new System.Drawing.Size(75, 35);
            this.lvColumn8.TabIndex = 7;
            this.lvColumn8.TabStop = false;
            this.lvColumn8.Text = "Value";
            this.lvColumn8.TextAlign = System.Drawing.StringAlignment.Far;
            this.lvColumn8.UseVisualStyleBackColor = true;
            // 
            // lvColumn17
            // 
            this.lvColumn17.AllowDrop = true;
            this.lvColumn17.Field = "PURCHASED";
            this.lvColumn17.Location = new System.Drawing.Point(580, 0);
            this.lvColumn17.Name = "lvColumn17";
            this.lvColumn17.Size = new System.Drawing.Size(70, 35);
            this.lvColumn17.TabIndex = 16;
            this.lvColumn17.TabStop = false;
            this.lvColumn17.Text = "Purchased";
            this.lvColumn17.TextAlign = System.Drawing.StringAlignment.Far;
            this.lvColumn17.UseVisualStyleBackColor = true;
            // 
            // lvColumn9
            // 
            this.lvColumn9.AllowDrop = true;
            this.lvColumn9.Field = "PFROM";
            this.lvColumn9.Location = new System.Drawing.Point(650, 0);
            this.lvColumn9.Name = "lvColumn9";
            this.lvColumn9.Size = new System.Drawing.Size(75, 35);
            this.lvColumn9.TabIndex = 8;
            this.lvColumn9.TabStop = false;
            this.lvColumn9.Text = "Purchased From";
            this.lvColumn9.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn9.UseVisualStyleBackColor = true;
            // 
            // lvColumn10
            // 
            this.lvColumn10.AllowDrop = true;
            this.lvColumn10.Field = "RECEIPT_LOCATION";
            this.lvColumn10.Location = new System.Drawing.Point(725, 0);
            this.lvColumn10.Name = "lvColumn10";
            this.lvColumn10.Size = new System.Drawing.Size(75, 35);
            this.lvColumn10.TabIndex = 9;
            this.lvColumn10.TabStop = false;
            this.lvColumn10.Text = "Receipt Location";
            this.lvColumn10.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn10.UseVisualStyleBackColor = true;
            // 
            // lvColumn18
            // 
            this.lvColumn18.AllowDrop = true;
            this.lvColumn18.Field = "VALUED";
            this.lvColumn18.Location = new System.Drawing.Point(800, 0);
            this.lvColumn18.Name = "lvColumn18";
            this.lvColumn18.Size = new System.Drawing.Size(70, 35);
            this.lvColumn18.TabIndex = 17;
            this.lvColumn18.TabStop = false;
            this.lvColumn18.Text = "Valued";
            this.lvColumn18.TextAlign = System.Drawing.StringAlignment.Far;
            this.lvColumn18.UseVisualStyleBackColor = true;
            // 
            // lvColumn12
            // 
            this.lvColumn12.AllowDrop = true;
            this.lvColumn12.Field = "VTYPE";
            this.lvColumn12.Location = new System.Drawing.Point(870, 0);
            this.lvColumn12.Name = "lvColumn12";
            this.lvColumn12.Size = new System.Drawing.Size(58, 35);
            this.lvColumn12.TabIndex = 11;
            this.lvColumn12.TabStop = false;
            this.lvColumn12.Text = "Valuation Type";
            this.lvColumn12.TextAlign = System.Drawing.StringAlignment.Center;
            this.lvColumn12.UseVisualStyleBackColor = true;
            // 
            // lvColumn11
            // 
            this.lvColumn11.AllowDrop = true;
            this.lvColumn11.Field = "CONDITION";
            this.lvColumn11.Location = new System.Drawing.Point(928, 0);
            this.lvColumn11.Name = "lvColumn11";
            this.lvColumn11.Size = new System.Drawing.Size(58, 35);
            this.lvColumn11.TabIndex = 10;
            this.lvColumn11.TabStop = false;
            this.lvColumn11.Text = "Condition";
            this.lvColumn11.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn11.UseVisualStyleBackColor = true;
            // 
            // lvColumn13
            // 
            this.lvColumn13.AllowDrop = true;
            this.lvColumn13.Field = "IPOLICY";
            this.lvColumn13.Location = new System.Drawing.Point(986, 0);
            this.lvColumn13.Name = "lvColumn13";
            this.lvColumn13.Size = new System.Drawing.Size(75, 35);
            this.lvColumn13.TabIndex = 12;
            this.lvColumn13.TabStop = false;
            this.lvColumn13.Text = "Insurance";
            this.lvColumn13.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn13.UseVisualStyleBackColor = true;
            // 
            // lvColumn14
            // 
            this.lvColumn14.AllowDrop = true;
            this.lvColumn14.Field = "BENEFICIARY";
            this.lvColumn14.Location = new System.Drawing.Point(1061, 0);
            this.lvColumn14.Name = "lvColumn14";
            this.lvColumn14.Size = new System.Drawing.Size(75, 35);
            this.lvColumn14.TabIndex = 13;
            this.lvColumn14.TabStop = false;
            this.lvColumn14.Text = "Beneficiary";
            this.lvColumn14.TextAlign = System.Drawing.StringAlignment.Near;
            this.lvColumn14.UseVisualStyleBackColor = true;
            // 
            // lvColumn16
            // 
            this.lvColumn16.AllowDrop = true;
            this.lvColumn16.Field = "+warranty";
            this.lvColumn16.Location = new System.Drawing.Point(1136, 0);
            this.lvColumn16.Name = "lvColumn16";
            this.lvColumn16.Size = new System.Drawing.Size(60, 35);
            this.lvColumn16.TabIndex = 15;
            this.lvColumn16.TabStop = false;
            this.lvColumn16.Text = "Warranty";
            this.lvColumn16.TextAlign = System.Drawing.StringAlignment.Center;
            this.lvColumn16.UseVisualStyleBackColor = true;
            // 
            // lvColumn15
            // 
            this.lvColumn15.AllowDrop = true;
            this.lvColumn15.Field = "+images";
            this.lvColumn15.Location = new System.Drawing.Point(1196, 0);
            this.lvColumn15.Name = "lvColumn15";
            this.lvColumn15.Size = new System.Drawing.Size(50, 35);
            this.lvColumn15.TabIndex = 14;
            this.lvColumn15.TabStop = false;
            this.lvColumn15.Text = "Images";
            this.lvColumn15.TextAlign = System.Drawing.StringAlignment.Center;
            this.lvColumn15.UseVisualStyleBackColor = true;
            // 
            // wdTabPage2
            // 
            this.wdTabPage2.Controls.Add(this.panel1);
            this.wdTabPage2.ImageIndex = 0;
            this.wdTabPage2.Location = new System.Drawing.Point(10, 10);
            this.wdTabPage2.Name = "wdTabPage2";
            this.wdTabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.wdTabPage2.Size = new System.Drawing.Size(516, 301);
            this.wdTabPage2.TabImage = null;
            this.wdTabPage2.TabIndex = 1;
            this.wdTabPage2.Title = "Chart";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.lblGroup);
            this.panel1.Controls.Add(this.wdPieChart2D1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 23);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(510, 275);
            this.panel1.TabIndex = 0;
            // 
            // wdTabIcon1
            // 
            this.wdTabIcon1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList20.ImageStream")));
            this.wdTabIcon1.TransparentColor = System.Drawing.Color.Transparent;
            this.wdTabIcon1.Images.SetKeyName(0, "Pinned.png");
            this.wdTabIcon1.Images.SetKeyName(1, "PinnedH.png");
            this.wdTabIcon1.Images.SetKeyName(2, "NotPinned.png");
            this.wdTabIcon1.Images.SetKeyName(3, "NotPinnedH.png");
            this.wdTabIcon1.Images.SetKeyName(4, "Close.png");
            this.wdTabIcon1.Images.SetKeyName(5, "Open.png");
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.wdTabCtrl1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(536, 321);
            this.panelTop.TabIndex = 0;
            // 
            // wdPoutBar1
            // 
            this.wdPoutBar1.BackColor = System.Drawing.Color.Gainsboro;
            this.wdPoutBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.wdPoutBar1.Location = new System.Drawing.Point(0, 376);
            this.wdPoutBar1.Name = "wdPoutBar1";
            this.wdPoutBar1.Pout = this.wdPoutBottom1;
            this.wdPoutBar1.Size = new System.Drawing.Size(536, 24);
            this.wdPoutBar1.TabIndex = 2;
            // 
            // wdPoutBottom1
            // 
            this.wdPoutBottom1.AnchorBar = this.wdPoutBar1;
            this.wdPoutBottom1.Caption = "Filter";
            this.wdPoutBottom1.CaptionColor = System.Drawing.Color.Gainsboro;
            this.wdPoutBottom1.CaptionHeight = 24;
            this.wdPoutBottom1.Controls.Add(this.wdPoutPage1);
            this.wdPoutBottom1.Glyphs = this.wdTabIcon1;
            this.wdPoutBottom1.GradientAngle = 0F;
            this.wdPoutBottom1.GradientColor1 = System.Drawing.Color.LightGray;
            this.wdPoutBottom1.GradientColor2 = System.Drawing.Color.WhiteSmoke;
            this.wdPoutBottom1.Location = new System.Drawing.Point(0, 198);
            this.wdPoutBottom1.MaximumPageSize = 250;
            this.wdPoutBottom1.MinimumPageSize = 77;
            this.wdPoutBottom1.Name = "wdPoutBottom1";
            this.wdPoutBottom1.NoPinIndex = 2;
            this.wdPoutBottom1.PagePadding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.wdPoutBottom1.Pages.AddRange(new torveTec.wdPout.wdPoutPage[] {
            this.wdPoutPage1});
            this.wdPoutBottom1.PinIndex = 0;
            this.wdPoutBottom1.ResizerColor = System.Drawing.Color.SeaGreen;
            this.wdPoutBottom1.Size = new System.Drawing.Size(536, 178);
            this.wdPoutBottom1.StrokeColor = System.Drawing.Color.LightSlateGray;
            this.wdPoutBottom1.TabGradientAngle = 0F;
            this.wdPoutBottom1.TabGradientColor1 = System.Drawing.Color.Silver;
            this.wdPoutBottom1.TabGradientColor2 = System.Drawing.Color.White;
            this.wdPoutBottom1.TabIndex = 3;
            this.wdPoutBottom1.TabStrokeColor = System.Drawing.Color.LightSlateGray;
            this.wdPoutBottom1.TabTextColor = System.Drawing.Color.Black;
            // 
            // wdPoutPage1
            // 
            this.wdPoutPage1.Border = true;
            this.wdPoutPage1.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.wdPoutPage1.Controls.Add(this.filterCtrl1);
            this.wdPoutPage1.Glyphs = null;
            this.wdPoutPage1.IsVertical = false;
            this.wdPoutPage1.Location = new System.Drawing.Point(10, 30);
            this.wdPoutPage1.Name = "wdPoutPage1";
            this.wdPoutPage1.Padding = new System.Windows.Forms.Padding(5);
            this.wdPoutPage1.Size = new System.Drawing.Size(516, 143);
            this.wdPoutPage1.TabIndex = 1;
            this.wdPoutPage1.TabTitle = "Filter";
            this.wdPoutPage1.Title = "Filter";
            // 
            // filterCtrl1
            // 
            this.filterCtrl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.filterCtrl1.Location = new System.Drawing.Point(9, 1);
            this.filterCtrl1.Name = "filterCtrl1";
            this.filterCtrl1.Size = new System.Drawing.Size(507, 140);
            this.filterCtrl1.TabIndex = 4;
            // 
            // lblGroup
            // 
            this.lblGroup.AutoSize = true;
            this.lblGroup.ForeColor = System.Drawing.Color.DarkSlateBlue;
            this.lblGroup.Location = new System.Drawing.Point(33, 7);
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.Size = new System.Drawing.Size(0, 13);
            this.lblGroup.TabIndex = 2;
            // 
            // wdPieChart2D1
            // 
            this.wdPieChart2D1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.wdPieChart2D1.Border = true;
            this.wdPieChart2D1.BorderColor = System.Drawing.Color.Silver;
            this.wdPieChart2D1.ChartBackGround = System.Drawing.Color.White;
            this.wdPieChart2D1.ChartBorder = System.Windows.Forms.BorderStyle.None;
            this.wdPieChart2D1.ChartMargins = new System.Windows.Forms.Padding(6);
            this.wdPieChart2D1.DisplaceSlices = true;
            this.wdPieChart2D1.DropShadow = true;
            this.wdPieChart2D1.GlyphCloseIndex = 4;
            this.wdPieChart2D1.GlyphOpenIndex = 5;
            this.wdPieChart2D1.Glyphs = this.wdTabIcon1;
            this.wdPieChart2D1.Location = new System.Drawing.Point(29, 29);
            this.wdPieChart2D1.Name = "wdPieChart2D1";
            this.wdPieChart2D1.Padding = new System.Windows.Forms.Padding(4);
            this.wdPieChart2D1.Size = new System.Drawing.Size(373, 216);
            this.wdPieChart2D1.SliceOutLineColor = System.Drawing.Color.Gray;
            this.wdPieChart2D1.Slices = ((System.Collections.ArrayList)(resources.GetObject("wdPieChart2D1.Slices")));
            this.wdPieChart2D1.TabIndex = 1;
            // 
            // ReportCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wdPoutBar1);
            this.Controls.Add(this.wdPoutBottom1);
            this.Controls.Add(this.panelTop);
            this.Name = "ReportCtrl";
            this.Size = new System.Drawing.Size(536, 400);
            this.wdTabCtrl1.ResumeLayout(false);
            this.wdTabPage1.ResumeLayout(false);
            this.wdTabPage2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.wdPoutBottom1.ResumeLayout(false);
            this.wdPoutPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        #region Properties
        /// <summary>
        /// The single listing that every report, drawing and printing member works on.
        /// </summary>
        internal torveTec.wdListingCtrl.wdListingCtrl ItemListing
        {
            get { return wdListingCtrlReport; }
        }
        
        /// <summary>
        /// The data set passed to SetDB; null until then.
        /// </summary>
        internal InventoryDataSet DB
        {
            get { return _DB; }
        }
        
        /// <summary>
        /// A DataView RowFilter expression joined with AND to each group's own condition. It must
        /// not be null, because the grouping methods read its Length. Changing it has no effect
        /// until RefreshItems runs.
        /// </summary>
        internal string BaseFilter
        {
            get { return sWhereClause; }
            set { sWhereClause = value; }
        }

        /// <summary>
        /// Chooses the RefreshItems branch (Location by default from the field initializer).
        /// Setting it does not rebuild the list.
        /// </summary>
        internal RelatedEntity Grouping
        {
            get {return grouping;}
            set {grouping = value;}
        }

        /// <summary>
        /// Gets and sets the color of the group header rows
        /// </summary>
        public Color HeaderRowColor
        {
            // Fill color of group header rows. RefreshItems overwrites it for every grouping
            // except None, so a value set from outside lasts only until the next refresh.
            get {return _headerRowColor;}
            set {_headerRowColor = value;}
        }

        /// <summary>
        /// Gets and sets the color of the summary rows
        /// </summary>
        public new Color BackColor
        {
            // Hides Control.BackColor with `new`. Here it is only the fill of summary rows, and
            // code holding a plain Control reference still reaches the base property.
            get {return _backColor;}
            set {_backColor = value;}
        }

        /// <summary>
        /// Gets and sets the solid brush to be used when drawing text
        /// </summary>
        public SolidBrush TextBrush
        {
            // Created on first read from the listing's ForeColor. Drawing code then changes its
            // Color for nearly every row and column, so each step sets the color it needs before
            // drawing.
            get
            {
                if(_textBrush == null)
                    _textBrush = new SolidBrush(ItemListing.ForeColor);
                return _textBrush;
            }
            set{_textBrush = value;}
        }

        /// <summary>
        /// Gets and sets the solid brush to be used when drawing rows
        /// </summary>
        public SolidBrush RowBrush
        {
            // Created on first read from RowColor1. Like TextBrush, it is recolored before each
            // fill.
            get
            {
                if(_rowBrush == null)
                    _rowBrush = new SolidBrush(ItemListing.RowColor1);
                return _rowBrush;
            }
            set{_rowBrush = value;}
        }

        /// <summary>
        /// Gets and sets the string format to be used when drawing text
        /// </summary>
        public StringFormat ItemStringFormat
        {
            // Built once: text centered vertically, on one line, trimmed with an ellipsis. Every
            // drawing method sets Alignment before use, because the previous caller leaves its own
            // alignment behind.
            get
            {
                if (sf == null)
                {
                    sf = new StringFormat();
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    sf.FormatFlags = StringFormatFlags.NoWrap;
                }
                return sf;
            }
            set {sf = value;}
        }

        /// <summary>
        /// True while a page is drawn. DrawReportItem then keeps the print text rendering hint, and
        /// FullWideDrawItem skips the 3D border.
        /// </summary>
        internal bool IsPrinting
        {
            get {return printing;}
            set {printing = value;}
        }
        
        /// <summary>
        /// Whole rows that fit on the page after margins, less one row for the column header. For
        /// example, a 1100 page with 100 margins top and bottom and 20-pixel rows gives
        /// (1100-200-20)/20 = 44. Margins that leave no room for a row still print one a page.
        /// </summary>
        internal int RowsPerPage
        {
            get
            {
                int itemHeight = ItemListing.ItemHeight;
                return Math.Max(1, (PrintPreviewer.MarginBounds(printDocument.DefaultPageSettings).Height - itemHeight) / itemHeight);
            }
        }

        /// <summary>
        /// The pages PrintReport prints, a partial last page counted and an empty report one page.
        /// Example: 90 rows at 44 per page give 3, 88 rows 2.
        /// </summary>
        internal int PageCount
        {
            get
            {
                // The chart tab prints the chart alone, on one page (PrintChart).
                if (wdTabCtrl1.SelectedPageIndex != 0)
                    return 1;
                return Math.Max(1, (ItemListing.Items.Count + RowsPerPage - 1) / RowsPerPage);
            }
        }
        
        public string GroupCaption
        {
            // An empty caption is replaced by the grouping's enum name and kept. RefreshItems sets
            // "" just before UpdateChart reads it, so the label shows the grouping after each
            // rebuild.
            get { if (strDesc == "") {strDesc = grouping.ToString();} return strDesc; }
            set { strDesc = value; }
        }

        /// <summary>
        /// True while the chart shows the items of one group; only the chart cursor reads it.
        /// </summary>
        public bool IsDrilledDown
        {
            get {return drilledDown;}
            set {drilledDown = value;}
        }

        #endregion
        
        #region public Methods
        /// <summary>
        /// Casts TopLevelControl to MainForm, so it must run after the control is placed on the
        /// main form. Settings are saved on FileRequired, and the pin state is restored once the
        /// form is shown.
        /// </summary>
        internal void InitEvents()
        {
            ((MainForm)TopLevelControl).FileRequired += new EventHandler(MainForm_FileRequired);
            ((MainForm)TopLevelControl).Shown += new EventHandler(TopLevelControl_Shown);
            // The filter control is given this report so it can read and set its filter and
            // grouping.
            filterCtrl1.LoadFilter(this);
        }
        
        /// <summary>
        /// Must come before any RefreshItems, since every row builder reads dv and _DB.
        /// LoadColumnVisibility casts TopLevelControl, so the control must already be on the main
        /// form.
        /// </summary>
        internal void SetDB(ref InventoryDataSet db)
        {
            _DB = db;

            // The main item view. Its Sort is the row order when no summary sort applies, and the
            // grouping methods rewrite its RowFilter for every group.
            dv = new DataView(_DB.ItemsTable, "", "DESCRIPTION", DataViewRowState.CurrentRows);
            // Sorted by ID because GetBeneficiaryName looks rows up with DataView.Find, which
            // searches on the Sort key.
            dvBeneficiary = new DataView(_DB.BeneficiaryTable, "", "ID", DataViewRowState.CurrentRows);
            // Its RowFilter is rewritten for each item by CountImageRows.
            dvImages = new DataView(_DB.ImageTable, "", "ID", DataViewRowState.CurrentRows);
            // Its RowFilter is rewritten for each item by CountWarrantyRows and WarrantyStatus.
            dvWarranty = new DataView(_DB.WarrantyTable, "", "ID", DataViewRowState.CurrentRows);
            // attach to the data set change events
            _DB.ItemsTable.RowChanged += new DataRowChangeEventHandler(Recordset_RowChanged);
            // A deletion always rebuilds the list, whatever the loading state.
            _DB.ItemsTable.RowDeleted += new DataRowChangeEventHandler(Recordset_RowDeleted);

            // Column 0 is DESCRIPTION, so the header's sort mark matches dv's starting sort.
            ItemListing.SortColumn = 0;   // sort by description
            // Restores the saved visible columns and the matching Show boxes in the filter.
            LoadColumnVisibility();
        }
        
        /// <summary>
        /// Refreshes the contents of the control from the inventory database
        /// </summary>
        internal void ResetAndRefresh()
        {
            // Clears the rows, then rebuilds them from the current filter and grouping.
            ItemListing.Reset();
            RefreshItems();
        }
        
        private void wdListingCtrlReport_ColumnHeaderClicked(object sender, ItemClickedEventArgs e)
        {
            // e.Index is the clicked column's position in Columns.
            lvColumn col = ItemListing.Columns[e.Index];
            // "+" columns are computed and have no view field, so they cannot become dv.Sort.
            // sortSpecial sends AddGroupRows to the text sort in BuildGroupedRows, and dv.Sort
            // stays as it was.
            if (col.Field.StartsWith("+"))
            {
                sortSpecial = true;
            }
            else
            {
                // Sorts ascending on the named field, which also makes IsSummarySort true when the
                // field is one of Sorts.
                dv.Sort = string.Format("{0}", col.Field);
                sortSpecial = false;
            }
            RefreshItems();
        }

        private void wdListingCtrlReport_ListDoubleClick(object sender, ItemClickedEventArgs e)
        {
            // -1 means the click was not on a row.
            if (e.Index == -1)
                return;
            // For item rows GetColumn gives the item ID. Header and total rows give -1 and open
            // nothing.
            int iD = ((GridItem)ItemListing.Items[e.Index]).GetColumn();
            if (iD < 0)
                return;
            ((MainForm)TopLevelControl).Detail.SetActiveItem(iD);
        }
        
        private void TopLevelControl_Shown(object sender, EventArgs e)
        {
            // Restores the filter panel's height and pin state from the settings once the form is
            // visible.
            LoadPinState();
        }

        private void MainForm_FileRequired(object sender, EventArgs e)
        {
            // Saves the panel state and the column visibility into the settings.
            SaveSettings();
        }
        
        /// <summary>
        /// Called when the load event is fired.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Adds nothing to the base load handling.
            base.OnLoad (e);
        }

        /// <summary>
        /// called when the control is resized
        /// </summary>
        /// <param name="e">standard event arguments</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize (e);
            // Docking alone does not account for the pinned panel, so the layout is redone by
            // hand.
            PositionControls();
        }

        private void pinBar_PinStateChanged(object sender, EventArgs e)
        {
            PositionControls();
        }

        private void pinBar_ResizerEnd(object sender, EventArgs e)
        {
            PositionControls();
        }

        #endregion
        
        #region Methods
        /// <summary>
        /// Places the bottom panel just above its bar, raised by its own height when pinned or
        /// expanded. The top panel loses that height only when the panel is pinned, so an expanded
        /// but unpinned panel lies over the report. Example: Height 400, bar 24, pinned panel 178
        /// gives panel top 376−178=198 and top panel height 400−24−178=198.
        /// </summary>
        private void PositionControls()
        {
            wdPoutBottom1.Location = new Point(0, wdPoutBar1.Top - ((wdPoutBottom1.Pinned || wdPoutBottom1.Collapsed == false) ? wdPoutBottom1.Height : 0));
            panelTop.Location = new Point(0, 0);
            panelTop.Size = new Size(Width, Height - wdPoutBar1.Height - (wdPoutBottom1.Pinned ? wdPoutBottom1.Height : 0));
        }
        
               
        /// <summary>
        /// Returns -1 for a null column, otherwise the value cast to int; a non-int column fails
        /// the cast.
        /// </summary>
        private int CatID(DataRowView row, string valueColumn)
        {
            if (row.Row.IsNull(valueColumn))
                return -1;
            else
                return (int)row[valueColumn];
        }

        /// <summary>
        /// Reads the "height,pinned" text written by SaveSettings. A null setting leaves the
        /// defaults in place.
        /// </summary>
        private void LoadPinState()
        {
            MainForm mainForm = (MainForm)TopLevelControl;
            if (mainForm.PIOSettings.PoutFilter == null)
                return;
            string state = mainForm.PIOSettings.PoutFilter;
            int height;
            // The text must contain a comma, because parts[1] is read below.
            string[] parts = state.Split(new char[] { ',' });
            // Text that does not parse leaves height at 0, which the next test rejects.
            int.TryParse(parts[0], out height);
            // Heights not above MinimumResize are ignored, so the designer height stays.
            if (height > wdPoutBottom1.MinimumResize)
                wdPoutBottom1.Height = height;
            // SaveSettings writes bool.ToString(), which is "True"; lowercasing makes the test
            // match.
            if (parts[1].ToLower() == "true")
            {
                wdPoutBottom1.Pin();
                // Shows the first (and only) page, Filter, once pinned.
                wdPoutBottom1.SetActivePage(0);
            }
        }

        private void SaveSettings()
        {
            MainForm mainForm = (MainForm)TopLevelControl;
            // Example: a panel 178 high and pinned is stored as "178,True".
            mainForm.PIOSettings.PoutFilter = string.Format("{0},{1}", wdPoutBottom1.Height, wdPoutBottom1.Pinned);
            mainForm.PIOSettings.RptColumnState = GetColumnVisibility();
        }

        /// <summary>
        /// Returns one "1," or "0," per listing column, taken from the Show check box in column 3
        /// of filter row c. Filter rows must line up one to one with listing columns. The trailing
        /// comma adds an empty last part when the text is split again.
        /// </summary>
        private string GetColumnVisibility()
        {
            StringBuilder sb = new StringBuilder();
            for (int c = 0; c < ItemListing.Columns.Count; c++)
            {
                if (((CheckBox)filterCtrl1.FilterList.GetEmbeddedControl(c, 3)).Checked)
                    sb.Append("1,");
                else
                    sb.Append("0,");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Applies the text from GetColumnVisibility. A shorter list leaves the remaining columns
        /// as they are, and extra parts, including the empty one after the last comma, fall outside
        /// the loop bound.
        /// </summary>
        private void LoadColumnVisibility()
        {
            MainForm mainForm = (MainForm)TopLevelControl;
            // The config holds "" until the columns are first saved.
            if (string.IsNullOrEmpty(mainForm.PIOSettings.RptColumnState))
                return;
            string[] parts = mainForm.PIOSettings.RptColumnState.Split(new char[] { ',' });
            for (int c = 0; c < ItemListing.Columns.Count && c < parts.Length; c++)
            {
                ItemListing.Columns[c].Visible = parts[c] == "1";
                // The Show box too: Apply and SaveSettings take the columns from it.
                ((CheckBox)filterCtrl1.FilterList.GetEmbeddedControl(c, 3)).Checked = parts[c] == "1";
            }
        }

        /// <summary>
        /// Paints the grand cost under column 6 and the grand value under column 7 over a cleared
        /// footer. These totals use the same QTY-weighted sums as the group totals.
        /// </summary>
        private void Footer_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rc = ItemListing.GetColumnRectangle(6, ItemListing.Footer.ClientRectangle);
            // AutoScrollPosition.X is zero or negative, so adding it moves the totals left with
            // the scrolled columns.
            rc.X += ItemListing.ListControl.AutoScrollPosition.X;
            e.Graphics.FillRectangle(SystemBrushes.Window, ItemListing.Footer.ClientRectangle);
            // The shared brush and format still hold whatever the last row drew with, so both are
            // set here.
            TextBrush.Color = Color.Black;
            ItemStringFormat.Alignment = StringAlignment.Far;
            string total = string.Format("{0:N}", qTotalCost);
            e.Graphics.DrawString(total, Font, TextBrush, rc, ItemStringFormat);
            rc = ItemListing.GetColumnRectangle(7, ItemListing.Footer.ClientRectangle);
            rc.X += ItemListing.ListControl.AutoScrollPosition.X;
            total = string.Format("{0:N}", qTotalValue);
            e.Graphics.DrawString(total, Font, TextBrush, rc, ItemStringFormat);
        }
        
        /// <summary>
        /// Generates a report list based on data from the inventory database...
        /// NOTE: this currently supports grouping by an integer field.
        /// </summary>
        internal void RefreshItems()
        {
            // Clears the grand totals first, because the grouping methods add to them group by
            // group.
            qTotalValue = qTotalCost = 0;
            ItemListing.Reset();
            // A grouping value with no case here leaves the list empty and the chart without
            // slices.
            switch (Grouping)
            {
                case RelatedEntity.None:
                    GroupNone();
                    break;
                case RelatedEntity.Beneficiary:
                    // HeaderRowColor is the header-row fill color, one tint per grouping.
                    HeaderRowColor = Color.MintCream;
                    // Groups are ordered by beneficiary ID, with "Unassigned" first.
                    GroupByBeneficiary();
                    break;
                case RelatedEntity.Category:
                    HeaderRowColor = Color.GhostWhite;
                    // Groups follow category name order.
                    GroupByCategory();
                    break;
                case RelatedEntity.Location:
                    HeaderRowColor = Color.Snow;
                    // Groups follow location name order.
                    GroupByLocation();
                    break;
                case RelatedEntity.Policy:
                    HeaderRowColor = Color.Ivory;
                    // Groups are ordered by policy ID, with "Unassigned" first.
                    GroupByPolicy();
                    break;
            }
            // Repaints the rows and footer with the new content.
            ItemListing.Refresh();
            // Drops any drill-down caption, so the chart label falls back to the grouping name.
            GroupCaption = "";
            // Rebuilds the slices from the new total rows.
            UpdateChart();
        }

        /// <summary>
        /// Redreshes the required fields of the list being display when a row is
        /// updated
        /// </summary>
        /// <param name="sender">originator of rowchange event</param>
        /// <param name="e">event arguments</param>
        private void Recordset_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            // Bulk edits set IsLoading during their loops, so one RefreshItems at the end replaces
            // a rebuild for every changed row.
            if (((MainForm)TopLevelControl).IsLoading == false)
            {
                RefreshItems();
            }
        }

        /// <summary>
        /// Regenerates the data in the list whenever a row is deleted from the
        /// data source.
        /// </summary>
        /// <param name="sender">originator of rowchange event</param>
        /// <param name="e">event arguments</param>
        private void Recordset_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            RefreshItems();
        }

        private void wdListingCtrlReport_DrawItem(object sender, DrawItemEventArgs e)
        {
            DrawReportItem(e);
        }

        /// <summary>
        /// Paints one row, on screen or on a print page. Rows with a negative GetColumn are a group
        /// header, painted full width, or a summary row, with totals in columns 6 and 7. Item rows
        /// fill with the row or selection color, look up the item by ID and draw each visible
        /// column in its rectangle. Text is left aligned and numbers and dates right aligned.
        /// Policy and warranty text turns red when expired and orange when due.
        /// </summary>
        private void DrawReportItem(DrawItemEventArgs e)
        {
            string valueStr;
            int count;
            decimal cost, value;
            Color expiredColor = Color.Red;
            Color dueColor = Color.Orange;
            
            GridItem lst = (GridItem)ItemListing.Items[e.Index];
            // PrintReport sets AntiAliasGridFit for pages, and this keeps it. On screen the hint
            // is reset to the system default.
            if (IsPrinting == false)
                e.Graphics.TextRenderingHint = TextRenderingHint.SystemDefault;
            if (lst.GetColumn() < 0)
            {
                // Right alignment for the summary totals below.
                ItemStringFormat.Alignment = StringAlignment.Far;
                if ((lst.Flags & ItemFlag.GroupHeader) == ItemFlag.GroupHeader)
                {
                    FullWideDrawItem(e, lst);
                }
                if ((lst.Flags & ItemFlag.Summary) == ItemFlag.Summary)
                {
                    // Uses the summary color from the hiding BackColor property, light gray
                    // (250,250,250) by default.
                    RowBrush.Color = BackColor;
                    TextBrush.Color = Color.DarkSlateBlue;
                    e.Graphics.FillRectangle(RowBrush, e.Bounds);
                    GroupTotalItem li = (GroupTotalItem)lst;
                    e.Graphics.DrawString(li.Summary.Cost.ToString("N"), Font, TextBrush, ItemListing.GetColumnRectangle(6, e.Bounds), ItemStringFormat);
                    e.Graphics.DrawString(li.Summary.Value.ToString("N"), Font, TextBrush, ItemListing.GetColumnRectangle(7, e.Bounds), ItemStringFormat);
                }
                // Non-item rows have no data row to draw.
                return;
            }
            // Only the Selected bit of the state matters. Print rows pass DrawItemState.Default
            // and never look selected.
            RowBrush.Color = ((e.State & DrawItemState.Selected) != DrawItemState.Selected) ? ItemListing.RowColor1 : ItemListing.SelectionColor;
            TextBrush.Color = ((e.State & DrawItemState.Selected) != DrawItemState.Selected) ? ItemListing.ForeColor : ItemListing.SelectionTextColor;
            e.Graphics.FillRectangle(RowBrush, e.Bounds);
            
            // The value GetColumn returns is the item's ID key.
            InventoryDataSet.ItemsRow item = _DB.ItemsTable.FindByID(lst.GetColumn());
            count = item.QTY;
            cost = item.COST;
            value = item.VALUE;

            ItemStringFormat.Alignment = StringAlignment.Near;
            if (ItemListing.Columns[0].Visible)
            {
                e.Graphics.DrawString(item.DESCRIPTION, Font, TextBrush, ItemListing.GetColumnRectangle(0, e.Bounds), ItemStringFormat);
            }
            if (ItemListing.Columns[1].Visible)
            {
                e.Graphics.DrawString(item.MODEL, Font, TextBrush, ItemListing.GetColumnRectangle(1, e.Bounds), ItemStringFormat);
            }
            if (ItemListing.Columns[2].Visible)
            {
                e.Graphics.DrawString(item.SERIAL, Font, TextBrush, ItemListing.GetColumnRectangle(2, e.Bounds), ItemStringFormat);
            }
            if (ItemListing.Columns[3].Visible)
            {
                e.Graphics.DrawString(LocationName(item.LOCATION_ID), Font, TextBrush, ItemListing.GetColumnRectangle(3, e.Bounds), ItemStringFormat);
            }
            if (ItemListing.Columns[4].Visible)
            {
                e.Graphics.DrawString(CategoryName(item.CAT_ID), Font, TextBrush, ItemListing.GetColumnRectangle(4, e.Bounds), ItemStringFormat);
            }
            ItemStringFormat.Alignment = StringAlignment.Far;
            if (ItemListing.Columns[5].Visible)
            {
                e.Graphics.DrawString(count.ToString(), Font, TextBrush, ItemListing.GetColumnRectangle(5, e.Bounds), ItemStringFormat);
            }
            if (ItemListing.Columns[6].Visible)
            {
                // The cell shows the line total, QTY times the unit cost, matching the totals in
                // summary rows and the footer.
                valueStr = LineTotal(item, cost);
                e.Graphics.DrawString(valueStr, Font, TextBrush, ItemListing.GetColumnRectangle(6, e.Bounds), ItemStringFormat);
            }
            if (ItemListing.Columns[7].Visible)
            {
                valueStr = LineTotal(item, value);
                e.Graphics.DrawString(valueStr, Font, TextBrush, ItemListing.GetColumnRectangle(7, e.Bounds), ItemStringFormat);
            }
            ItemStringFormat.Alignment = StringAlignment.Far;
            if (ItemListing.Columns[8].Visible)
            {
                e.Graphics.DrawString(item.PURCHASED.ToShortDateString(), Font, TextBrush, ItemListing.GetColumnRectangle(8, e.Bounds), ItemStringFormat);
            }
            ItemStringFormat.Alignment = StringAlignment.Near;
            if (ItemListing.Columns[9].Visible)
            {
                e.Graphics.DrawString(item.PFROM, Font, TextBrush, ItemListing.GetColumnRectangle(9, e.Bounds), ItemStringFormat);
            }
            if (ItemListing.Columns[10].Visible)
            {
                e.Graphics.DrawString(item.RECEIPT_LOCATION, Font, TextBrush, ItemListing.GetColumnRectangle(10, e.Bounds), ItemStringFormat);
            }
            ItemStringFormat.Alignment = StringAlignment.Far;
            if (ItemListing.Columns[11].Visible)
            {
                e.Graphics.DrawString(item.VALUED.ToShortDateString(), Font, TextBrush, ItemListing.GetColumnRectangle(11, e.Bounds), ItemStringFormat);
            }
            ItemStringFormat.Alignment = StringAlignment.Near;
            if (ItemListing.Columns[12].Visible)
            {
                // The stored short code is shown as the name of its ValuationKind member.
                e.Graphics.DrawString(System.Enum.GetName(typeof(ValuationKind), item.VTYPE), Font, TextBrush, ItemListing.GetColumnRectangle(12, e.Bounds), ItemStringFormat);
            }
            if (ItemListing.Columns[13].Visible)
            {
                e.Graphics.DrawString(System.Enum.GetName(typeof(ItemCondition), item.CONDITION), Font, TextBrush, ItemListing.GetColumnRectangle(13, e.Bounds), ItemStringFormat);
            }
            // Drawn only when IPOLICY is not null. -1 skips the expiry check, and PolicyName then
            // gives "" unless a policy has that ID.
            if (ItemListing.Columns[14].Visible && !item.IsIPOLICYNull())
            {
                if (item.IPOLICY != -1)
                {
                    // -1 means expired (red), 1 means within the warning window (orange), 0 means
                    // normal.
                    int expired = GetPolicyExpiryState(item.IPOLICY);
                    if (expired == -1)          // expired
                        TextBrush.Color = expiredColor;
                    else if (expired == 1)      // due
                        TextBrush.Color = dueColor;
                    else
                        TextBrush.Color = ForeColor;
                }
                e.Graphics.DrawString(PolicyName(item.IPOLICY), Font, TextBrush, ItemListing.GetColumnRectangle(14, e.Bounds), ItemStringFormat);
            }
            // Clears any expiry color before the following columns.
            TextBrush.Color = ForeColor;
            if (ItemListing.Columns[15].Visible && !item.IsBENEFICIARYNull())
            {
                e.Graphics.DrawString(GetBeneficiaryName(item.BENEFICIARY), Font, TextBrush, ItemListing.GetColumnRectangle(15, e.Bounds), ItemStringFormat);
            }
            // Shows "Yes" when the item has any warranty row, colored by the worst status among
            // them.
            if (ItemListing.Columns[16].Visible && CountWarrantyRows(item.ID) > 0)
            {
                int warranty = WarrantyStatus(item.ID);
                if (warranty == -1)
                    TextBrush.Color = expiredColor;
                else if (warranty == 1)
                    TextBrush.Color = dueColor;
                else
                    TextBrush.Color = ForeColor;

                e.Graphics.DrawString("Yes", Font, TextBrush, ItemListing.GetColumnRectangle(16, e.Bounds), ItemStringFormat);
            }
            TextBrush.Color = ForeColor;
            if (ItemListing.Columns[17].Visible)
            {
                // count is reused, now holding the item's number of images; zero leaves the cell
                // blank.
                count = CountImageRows(item.ID);
                if (count > 0)
                {
                    e.Graphics.DrawString(count.ToString(), Font, TextBrush, ItemListing.GetColumnRectangle(17, e.Bounds), ItemStringFormat);
                }
            }
        }

        /// <summary>
        /// Paints a group header across the whole row: HeaderRowColor fill, a raised top and bottom
        /// edge on screen only, and the group name indented 10 pixels from column 0. The text width
        /// is the row width less 10, so a long name can run across every column.
        /// </summary>
        private void FullWideDrawItem(DrawItemEventArgs e, ListItem li)
        {
            RowBrush.Color = HeaderRowColor;
            TextBrush.Color = ForeColor;
            e.Graphics.FillRectangle(RowBrush, e.Bounds);
            if (!IsPrinting)
            {
                // Drawn from x 0 and only on screen; printed rows begin at the page margin.
                ControlPaint.DrawBorder3D(e.Graphics, 0, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height,
                                          Border3DStyle.RaisedOuter, Border3DSide.Top | Border3DSide.Bottom);               
            }
            Rectangle rc = ItemListing.GetColumnRectangle(0, e.Bounds);
            rc.X += 10;
            rc.Width = e.Bounds.Width - 10;
            ItemStringFormat.Alignment = StringAlignment.Near;
            e.Graphics.DrawString(li.Text, Font, TextBrush, rc, ItemStringFormat);
        }
        

        /// <summary>
        /// Returns "" when no location has the ID. A blank cell also serves as the group text for
        /// unknown IDs.
        /// </summary>
        internal string LocationName(int ID)
        {
            InventoryDataSet.LocationRow result = _DB.LocationTable.FindByID(ID);
            return result != null ? result.NAME : "";
        }
        
        /// <summary>
        /// Returns "" for a category ID with no row.
        /// </summary>
        internal string CategoryName(int iD)
        {
            InventoryDataSet.CategoryRow result = _DB.CategoryTable.FindByID(iD);
            return result != null ? result.NAME : "";
        }

        /// <summary>
        /// Returns "" for a policy ID with no row, including -1.
        /// </summary>
        internal string PolicyName(int ID)
        {
            InventoryDataSet.PolicyRow result = _DB.PolicyTable.FindByID(ID);
            return result != null ? result.NAME : "";
        }
        
        /// <summary>
        /// Returns -1 for expired, 1 for due and 0 otherwise. A warning setting of -1 turns all
        /// warnings off. Only TYPE 0 policies are checked. Example: with a 14-day warning, a policy
        /// expiring in 10 days gives 1, since today ≥ expiry−14; with a 7-day warning it gives 0.
        /// </summary>
        internal int GetPolicyExpiryState(int ID)
        {
            MainForm mainForm = (MainForm)TopLevelControl;
            if (mainForm.PIOSettings.ExpiryDaysWarning == -1)
                return 0;
            InventoryDataSet.PolicyRow pol = _DB.PolicyTable.FindByID(ID);

            // Only TYPE 0 has a dated expiry here. Other types always report 0.
            if (pol.TYPE == 0)
            {
                DateTime today = DateTime.Today;
                if (pol.EXPIRES < today)
                    return -1;
                else
                {
                    if (today >= pol.EXPIRES.AddDays(-mainForm.PIOSettings.ExpiryDaysWarning))
                        return 1;
                }
            }
            return 0;
        }

        internal string GetBeneficiaryName(int ID)
        {
            // Find searches the ID sort key; no match returns -1.
            int index = dvBeneficiary.Find(ID);
            if (index == -1)
                return "";
            // The name shown is the row's "Display" column.
            return dvBeneficiary[index]["Display"].ToString();
        }

        internal int CountImageRows(int itemID)
        {
            // Each call replaces the shared filter, so the view only holds the last item asked
            // about.
            dvImages.RowFilter = string.Format("ITEM_ID = {0}", itemID);
            return dvImages.Count;
        }

        internal int CountWarrantyRows(int itemID)
        {
            // Shares dvWarranty with WarrantyStatus; each call replaces the filter.
            dvWarranty.RowFilter = string.Format("ITEM_ID = {0}", itemID);
            return dvWarranty.Count;
        }

        /// <summary>
        /// Gives the worst state among an item's warranties: any expired one returns -1 ahead of
        /// any due one, which returns 1, otherwise 0. Rows whose date is skipped do not count. With
        /// ExpiryDaysWarning of -1 the due test becomes today ≥ expiry+1 day, which only a date
        /// already past could meet, so only expired shows.
        /// </summary>
        private int WarrantyStatus(int itemID)
        {
            DateTime today = DateTime.Today;
            bool expired = false;
            bool due = false;
            MainForm mainForm = (MainForm)TopLevelControl;

            dvWarranty.RowFilter = string.Format("ITEM_ID = {0}", itemID);
            foreach (DataRowView row in dvWarranty)
            {
                InventoryDataSet.WarrantyRow item = (InventoryDataSet.WarrantyRow)row.Row;
                DateTime dtx;
                // A warranty tied to a policy takes that policy's expiry. A standalone warranty
                // uses its own date, unless it has none.
                if (item.POLICY_ID != mainForm.WarrantyPolicyId)
                {
                    // Reads the parent policy through the FK_POLICY_WARRANTY relation and uses
                    // that policy's EXPIRES.
                    dtx = ((InventoryDataSet.PolicyRow)item.GetParentRow("FK_POLICY_WARRANTY")).EXPIRES;
                }
                else
                {
                    if (item.IsEXPIRESNull())
                        continue;
                    else
                        dtx = item.EXPIRES;
                }

                if (dtx < today)
                    expired = true;
                else if (today >= dtx.AddDays(-mainForm.PIOSettings.ExpiryDaysWarning))
                    due = true;
            }
            if (expired)
                return -1;
            if (due)
                return 1;
                
            return 0;
        }

        /// <summary>
        /// The text of an item's Cost or Value cell: the line total, quantity times unit amount.
        /// For example, 3 at 12.50 shows 37.50.
        /// </summary>
        static string LineTotal(InventoryDataSet.ItemsRow item, decimal amount)
        {
            return string.Format("{0:N}", item.QTY * amount);
        }

        private void wdListingCtrlReport_ListMouseMove(object sender, ListMouseRowColumnEventArgs e)
        {
            // No column or no row under the pointer.
            if (e.Column == null || e.Index == -1)
                return;
            string field = e.Column.Field;
            // Columns without a field have nothing to show.
            if (field == null || field.Length == 0)
                return;
                
            GridItem li = (GridItem)ItemListing.Items[e.Index];
            // Header and total rows carry the Special flag and have no item.
            if ((li.Flags & ItemFlag.Special) == ItemFlag.Special)
                return;
            
            InventoryDataSet.ItemsRow item = _DB.ItemsTable.FindByID(li.GetColumn());
            string str;
            SizeF sz;
            int width = e.Column.Width;
            
            // Computed columns have no field in the item row to index.
            if (field == "+warranty" || field == "+images") return;
            // A null field comes back as DBNull and gets no tooltip.
            Type valueType = item[field].GetType();
            if (valueType.Equals(typeof(DBNull))) return;
            // Builds the same text the cell shows, so the measured width matches what is drawn.
            switch(field)
            {
                case "CAT_ID":
                    str = CategoryName(item.CAT_ID);
                    break;
                case "LOCATION_ID":
                    str = LocationName(item.LOCATION_ID);
                    break;
                case "IPOLICY":
                    str = PolicyName(item.IPOLICY);
                    break;
                case "BENEFICIARY":
                    str = GetBeneficiaryName(item.BENEFICIARY);
                    break;
                case "CONDITION":
                    str = Enum.GetName(typeof(ItemCondition), item.CONDITION);
                    break;
                case "VTYPE":
                    str = Enum.GetName(typeof(ValuationKind), item.VTYPE);
                    break;
                case "COST":
                case "VALUE":
                    // Cost and Value cells show line totals, so the tooltip shows the line total
                    // too.
                    str = LineTotal(item, (decimal)item[field]);
                    break;
                default:
                    // Values are formatted the same way DrawReportItem formats them, so the measured
                    // width matches the drawn text.
                    if (valueType.Equals(typeof(DateTime)))
                        str = ((DateTime)item[field]).ToShortDateString();
                    else
                    {
                        if (valueType.Equals(typeof(decimal)))
                            str = ((decimal)item[field]).ToString("N");
                        else
                            str = item[field].ToString();
                    }
                    break;
            }
            // A temporary Graphics for the list window, disposed by the using block.
            using (Graphics graph = Graphics.FromHwnd(ItemListing.ListControl.Handle))
            {
                sz = graph.MeasureString(str, ItemListing.ListControl.Font);
            }
            // Only clipped cells get a tooltip, shown for 1500 ms at the cell's top-left corner.
            if (sz.Width > width)
            {
                // The cell rectangle is the column's slice of row e.Index's rectangle.
                Rectangle rc = ItemListing.GetColumnRectangle(ItemListing.Columns.IndexOf(e.Column), ItemListing.ListControl.GetItemRect(e.Index));
                toolTip.Show(str, ItemListing.ListControl, rc.X, rc.Y, 1500);
            }
        }
        #endregion

        #region Bulk Modification of Values
        /// <summary>
        /// Scales the VALUE of every item now listed by (100+percent)/100: +10 gives 1.10, −25
        /// gives 0.75. A percent of 0 changes nothing, even if a date or type was chosen. The
        /// dialog can also set the valuation type and date. COST is never changed.
        /// </summary>
        internal void ShowPriceChangeDialog()
        {
            PriceChangeDialog cdf = new PriceChangeDialog();

            if (cdf.ShowDialog() == DialogResult.OK)
            {
                Decimal multiplier = 0;
                Decimal percent = cdf.Percent;
                bool useDate = cdf.UseDate;
                DateTime valued = cdf.ValuationDate;
                bool setVT = cdf.SetVType;
                int vtCode = cdf.VTCode;

                if (percent == 0)
                    return;
                // calculate multiplier...
                multiplier = (100 + percent) / 100;
                ArrayList al = new ArrayList();
                // IDs are collected first, because RefreshItems later rebuilds the list.
                PopulateItemIDList(al);
                ((MainForm)TopLevelControl).IsLoading = true;
                // Under IsLoading the item table's RowChanged handler skips its rebuild, so the
                // loop changes rows without repainting each time.
                foreach (int id in al)
                {
                    InventoryDataSet.ItemsRow item = _DB.ItemsTable.FindByID(id);
                    if (item != null)
                    {
                        item.VALUE = item.VALUE * multiplier;
                        if (setVT)
                            item.VTYPE = (short)vtCode;
                        if (useDate)
                            item.VALUED = valued;
                    }
                }
                ((MainForm)TopLevelControl).IsLoading = false;
                // One rebuild after all rows are changed.
                RefreshItems();
            }
        }
        
        /// <summary>
        /// Writes the dialog's receipt location into every listed item through the column indexer,
        /// then rebuilds once.
        /// </summary>
        internal void ShowReceiptLocationDialog()
        {
            CategoryDialog cdf = new CategoryDialog();

            if (cdf.ShowDialog() == DialogResult.OK)
            {
                ArrayList al = new ArrayList();
                PopulateItemIDList(al);
                ((MainForm)TopLevelControl).IsLoading = true;             
                foreach (int id in al)
                {
                    InventoryDataSet.ItemsRow item = _DB.ItemsTable.FindByID(id);
                    if (item != null)
                    {
                        item["RECEIPT_LOCATION"] = cdf.ReceiptLocation;
                    }
                }
                ((MainForm)TopLevelControl).IsLoading = false;
                RefreshItems();
            }
        }
        
        /// <summary>
        /// Assigns the chosen beneficiary ID to every listed item, then rebuilds once.
        /// </summary>
        internal void ShowBeneficiaryDialog()
        {
            BeneficiaryDialog cdf = new BeneficiaryDialog(_DB);

            if (cdf.ShowDialog() == DialogResult.OK)
            {
                int beneficiary = cdf.SelectedBeneficiary;
                ArrayList al = new ArrayList();
                PopulateItemIDList(al);
                ((MainForm)TopLevelControl).IsLoading = true;
                foreach (int id in al)
                {
                    InventoryDataSet.ItemsRow item = _DB.ItemsTable.FindByID(id);
                    if (item != null)
                    {
                        item.BENEFICIARY = beneficiary;
                    }
                }
                ((MainForm)TopLevelControl).IsLoading = false;
                RefreshItems();
            }
        }
        
        /// <summary>
        /// Stores the chosen condition index as the CONDITION code of every listed item.
        /// </summary>
        internal void ShowConditionDialog()
        {
            SetConditionForm cdf = new SetConditionForm();

            if (cdf.ShowDialog() == DialogResult.OK)
            {
                int cond = cdf.SelectedConditionIndex;
                ArrayList al = new ArrayList();
                PopulateItemIDList(al);
                ((MainForm)TopLevelControl).IsLoading = true;
                foreach (int id in al)
                {
                    InventoryDataSet.ItemsRow item = _DB.ItemsTable.FindByID(id);
                    if (item != null)
                    {
                        item.CONDITION = (short)cond;
                    }
                }
                ((MainForm)TopLevelControl).IsLoading = false;
                RefreshItems();
            }
        }
        
        /// <summary>
        /// Assigns the chosen policy ID to every listed item, then rebuilds once.
        /// </summary>
        internal void ShowPolicyDialog()
        {
            SetInsuranceForm cdf = new SetInsuranceForm(_DB);

            if (cdf.ShowDialog() == DialogResult.OK)
            {
                int pol = cdf.SelectedPolicyId;
                ArrayList al = new ArrayList();
                PopulateItemIDList(al);
                ((MainForm)TopLevelControl).IsLoading = true;
                foreach (int id in al)
                {
                    InventoryDataSet.ItemsRow item = _DB.ItemsTable.FindByID(id);
                    if (item != null)
                    {
                        item.IPOLICY = pol;
                    }
                }
                ((MainForm)TopLevelControl).IsLoading = false;
                RefreshItems();
            }
        }

        
        /// <summary>
        /// Adds the item ID of each listed item row in list order, skipping headers and totals, so
        /// bulk edits reach exactly what the current filter and grouping show.
        /// </summary>
        private void PopulateItemIDList(ArrayList list)
        {
            foreach (GridItem rli in ItemListing.Items)
            {
                if (rli.GetColumn() != -1)
                    list.Add(rli.GetColumn());
            }
        }

        /// <summary>
        /// True for a "+" column sort, or when dv.Sort matches an entry of Sorts exactly. Plain
        /// text fields such as DESCRIPTION fall through to view order.
        /// </summary>
        private bool IsSummarySort()
        {
            if(sortSpecial)
                return true;
            foreach (string str in Sorts)
            {
                if (dv.Sort.CompareTo(str) == 0)
                    return true;
            }
            return false;
        }

        private Totals ProcessGroupSummary(string field)
        {
            Totals s;
            s.Cost = s.Value = new decimal(0);
            // Uppercasing lets "+warranty" and "+images" match the "+WARRANTY" and "+IMAGES"
            // labels in BuildGroupedRows.
            string upper = field.ToUpper();
            switch (upper)
            {
                case "COST": return ProcessSummary(true);
                case "VALUE": return ProcessSummary(false);
                default:
                    return BuildGroupedRows(upper);
            }
        }

        /// <summary>
        /// Adds the rows of the current view ordered by line total, smallest first: cost×QTY when
        /// byCost, otherwise value×QTY. It returns both totals either way. Example: A with QTY 2 at
        /// 5 gives 10 and B with QTY 1 at 8 gives 8, so B comes before A. ArrayList.Sort is not
        /// stable, so equal amounts may come in any order.
        /// </summary>
        private Totals ProcessSummary(bool byCost)
        {
            ArrayList arList = new ArrayList();
            decimal composite, cost, value;
            Totals total;
            total.Cost = total.Value = new decimal(0);
            for (int c = 0; c < dv.Count; c++)
            {
                int ID = (int)dv[c]["ID"];
                cost = (decimal)dv[c]["COST"] * (int)dv[c]["QTY"];
                value = (decimal)dv[c]["VALUE"] * (int)dv[c]["QTY"];
                total.Cost += cost;
                total.Value += value;
                composite = byCost ? cost : value;
                arList.Add(new ValueEntry(ID, composite));
            }
            arList.Sort(new CostComparer());
            foreach (ValueEntry entry in arList)
            {
                // A new row with no text whose ID is entry.Id.
                ItemListing.Items.Add(new GridItem(-1, entry.Id, ItemFlag.None, ""));
            }
            arList.Clear();
            return total;
        }
        
        /// <summary>
        /// Gives each item a temporary Text holding the display text of the sort field, sorts by
        /// it, then clears it. Warranty sorts "y" (has one) ahead of "z" (none). Image counts are
        /// compared as text, so "10" comes before "2". It returns the QTY-weighted totals of the
        /// view's rows.
        /// </summary>
        internal Totals BuildGroupedRows(string field)
        {
            ArrayList arList = new ArrayList();
            Totals sum;
            sum.Cost = sum.Value = new decimal(0);

            for(int c = 0; c < dv.Count; c++)
            {
                InventoryDataSet.ItemsRow item = (InventoryDataSet.ItemsRow)dv[c].Row;
                int ID = item.ID;
                
                switch (field)
                {
                    case "CAT_ID":
                        arList.Add(new GridItem(-1, ID, ItemFlag.None, CategoryName(item.CAT_ID)));
                        break;
                    case "LOCATION_ID":
                        arList.Add(new GridItem(-1, ID, ItemFlag.None, LocationName(item.LOCATION_ID)));
                        break;
                    case "CONDITION":
                        arList.Add(new GridItem(-1, ID, ItemFlag.None, Enum.GetName(typeof(ItemCondition), item.CONDITION)));
                        break;
                    case "VTYPE":
                        arList.Add(new GridItem(-1, ID, ItemFlag.None, Enum.GetName(typeof(ValuationKind), item.VTYPE)));
                        break;
                    case "IPOLICY":
                        arList.Add(new GridItem(-1, ID, ItemFlag.None, item.IsIPOLICYNull() ? "" : PolicyName(item.IPOLICY)));
                        break;
                    case "BENEFICIARY":
                        arList.Add(new GridItem(-1, ID, ItemFlag.None, item.IsBENEFICIARYNull() ? "" : GetBeneficiaryName(item.BENEFICIARY)));
                        break;
                    case "+WARRANTY":
                        arList.Add(new GridItem(-1, ID, ItemFlag.None, CountWarrantyRows(item.ID) > 0 ? "y" : "z"));
                        break;
                    case "+IMAGES":
                        arList.Add(new GridItem(-1, ID, ItemFlag.None, CountImageRows(item.ID).ToString()));
                        break;
                }
                sum.Value += item.VALUE * item.QTY;
                sum.Cost += item.COST * item.QTY;
            }
            arList.Sort(new TextComparer());
            foreach (ListItem li in arList)
            {
                // Item rows keep no text, and FindGroup, which matches rows by Text, then reaches
                // group headers.
                li.Text = "";
                ItemListing.Items.Add(li);
            }
            arList.Clear();
            return sum;
        }

        /// <summary>
        /// Adds the current view's rows to the list, either by summary sort or in view order, and
        /// returns their totals. The sort field comes from the listing's SortColumn, which must be
        /// a valid index (SetDB sets 0).
        /// </summary>
        private Totals AddGroupRows()
        {
            Totals s;
            s.Cost = s.Value = new decimal(0);
            if (IsSummarySort())
            {
                s = ProcessGroupSummary(ItemListing.Columns[ItemListing.SortColumn].Field);
            }
            else
            {
                for (int c = 0; c < dv.Count; c++)
                {
                    // The first number is the row's position in the view, and the second is the
                    // item ID.
                    ItemListing.Items.Add(new GridItem(c, (int)dv[c]["ID"], ItemFlag.None, ""));
                    s.Value += (decimal)dv[c]["VALUE"] * (int)dv[c]["QTY"];
                    s.Cost += (decimal)dv[c]["COST"] * (int)dv[c]["QTY"];
                }
            }
            return s;
        }
        
        /// <summary>
        /// Lists every row that passes the base filter, with no headers or total rows, so
        /// UpdateChart finds no slices.
        /// </summary>
        void GroupNone()
        {
            // The base filter is used as given; an empty one clears the filter.
            dv.RowFilter = string.Format("{0}", BaseFilter);
            Totals s = AddGroupRows();
            qTotalCost = s.Cost;
            qTotalValue = s.Value;
        }
        
        /// <summary>
        /// Walks categories in name order, adding a header, the item rows and a total row for each
        /// one with matching items. Items whose CAT_ID matches no category never appear here.
        /// </summary>
        void GroupByCategory()
        {
            DataView dvC = new DataView(_DB.CategoryTable, "", "NAME", DataViewRowState.CurrentRows);
            foreach (DataRowView row in dvC)
            {
                // Example: ID 3 with base "QTY > 1" gives "CAT_ID = 3 AND QTY > 1". With an empty
                // base only trailing spaces follow, which RowFilter accepts.
                dv.RowFilter = string.Format("CAT_ID = {0} {1} {2}", row["ID"], (BaseFilter.Length > 0) ? "AND" : "", BaseFilter);
                // Categories with no matching items get no header.
                if (dv.Count == 0)
                    continue;
                ItemListing.Items.Add(new GridItem(-1, -1, ItemFlag.Special | ItemFlag.GroupHeader, row["NAME"].ToString()));
                Totals s = AddGroupRows();
                ItemListing.Items.Add(new GroupTotalItem(s));
                qTotalValue += s.Value;
                qTotalCost += s.Cost;
            }
            // The category view is only needed for this walk.
            dvC.Dispose();
        }
        
        /// <summary>
        /// Same as GroupByCategory, over locations in name order; the extra space after AND is
        /// harmless.
        /// </summary>
        void GroupByLocation()
        {
            DataView dvC = new DataView(_DB.LocationTable, "", "NAME", DataViewRowState.CurrentRows);
            foreach (DataRowView row in dvC)
            {
                dv.RowFilter = string.Format("LOCATION_ID = {0} {1} {2}", row["ID"], (BaseFilter.Length > 0) ? "AND " : "", BaseFilter);
                if (dv.Count == 0)
                    continue;
                ItemListing.Items.Add(new GridItem(-1, -1, ItemFlag.Special | ItemFlag.GroupHeader, row["NAME"].ToString()));
                Totals s = AddGroupRows();
                ItemListing.Items.Add(new GroupTotalItem(s));
                qTotalValue += s.Value;
                qTotalCost += s.Cost;
            }
            dvC.Dispose();
        }

        /// <summary>
        /// Gathers the distinct beneficiary IDs of every item, with null turned into -1 and the
        /// base filter ignored, then sorts them so Unassigned comes first and the rest follow in ID
        /// order. Each ID with matching items gets a header, its rows and a total row.
        /// </summary>
        void GroupByBeneficiary()
        {
            string label;
            ArrayList al = new ArrayList();
            dv.RowFilter = "";
            foreach (InventoryDataSet.ItemsRow item in _DB.ItemsTable)
            {
                int benefactor = item.IsBENEFICIARYNull() ? -1 : item.BENEFICIARY;
                if (!al.Contains(benefactor))
                {
                    al.Add(benefactor);
                }
            }
            al.Sort();
            foreach (int i in al)
            {
                // The Unassigned group matches both an explicit -1 and null.
                if (i == -1)
                    dv.RowFilter = string.Format("(BENEFICIARY = -1 OR BENEFICIARY IS NULL) {0} {1}", (BaseFilter.Length > 0) ? "AND" : "", BaseFilter);
                else
                    dv.RowFilter = string.Format("BENEFICIARY = {0} {1} {2}", i, (BaseFilter.Length > 0) ? "AND" : "", BaseFilter);
                // IDs whose items all fail the base filter get no group.
                if (dv.Count == 0)
                    continue;
                label = (i == -1) ? "Unassigned" : GetBeneficiaryName(i);
                ItemListing.Items.Add(new GridItem(-1, -1, ItemFlag.Special | ItemFlag.GroupHeader, label));
                Totals s = AddGroupRows();
                ItemListing.Items.Add(new GroupTotalItem(s));
                qTotalValue += s.Value;
                qTotalCost += s.Cost;
            }
        }

        /// <summary>
        /// Same as GroupByBeneficiary, over the policy IDs in IPOLICY, with null and -1 both shown
        /// as "Unassigned".
        /// </summary>
        void GroupByPolicy()
        {
            string label;
            ArrayList al = new ArrayList();
            dv.RowFilter = "";
            foreach (InventoryDataSet.ItemsRow item in _DB.ItemsTable)
            {
                int policy = item.IsIPOLICYNull() ? -1 : item.IPOLICY;
                if (!al.Contains(policy))
                {
                    al.Add(policy);
                }
            }
            al.Sort();
            foreach (int i in al)
            {
                if (i == -1)
                    dv.RowFilter = string.Format("(IPOLICY = -1 OR IPOLICY IS NULL) {0} {1}", (BaseFilter.Length > 0) ? "AND" : "", BaseFilter);
                else
                    dv.RowFilter = string.Format("IPOLICY = {0} {1} {2}", i, (BaseFilter.Length > 0) ? "AND" : "", BaseFilter);
                if (dv.Count == 0)
                    continue;
                label = (i == -1) ? "Unassigned" : PolicyName(i);
                ItemListing.Items.Add(new GridItem(-1, -1, ItemFlag.Special | ItemFlag.GroupHeader, label));
                Totals s = AddGroupRows();
                ItemListing.Items.Add(new GroupTotalItem(s));
                qTotalValue += s.Value;
                qTotalCost += s.Cost;
            }
        }
        #endregion

        #region Pie Chart Generation
        /// <summary>
        /// Walks the rows, keeping the text of the latest header, and adds a slice with that name
        /// and the group's value for each total row. Example: headers "Garage" and "Kitchen" with
        /// totals 500 and 1200 give two slices. Without groups the chart is empty.
        /// </summary>
        void UpdateChart()
        {
            ArrayList pd = new ArrayList();
            string key = "";
            foreach (ListItem li in ItemListing.Items)
            {
                if ((li.Flags & ItemFlag.GroupHeader) == ItemFlag.GroupHeader)
                    key = li.Text;
                if (li is GroupTotalItem)
                {
                    pd.Add(new wdDataPair(key, (double)((GroupTotalItem)li).Summary.Value));
                }
            }
            wdPieChart2D1.SetData(pd);
            lblGroup.Text = GroupCaption;
        }

        /// <summary>
        /// A click beside the slices (-1) restores the group view. A slice click finds the header
        /// whose text is the slice name and gives each item row up to that group's total row its
        /// own slice of QTY×VALUE, titled with the description. While drilled down, slice names are
        /// descriptions, which FindGroup finds only if a header has that text; otherwise the click
        /// does nothing.
        /// </summary>
        private void wdPieChart2D1_ChartClicked(object sender, ChartClickedEventArgs e)
        {
            ArrayList pd = new ArrayList();
            if (e.Index == -1)
            {
                GroupCaption = "";
                IsDrilledDown = false;
                UpdateChart();
                return;
            }
            wdPieSlice slice = (wdPieSlice)wdPieChart2D1.Slices[e.Index];
            string text = slice.Name;
            int index = FindGroup(text);
            if (index == -1)
                return;
            // The rows between a header and its GroupTotalItem are that group's items.
            for (int c = index + 1; c < ItemListing.Items.Count; c++)
            {
                GridItem li = (GridItem)ItemListing.Items[c];
                if (li is GroupTotalItem)
                    break;
                InventoryDataSet.ItemsRow item = _DB.ItemsTable.FindByID(li.GetColumn());
                if (item != null)
                {
                    pd.Add(new wdDataPair(item.DESCRIPTION, (double)(item.QTY * item.VALUE)));
                }
            }
            // The caption and label show the group being viewed.
            GroupCaption = lblGroup.Text = text;
            wdPieChart2D1.SetData(pd);
            IsDrilledDown = true;
        }
        
        /// <summary>
        /// Over a slice in the group view, PanSouth shows a click will drill down. Off a slice
        /// while drilled down, PanNorth shows a click goes back.
        /// </summary>
        private void wdPieChart2D1_ChartMouseMove(object sender, ChartClickedEventArgs e)
        {
            if (e.Index == -1)
            {
                if (IsDrilledDown)
                    Cursor = Cursors.PanNorth;
                else
                    Cursor = Cursors.Default;
                return;
            }
            if (!IsDrilledDown)
                Cursor = Cursors.PanSouth;
            else
                Cursor = Cursors.Default;
        }

        private void ChartPanel_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the chart panel always restores the normal cursor.
            Cursor = Cursors.Default;
        }

        private void wdPieChart2D1_SizeChanged(object sender, EventArgs e)
        {
            // Sets the scroll area to reach 10 pixels past the chart's right edge, so a wide chart
            // can be scrolled into view.
            panel1.AutoScrollMinSize = new Size(wdPieChart2D1.Right + 10, panel1.Height);
        }

        /// <summary>
        /// Determines the index of a specified group on the list
        /// </summary>
        /// <param name="text">name of the group</param>
        /// <returns>index of the group header if found and -1 otherwise</returns>
        private int FindGroup(string text)
        {
            // Returns the first row whose Text equals the name exactly, with case counted.
            for (int c = 0; c < ItemListing.Items.Count; c++)
            {
                ListItem li = ItemListing.Items[c];
                if (li.Text == text)
                    return c;
            }
            return -1;
        }
        
        private void CenterPie()
        {
            // Centers the chart across the chart tab and keeps its Y. Integer division rounds the
            // left edge down.
            wdPieChart2D1.Location = new Point((wdTabPage2.Width - wdPieChart2D1.Width) / 2, wdPieChart2D1.Location.Y);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private torveTec.wdTabs.wdTabCtrl wdTabCtrl1;
        private torveTec.wdTabs.wdTabPage wdTabPage1;
        private torveTec.wdTabs.wdTabPage wdTabPage2;
        private torveTec.wdListingCtrl.wdListingCtrl wdListingCtrlReport;
        private lvColumn lvColumn1;
        private lvColumn lvColumn2;
        private lvColumn lvColumn3;
        private lvColumn lvColumn4;
        private lvColumn lvColumn5;
        private lvColumn lvColumn6;
        private lvColumn lvColumn7;
        private lvColumn lvColumn8;
        private lvColumn lvColumn9;
        private lvColumn lvColumn10;
        private lvColumn lvColumn11;
        private lvColumn lvColumn12;
        private lvColumn lvColumn13;
        private lvColumn lvColumn14;
        private lvColumn lvColumn15;
        private lvColumn lvColumn16;
        private FilterControl filterCtrl1;
        private torveTec.wdPout.wdPoutBottom wdPoutBottom1;
        private torveTec.wdPout.wdPoutBar wdPoutBar1;
        private torveTec.wdPout.wdPoutPage wdPoutPage1;
        private Panel panelTop;
        private lvColumn lvColumn17;
        private lvColumn lvColumn18;
        private Panel panel1;
        private torveTec.wdChart.wdPieChart2D wdPieChart2D1;
        private Label lblGroup;
        private ToolTip toolTip;
        private ImageList wdTabIcon1;
        private InventoryDataSet _DB;
        /// <summary>
        /// The one item view shared by every row builder. Its RowFilter and Sort always hold
        /// whatever the last group or header click left.
        /// </summary>
        private DataView dv;
        private DataView dvBeneficiary;
        private DataView dvImages;
        private DataView dvWarranty;
        /// <summary>
        /// Starts empty, so the Length tests in the grouping methods work before any filter is set.
        /// </summary>
        private string sWhereClause = "";
        /// <summary>
        /// Grand value total, summed from every group by RefreshItems and printed on the last
        /// report page.
        /// </summary>
        private decimal qTotalValue;
        /// <summary>
        /// Grand cost total, shown in the footer.
        /// </summary>
        private decimal qTotalCost;
        /// <summary>
        /// True while a "+" column is the sort; set on every header click.
        /// </summary>
        private bool sortSpecial;
        private Color _headerRowColor;
        private Color _backColor = Color.FromArgb(250,250,250);
        /// <summary>
        /// Location is the grouping until something sets another.
        /// </summary>
        private RelatedEntity grouping = RelatedEntity.Location;
        SolidBrush _textBrush = null;
        SolidBrush _rowBrush = null;
        private StringFormat sf = null;
        private System.Drawing.Printing.PrintDocument printDocument = new System.Drawing.Printing.PrintDocument();
        /// <summary>
        /// Index of the next list row to print, kept across PrintPage calls so each page continues
        /// where the last stopped.
        /// </summary>
        private int rowPrintingIndex = 0;
        /// <summary>
        /// The page number shown in the footer; BeginPrint sets it to 1.
        /// </summary>
        private int curPage = 0;
        private bool printing = false;
        private EntryCountSource entryCountSource;
        private string strDesc;
        private bool drilledDown;

        /// <summary>
        /// The main form's previewer shows the same document, so preview pages follow the same
        /// PrintPage path.
        /// </summary>
        internal void PrintPreview()
        {
            ((MainForm)TopLevelControl).Previewer.ShowPreview(printDocument, entryCountSource);
        }

        /// <summary>
        /// Prints only when the dialog is confirmed, with the printer chosen there.
        /// </summary>
        internal void ShowPrintDialog()
        {
            PrintDialog dlg = new PrintDialog();
            dlg.Document = printDocument;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                printDocument.Print();
            }
        }
        
        private void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            // Each run starts again at row 0 and page 1, so a preview followed by a print both
            // begin at the top.
            IsPrinting = true;
            rowPrintingIndex = 0;
            curPage = 1;
        }

        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Set around each page so DrawReportItem skips screen-only rendering, then cleared so
            // screen painting returns to normal.
            IsPrinting = true;
            // Tab 0 prints the listing; any other tab prints the chart.
            if (wdTabCtrl1.SelectedPageIndex == 0)
                PrintReport(e);
            else
                PrintChart(e);
            IsPrinting = false;
        }

        /// <summary>
        /// Centers the title on a line two row heights above the top margin.
        /// </summary>
        private void DrawTitle(PrintPageEventArgs e)
        {
            Rectangle rc = e.MarginBounds;
            rc.Y -= ItemListing.ItemHeight * 2;
            rc.Height = ItemListing.ItemHeight;
            ItemStringFormat.Alignment = StringAlignment.Center;
            e.Graphics.DrawString(string.Format("Inventory - \tGrouping: {0}", Grouping.ToString()), Font, Brushes.Black, rc, ItemStringFormat);
        }

        /// <summary>
        /// Draws a line just below the bottom margin: data file name on the left, "page/total" in
        /// the middle and today's date on the right, all in one rectangle.
        /// </summary>
        private void DrawFooter(PrintPageEventArgs e)
        {
            Rectangle mb = e.MarginBounds;
            string strNote;
            Rectangle rc = new Rectangle(mb.Left, e.MarginBounds.Bottom, e.MarginBounds.Width, ItemListing.ItemHeight);
            strNote = System.IO.Path.GetFileName(((MainForm)TopLevelControl).PIOSettings.DataFile);
            ItemStringFormat.Alignment = StringAlignment.Near;
            e.Graphics.DrawString(strNote, Font, Brushes.Black, rc, ItemStringFormat);
            strNote = string.Format("{0}/{1}", curPage, PageCount);
            ItemStringFormat.Alignment = StringAlignment.Center;
            e.Graphics.DrawString(strNote, Font, Brushes.Black, rc, ItemStringFormat);
            ItemStringFormat.Alignment = StringAlignment.Far;
            e.Graphics.DrawString(DateTime.Today.ToShortDateString(), Font, Brushes.Black, rc, ItemStringFormat);
        }

        /// <summary>
        /// Draws each visible column's caption at y with that column's alignment, laid out within
        /// the margins. It returns one row height for the caller to move down by.
        /// </summary>
        private int PrintColumns(PrintPageEventArgs e, int y)
        {
            for (int col = 0; col < ItemListing.Columns.Count; col++)
            {
                if (ItemListing.Columns[col].Visible)
                {
                    RectangleF rc = ItemListing.GetColumnRectangle(col, e.MarginBounds);
                    rc.Y = y;
                    rc.Height = ItemListing.ItemHeight;

                    ItemStringFormat.Alignment = ItemListing.Columns[col].TextAlign;
                    e.Graphics.DrawString(ItemListing.Columns[col].Text, Font, TextBrush, rc, ItemStringFormat);
                }
            }
            return ItemListing.ItemHeight;
        }
        
        /// <summary>
        /// Draws the title and column captions, then up to RowsPerPage rows starting at
        /// rowPrintingIndex, using DrawReportItem with no selection state. Example: 90 rows at 44 a
        /// page print rows 0–43, 44–87, then 88–89 with the total on the third page.
        /// </summary>
        private void PrintReport(PrintPageEventArgs e)
        {
            int y;
            int row = 0;
            int top = e.MarginBounds.Top;
            int height = ItemListing.ItemHeight;
            Rectangle rc = Rectangle.Empty;

            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            DrawTitle(e);
            top += PrintColumns(e, e.MarginBounds.Top);
            int rows = RowsPerPage;
            // Stops when the page is full or the list runs out.
            while (row < rows && rowPrintingIndex < ItemListing.Items.Count)
            {
                y = top + row * height;
                rc = new Rectangle(e.MarginBounds.Left, y, e.MarginBounds.Width, height);
                // Default state with a white background, so rows print unselected.
                DrawItemEventArgs ev = new DrawItemEventArgs(e.Graphics, Font, rc, rowPrintingIndex, DrawItemState.Default, ForeColor, Color.White);
                DrawReportItem(ev);
                ++row;
                ++rowPrintingIndex;
            }
            DrawFooter(e);
            // Rows remain, so another PrintPage call follows with the next page number.
            if (rowPrintingIndex < ItemListing.Items.Count)
            {
                ++curPage;
                e.HasMorePages = true;
            }
            else
            {
                e.HasMorePages = false;
                // The grand value total goes under column 7, one empty row after the last printed
                // row.
                y = top + (row + 1) * height;
                rc = new Rectangle(e.MarginBounds.Left, y, e.MarginBounds.Width, height);
                rc = ItemListing.GetColumnRectangle(7, rc);
                e.Graphics.DrawString(qTotalValue.ToString("N"), Font, Brushes.Black, rc, ItemStringFormat);
            }
        }

        /// <summary>
        /// Prints the title, the column captions and the chart in a square on one page. Landscape
        /// example: margins 900×600 give w=min(800,600)=600, left at Left+150 and top at
        /// max(Top,0)=Top. Portrait 600×900 gives w=600, left at the margin and top at Top+150.
        /// </summary>
        private void PrintChart(PrintPageEventArgs e)
        {
            int top = e.MarginBounds.Top;
            int left = e.MarginBounds.Left;
            int w, h;
            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            DrawTitle(e);
            top += PrintColumns(e, e.MarginBounds.Top);
            if (e.PageSettings.Landscape)
            {
                // In landscape the square is the smaller of the width less 100 and the height,
                // centered horizontally but not left of the margin.
                w = Math.Min(e.MarginBounds.Width - 100, e.MarginBounds.Height);
                h = w;
                left = Math.Max(e.MarginBounds.Left, e.MarginBounds.Left + (e.MarginBounds.Width - w) / 2);
                top = Math.Max(e.MarginBounds.Top, (e.MarginBounds.Height - h) / 2);
            }
            else
            {
                w = Math.Min(e.MarginBounds.Width, e.MarginBounds.Height);
                h = w;
                left = e.MarginBounds.Left;
                top = e.MarginBounds.Top + (e.MarginBounds.Height - h) / 2;
            }
            wdPieChart2D1.Print(e, left, top, w, h);
            // The chart always fits on one page.
            e.HasMorePages = false;
        }

        internal void ShowValuationTypeDialog()
        {
            // Takes the valuation type chosen in the dialog.
            WarrantyDialog cdf = new WarrantyDialog();

            if (cdf.ShowDialog() == DialogResult.OK)
            {
                // Every listed item gets this value as its VTYPE code, then the list is rebuilt
                // once.
                int valuationType = cdf.SelectedType;
                ArrayList al = new ArrayList();
                PopulateItemIDList(al);
                ((MainForm)TopLevelControl).IsLoading = true;
                foreach (int id in al)
                {
                    InventoryDataSet.ItemsRow item = _DB.ItemsTable.FindByID(id);
                    if (item != null)
                    {
                        item.VTYPE = (short)valuationType;
                    }
                }
                ((MainForm)TopLevelControl).IsLoading = false;
                RefreshItems();
            }
        }
        
    }
}
