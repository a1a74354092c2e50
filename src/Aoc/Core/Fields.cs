using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace Aoc.Core
{
	/// <summary>A field of the core, written "symbol" or "symbol@namespace".</summary>
	public class Field
	{
		public Field(string fullSymbol)
		{
			fullSymbol = fullSymbol ?? "";
			int a = fullSymbol.IndexOf('@');
			Symbol = a < 0 ? fullSymbol : fullSymbol.Substring(0, a);
			NameSpace = a < 0 ? "" : fullSymbol.Substring(a + 1);
		}

		public string Symbol { get; protected set; }
		public string NameSpace { get; protected set; }
		public string FullSymbol { get { return string.IsNullOrEmpty(NameSpace) ? Symbol : Symbol + "@" + NameSpace; } }
		public override string ToString() { return FullSymbol; }
	}

	/// <summary>A field with its catalogue metadata and the column settings a control gives it.</summary>
	public class FieldInfo : Field
	{
		public FieldInfo() : base("") { Formatter = new Formatter(); }
		public FieldInfo(string symbol, string header) : base(symbol) { Header = header; Formatter = new Formatter(); }
		public FieldInfo(string symbol, string ns, string header, Type dataType, Formatter formatter, int? width, bool? editable) : base(symbol)
		{
			if (!string.IsNullOrEmpty(ns)) NameSpace = ns;
			Header = header; DataType = dataType; Formatter = formatter; Width = width ?? 0; IsEditable = editable ?? false;
		}
		public FieldInfo(FieldInfo fi) : base(fi.FullSymbol)
		{
			Header = fi.Header; DataType = fi.DataType; Formatter = fi.Formatter; Width = fi.Width; IsEditable = fi.IsEditable;
			IsInternal = fi.IsInternal; RightToLeft = fi.RightToLeft; AggFunc = fi.AggFunc; WavgField = fi.WavgField; Context = fi.Context;
		}

		public string Header { get; set; }
		public string Name { get { return string.IsNullOrEmpty(Header) ? Symbol : Header; } }
		public Type DataType { get; set; }
		public Formatter Formatter { get; set; }
		public int Width { get; set; }
		public bool IsEditable { get; set; }
		public bool IsInternal { get; set; }
		public bool RightToLeft { get; set; }
		public AggFunc AggFunc { get; set; }
		public Field WavgField { get; set; }
		public string Context { get; set; }
		public string InternalId { get { return FullSymbol; } }
		public string SymbolWithNamSpace { get { return FullSymbol; } }
		public StringAlignment StringAlign { get { return DataType == null || DataType == typeof(string) ? StringAlignment.Near : StringAlignment.Far; } }

		public bool CanConvertFrom(object value)
		{
			if (value == null || DataType == null || DataType == typeof(string)) return true;
			return Formatter.Convert(value.ToString(), DataType, CultureInfo.CurrentCulture) != null;
		}

		public object Clone() { return new FieldInfo(this); }

		/// <summary>Takes whatever is not set yet from the core's catalogue entry of this field.</summary>
		public void SetMissingProps()
		{
			FieldInfo cat = global::Aoc.CoreClient.CoreClient.Instance.FindField(FullSymbol);
			if (cat == null) { if (Formatter == null) Formatter = new Formatter(); return; }
			if (string.IsNullOrEmpty(Header)) Header = cat.Header;
			if (DataType == null) DataType = cat.DataType;
			if (Formatter == null) Formatter = cat.Formatter;
			if (Width == 0) Width = cat.Width;
			IsEditable = cat.IsEditable; IsInternal = cat.IsInternal; RightToLeft = cat.RightToLeft;
		}
	}

	public class FieldInfoList : List<FieldInfo>
	{
		public FieldInfoList() { }
		public FieldInfoList(IEnumerable<FieldInfo> l) : base(l) { }
		public object Clone() { return new FieldInfoList(this.Select(f => (FieldInfo)f.Clone())); }
	}

	/// <summary>Formats raw core values with a .NET format string ("link" marks a link, "ext:F" a text field shown with F).</summary>
	public class Formatter
	{
		public Formatter() : this("") { }
		public Formatter(string format) { FormatString = format ?? ""; }

		public string FormatString { get; private set; }
		public bool IsLink { get { return FormatString == "link"; } }
		public static bool IsExt(object format) { return format is string && ((string)format).StartsWith("ext:"); }
		public static Formatter DefaultString { get { return GetDefault(typeof(string)); } }

		public static Formatter GetDefault(Type t)
		{
			if (t == typeof(double) || t == typeof(decimal) || t == typeof(float)) return new Formatter("#,0.##");
			if (t == typeof(int) || t == typeof(long)) return new Formatter("#,0");
			if (t == typeof(DateTime)) return new Formatter("dd/MM/yyyy");
			return new Formatter("");
		}

		string Core { get { return IsExt(FormatString) ? FormatString.Substring(4) : IsLink ? "" : FormatString; } }

		/// <summary>The type the format is meant for.</summary>
		public Type GetDataType()
		{
			string f = Core;
			if (f == "") return typeof(string);
			if (f.IndexOfAny(new[] { 'd', 'y', 'H', 'M' }) >= 0 && f.IndexOf('#') < 0 && f.IndexOf('0') < 0) return typeof(DateTime);
			return typeof(double);
		}

		/// <summary>Converts an invariant raw string ("1234.5", "yyyy-MM-dd HH:mm:ss") to t; null if it doesn't parse.</summary>
		public static object Convert(string s, Type t, IFormatProvider culture = null)
		{
			culture = culture ?? CultureInfo.InvariantCulture;
			if (t == null || t == typeof(string)) return s;
			if (string.IsNullOrEmpty(s)) return null;
			if (t == typeof(DateTime)) { DateTime d; return DateTime.TryParse(s, culture, DateTimeStyles.None, out d) ? (object)d : null; }
			if (t == typeof(bool)) { bool b; return bool.TryParse(s, out b) ? (object)b : null; }
			double v;
			if (!double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, culture, out v)) return null;
			try { return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture); } catch { return null; }
		}

		/// <summary>The value (raw string or typed) as text of at most maxLength characters (0: any).</summary>
		public string ToString(object value, Type type, int maxLength)
		{
			if (value == null) return "";
			object v = value;
			if (value is string && type != null && type != typeof(string)) v = Convert((string)value, type) ?? value;
			var f = v as IFormattable;
			string s = f != null && Core != "" ? f.ToString(Core, CultureInfo.CurrentCulture) : v.ToString();
			return maxLength > 0 && s.Length > maxLength ? s.Substring(0, maxLength) : s;
		}

		public override string ToString() { return FormatString; }
	}

	/// <summary>Direction of a cell's last change: Ask up, Bid down, Last unchanged (None: not known).</summary>
	public enum StanceValue { None = 0, Ask, Bid, Last }

	public static class StanceValues
	{
		/// <summary>The draw-style name of a stance: "up", "down", "same" ("" for None).</summary>
		public static string StyleString(this StanceValue v)
		{
			return v == StanceValue.Ask ? "up" : v == StanceValue.Bid ? "down" : v == StanceValue.Last ? "same" : "";
		}

		/// <summary>The stance of a draw-style name, as the core sends a changed cell's ("up", "down"; else Last).</summary>
		public static StanceValue FromStyle(string style)
		{
			return style == "up" ? StanceValue.Ask : style == "down" ? StanceValue.Bid : StanceValue.Last;
		}
	}
}
