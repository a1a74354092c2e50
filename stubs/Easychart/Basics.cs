// Stand-in for the Easychart .NET charting library (Easychart.Finance*): enums, data cycles, trading sessions,
// holidays, paint hooks, the plugin loader and the namespaces the files import. Written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Easychart.Finance
{
	public enum DataCycleBase { TICK, SECOND, MINUTE, HOUR, DAY, WEEK, MONTH, QUARTER, YEAR, dcbDay = DAY }

	/// <summary>Names share a value where the callers treat them as one choice (their graph-type and
	/// bar-quality menus map several names onto the same setting).</summary>
	public enum StockRenderType
	{
		candlestick, CandleStick = candlestick, CandleFrame = candlestick, URCandle = candlestick,
		line, Curve = line, Hlc = line, Real = line,
		Bar, BarRenderType = Bar, StockOHLC = Bar,
	}

	public enum StickRenderType
	{
		Column, Line = Column, ThickStickColumn, ThickLine = ThickStickColumn, SingleLine, Best = SingleLine,
		ThickStickLine, Perfect = ThickStickLine, Candle, Hollow, HollowRenderType, MinMax,
	}

	public enum ScaleType { Normal, Linear = Normal, NormalScale = Normal, Log, SquareRoot, Percent }

	public enum MainTransformType { Default, Normal, NormalTransform, FirstDataOfView, PercentView, PercentChange, FullView }

	public enum FormulaParamType { Double, Number, String, Symbol, Both }

	public enum FormulaAlign { Left, Center, Right }

	public enum VerticalAlign { Top, Center, Bottom }

	/// <summary>A bar length: a base unit times Repeat, written like "MINUTE5", "DAY", "WEEK2".</summary>
	public class DataCycle
	{
		static readonly string[] Names = { "TICK", "SECOND", "MINUTE", "HOUR", "DAY", "WEEK", "MONTH", "QUARTER", "YEAR" };
		public DataCycle() { }
		public DataCycle(DataCycleBase cycleBase, int repeat) { CycleBase = cycleBase; Repeat = repeat; }
		public DataCycleBase CycleBase { get; set; } = DataCycleBase.DAY;
		public int Repeat { get; set; } = 1;
		internal bool IsHist => CycleBase >= DataCycleBase.DAY;

		public static DataCycle Parse(string s)
		{
			DataCycle dc;
			if (!TryParse(s, out dc)) throw new FormatException("Bad data cycle: " + s);
			return dc;
		}

		public static bool TryParse(string s, out DataCycle dc)
		{
			dc = null;
			if (string.IsNullOrEmpty(s)) return false;
			s = s.Trim().ToUpperInvariant();
			int p = s.Length;
			while (p > 0 && char.IsDigit(s[p - 1])) p--;
			string name = s.Substring(0, p);
			int rep = p < s.Length ? int.Parse(s.Substring(p)) : 1;
			if (name == "QUARTERLY") name = "QUARTER";
			if (name == "DCBDAY") name = "DAY";
			int i = Array.IndexOf(Names, name);
			if (i < 0 || rep < 1) return false;
			dc = new DataCycle((DataCycleBase)i, rep);
			return true;
		}

		public override string ToString() { return Names[(int)CycleBase] + (Repeat != 1 ? Repeat.ToString() : ""); }

		/// <summary>The start of the bar that holds time t (ticks keep their own time).</summary>
		internal DateTime BarStart(DateTime t)
		{
			int n = Repeat;
			switch (CycleBase)
			{
				case DataCycleBase.TICK: return t;
				case DataCycleBase.SECOND: return t.Date.AddSeconds(Math.Floor(t.TimeOfDay.TotalSeconds / n) * n);
				case DataCycleBase.MINUTE: return t.Date.AddMinutes(Math.Floor(t.TimeOfDay.TotalMinutes / n) * n);
				case DataCycleBase.HOUR: return t.Date.AddHours(Math.Floor(t.TimeOfDay.TotalHours / n) * n);
				case DataCycleBase.DAY: return DateTime.FromOADate(Math.Floor(Math.Floor(t.ToOADate()) / n) * n);
				case DataCycleBase.WEEK:
					double w = Math.Floor((Math.Floor(t.ToOADate()) - 1) / 7); // OADate 1 is a Sunday
					return DateTime.FromOADate(Math.Floor(w / n) * n * 7 + 1);
				default:
					int months = CycleBase == DataCycleBase.MONTH ? n : CycleBase == DataCycleBase.QUARTER ? 3 * n : 12 * n;
					int m = t.Year * 12 + t.Month - 1;
					m = m / months * months;
					return new DateTime(m / 12, m % 12 + 1, 1);
			}
		}

		/// <summary>The start of the bar after the one at t.</summary>
		internal DateTime Next(DateTime t)
		{
			int n = Repeat;
			switch (CycleBase)
			{
				case DataCycleBase.TICK: return t.AddSeconds(1);
				case DataCycleBase.SECOND: return t.AddSeconds(n);
				case DataCycleBase.MINUTE: return t.AddMinutes(n);
				case DataCycleBase.HOUR: return t.AddHours(n);
				case DataCycleBase.DAY: return t.AddDays(n);
				case DataCycleBase.WEEK: return t.AddDays(7 * n);
				case DataCycleBase.MONTH: return t.AddMonths(n);
				case DataCycleBase.QUARTER: return t.AddMonths(3 * n);
				default: return t.AddYears(n);
			}
		}
	}

	/// <summary>One trading session, as OLE dates whose time of day is used.</summary>
	public class TimePeriod
	{
		public TimePeriod() { }
		public TimePeriod(double time1, double time2) { Time1 = time1; Time2 = time2; }
		public double Time1 { get; set; }
		public double Time2 { get; set; }
	}

	/// <summary>The trading sessions of an exchange; the chart uses the first to place empty future bars.</summary>
	public class ExchangeIntraday
	{
		List<TimePeriod> m_Periods = new List<TimePeriod>();
		public static ExchangeIntraday UK { get { return new ExchangeIntraday { TimeZone = 0 }; } }
		public void Add(TimePeriod tp) { m_Periods.Add(tp); }
		public int Count { get { return m_Periods.Count; } }
		public TimePeriod this[int i] { get { return m_Periods[i]; } }
		public TimePeriod[] TimePeriods { get { return m_Periods.ToArray(); } set { m_Periods = new List<TimePeriod>(value ?? new TimePeriod[0]); } }
		public double TimeZone { get; set; }
		public bool NativeCycle { get; set; }
		public bool ShowFirstXLabel { get; set; }
		public IExchangeHoliday ExchangeHoliday { get; set; }
	}

	public interface IExchangeHoliday
	{
		bool IsWorkingDay(DateTime day);
	}

	/// <summary>An exchange that trades Monday to Friday.</summary>
	public class ExchangeHoliday : IExchangeHoliday
	{
		public virtual bool IsWorkingDay(DateTime day) { return day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday; }
	}

	public class NativePaintArgs : EventArgs
	{
		public NativePaintArgs(Graphics g, Rectangle rect) { Graphics = g; ClipRectangle = rect; }
		public Graphics Graphics { get; private set; }
		public Rectangle ClipRectangle { get; private set; }
	}

	public delegate void NativePaintHandler(object sender, NativePaintArgs e);

	/// <summary>A chart position: X an OLE date, Y a value.</summary>
	public class ObjectPoint
	{
		public ObjectPoint() { }
		public ObjectPoint(double x, double y) { X = x; Y = y; }
		public double X { get; set; }
		public double Y { get; set; }
	}

	public static class FormulaHelper
	{
		public static string ImageRoot { get; set; }
		public static string SkinRoot { get; set; }
	}

	/// <summary>Registers assemblies whose FormulaBase classes become chart formulas.</summary>
	public static class PluginManager
	{
		internal static readonly List<Assembly> Assemblies = new List<Assembly>();

		public static void RegExecutingAssembly() { Register(Assembly.GetCallingAssembly()); }

		public static void Load(string path)
		{
			if (!Directory.Exists(path)) return;
			foreach (string f in Directory.GetFiles(path, "*.dll"))
			{
				try { Register(Assembly.LoadFrom(f)); }
				catch (Exception) { } // not a loadable formula assembly
			}
		}

		static void Register(Assembly a)
		{
			lock (Assemblies)
				if (!Assemblies.Contains(a)) Assemblies.Add(a);
			FormulaBase.ResetRegistry();
		}
	}
}

namespace Easychart.Finance.Win
{
	/// <summary>An exchange that trades Sunday to Thursday.</summary>
	public class LocalExchangeHoliday : IExchangeHoliday
	{
		public bool IsWorkingDay(DateTime day) { return day.DayOfWeek != DayOfWeek.Friday && day.DayOfWeek != DayOfWeek.Saturday; }
	}

	public enum MouseWheelMode { mwm_Scroll, ViewTrip, VisibleBars }

	public enum MouseZoomMode { ViewRatio, None }

	public class ViewChangedArgs : EventArgs
	{
		public ViewChangedArgs(DateTime start, DateTime end) { StartTime = start; EndTime = end; }
		public DateTime StartTime { get; private set; }
		public DateTime EndTime { get; private set; }
	}

	public delegate void ViewChangedHandler(object sender, ViewChangedArgs e);

	public delegate void HitInfoMouseEventHandler(object sender, System.Windows.Forms.MouseEventArgs e, FormulaHitInfo hitInfo);
}

// Namespaces the files import without using a type from them.
namespace Easychart.Finance.Data { internal class NamespaceMarker { } }
namespace Easychart.Finance.Functions { internal class NamespaceMarker { } }
namespace Easychart.Finance.Global { internal class NamespaceMarker { } }
namespace Easychart.Finance.MathLib.Packages { internal class NamespaceMarker { } }
namespace Easychart.Finance.UI { internal class NamespaceMarker { } }
namespace Easychart.Finance.UI.Indicators { internal class NamespaceMarker { } }
namespace Easychart.Finance.Win.objmodel { internal class NamespaceMarker { } }
