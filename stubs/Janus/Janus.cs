// Stand-in for the Janus WinForms controls (Janus.Windows.*): the numeric edit box of SecurityEditControl and the
// namespaces the files import. Built on plain WinForms.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	public enum BorderStyle { Default, None, Flat, Solid, Sunken, Raised, RaisedLight, SunkenLight }
}

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>A text box that holds a decimal Value, shown with FormatString and rounded to DecimalDigits.</summary>
	public class NumericEditBox : TextBox
	{
		decimal m_Value;
		int m_Digits = 2;
		string m_Format;
		Janus.Windows.GridEX.BorderStyle m_Border;

		public NumericEditBox() { TextAlign = HorizontalAlignment.Right; ShowValue(); }

		public new Janus.Windows.GridEX.BorderStyle BorderStyle
		{
			get { return m_Border; }
			set
			{
				m_Border = value;
				base.BorderStyle = value == Janus.Windows.GridEX.BorderStyle.None ? System.Windows.Forms.BorderStyle.None
					: value == Janus.Windows.GridEX.BorderStyle.Solid || value == Janus.Windows.GridEX.BorderStyle.Flat ? System.Windows.Forms.BorderStyle.FixedSingle
					: System.Windows.Forms.BorderStyle.Fixed3D;
			}
		}
		public int DecimalDigits { get { return m_Digits; } set { m_Digits = Math.Max(0, value); Value = m_Value; } }
		public string FormatString { get { return m_Format; } set { m_Format = value; ShowValue(); } }
		public decimal Value
		{
			get { return m_Value; }
			set { m_Value = Math.Round(value, m_Digits); ShowValue(); ValueChanged?.Invoke(this, EventArgs.Empty); }
		}
		public event EventHandler ValueChanged;

		void ShowValue()
		{
			string s = string.IsNullOrEmpty(m_Format) ? m_Value.ToString("F" + m_Digits, CultureInfo.CurrentCulture) : m_Value.ToString(m_Format, CultureInfo.CurrentCulture);
			if (s.Length == 0) s = "0";
			if (Text != s) Text = s;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '-' && !(m_Digits > 0 && sep.IndexOf(e.KeyChar) >= 0))
				e.Handled = true;
			base.OnKeyPress(e);
		}

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			decimal d;
			if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out d)) Value = d; else ShowValue();
			base.OnValidating(e);
		}
	}
}

namespace Janus.Windows.Common { internal class NamespaceMarker { } }
namespace Janus.Windows.CurrencyUpDown { internal class NamespaceMarker { } }
namespace Janus.Windows.EditControls { internal class NamespaceMarker { } }
namespace Janus.Windows.UI.Tab { internal class NamespaceMarker { } }
