using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torveTec.wdPout
{
    /// <summary>
    /// Represents a WinDragger pout control that is anchored to a wdPoutBar on the right of form.
    /// </summary>
    public class wdPoutRight : wdPoutBase
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Creates an instance of <see cref="T:torveTec.wdPoutRight" />
        /// </summary>
        public wdPoutRight()
            : base()
        {
            InitializeComponent();
            //Lay out vertically: the resize limits are the page width alone
            _isVertical = true;
        }

        /// <summary>
        /// Gets or sets the start point for this control
        /// </summary>
        internal override Point StartLocation
        {
            // The expanded position is the panel's own width left of the bar. With no bar, it is 0,0.
            get { return AnchorBar != null ? new Point(AnchorBar.Left - this.Width, AnchorBar.Top) : Point.Empty; }
            set { _startLocation = value; }
        }

        protected override Rectangle RcResize
        {
            // A 4-pixel strip along the left edge, which faces away from the right bar.
            get { return _rcResize = new Rectangle(0, 0, 4, this.ClientSize.Height); }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (AnchorBar != null)
            {
                if (!DesignMode)
                {
                    if (Pinned)
                        Location = new Point(AnchorBar.Left - this.Width, AnchorBar.Top);
                    else
                    {
                        this.Location = new Point(AnchorBar.Left, AnchorBar.Top);
                        Collapsed = true;
                    }
                }
                else
                    this.Location = new Point(AnchorBar.Left - this.Width, AnchorBar.Top);
            }
        }

        protected override void CollapseStep()
        {
            // Moves right one Step per tick, then snaps to the bar's left edge.
            if (this.Location.X < AnchorBar.Left)
                this.Location = new Point(this.Location.X + Step, AnchorBar.Top);
            if (this.Location.X >= AnchorBar.Left)
            {
                this.Location = new Point(AnchorBar.Left, AnchorBar.Top);
                _collapseTimer.Stop();
                _collapsed = true;
            }
        }

        protected override void ExpandStep()
        {
            // Moves left one Step per tick, then snaps exactly to StartLocation.
            if (this.Location.X > StartLocation.X)
                this.Location = new Point(this.Location.X - Step, AnchorBar.Top);
            if (this.Location.X <= StartLocation.X)
            {
                this.Location = StartLocation;
                _expandTimer.Stop();
                _collapsed = false;
                OnExpandingEnd();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            //Determine if the user is hovering over the resizing area
            if (!Collapsed && RcResize.Contains(e.X, e.Y))
                this.Cursor = Cursors.VSplit;
            else
                this.Cursor = Cursors.Default;

            if (_resizing)
            {
                // e.X is relative to the panel's left edge, so dragging left grows the width.
                int width = this.Width - e.X;
                if (width > MinimumResize && width < MaximumResize)
                {
                    DrawSizingBar();
                    Point c = this.PointToScreen(new Point(e.X, e.Y));
                    Point l = this.PointToScreen(Point.Empty);
                    _sizingRect = new Rectangle(c.X, l.Y, _sizingRectExtent, this.Size.Height);
                    DrawSizingBar();
                }
            }
        }

        /// <summary>
        /// Ends the resizing operation and resizes the control
        /// </summary>
        protected override void EndResize(Point pt)
        {
            base.EndResize(pt);
            // pt.X is the mouse-up position from the left edge, so a negative X grows the panel.
            this.Width -= pt.X;
            this.Width = Math.Max(MinimumResize, this.Width);
            this.Width = Math.Min(MaximumResize, this.Width);
            this.Location = StartLocation;
            OnResizerEnd();
            this.Refresh();
        }

        protected override void UpDateLayout()
        {
            base.UpDateLayout();
            // The caption stays across the top, as on wdPoutBottom.
            _rcCaption = new Rectangle(0, 0, this.ClientSize.Width, CaptionHeight);
            _rcPin = new Rectangle(_rcCaption.X + (_rcCaption.Width - 20 - 2), 1, 20, 20);
            _rcCaptionText = _rcCaption;
            _rcCaptionText.X += PagePadding.Left;
            _rcCaptionText.Width -= 5 + (_rcPin.Width + 4);
            _rcCaptionText.Width = Math.Max(_rcCaptionText.Width, 1);
        }

        protected internal override void LayoutPages()
        {
            int y = 2;
            foreach (wdPoutPage page in Pages)
            {
                page.Size = new Size(this.Width - PagePadding.Horizontal, this.Height - CaptionHeight - 1 - PagePadding.Vertical);
                page.Location = new Point(PagePadding.Left, CaptionHeight + 1 + PagePadding.Top);
                // Tab buttons are placed top to bottom on the bar, keeping their heights.
                page.Tab.Location = new Point(0, y);
                page.Tab.Size = new Size(BarExtent, page.Tab.Height);
                y += page.Tab.Height + TabSpace;
            }
        }

        /// <summary>
        /// Paints the border, the caption and lays out the pages
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(this.BackColor);
            StrokePen.Color = StrokeColor;
            // A one-pixel left border marks the edge that faces away from the bar.
            e.Graphics.DrawLine(StrokePen, 0, 0, 0, this.Height - 1);
            DrawCaption(e.Graphics);
            LayoutPages();
        }
    }
}
