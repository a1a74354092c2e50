using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Aoc
{
	/// <summary>Regex shorthand: <c>s == (rx)"pattern"</c> matches and keeps the match of this thread in
	/// Pre/Post (text before/after it), D0 (the match) and D1..D3 (its groups); <c>s += (rx)"p" / "r"</c>
	/// replaces every match, <c>s -= (rx)"p" / "r"</c> the first. (rx)(rx_i)"p" and (rx_i)"p" ignore case.</summary>
	public class rx
	{
		[ThreadStatic] static Match s_Last;
		[ThreadStatic] static string s_Input;

		readonly Regex m_Regex;
		readonly string m_Replacement;

		rx(Regex regex, string replacement) { m_Regex = regex; m_Replacement = replacement; }

		public static explicit operator rx(string pattern) { return new rx(new Regex(pattern), null); }
		public static explicit operator rx(rx_i pattern) { return new rx(new Regex(pattern.Pattern, RegexOptions.IgnoreCase), null); }

		static bool IsMatch(string s, rx r)
		{
			if (s == null) return false;
			Match m = r.m_Regex.Match(s);
			if (!m.Success) return false;
			s_Last = m;
			s_Input = s;
			return true;
		}

		public static bool operator ==(string s, rx r) { return IsMatch(s, r); }
		public static bool operator !=(string s, rx r) { return !IsMatch(s, r); }

		/// <summary>The pattern paired with its replacement text.</summary>
		public static rx operator /(rx r, string replacement) { return new rx(r.m_Regex, replacement ?? ""); }

		public static string operator +(string s, rx r) { return s == null ? null : r.m_Regex.Replace(s, r.m_Replacement ?? ""); }
		public static string operator -(string s, rx r) { return s == null ? null : r.m_Regex.Replace(s, r.m_Replacement ?? "", 1); }

		static string Group(int i) { return s_Last != null && s_Last.Groups.Count > i ? s_Last.Groups[i].Value : null; }

		public static string D0 { get { return Group(0); } }
		public static string D1 { get { return Group(1); } }
		public static string D2 { get { return Group(2); } }
		public static string D3 { get { return Group(3); } }
		public static string Pre { get { return s_Last == null ? null : s_Input.Substring(0, s_Last.Index); } }
		public static string Post { get { return s_Last == null ? null : s_Input.Substring(s_Last.Index + s_Last.Length); } }

		/// <summary>A server's success reply: "ok" or "ok:...".</summary>
		public static rx ok { get { return (rx)"^ok(:|$)"; } }

		public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
		public override int GetHashCode() { return m_Regex.GetHashCode(); }
		public override string ToString() { return m_Regex.ToString(); }
	}

	/// <summary>A case-insensitive pattern: <c>s == (rx_i)"pattern"</c> matches as (rx) does, ignoring case;
	/// (rx)(rx_i)"pattern" is the rx of it.</summary>
	public class rx_i
	{
		rx_i(string pattern) { Pattern = pattern; }
		public string Pattern { get; private set; }
		public static explicit operator rx_i(string pattern) { return new rx_i(pattern); }
		public static bool operator ==(string s, rx_i r) { return s == (rx)r; }
		public static bool operator !=(string s, rx_i r) { return s != (rx)r; }
		public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
		public override int GetHashCode() { return Pattern.GetHashCode(); }
	}

	/// <summary>An error thrown by message: <c>throw (E)"text"</c>.</summary>
	public class E : Exception
	{
		public E(string message) : base(message) { }
		public static explicit operator E(string message) { return new E(message); }
	}

	/// <summary>The core answers an error in place of a value as "!name!" (e.g. "!nodata!").</summary>
	public static class CoreResult
	{
		static readonly Regex s_Error = new Regex(@"^\s*!\w+!");
		public static bool IsCoreError(object value) { var s = value as string; return s != null && s_Error.IsMatch(s); }
	}

	/// <summary>Dates as the database and the core write them, or as a DateTime cell prints in the current culture.</summary>
	public static class DateTimeParser
	{
		static readonly string[] s_Formats =
		{
			"yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm:ss.fff", "yyyyMMdd",
			"dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss", "d/M/yyyy", "d/M/yyyy H:mm:ss", "HH:mm:ss", "HH:mm"
		};

		public static bool TryParseExact(string s, out DateTime result)
		{
			return DateTime.TryParseExact((s ?? "").Trim(), s_Formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out result)
				|| DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out result);
		}

		/// <summary>A DateTime as is, a string by the formats above (else the current culture); MinValue if neither.</summary>
		public static DateTime ToDateTime(object value)
		{
			if (value is DateTime) return (DateTime)value;
			DateTime d;
			string s = Convert.ToString(value, CultureInfo.InvariantCulture);
			if (TryParseExact(s, out d)) return d;
			return DateTime.MinValue;
		}
	}

	public enum ExportToExcelAction { None, Internal, External, OpenExcel, ToFile }

	/// <summary>A control method offered as a command (menu / tool bar): caption, image, category.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class AceCommandAttribute : Attribute
	{
		public AceCommandAttribute(string caption, string image, string category) { Caption = caption; Image = image; Category = category; }
		public string Caption { get; private set; }
		public string Image { get; private set; }
		public string Category { get; private set; }
	}
}
