/*
 * Runs a slide-out panel that sits just above a bar docked at the bottom. The base class's timers
 * drive it: the panel slides down to the bar's top edge to collapse and up to StartLocation to
 * expand, moving Step pixels per tick and snapping to the end point. Dragging the thin strip along
 * its top draws a reversible bar on screen, and on release the height changes by the drag
 * distance, clamped to MinimumResize..MaximumResize. Each paint redraws the caption and lays out
 * the pages and their tabs on the bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torveTec.wdPout
{
    /// <summary>
    /// Represents a WinDragger pout control that is anchored to a wdPoutBar on the bottom of form.
    /// </summary>
    public class wdPoutBottom : wdPoutBase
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
        /// Creates an instance of <see cref="T:torveTec.wdPoutBottom" />
        /// </summary>
        public wdPoutBottom()
            : base()
        {
            InitializeComponent();
            //Lay out horizontally
            _isVertical = false;
        }

        /// <summary>
        /// Gets or sets the start point for this control
        /// </summary>
        internal override Point StartLocation
        {
            // Computed on every read and ignores the stored value, so the expand target follows
            // the current height: with the bar's top at 400 and a height of 150 the panel expands
            // to y 250.
            get { return new Point(0, AnchorBar != null ? AnchorBar.Top - this.Height : 0); }
            set { _startLocation = value; }
        }

        protected override Rectangle RcResize
        {
            get
            {
                // The grab strip is the top 4 pixels across the full client width.
                return _rcResize = new Rectangle(0, 0, this.ClientSize.Width, 4);
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (AnchorBar != null)
            {
                if (!DesignMode)
                {
                    if (Pinned)
                        Location = new Point(0, AnchorBar.Top - this.Height);
                    else
                    {
                        // Unpinned at runtime, the panel starts at the bar's top; setting
                        // Collapsed starts the collapse timer, whose first tick finds it already
                        // there and marks it collapsed.
                        this.Location = new Point(0, AnchorBar.Top);
                        Collapsed = true;
                    }
                }
                else
                    this.Location = new Point(0, AnchorBar.Top - this.Height);
            }
        }

        protected override void CollapseStep()
        {
            Point p = this.Location;
            // Step is 1% of the primary screen width, so on a 1920-pixel screen each tick moves 19
            // pixels down.
            if (p.Y < AnchorBar.Top)
                this.Location = new Point(0, this.Location.Y + Step);
            // The last step can overshoot, so the panel is snapped exactly onto the bar's top
            // before the timer stops.
            if (this.Location.Y >= AnchorBar.Top)
            {
                this.Location = new Point(0, AnchorBar.Top);
                _collapseTimer.Stop();
                _collapsed = true;
            }
        }

        protected override void ExpandStep()
        {
            Point p = this.Location;
            if (p.Y > StartLocation.Y)
                this.Location = new Point(0, this.Location.Y - Step);
            p = this.Location;
            // ExpandingEnd fires only on this final snap, once the panel has fully risen.
            if (p.Y <= StartLocation.Y)
            {
                this.Location = new Point(0, StartLocation.Y);
                _expandTimer.Stop();
                _collapsed = false;
                OnExpandingEnd();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            //Determine if the user is hovering over the resizing area
            if (!Collapsed)
            {
                if (RcResize.Contains(e.X, e.Y))
                    this.Cursor = Cursors.HSplit;
                else
                    this.Cursor = Cursors.Default;
            }
            else
                this.Cursor = Cursors.Default;

            if (_resizing)
            {
                // e.Y is relative to the panel's top, so dragging above it gives a negative value:
                // a height of 150 with e.Y at -30 would become 180.
                int height = this.Height - e.Y;
                if (height > MinimumResize && height < MaximumResize)
                {
                    // The first reversible draw erases the previous bar, and the second draws the
                    // new one; a press resets _sizingRect to empty, so the first erase after it
                    // affects nothing.
                    DrawSizingBar();
                    Point c = this.PointToScreen(new Point(e.X, e.Y));
                    Point l = this.PointToScreen(this.Location);
                    _sizingRect = new Rectangle(l.X, c.Y, this.Size.Width, _sizingRectExtent);
                    DrawSizingBar();
                }
            }
        }

        /// <summary>
        /// Ends the resing operation and resize the control
        /// </summary>
        /// <param name="pt"></param>
        protected override void EndResize(Point pt)
        {
            base.EndResize(pt);
            // pt is the release point in client coordinates, so a release at y -30 adds 30 pixels,
            // then the result is clamped to the allowed range.
            this.Height -= pt.Y;
            this.Height = Math.Max(MinimumResize, this.Height);
            this.Height = Math.Min(MaximumResize, this.Height);
            // StartLocation now uses the new height, which keeps the bottom edge on the bar's top.
            this.Location = new Point(0, StartLocation.Y);
            OnResizerEnd();
            this.Refresh();
        }

        protected override void UpDateLayout()
        {
            base.UpDateLayout();
            _rcCaption = new Rectangle(0, 0, this.ClientSize.Width, CaptionHeight);
            _rcPin = new Rectangle(_rcCaption.X + (_rcCaption.Width - 20 - 2), 1, 20, 20);
            _rcCaptionText = _rcCaption;
            _rcCaptionText.X += PagePadding.Left;
            // Leaves room for the 20-pixel pin plus margins, 29 pixels in all, but never less than
            // 1 pixel of width.
            _rcCaptionText.Width -= 5 + (_rcPin.Width + 4);
            _rcCaptionText.Width = Math.Max(_rcCaptionText.Width, 1);
        }

        protected internal override void LayoutPages()
        {
            int i = 0, x = 2;
            foreach (wdPoutPage page in Pages)
            {
                page.Size = new Size(this.Width - PagePadding.Horizontal, this.Height - CaptionHeight - 1 - PagePadding.Vertical);
                page.Location = new Point(PagePadding.Left, CaptionHeight + 1 + PagePadding.Top);
                // Tabs run left to right from x 2 with TabSpace between them: widths 60 and 80
                // with a gap of 5 place them at 2 and 67.
                page.Tab.Location = new Point(x, 0);
                page.Tab.Size = new Size(page.Tab.Width, BarExtent);
                x += page.Tab.Width + TabSpace;
                i++;
            }
        }
        /// <summary>
        /// Paints the border, the caption and lays out the pages
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Pages are laid out on every paint, so they follow the size that the base paint
            // copied from the bar.
            e.Graphics.Clear(this.BackColor);

            //Color the border
            StrokePen.Color = StrokeColor;
            e.Graphics.DrawLine(StrokePen, 0, 0, this.Width - 1, 0);

            //Fill the backgrovund
            DrawCaption(e.Graphics);

            //Layout the pages
            LayoutPages();
        }
    }
}
