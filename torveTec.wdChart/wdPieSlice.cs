using System;
using System.Drawing.Drawing2D;

namespace torveTec.wdChart {

	// One slice of the pie and its legend row. Serializable: a designer list of slices is kept in a
	// resource; the outline is rebuilt on every paint and is not stored.
	[Serializable]
	public class wdPieSlice {
		private string mName;
		private double mValue;
		[NonSerialized]
		private GraphicsPath mPath;

		public wdPieSlice(string name, double value) {
			mName = name;
			mValue = value;
		}

		public string Name { get { return mName; } }
		public double Value { get { return mValue; } }

		// Share of the total, 0..1.
		public float Percent { get; set; }

		// Measured widths of the name and value text in the legend.
		public float LenName { get; set; }
		public float LenValue { get; set; }

		// Mid-angle of the slice in degrees.
		public float SplitAngle { get; set; }

		// The slice outline; null before the first paint.
		public GraphicsPath GetPath() { return mPath; }
		public void SetPath(GraphicsPath path) { mPath = path; }
	}
}
