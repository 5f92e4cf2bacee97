using System;

namespace torveTec.Filtering {
	/// <summary>
	/// Picks the valuation type (VTYPE) written to every listed item by Tools > Actions > Set Valuation Type.
	/// </summary>
	public class WarrantyDialog : ChoiceDialog {

		/// <summary>
		/// Index into ValuationKind, the same order as the item panel's valuation type list.
		/// </summary>
		public int SelectedType {
			get { return this.cbChoice.SelectedIndex; }
		}

		public WarrantyDialog() : base("Set Valuation Type", "Valuation Type") {
			this.cbChoice.Items.AddRange(Enum.GetNames(typeof(ValuationKind)));
			this.cbChoice.SelectedIndex = 0;
		}
	}
}
