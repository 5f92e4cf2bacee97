/*
 * Provides two WinForms pieces of a pout control: a docked strip (wdPoutBar) and a panel page
 * (wdPoutPage), each with its own design-time designer. The bar sizes itself from Extent according
 * to its dock side and paints a separator line in the owning wdPoutBase's TabStrokeColor. At
 * design time the bar's designer turns a left click on a child tab into a SetActivePage call on
 * the owning wdPoutBase. Each page creates its own wdPoutTab and asks its parent wdPoutBase to
 * activate it when the mouse moves over it. A page can draw a one-pixel border and shrinks its
 * DisplayRectangle to match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace torveTec.wdPout
{
		[Designer(typeof(wdPoutBar.wdPoutBarDesigner))]
		public class wdPoutBar:UserControl
		{
				#region Declare
				/// <summary>
				/// Thickness in pixels: it becomes the width when docked left or right and the
				/// height when docked top or bottom.
				/// </summary>
				private int m_Extent = 24;
				private IContainer components;
				/// <summary>
				/// Owning wdPoutBase; it supplies the line colour in OnPaint, and the designer uses
				/// it to activate pages.
				/// </summary>
				private wdPoutBase m_Pout;
				#endregion
				#region Constructor
				public wdPoutBar()
				{
						InitializeComponent();
				}
				#endregion
				#region Overrided
				protected override void OnLoad(EventArgs e)
				{
						base.OnLoad(e);
				}
				protected override void OnDockChanged(EventArgs e)
				{
						base.OnDockChanged(e);
						// Fill and None docking leave the size untouched; only edge docks apply
						// Extent.
						if (this.Dock == DockStyle.Left || this.Dock == DockStyle.Right)
								this.Width = this.Extent;
						if (this.Dock == DockStyle.Top || this.Dock == DockStyle.Bottom)
								this.Height = m_Extent;
				}
				protected override void Dispose(bool disposing)
				{
						if (disposing && (components != null)) {
								components.Dispose();
						}
						base.Dispose(disposing);
				}
				protected override void OnPaint(PaintEventArgs e)
				{
						base.OnPaint(e);
						// Falls back to red while no Pout has been assigned.
						Pen p = new Pen((this.m_Pout != null) ? this.m_Pout.TabStrokeColor : Color.Red);
						// The line sits on the edge facing the content. For example, docked left
						// with width 24, it is drawn at x = 23.
						if (this.Dock == DockStyle.Left) {
								e.Graphics.DrawLine(p, this.Width - 1, 0, this.Width - 1, this.Height);
						} else if (this.Dock == DockStyle.Right) {
								e.Graphics.DrawLine(p, 0, 0, 0, this.Height);
						} else if (this.Dock == DockStyle.Top) {
								e.Graphics.DrawLine(p, 0, this.Height - 1, this.Width - 1, this.Height - 1);
						} else if (this.Dock == DockStyle.Bottom) {
								e.Graphics.DrawLine(p, 0, 0, this.Width - 1, 0);
						}
						p.Dispose();
				}
				#endregion
				#region Methods
				
				private void InitializeComponent()
				{
						this.SuspendLayout();
						// 
						// wdPoutBar
						// 
						this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
						this.AutoScaleMode = AutoScaleMode.Font;
						this.BackColor = System.Drawing.Color.Gainsboro;
						this.Name = "wdPoutBar";
						this.Size = new System.Drawing.Size(150, 40);
						this.ResumeLayout(false);

				}

				#endregion
				#region Properties

				[DefaultValue(null)]
				[Description("Do not set this manually, it will be set by the wdPoutBase Control")]
				public wdPoutBase Pout {
						get { return this.m_Pout; }
						set { this.m_Pout = value; }
				}

				/// <summary>
				/// Follows the Reset&lt;Property&gt; naming pattern, so the property grid can clear
				/// Pout back to null.
				/// </summary>
				private void ResetPout()
				{
						this.m_Pout = null;
				}

				[DefaultValue(24)]
				public int Extent
				{
						get { return this.m_Extent; }
						// Resizes at once, using the same dock rule as OnDockChanged.
						set {
								this.m_Extent = value;
								if (this.Dock == DockStyle.Left ||
										this.Dock == DockStyle.Right)
										this.Width = m_Extent;
								if (this.Dock == DockStyle.Bottom ||
										this.Dock == DockStyle.Top)
										this.Height = m_Extent;
						}
				}
				#endregion
				public class wdPoutBarDesigner : ParentControlDesigner
				{
						#region Overrided

						protected override void WndProc(ref Message msg)
						{
								// 0x0201 is WM_LBUTTONDOWN. The handle of the clicked window is
								// matched against each child of the selected bar. The matching
								// child is cast to wdPoutTab, and its page becomes active.
								if(msg.Msg == 0x0201)
								{
										ISelectionService ss = (ISelectionService)GetService(typeof(ISelectionService));
										if (ss.PrimarySelection is wdPoutBar)
										{
												wdPoutBar bar = (wdPoutBar)ss.PrimarySelection;
												foreach(Control c in bar.Controls)
												{
														if(msg.HWnd == c.Handle)
														{
																bar.Pout.SetActivePage(((wdPoutTab)c).Page);
														}
												}
										}
										// The click is consumed here and never reaches
										// base.WndProc.
										return;
								}
								base.WndProc(ref msg);
						}
						/// <summary>
						/// Shows the designer's snap grid on the bar's surface.
						/// </summary>
						protected override bool DrawGrid
						{
								get
								{
										return true;
								}
						}

						#endregion

				}
		}

		[Designer(typeof(wdPoutPage.wdPoutPageDesigner))]
		public class wdPoutPage:System.Windows.Forms.Panel
		{
				private IContainer components;
				private wdPoutTab m_Tab;
				private ImageList m_Glyphs;
				private string m_Title;
				private bool m_isVertical = false;
				private int m_tabextent = 0;
				private int GlyphIdx = -1;
				private bool m_BorderMode = false;
				private Color m_BorderColor = SystemColors.GradientActiveCaption;
				internal wdPoutTab Tab
				{
						get { return this.m_Tab; }
				}
				public bool IsVertical {
						get { return this.m_isVertical; }
						set { this.m_isVertical = value; }
				}
				public string Title {
						get { return this.m_Title; }
						set { this.m_Title = value; }
				}
				[DefaultValue("")]
				[Description("Leave empty for the same text as the page title.")]
				public string TabTitle
				{
						get { return this.Tab.Text; }
						// An empty value falls back to Title. For example, with Title "Files" and
						// TabTitle set to "", the tab shows "Files". A null value is passed
						// through unchanged.
						set { if (value == "") this.Tab.Text = this.Title; else this.Tab.Text = value; }
				}
				public ImageList Glyphs {
						get { return this.m_Glyphs; }
						set { this.m_Glyphs = value; }
				}
				[Description("The index of the imageList image to display on the tab.")]
				[DefaultValue(-1)]
				public int GlyphIndex {
						get { return this.GlyphIdx; }
						set { this.GlyphIdx = value; }
				}
				[Description("Specify the extent of the tab or 0 to auto adjust.")]
				[DefaultValue(0)]
				public int TabExtent
				{
						get { return this.m_tabextent; }
						set { this.m_tabextent = value; }
				}
				[Category("Appearance")]
				public Color BorderColor
				{
						get { return this.m_BorderColor; }
						set
						{
								this.m_BorderColor = value;
								this.Invalidate();
						}
				}
				[Category("Appearance")]
				[DefaultValue(false)]
				[Description("Draw a Single Border in BorderColor")]		
				public bool Border
				{
						get { return this.m_BorderMode; }
						set {
								this.m_BorderMode = value;
								// Only switching the border on shrinks ClientSize, by one system
								// border width and height.
								if(this.m_BorderMode)
										this.ClientSize = new Size(this.Width - SystemInformation.BorderSize.Width,
												this.Height - SystemInformation.BorderSize.Height);
								this.Invalidate();
						}
				}
				public override Rectangle DisplayRectangle
				{
						get
						{
								Rectangle r = this.ClientRectangle;
								// The inset keeps docked children inside the painted border. For
								// example, with a 1-pixel system border, a 200x100 client area
								// yields (1,1,198,98).
								if(this.Border)
								{
										r.Inflate(-SystemInformation.BorderSize.Width, -SystemInformation.BorderSize.Height);
								}
								return r;
						}
				}
				#region Ctor
				public wdPoutPage()
				{
						this.InitializeComponent();
						this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
								ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
						// The tab is created after InitializeComponent, and the TabTitle accessors
						// depend on it existing.
						this.m_Tab = new wdPoutTab(this);
				}
				#endregion
				#region Overrided
				protected override void OnMouseMove(MouseEventArgs e)
				{
						base.OnMouseMove(e);
						// Hovering a page makes it active. The cast requires the page's Parent to
						// be a wdPoutBase.
						this.ShowInTab();
				}
				protected override void OnPaint(PaintEventArgs e)
				{
						base.OnPaint(e);
						if (this.Border) {
								Rectangle r = this.ClientRectangle;
								// With a 1-pixel pen, DrawRectangle covers width+1 by height+1
								// pixels, so one is subtracted to keep the right and bottom edges
								// visible.
								r.Width -= 1;
								r.Height -= 1;
								Pen p = new Pen(this.BorderColor);
								e.Graphics.DrawRectangle(p, r);
								p.Dispose();
						}
				}
				#endregion
				#region Methods
				internal void ShowInTab()
				{
						((wdPoutBase)this.Parent).SetActivePage(this);
				}

				protected override void Dispose(bool disposing)
				{
						if (disposing && (this.components != null)) {
								this.components.Dispose();
						}
						base.Dispose(disposing);
				}

				private void InitializeComponent()
				{
						this.components = new System.ComponentModel.Container();
				}
				#endregion

				public class wdPoutPageDesigner : ParentControlDesigner
				{
						/// <summary>
						/// Hides BorderStyle and the background image settings from the property
						/// grid, because the page paints its own optional border.
						/// </summary>
						protected override void PostFilterProperties(System.Collections.IDictionary properties)
						{
								properties.Remove("BorderStyle");
								properties.Remove("BackgroundImage");
								properties.Remove("BackgroundImageLayout");
								base.PostFilterProperties(properties);
						}
				}
	}
}
