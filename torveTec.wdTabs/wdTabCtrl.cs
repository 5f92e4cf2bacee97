using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace torveTec.wdTabs
{
		/// <summary>
		/// The types of tab shape.
		/// </summary>
		public enum TabStyle : int
		{
			Square = 0,
			/// <summary>
			/// Tabs are sloped to the right.
			/// Backslash shaped.
			/// </summary>
			SlopeRight = 1,
			/// <summary>
			/// Tabs are sloped to the left.
			/// Forward slash shaped.
			/// </summary>
			SlopeLeft = 2,
			/// <summary>
			/// Tabs have rounded top corners.
			/// </summary>
			Rounded = 3,
		}
	/// <summary>
	/// The main tab control.
	/// </summary>
	[Designer(typeof(wdTabCtrlDesigner))]	
	public class wdTabCtrl : UserControl
	{

		// field declarations
		// =======================================================		

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The collection of tab pages.
		/// </summary>
		private wdTabPagesCollection _tabPages;

		
		/// <summary>
		/// The indent of the first tab.
		/// </summary>
		private int _firstTabIndent = 30;

		/// <summary>
		/// The TopSpace of the tab to tha top of the control.
		/// </summary>
		private int _topSpace = 10;

		/// <summary>
		/// The gap betwwen tabs.
		/// </summary>
		private int _tabGap = 5;

		/// <summary>
		/// The default tab height.
		/// </summary>
		private int _tabHeight = 20;
		
		/// <summary>
		/// The default padding for the tab page.
		/// </summary>
		private int _padding = 10;

		/// <summary>
		/// The index of the currently selected tab page.
		/// </summary>
		private int _selectedPageIndex = -1;

		/// <summary>
		/// The shape of the individual tabs.
		/// </summary>
		private TabStyle _tabStyle;

		/// <summary>
		/// The angle of the gradient.
		/// </summary>
		private float _gradientAngle = -90;

		/// <summary>
		/// The first color of the tab area.
		/// </summary>
		private Color _tabColor1 = Color.Silver;

		/// <summary>
		/// The second color of the tab area.
		/// </summary>
		private Color _tabColor2 = Color.White;

		/// <summary>
		/// The forecolor of the text.
		/// </summary>
		private Color _textColor = Color.Black;

		/// <summary>
		/// The forecolor of the text when the mouse hovers
		/// over the tab.
		/// </summary>
		private Color _textHotColor = Color.MediumBlue;

		/// <summary>
		/// The blend position of the 50% factor (ie where the middle is on the blend)
		/// </summary>
		private float _blendPos = 0.5f;

		/// <summary>
		/// The colour of the tab outline and frame
		/// </summary>
		private Color _strokeColor = Color.Gray;

		/// <summary>
		/// Flag to determine whether to stroke the tabs.
		/// </summary>
		private bool _strokeTab = true;


		// event handling
		// =================================================
		/// <summary>
		/// Handlers of the SelectedTabIndexChanged event.
		/// </summary>
		private EventHandler SelectedTabIndexChangedEvent;


		/// <summary>
		/// Constuctor, initialises the Tab Collection to belong
		/// to the tab control.
		/// </summary>
		public wdTabCtrl()
		{
			// call InitializeComponent
			InitializeComponent();			

			// Stop the panel flickering.
			SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.Selectable |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer,
				true
				);

			// The collection keeps this control as owner so pages added to it become child
			// controls.
			this._tabPages = new wdTabPagesCollection(this);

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

		
		/// <summary>
		/// Initializes the tabs of this control.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// wdTabCtrl
			this.SuspendLayout();
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Name = "wdTabCtrl";
			this.ResumeLayout(false);


		}
		
		// ======================================================
		//	Properties
		// ======================================================

		#region Class Properties


		/// <summary>
		/// Gets the collection of tab pages in this tab control.
		/// </summary>
		[
		Description("Gets the collection of tab pages in this tab control."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		] 
		public wdTabPagesCollection Pages
		{
			get{ return this._tabPages; }
		}

		[
		Description("Gets or Sets the indent of the first tab page."),
		DefaultValue(30),
		]
		public int FirstTabIndent
		{
			get { return this._firstTabIndent; }
			set 
			{ 
				this._firstTabIndent = value;
				// Only a repaint is requested; the new value takes effect because OnPaint runs
				// LayOutPages.
				Invalidate();
			}
		}

		[
		Description("Gets or Sets the space from the top of the tab control to the top of the tab page tab."),
		DefaultValue(10),
		]
		public int TopSpace
		{
			get { return this._topSpace; }
			set 
			{ 
				this._topSpace = value;
				Invalidate();
			}
		}

		[
		Description("Gets or Sets the space that surrounds the tab page."),
		DefaultValue(10),
		]
		public int Padding
		{
			get { return _padding; }
			set 
			{ 
				_padding = value;
				Invalidate();
			}
		}

		[
		Description("Gets or Sets the height of the tab area (not the page)."),
		DefaultValue(20),
		]
		public int TabHeight
		{
			get { return _tabHeight; }
			set 
			{ 
				_tabHeight = value;
				// Changing the tab height or gap re-lays out the tabs straight away.
				LayOutPages();
			}
		}

		[
		Description("Gets or Sets the gap between the tabs."),
		DefaultValue(5),
		]
		public int TabGap
		{
			get { return _tabGap; }
			set 
			{ 
				_tabGap = value;
				LayOutPages();
			}
		}

		public TabStyle Tabstyle
		{
			get { return _tabStyle; }
			set 
			{ 
				_tabStyle = value;
				 // The new style reaches the pages through the LayOutPages call in OnPaint.
				 Invalidate();
			}
		}

		#endregion

		[
		Browsable(false)
		]
		public int SelectedPageIndex
		{
			get { return _selectedPageIndex; }
			set { _selectedPageIndex = value;}
		}


		// tab colour properties

		[
		DefaultValue(-90f)
		]
		public float GradientAngle
		{
			get { return _gradientAngle; }
			set { _gradientAngle = value;}
		}

		public Color GradientColor1
		{
			get { return _tabColor1; }
			set { _tabColor1 = value;}
		}

		public Color GradientColor2
		{
			get { return _tabColor2; }
			set { _tabColor2 = value;}
		}

		[
		Description("Gets or Sets the position of 50% blend."),
		DefaultValue(0.5f)
		]
		public float BlendPos
		{
			get { return _blendPos; }
			set { _blendPos = value;}
		}

		// Stroke Tabs
		public Color StrokeColor
		{
			get { return _strokeColor; }
			set { _strokeColor = value;}
		}

		public Color TextColor
		{
			get { return _textColor; }
			set { _textColor = value;}
		}

		[
		Description("Gets or Sets the hilite text color.")
		]
		public Color TextHiColor
		{
			get { return _textHotColor; }
			set { _textHotColor = value;}
		}

		[
		Description("Gets or Sets whether to stroke the outline of the tabs."),
		DefaultValue(true)
		]
		public bool StrokeTab
		{
			get { return _strokeTab; }
			set { _strokeTab = value;}
		}

		#region Public Methods

		/// <summary>
		/// Specifies wheter we need to lay out the controls.
		/// We must be aware of tab pages being added and removed,
		/// because then the layout of the control will need to
		/// be redone.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			if( Pages != null && Pages.Count > 0) 
			{
				LayOutPages();
				// The index stays -1 until a tab has been selected.
				if( SelectedPageIndex != -1 )
					Pages[SelectedPageIndex].Refresh();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

		    // Select tab index 0 if there are tabs available
			if( Pages.Count > 0 )
			{
				// The first tab is selected on load without taking focus.
				SelectedPageIndex = 0;
				SelectTab(SelectedPageIndex, false);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Every repaint of the control re-runs LayOutPages, which remeasures and reshapes
			// every page.
			base.OnPaint (e);

			// Mark control in design mode
			if( this.DesignMode )
				ControlPaint.DrawBorder( e.Graphics, this.ClientRectangle, Color.Gray, ButtonBorderStyle.Dashed);

			// This will fix the mouse click draw over bug							 
			LayOutPages();
		}

		/// <summary>
		/// Layout the tab pages inside this tab control.
		/// </summary>
		internal void LayOutPages()
		{
			// Use a temporary variable to hold the tab's X coordinate.
			int tabX;

			// We need a variable to hold the summed width
			// of the tabs placed so far.
			int tabsWidth = 0;

			// Loop through each tab control and work out
			// its coordinates.
			for(int i = 0; i < _tabPages.Count; i++)
			{
				wdTabPage tp = _tabPages[i];

				// Each tab is placed after the summed widths of earlier tabs plus their gaps. With
				// indent 30, gap 5 and a first tab 48 wide, the second tab starts at 30 + 5 + 48 =
				// 83.
				tabX = FirstTabIndent + TabGap * i + tabsWidth;

				// All pages share one location and size and are stacked on top of each other. Only
				// Z order and child visibility decide which page shows.
				tp.Location = new Point(Padding, TopSpace );
				tp.Size = new Size(this.Width - (Padding * 2), this.Height - TopSpace - Padding);

				tabsWidth += tp.SetTab( tabX, TabHeight, Tabstyle );
			}
		}

		/// <summary>
		/// Select the tab be tab page reference
		/// </summary>
		/// <param name="page">The tab page to make the current tab</param>
		internal void SelectTab(wdTabPage page)
		{
			// This method is called when one of the tabs is 
			// clicked.
			SelectTab( Pages.IndexOf(page), true);
		}


		/// <summary>
		/// Select the tab be tab page index
		/// </summary>
		/// <param name="index">The tab index in the tabs collection</param>
		/// <param name="setFocus">If this is <c>true</c> - the tab header gets the focus</param>
		internal void SelectTab(int index, bool setFocus)
		{
			// The index must be between 0 and Count - 1, because it is used directly on Pages
			// below.
			SelectedPageIndex = index;

			// Need to loop through all tabs and bring corresponding
			// tab page forward in Z order while hiding all the others.
			for(int i = this._tabPages.Count - 1; i >=0; i--)
			{
				// Bring tabs to front in Z order reverse
				this.Pages[i].BringToFront();
				// Make sure tabs get repainted at the control
				// level so the highlight properly fades away
				this.Pages[i].RefreshTab();

				// Hide the page if it is not the selected page.
				if( i != SelectedPageIndex ) {
					this.Pages[i].ShowPage(false);
					Pages[i].TabStop = false;
				}
				
			}

			// Now bring the actual front.
			this.Pages[SelectedPageIndex].BringToFront();
			// Focus goes to the page itself, not a child, so its ProcessDialogKey receives the
			// arrow keys.
			if( setFocus )
			{
				// Put the focus onto the tab page, rather than
				// a tab page child, so key events work
				// Should also do the trick for tabbing and mnemonics
				this.Pages[SelectedPageIndex].Focus();
			}

			// Show this page
			this.Pages[SelectedPageIndex].ShowPage(true);
			Pages[SelectedPageIndex].TabStop = true;
			Pages[SelectedPageIndex].Refresh();

			// raise the event
			OnSelectedTabChanged(EventArgs.Empty);
		}



		/// <summary>
		/// Occurs when a new tab is selected.
		/// </summary>
		public event System.EventHandler SelectedTabIndexChanged
		{
			add
			{
				SelectedTabIndexChangedEvent += value;
			}
			remove
			{
				SelectedTabIndexChangedEvent -= value;
			}
		}

		/// <summary>
		/// Helper method to trigger the event
		/// </summary>
		/// <param name="e"> The event argutments</param>
		private void OnSelectedTabChanged(EventArgs e)
		{
			// The event is raised on every call, even when the same index is selected again.
			if(SelectedTabIndexChangedEvent!=null)
				SelectedTabIndexChangedEvent(this,e);
		}		
		
		#endregion	

	
		#region Designer

		/// <summary>
		/// A class that applies default behaviors to Panel control designer.
		/// </summary>
		public class wdTabCtrlDesigner : ParentControlDesigner
		{
			/// <summary>
			/// Initializes the designer with the specified component. You should not call this method directly.
			/// </summary>
			/// <param name="component">The component to associate with the designer</param>
			public override void Initialize(System.ComponentModel.IComponent component)
			{
				base.Initialize (component);

				// create event handler
				ISelectionService selectionService = 
					(ISelectionService)GetService(typeof(ISelectionService));
				if (selectionService != null)
					selectionService.SelectionChanged += 
						new EventHandler(SelectionChanged);

			}

			/// <summary>
			/// Releases the resources that are used by the designer.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					ISelectionService selectionService = 
						(ISelectionService)GetService(typeof(ISelectionService));
					if (selectionService != null)
						selectionService.SelectionChanged -=	
							new EventHandler(SelectionChanged);
				}
				base.Dispose (disposing);
			}

			/// <summary>
			/// Handle selection of the tab
			/// </summary>
			private void SelectionChanged(object sender, EventArgs e)
			{
				
				ISelectionService selectionService = 
					(ISelectionService)sender;
				// Picking a page in the designer brings it to the front so it can be edited. The
				// page's parent must be a wdTabCtrl for the cast to work.
				if (selectionService.PrimarySelection is wdTabPage) 
				{
					wdTabPage page = 
						(wdTabPage)selectionService.PrimarySelection;
					wdTabCtrl Tabcontrol = 
						(wdTabCtrl)page.Parent;
					Tabcontrol.SelectTab(page);
				}
			}

			/// <summary>
			/// Gets a value indicating whether to draw the grid.
			/// </summary>
			/// <returns>
			/// Always <c>true</c>.
			/// </returns>
			protected override bool DrawGrid
			{
				get {
					return true;
				}
			}
		}
		#endregion

	}
}
