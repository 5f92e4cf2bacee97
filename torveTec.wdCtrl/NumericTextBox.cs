/*
 * A right-aligned text box that accepts a plain decimal number with up to six fraction digits, and
 * a leading minus sign only when AllowNegative is set. Failing text cancels validation, so focus
 * stays in the box. Text that passes is rewritten in invariant-culture form with at least two
 * decimals. A nonzero value also sets the paired Twin box to "0.00".
 */
using System;
using System.Windows.Forms;
using System.Media;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;

namespace torveTec.wdCtrl
{
	public class NumericTextBox : TextBox
	{
		private NumericTextBox twin;
		private bool allowNegative;
		private bool error = false;

		public NumericTextBox() {
			this.TextAlign = HorizontalAlignment.Right;
			this.WordWrap = false;
		}

		[DefaultValue(false)]
		public bool AllowNegative {
			get { return allowNegative; }
			set { allowNegative = value; }
		}

		[Browsable(false)]
		public bool IsValid {
			get { return IsDecimal(); }
		}

		public NumericTextBox Twin { get { return twin; } set { twin = value; } }
		

		[Browsable(false)]
		public bool Error {
			get { return error; }
			set { error = value; }
		}

		[Browsable(false)]
		public decimal Value {
			// TryParse leaves val at zero on failure, so unparsable or empty text reads as 0.
			get { decimal val; decimal.TryParse(this.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out val); return val; }
			// Formats 3 as "3.00" and 1.2345678 as "1.234568": at least two and at most six
			// decimals.
			set { Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00####}", value); }
		}

		public bool IsDecimal() {
			string pat;
			if(this.AllowNegative) {
				// A lone "-" matches the pattern, because both digit runs may be empty, so it is
				// rejected here.
				if(Text.StartsWith("-") && Text.Length == 1) {
					SelectAll();
					Focus();
					return false;
				}
				// Allows empty text, "5", ".5" and "5."; group separators, exponents and a seventh
				// decimal fail.
				pat = @"^-?\d*\.{0,1}\d{0,6}$";
			}
			else {
				pat = @"^\d*\.{0,1}\d{0,6}$";
			}
			if(!Regex.IsMatch(Text, pat)) {
				SelectAll();
				Focus();
				return false;
			}
			return true;
		}

		protected override void OnValidating(CancelEventArgs e) {
			if(!IsDecimal()) {
				SystemSounds.Beep.Play();
				this.Error = true;
				e.Cancel = true;
			}
			else
				this.Error = false;
			base.OnValidating(e);
		}

		protected override void OnValidated(EventArgs e) {
			decimal num;
			if(this.Text == string.Empty)
				num = 0;
			else
				decimal.TryParse(Text, NumberStyles.Number, CultureInfo.InvariantCulture, out num);
			if(num != 0 && this.twin != null)
				this.twin.Text = "0.00";
			// Empty text becomes "0.00" here.
			this.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.00####}", num);
			base.OnValidated(e);
		}
	}
}
