using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Aoc.Core;

namespace Aoc.Misc
{
	public static class Misc
	{
		/// <summary>The program runs on Mono, whose WinForms lays out, mirrors and paints some controls otherwise.</summary>
		public static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

		/// <summary>A number from a database value or text (invariant, then current culture); NaN if none.</summary>
		public static double ConvertToDouble(object value)
		{
			if (value == null || value is DBNull) return double.NaN;
			if (value is IConvertible && !(value is string)) return Convert.ToDouble(value, CultureInfo.InvariantCulture);
			double d;
			string s = value.ToString();
			return double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d)
				|| double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out d) ? d : double.NaN;
		}

		/// <summary>A deep copy of an element, owned by doc.</summary>
		public static XmlElement CopyXmlElement(XmlElement element, XmlDocument doc)
		{
			return element == null ? null : (XmlElement)doc.ImportNode(element, true);
		}
	}
}

namespace Aoc.Mvvm
{
	/// <summary>How dropped items join a control's items.</summary>
	public enum BridgeAction { None, Add, Replace }

	/// <summary>A named group of fields (a grid tab).</summary>
	public class FieldChain
	{
		public FieldChain(string name, FieldInfoList content) { Name = name; Content = content ?? new FieldInfoList(); }
		public string Name { get; set; }
		public FieldInfoList Content { get; private set; }
	}

	public class FieldChainList : List<FieldChain> { }
}

namespace Aoc.Windows
{
	public enum NativeConstants { SRCCOPY = 0x00CC0020 }

	/// <summary>GDI calls. Under Mono a surface's copy onto itself is done by CairoBlt; where there is no gdi32
	/// otherwise, BitBlt does nothing and returns false, and the callers' next full paint shows the frame.</summary>
	public class Win32
	{
		public enum TernaryRasterOperations { SRCCOPY = 0x00CC0020 }

		[DllImport("gdi32.dll", EntryPoint = "BitBlt")]
		static extern bool GdiBitBlt(IntPtr hdc, int x, int y, int w, int h, IntPtr src, int sx, int sy, int rop);

		static bool s_NoGdi;

		public static bool BitBlt(IntPtr hdc, int x, int y, int w, int h, IntPtr src, int sx, int sy, TernaryRasterOperations rop)
		{
			return BitBlt(hdc, x, y, w, h, src, sx, sy, (int)rop);
		}

		public static bool BitBlt(IntPtr hdc, int x, int y, int w, int h, IntPtr src, int sx, int sy, NativeConstants rop)
		{
			return BitBlt(hdc, x, y, w, h, src, sx, sy, (int)rop);
		}

		static bool BitBlt(IntPtr hdc, int x, int y, int w, int h, IntPtr src, int sx, int sy, int rop)
		{
			if (CairoBlt.Copy(hdc, x, y, w, h, src, sx, sy)) return true; // Mono: libgdiplus garbles overlapping copies
			if (s_NoGdi) return false;
			try { return GdiBitBlt(hdc, x, y, w, h, src, sx, sy, rop); }
			catch (DllNotFoundException) { s_NoGdi = true; }
			catch (EntryPointNotFoundException) { s_NoGdi = true; }
			return false;
		}
	}
}
