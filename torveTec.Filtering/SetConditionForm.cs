using System;

namespace torveTec.Filtering {
	/// <summary>
	/// Picks the condition written to every listed item by Tools > Actions > Set Condition.
	/// </summary>
	public class SetConditionForm : ChoiceDialog {

		/// <summary>
		/// Index into ItemCondition, the same order as the item panel's condition list.
		/// </summary>
		public int SelectedConditionIndex {
			get { return this.cbChoice.SelectedIndex; }
		}

		public SetConditionForm() : base("Set Condition", "Condition") {
			this.cbChoice.Items.AddRange(Enum.GetNames(typeof(ItemCondition)));
			this.cbChoice.SelectedIndex = 0;
		}
	}
}
