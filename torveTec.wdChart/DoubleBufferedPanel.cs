using System.Windows.Forms;

namespace torveTec.wdChart {

	// A Panel painted through a back buffer, so the chart redrawn on every hover does not flicker.
	public class DoubleBufferedPanel : Panel {
		public DoubleBufferedPanel() {
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}
	}
}
