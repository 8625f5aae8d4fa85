using System;
using System.Globalization;
using System.Windows.Forms;

namespace RaltaLia.Windows.Forms
{
	/// <summary>
	/// A text box for a number written in base BaseMode (2, 8, 10 or 16). Keys that cannot be part
	/// of such a number are refused: the sign only when AllowNegative, the decimal separator only
	/// in base 10 when AllowFloat.
	/// </summary>
	public class LVNumericTextBox : TextBox
	{
		private int mBaseMode = 10;
		private bool mAllowFloat = true;
		private bool mAllowNegative = true;
		private string mValueMask = "";

		public int BaseMode
		{
			get { return mBaseMode; }
			set { mBaseMode = value; }
		}

		public bool AllowFloat
		{
			get { return mAllowFloat; }
			set { mAllowFloat = value; }
		}

		public bool AllowNegative
		{
			get { return mAllowNegative; }
			set { mAllowNegative = value; }
		}

		/// <summary>
		/// Format of a base 10 value written through NumericValue ("" is the shortest form).
		/// </summary>
		public string ValueMask
		{
			get { return mValueMask; }
			set { mValueMask = value; }
		}

		/// <summary>
		/// The number the text shows, read in BaseMode; 0 for an empty text. A value written in
		/// another base than 10 is shown as an upper case integer, e.g. 888 in base 16 as "378".
		/// </summary>
		public float NumericValue
		{
			get
			{
				if (Text.Length == 0)
					return 0;
				if (mBaseMode == 10)
					return float.Parse(Text, CultureInfo.CurrentCulture);
				return Convert.ToInt32(Text, mBaseMode);
			}
			set
			{
				if (mBaseMode == 10)
					Text = value.ToString(mValueMask, CultureInfo.CurrentCulture);
				else
					Text = Convert.ToString((int)value, mBaseMode).ToUpperInvariant();
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char c = e.KeyChar;
			bool digit = mBaseMode == 16 ? Uri.IsHexDigit(c) : (c >= '0' && c < '0' + mBaseMode);
			bool sign = mAllowNegative && c == '-';
			bool separator = mAllowFloat && mBaseMode == 10 && CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.IndexOf(c) >= 0;
			if (!(char.IsControl(c) || digit || sign || separator))
				e.Handled = true;
			base.OnKeyPress(e);
		}
	}
}
