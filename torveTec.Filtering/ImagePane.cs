/*
 * Draws one image file as a thumbnail inside a rounded, shadowed panel, with a caption strip
 * beneath it. It passes selection, double-clicks and file relocation on to the owning
 * ImageControl. Each paint first recomputes the layout rectangles from the control size. The GDI+
 * paths, brushes and thumbnail are then built lazily from those rectangles and cached, and a
 * resize disposes them so the next paint rebuilds them at the new size. A missing file is drawn as
 * a red cross and gets a tooltip and a Locate File button, while an unreadable file is reported
 * once and remembered so it is not loaded again. Colours, the tooltip and selection handling all
 * come from the parent given to the three-argument constructor.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using torveTec.wdUtils;
using torveTec.wdCtrl;

namespace torveTec.Filtering {
   public class ImagePane : UserControl {
      #region private vars
      private IContainer components;
      /// <summary>
      /// Owner that supplies the panel colours and the tooltip, and receives selection, view,
      /// label-edit and locate requests.
      /// </summary>
      ImageControl _parent;
      string _filePath;
      string _label;
      bool _selected;
      Image _image;
      /// <summary>
      /// Path that last failed to load; the Image getter skips loading while FilePath equals it,
      /// and since it starts null a null FilePath is never loaded either.
      /// </summary>
      string _unreadable;
      Button btnLocate;

      GraphicsPath _gpOuter;
      GraphicsPath _gpOuterShadow;
      GraphicsPath _gpLabel;
      GraphicsPath _gpLabelShadow;

      PathGradientBrush _topShadowBrush;
      PathGradientBrush _bottomShadowBrush;
      SolidBrush _labelBrush;
      StringFormat _stringFormat;
      /// <summary>
      /// Pixel sizes read by UpdateRectangles and the path builders; the label height is also
      /// exposed through LabelHeight.
      /// </summary>
      int _labelHeight = 30;
      int _roundRadius = 8;
      int _shadowOffset = 8;

      /// <summary>
      /// Layout recomputed on every paint: the outer image panel, a 10 px inset area that bounds
      /// the thumbnail, the centred thumbnail, the caption strip and the padded text area inside
      /// it.
      /// </summary>
      Rectangle _rectOuter;
      Rectangle _rectInner;
      Rectangle _rectImageSize;
      Rectangle _rectLabel;
      Rectangle _rectText;
      #endregion

      #region Dispose

      /// <summary>
      /// Assigning null through the property setters disposes each cached GDI+ object; the
      /// StringFormat is disposed directly.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing && components != null) {
            components.Dispose();
         }
         if (disposing) {
            Image = null;
            GpOuter = GpOuterShadow = GpLabel = GpLabelShadow = null;
            TopShadowBrush = BottomShadowBrush = null;
            LabelBrush = null;
            if(_stringFormat != null)
               _stringFormat.Dispose();
         }
         base.Dispose(disposing);
      }

      #endregion

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         this.SuspendLayout();
         // 
         // ImagePane 
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Name = "ImagePane";
         this.Size = new System.Drawing.Size(116, 150);
         this.ResumeLayout(false);
      }
      #endregion Component Designer generated code
      #region public vars

      /// <summary>
      /// Setting this does not clear a thumbnail that is already cached.
      /// </summary>
      [DefaultValue(null)]
      public string FilePath {
         get { return _filePath; }
         set { _filePath = value; }
      }

      [DefaultValue("None")]
      public string Caption {
         get { return _label; }
         set {
            _label = value;
            Invalidate();
         }
      }
      public bool Selected {
         get { return _selected; }
         set {
            _selected = value;
            Invalidate();
         }
      }
      /// <summary>
      /// Write-only; unlike Selected, it also notifies the parent, so it is what user actions such
      /// as clicks and keys go through.
      /// </summary>
      public bool SetSelected {
         set {
            Selected = value;
            _parent.NotifySelected(this);
            Invalidate();
         }
      }

      /// <summary>
      /// Read on each paint by UpdateRectangles, but the cached paths keep their old geometry until
      /// a resize clears them.
      /// </summary>
      [Browsable(false)]
      public int LabelHeight {
         get { return _labelHeight; }
         set { _labelHeight = value; }
      }
      /// <summary>
      /// Loaded lazily; while _image is null every read retries GetImage, so a missing file is
      /// checked again on each paint. The setter only accepts null, which disposes the current
      /// image, and ignores any other value.
      /// </summary>
      [Browsable(false)]
      Image Image {
         get {
            if(_image == null && FilePath != _unreadable)
               _image = GetImage();
            return _image;
         }
         set {
            // you can only nullify the image
            if(_image != null && value == null) {
               _image.Dispose();
               _image = value;
            }
         }
      }
      /// <summary>
      /// Created on first read and added to this control's Controls; the setter only acts on null,
      /// which disposes the button so the next read builds a new one.
      /// </summary>
      [Browsable(false)]
      public Button LocateButton {
         get {
            if(btnLocate == null) {
               btnLocate = new Button();
               btnLocate.Text = "Locate File";
               btnLocate.AutoSize = true;
               btnLocate.Click += new EventHandler(btnLocate_Click);
               Controls.Add(btnLocate);
            }
            return btnLocate;
         }
         set {
            if(btnLocate != null && value == null) {
               btnLocate.Dispose();
               btnLocate = value;
            }
         }
      }

      #endregion public vars

      #region internal calculated properties
      /// <summary>
      /// Read from the parent on each paint, so changes to the parent's colours show on the next
      /// repaint.
      /// </summary>
      Color TopColor {
         get { return _parent.PanelColor; }
      }
      Color BottomColor {
         get { return _parent.SelectedBorderColor; }
      }
      Color HighlightColor {
         get { return _parent.SelectedColor; }
      }

      /// <summary>
      /// Built from _rectOuter on first access, so UpdateRectangles must have run before. After that the
      /// path keeps that geometry until it is set to null.
      /// </summary>
      GraphicsPath GpOuter {
         get {
            if(_gpOuter == null) {
               _gpOuter = RoundedRect.CreatePath(_rectOuter, _roundRadius, 0, CornerType.TopLeft | CornerType.TopRight);
            }
            return _gpOuter;
         }
         set {
            if(_gpOuter != null && value == null) {
               _gpOuter.Dispose();
               _gpOuter = value;
            }
         }
      }
      /// <summary>
      /// Same rounded shape as GpOuter, shifted _shadowOffset - 1 pixels (7 by default) right and
      /// down.
      /// </summary>
      GraphicsPath GpOuterShadow {
         get {
            if(_gpOuterShadow == null) {
               Rectangle rect = _rectOuter;
               rect.Offset(_shadowOffset - 1, _shadowOffset - 1);
               _gpOuterShadow = RoundedRect.CreatePath(rect, _roundRadius, 0, CornerType.TopLeft | CornerType.TopRight);
            }
            return _gpOuterShadow;
         }
         set {
            if(_gpOuterShadow != null && value == null) {
               _gpOuterShadow.Dispose();
               _gpOuterShadow = value;
            }
         }
      }
      /// <summary>
      /// Rounds only the bottom corners, with half the panel radius (4 px by default), so the strip
      /// closes off the panel above it.
      /// </summary>
      GraphicsPath GpLabel {
         get {
            if(_gpLabel == null) {
               _gpLabel = RoundedRect.CreatePath(_rectLabel, _roundRadius / 2, 0, CornerType.BottomLeft | CornerType.BottomRight);
            }
            return _gpLabel;
         }
         set {
            if(_gpLabel != null && value == null) {
               _gpLabel.Dispose();
               _gpLabel = value;
            }
         }
      }
      GraphicsPath GpLabelShadow {
         get {
            if(_gpLabelShadow == null) {
               Rectangle rect = _rectLabel;
               rect.Offset(_shadowOffset - 1, _shadowOffset - 1);
               _gpLabelShadow = RoundedRect.CreatePath(rect, _roundRadius / 2, 0, CornerType.BottomLeft | CornerType.BottomRight);
            }
            return _gpLabelShadow;
         }
         set {
            if(_gpLabelShadow != null && value == null) {
               _gpLabelShadow.Dispose();
               _gpLabelShadow = value;
            }
         }
      }
      /// <summary>
      /// Built from GpOuterShadow with a black centre, so it has to be cleared whenever that path
      /// is; OnResize clears both together.
      /// </summary>
      PathGradientBrush TopShadowBrush {
         get {
            if(_topShadowBrush == null) {
               _topShadowBrush = new PathGradientBrush(GpOuterShadow);
               _topShadowBrush.CenterColor = Color.Black;
            }
            return _topShadowBrush;
         }
         set {
            if(_topShadowBrush != null && value == null) {
               _topShadowBrush.Dispose();
               _topShadowBrush = value;
            }
         }
      }
      PathGradientBrush BottomShadowBrush {
         get {
            if(_bottomShadowBrush == null) {
               _bottomShadowBrush = new PathGradientBrush(GpLabelShadow);
               _bottomShadowBrush.CenterColor = Color.Gray;
            }
            return _bottomShadowBrush;
         }
         set {
            if(_bottomShadowBrush != null && value == null) {
               _bottomShadowBrush.Dispose();
               _bottomShadowBrush = value;
            }
         }
      }
      SolidBrush LabelBrush {
         get {
            if(_labelBrush == null) {
               _labelBrush = new SolidBrush(Color.White);
            }
            return _labelBrush;
         }
         set {
            if(_labelBrush != null && value == null) {
               _labelBrush.Dispose();
               _labelBrush = value;
            }
         }
      }
      /// <summary>
      /// Alignment and trimming are applied again on every read, so the caption is centred in both
      /// directions and gets an ellipsis when it is too long.
      /// </summary>
      StringFormat StringFormat {
         get {
            if(_stringFormat == null) {
               _stringFormat = new StringFormat();
            }
            _stringFormat.Alignment = StringAlignment.Center;
            _stringFormat.LineAlignment = StringAlignment.Center;
            _stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            return _stringFormat;
         }
         set {
            if(value == null) {
               _stringFormat.Dispose();
            }
            _stringFormat = value;
         }
      }
      #endregion

      #region constructors

      public ImagePane() {
         InitializeComponent();
      }

      public ImagePane(ImageControl parent, string image, string label)
         : this() {
         // User painting with double buffering, so the whole control is drawn by OnPaint without
         // flicker.
         SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

         _parent = parent;
         FilePath = image;
         Caption = label;
      }

      #endregion

      #region event handlers

      protected override void OnMouseDown(MouseEventArgs e) {
         base.OnMouseDown(e);
         SetSelected = true;
      }
      /// <summary>
      /// The cursor is mapped to client coordinates: a hit on the image panel opens the viewer, a
      /// hit on the caption strip starts label editing, and a hit in the shadow gap does nothing.
      /// </summary>
      protected override void OnDoubleClick(EventArgs e) {
         base.OnDoubleClick(e);
         Point p = PointToClient(MousePosition);

         if(_rectOuter.Contains(p))
            _parent.ViewImage(this);
         else if(_rectLabel.Contains(p))
            _parent.LabelEdit();
      }

      /// <summary>
      /// Only the caption strip is repainted, because the focus rectangle is drawn around the text
      /// there.
      /// </summary>
      protected override void OnLostFocus(EventArgs e) {
         base.OnLostFocus(e);
         Invalidate(_rectLabel);
      }
      protected override void OnGotFocus(EventArgs e) {
         base.OnGotFocus(e);
         Invalidate(_rectLabel);
      }
      protected override void OnResize(EventArgs e) {
         base.OnResize(e);
         // The paths, shadow brushes and thumbnail follow the old size; the next paint rebuilds them.
         GpOuter = GpOuterShadow = GpLabel = GpLabelShadow = null;
         TopShadowBrush = BottomShadowBrush = null;
         Image = null;
      }

      /// <summary>
      /// Space and Return select the pane and are consumed; every other key goes on to the base
      /// handling.
      /// </summary>
      protected override bool ProcessDialogKey(Keys keyData) {
         if(keyData == Keys.Space || keyData == Keys.Return) {
            SetSelected = true;
            return true;
         } else {
            return base.ProcessDialogKey(keyData);
         }
      }

      #endregion

      #region internal methods

      /// <summary>
      /// With the default 116x150 size: adj is 6, outer is (0,0,108,106), label is (0,112,108,30)
      /// and ends at 142, leaving 8 px for the shadow, text is (3,115,102,24) and inner is
      /// (10,10,88,86).
      /// </summary>
      void UpdateRectangles() {
         int adj = _shadowOffset - 2;
         int margin = 10;
         int innerPadding = 3;
         _rectOuter = new Rectangle(0, 0, Width - _shadowOffset, Height - adj - LabelHeight - _shadowOffset);
         _rectLabel = new Rectangle(0, _rectOuter.Bottom + adj, _rectOuter.Width, LabelHeight);
         _rectText = new Rectangle(_rectLabel.Left + innerPadding, _rectLabel.Top + innerPadding, _rectLabel.Width - innerPadding * 2, _rectLabel.Height - innerPadding * 2);
         _rectInner = new Rectangle(margin, margin, _rectOuter.Width - margin * 2, _rectOuter.Height - margin * 2);
      }

      void adjustLocateButton() {
         // The LocateButton read comes first and creates the button if needed, so btnLocate is
         // non-null when it is used in the same line. The button is centred 2 px above the image
         // area's bottom edge.
         LocateButton.Location = new Point((_rectOuter.Width - btnLocate.Width) / 2, (_rectOuter.Bottom - btnLocate.Height - 2));
      }

      // point the reference of a file that no longer exists at the file the user locates
      void btnLocate_Click(object sender, EventArgs e) {
         // The local state is reset only when the parent takes the located file. Nulling Image forces
         // a reload on the next paint.
         if(_parent.LocateImageFile(this)) {
            LocateButton = null;
            _parent.wdToolTip.SetToolTip(this, "");
            Image = null;
            Invalidate();
         }
      }

      /// <summary>
      /// Returns null for a missing or unreadable file; the missing case also sets a tooltip and
      /// shows the Locate button, the unreadable one is told once and not read again. For a
      /// loaded file it also sets _rectImageSize.
      /// </summary>
      Image GetImage() {
         // Missing file: a tooltip shows the file name and the Locate button is placed inside the
         // image panel.
         if(!System.IO.File.Exists(FilePath)) {
            _parent.wdToolTip.SetToolTip(this, String.Format("File not found\n{0}", System.IO.Path.GetFileName(FilePath)));
            adjustLocateButton();
            return null;
         }
         Image img;
         // Any load exception is treated as an unknown format, and the path is stored so the Image
         // getter stops retrying it.
         try { img = Image.FromFile(FilePath); } catch {
            _unreadable = FilePath;
            wdMsgBox.ShowIt(FilePath, "Unknown file format", wdMsgBoxButtons.OK, wdMsgBoxImage.Warning);
            return null;
         }

         Image.GetThumbnailImageAbort abort = new Image.GetThumbnailImageAbort(ThumbnailAbortCallback);
         int width = 0;
         int height = 0;

         // Aspect ratio, which decides which side gets clamped. For example, a 400x200 image gives
         // div 2, so width is min(400,88)=88 and height is 44, while a 200x400 image gives div
         // 0.5, so height is min(400,86)=86 and width is 43.
         decimal div = decimal.Divide(img.Width, img.Height);

         if(div >= 1) {
            width = Math.Min(img.Width, _rectInner.Width);
            height = (int)(width / div);
         } else {
            height = Math.Min(img.Height, _rectInner.Height);
            width = (int)(height * div);
         }

         // The callback never aborts, and the full-size image is disposed as soon as the thumbnail
         // exists.
         Image thumbnail = img.GetThumbnailImage(width, height, abort, IntPtr.Zero);

         img.Dispose();

         // The thumbnail is centred in the whole outer panel, not only in the inset area.
         _rectImageSize = new Rectangle((_rectOuter.Width - width) / 2, (_rectOuter.Height - height) / 2, width, height);
         return thumbnail;
      }

      /// <summary>
      /// Required by GetThumbnailImage; returning false means generation is never cancelled.
      /// </summary>
      public bool ThumbnailAbortCallback() {
         return false;
      }

      #endregion

      #region OnPaint
      /// <summary>
      /// The rectangles must be updated first, because the lazily built paths and the thumbnail
      /// read them. The shadows are filled before the panel so the panel covers them and only the
      /// offset edges stay visible. One LabelBrush is reused, with its colour changed before each
      /// fill.
      /// </summary>
      protected override void OnPaint(PaintEventArgs e) {
         UpdateRectangles();

         e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

         // Top Shadow
         e.Graphics.FillPath(TopShadowBrush, GpOuterShadow);

         // Bottom Shadow
         e.Graphics.FillPath(BottomShadowBrush, GpLabelShadow);

         // The image panel is filled with the parent's PanelColor.
         LabelBrush.Color = TopColor;
         e.Graphics.FillPath(LabelBrush, GpOuter);

         e.Graphics.DrawPath(Pens.Silver, GpOuter);

         // This read may load the thumbnail; when it yields null, a red cross is drawn over the
         // inset area instead.
         if(Image != null) {
            e.Graphics.DrawImage(Image, _rectImageSize);
         } else {
            e.Graphics.DrawLine(Pens.Red, _rectInner.Left, _rectInner.Top, _rectInner.Right, _rectInner.Bottom);
            e.Graphics.DrawLine(Pens.Red, _rectInner.Right, _rectInner.Top, _rectInner.Left, _rectInner.Bottom);
         }

         // When selected, the label is filled with the parent's SelectedBorderColor and the caption
         // uses HighlightColor.
         LabelBrush.Color = Selected ? BottomColor : Color.White;
         e.Graphics.FillPath(LabelBrush, GpLabel);

         e.Graphics.DrawPath(Pens.Silver, GpLabel);

         LabelBrush.Color = Selected ? HighlightColor : ForeColor;
         e.Graphics.DrawString(Caption, Font, LabelBrush, _rectText, StringFormat);

         // The focus rectangle is drawn 1 px outside the text area.
         if(Focused) {
            Rectangle rect = _rectText;
            rect.Inflate(1, 1);
            ControlPaint.DrawFocusRectangle(e.Graphics, rect);
         }
      }
      #endregion
   }
}
