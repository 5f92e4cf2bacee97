/*
 * Paints the strip under the listing. The owning control may draw it through OnPaintFooter;
 * otherwise the strip is cleared to the window colour with a light line along its top edge.
 */
using System.Drawing;
using System.Windows.Forms;

namespace torveTec.wdListingCtrl
{
	/// <summary>
	/// 表格的页脚定义
	/// </summary>
	public class wdFooter : Panel
	{
		private wdListingCtrl _ctrl;

		public wdListingCtrl Ctrl 
		{
			get { return _ctrl;}
			set { _ctrl = value;}
		}

		public wdFooter()
		{
		}

		/// <summary>
		/// Left empty so no separate background erase happens.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Ctrl must be set outside design mode. A false return from OnPaintFooter selects the
			// default drawing.
			if(DesignMode || !Ctrl.OnPaintFooter(e)) {
				e.Graphics.Clear(SystemColors.Window);
				e.Graphics.DrawLine(System.Drawing.Pens.WhiteSmoke, 
				                    0, 0, Width, 0);
			}
		}
	}
}
