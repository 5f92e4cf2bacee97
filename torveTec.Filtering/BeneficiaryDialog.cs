using System.Data;

namespace torveTec.Filtering {
	/// <summary>
	/// Picks the heir written to every listed item by Tools > Actions > Set Beneficiary.
	/// </summary>
	public class BeneficiaryDialog : ChoiceDialog {

		public int SelectedBeneficiary {
			get { return this.SelectedId; }
		}

		public BeneficiaryDialog(InventoryDataSet ds) : base("Set Beneficiary", "Beneficiary") {
			// Listed as in the item panel: DISPLAY names sorted by surname.
			this.cbChoice.DataSource = new DataView(ds.BeneficiaryTable, "", "SURNAME", DataViewRowState.CurrentRows);
			this.cbChoice.DisplayMember = "DISPLAY";
			this.cbChoice.ValueMember = "ID";
		}
	}
}
