using System.Data;

namespace torveTec.Filtering {
	/// <summary>
	/// Picks the insurance policy written to every listed item by Tools > Actions > Set Insurance.
	/// </summary>
	public class SetInsuranceForm : ChoiceDialog {

		public int SelectedPolicyId {
			get { return this.SelectedId; }
		}

		public SetInsuranceForm(InventoryDataSet ds) : base("Set Insurance", "Policy") {
			// Only insurance policies (TYPE 0), as the item panel offers them.
			this.cbChoice.DataSource = new DataView(ds.PolicyTable, "TYPE = 0", "NAME", DataViewRowState.CurrentRows);
			this.cbChoice.DisplayMember = "NAME";
			this.cbChoice.ValueMember = "ID";
		}
	}
}
