using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace torveTec.wdPout
{
    /// <summary>
    /// The tab button of a <see cref="wdPoutPage"/>, hosted by the wdPoutBar. Hovering or clicking it shows its page.
    /// </summary>
    internal class wdPoutTab : Control
    {
        private wdPoutPage _page;

        public wdPoutTab(wdPoutPage page)
        {
            _page = page;
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Gets the page this tab shows
        /// </summary>
        public wdPoutPage Page
        {
            get { return _page; }
        }

        /// <summary>
        /// The tab text, or the page title while TabTitle is empty
        /// </summary>
        private string Label
        {
            get { return string.IsNullOrEmpty(Text) ? _page.Title : Text; }
        }

        /// <summary>
        /// Sets the extent along the bar: the page's TabExtent, or with 0 the text plus the glyph
        /// </summary>
        private void FitExtent()
        {
            int extent = _page.TabExtent;
            if (extent == 0)
            {
                extent = TextRenderer.MeasureText(Label ?? "", Font).Width + 8;
                if (_page.Glyphs != null && _page.GlyphIndex >= 0)
                    extent += (_page.IsVertical ? _page.Glyphs.ImageSize.Height : _page.Glyphs.ImageSize.Width) + 2;
            }
            if (_page.IsVertical)
                this.Height = extent;
            else
                this.Width = extent;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FitExtent();
            Invalidate();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // The page is complete once its tab joins the bar
            FitExtent();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            _page.ShowInTab();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            _page.ShowInTab();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            wdPoutBase pout = (wdPoutBase)_page.Parent;
            Rectangle r = this.ClientRectangle;
            if (r.Width <= 0 || r.Height <= 0)
                return;
            // The same blend as the caption: half way between the colors at TabBlendPos
            using (LinearGradientBrush brush = new LinearGradientBrush(r, pout.TabGradientColor1, pout.TabGradientColor2, pout.TabGradientAngle))
            {
                Blend blend = new Blend();
                blend.Positions = new float[] { 0.0f, pout.TabBlendPos, 1.0f };
                blend.Factors = new float[] { 0.0f, 0.5f, 1.0f };
                brush.Blend = blend;
                e.Graphics.FillRectangle(brush, r);
            }
            using (Pen p = new Pen(pout.TabStrokeColor))
                e.Graphics.DrawRectangle(p, 0, 0, r.Width - 1, r.Height - 1);

            //Draw the glyph first, then the text after it along the tab
            Rectangle rcText = Rectangle.Inflate(r, -4, -1);
            if (_page.Glyphs != null && _page.GlyphIndex >= 0)
            {
                Image glyph = _page.Glyphs.Images[_page.GlyphIndex];
                if (_page.IsVertical)
                {
                    e.Graphics.DrawImage(glyph, (r.Width - glyph.Width) / 2, 4, glyph.Width, glyph.Height);
                    rcText.Y += glyph.Height + 2;
                    rcText.Height -= glyph.Height + 2;
                }
                else
                {
                    e.Graphics.DrawImage(glyph, 4, (r.Height - glyph.Height) / 2, glyph.Width, glyph.Height);
                    rcText.X += glyph.Width + 2;
                    rcText.Width -= glyph.Width + 2;
                }
            }
            using (StringFormat sf = new StringFormat())
            using (SolidBrush b = new SolidBrush(pout.TabTextColor))
            {
                sf.LineAlignment = StringAlignment.Center;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                sf.Trimming = StringTrimming.EllipsisCharacter;
                if (_page.IsVertical)
                {
                    // Turned a quarter clockwise about the text's top right corner, to read top to bottom
                    e.Graphics.TranslateTransform(rcText.Right, rcText.Top);
                    e.Graphics.RotateTransform(90);
                    rcText = new Rectangle(0, 0, rcText.Height, rcText.Width);
                }
                e.Graphics.DrawString(Label, this.Font, b, rcText, sf);
                e.Graphics.ResetTransform();
            }
        }
    }
}
