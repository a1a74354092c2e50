using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solvelin.Ace.UI;

namespace Aoc
{
	/// <summary>A number or date format offered for a grid column: its caption and its .NET format string.</summary>
	public class FormatItem
	{
		public FormatItem(string caption, string format) { Caption = caption; Format = format; }
		public string Caption { get; private set; }
		public string Format { get; private set; }
	}

	/// <summary>The preset formats a column of a data type can take (FormatToolStripItem's menu).</summary>
	public static class FormatsManager
	{
		static readonly FormatItem[] s_Numbers =
		{
			new FormatItem("שלם", "#,0"), new FormatItem("1 ספרה", "#,0.0"), new FormatItem("2 ספרות", "#,0.00"),
			new FormatItem("4 ספרות", "#,0.0000"), new FormatItem("אחוזים", "0.00%"), new FormatItem("סימן", "+#,0.00;-#,0.00"),
			new FormatItem("אלפים", "#,0,"), new FormatItem("מיליונים", "#,0,,"),
		};
		static readonly FormatItem[] s_Dates =
		{
			new FormatItem("תאריך", "dd/MM/yyyy"), new FormatItem("תאריך קצר", "dd/MM/yy"), new FormatItem("שעה", "HH:mm:ss"),
			new FormatItem("תאריך ושעה", "dd/MM/yyyy HH:mm"),
		};

		/// <summary>Dates get date formats; a null type (extended text format) gets none; anything else the number formats.</summary>
		public static IEnumerable<FormatItem> GetAvailableFormats(Type t)
		{
			if (t == null) return new FormatItem[0];
			return t == typeof(DateTime) ? s_Dates : s_Numbers;
		}

		/// <summary>The caption of a preset with that format string, else the format itself.</summary>
		public static string GetFormatCaption(object format)
		{
			string f = format as string;
			FormatItem item = s_Numbers.Concat(s_Dates).FirstOrDefault(x => x.Format == f);
			return item != null ? item.Caption : f;
		}
	}

	/// <summary>Lets the user type a format string for a column, with the column's current value shown formatted.</summary>
	public class CustomFormatDialog : Form
	{
		TextBox m_Format = new TextBox { Dock = DockStyle.Top };
		Label m_Example = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleCenter };
		object m_Value;

		public CustomFormatDialog(string format, string example, object dataType)
		{
			Text = "פורמט מתקדם";
			RightToLeft = RightToLeft.Yes;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(260, 80);
			Type t = dataType as Type ?? typeof(double);
			m_Value = Aoc.Core.Formatter.Convert(example, t, System.Globalization.CultureInfo.CurrentCulture) ?? Aoc.Core.Formatter.Convert(example, t);
			var ok = new Button { Text = "אישור", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(m_Example);
			Controls.Add(m_Format);
			Controls.Add(ok);
			AcceptButton = ok;
			m_Format.TextChanged += (s, e) => ShowExample();
			m_Format.Text = format ?? "";
			ShowExample();
		}

		public string Format { get { return m_Format.Text; } }

		void ShowExample()
		{
			try { m_Example.Text = m_Value is IFormattable ? ((IFormattable)m_Value).ToString(Format, null) : Convert.ToString(m_Value); }
			catch (FormatException) { m_Example.Text = "?"; }
		}
	}
}
