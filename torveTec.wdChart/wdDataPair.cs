namespace torveTec.wdChart {

	// A name and value handed to wdPieChart2D.SetData.
	public class wdDataPair {
		private string mName;
		private double mValue;

		public wdDataPair(string name, double value) {
			mName = name;
			mValue = value;
		}

		public string Name { get { return mName; } }
		public double Value { get { return mValue; } }
	}
}
