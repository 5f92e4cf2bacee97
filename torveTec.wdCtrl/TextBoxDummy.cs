/*
 * Draws a read-only panel that looks like a text box: it paints its own background, its Text and a
 * dark gray border instead of hosting an editable control. Changing Text or TextAlign invalidates
 * the control. Changing TextAlign also drops the cached StringFormat, so the next paint rebuilds
 * it with the new alignment. OnPaint recolors one cached brush for each step, and Dispose releases
 * the cached GDI+ objects.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace torveTec.wdCtrl
{
	public class TextBoxDummy : Panel
	{
		StringFormat m_strfmt;
		SolidBrush m_backBrush;
		StringAlignment m_textAlign;
		System.ComponentModel.Container components = null;

		public TextBoxDummy()
		{
			InitializeComponent();

			// With user painting and double buffering, OnPaint alone draws the control, so a
			// separate background erase does not cause flicker.
			base.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.Size = new Size(100, 20);
			this.BackColor = SystemColors.Window;
		}
		
		StringFormat StrFmt
		{
			get
			{
				if (m_strfmt == null)
				{
					m_strfmt = new StringFormat();
					m_strfmt.LineAlignment = StringAlignment.Center;
					m_strfmt.Alignment = this.TextAlign;
					m_strfmt.FormatFlags = StringFormatFlags.NoWrap;
				}
				return m_strfmt;
			}
			set
			{
				// Only null has an effect: it disposes the cached format and clears it so the
				// getter recreates it. Any other value leaves the field unchanged.
				if (value == null && m_strfmt != null)
				{
					m_strfmt.Dispose();
					m_strfmt = value;
				}
			}
		}
		SolidBrush BackBrush
		{
			get
			{
				if (m_backBrush == null)
				{
					m_backBrush = new SolidBrush(BackColor);
				}
				return m_backBrush;
			}
			set
			{
				m_backBrush = value;
			}
		}
		[System.ComponentModel.Category("Appearance")]
		public StringAlignment TextAlign
		{
			get
			{
				return m_textAlign;
			}
			set
			{
				m_textAlign = value;
				StrFmt = null;
				this.Invalidate();
			}

		}

		[System.ComponentModel.Browsable(true)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
			this.Invalidate();
		}
	
		protected override void OnPaint(PaintEventArgs pe)
		{
			// The fill and text area is inset. For a width of 100 it starts at x = 1 and is 97
			// wide, leaving the edges for the border, which is drawn last over the full client
			// rectangle.
			Rectangle rec = this.ClientRectangle;
			rec.X += 1;
			rec.Width -= 3;

			// One brush is recolored twice: first for the background (Control color when
			// disabled), then for the text. The fill must come before the recolor.
			BackBrush.Color = this.Enabled ? BackColor : SystemColors.Control;
			pe.Graphics.FillRectangle(BackBrush, rec);
			BackBrush.Color = ForeColor;
			pe.Graphics.DrawString(this.Text, this.Font, BackBrush, rec, StrFmt);
			ControlPaint.DrawBorder(pe.Graphics, this.ClientRectangle, Color.DarkGray, ButtonBorderStyle.Solid);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(m_strfmt != null)
				{
					m_strfmt.Dispose();
				}
				if(m_backBrush != null)
				{
					m_backBrush.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
		}
		#endregion
	}
}
