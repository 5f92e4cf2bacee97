using System;

namespace torveTec.wdChart {

	public delegate void ChartClickedEventHandler(object sender, ChartClickedEventArgs e);
	public delegate void ChartMouseMoveEventHandler(object sender, ChartClickedEventArgs e);

	// The slice clicked or under the mouse: its index in Slices, -1 for none.
	public class ChartClickedEventArgs : EventArgs {
		private int mIndex = -1;

		public ChartClickedEventArgs() {
		}

		public ChartClickedEventArgs(int index) {
			mIndex = index;
		}

		public int Index {
			get { return mIndex; }
			set { mIndex = value; }
		}
	}
}
