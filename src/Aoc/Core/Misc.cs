/*
 * Holds data types exchanged with the core: history bars, query responses, bond cash-flow lines
 * and menu entries. Most are plain property bags; BondIntegrateFlowRec also parses its own text
 * line. Two helpers sit beside them: TimedLock, which takes a monitor and logs a warning if it
 * waits too long, and MouseEventsDispatcher, which replays a child control's mouse events on a
 * host control.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Aoc.Core
{
	/// <summary>One bar of a history series.</summary>
	public class ChartPointInfo
	{
		public ChartPointInfo(DateTime time, double close, double open, double high, double low, double volume)
		{
			Time = time; Close = close; Open = open; High = high; Low = low; Volume = volume;
		}
		public DateTime Time { get; set; }
		public double Open { get; set; }
		public double High { get; set; }
		public double Low { get; set; }
		public double Close { get; set; }
		public double Volume { get; set; }
	}

	public class ChartPointInfoList : List<ChartPointInfo> { }

	public class AocDayResponse
	{
		public string Error { get; set; }
		public string[] Fields { get; set; }
		public List<string[]> Records { get; set; }
	}

	public class AocDayFieldInfo
	{
		public string Name { get; set; }
		public string Type { get; set; }
	}

	public class AocDayQueryInfoResponse
	{
		public string Error { get; set; }
		public AocDayFieldInfo[] FieldInfoList { get; set; }
	}

	public class AocDayScalarResponse
	{
		public string Error { get; set; }
		public string value { get; set; }
	}

	public class StringArray : List<string>
	{
		public StringArray() { }
		public StringArray(IEnumerable<string> l) : base(l) { }
	}

	public class ArrayResponse
	{
		public string Error { get; set; }
		public StringArray Values { get; set; }
	}

	public interface IAocDayQueryClient
	{
		void DataReceived(DataTable table, string error);
	}

	/// <summary>One line of a bond's cash flow, as the core's "bond.flow" text gives it: 13 '|'-separated
	/// invariant values (dates yyyy-MM-dd) in the order of the properties below.</summary>
	public class BondIntegrateFlowRec
	{
		public int RowNumber { get; set; }
		public DateTime CouponDate { get; set; }
		public DateTime CouponXDate { get; set; }
		public double Redemption { get; set; }
		public double Coupon { get; set; }
		public double RealReceipt { get; set; }
		public double RedemptionNominalReceipt { get; set; }
		public double CouponNominalReceipt { get; set; }
		public double NominalReceipt { get; set; }
		public double RedemptionNet { get; set; }
		public double TaxedCouponNet { get; set; }
		public double RealReceiptNet { get; set; }
		public double InflationFactor { get; set; }

		/// <summary>
		/// Parses everything into locals first and assigns only when all 13 fields parse, so a bad
		/// line returns false and leaves the record unchanged.
		/// </summary>
		public bool FromString(string line)
		{
			string[] p = (line ?? "").Trim().Split('|');
			if (p.Length != 13) return false;
			var ci = CultureInfo.InvariantCulture;
			int n; DateTime d1, d2; var v = new double[10];
			if (!int.TryParse(p[0], out n) || !DateTime.TryParse(p[1], ci, DateTimeStyles.None, out d1)
				|| !DateTime.TryParse(p[2], ci, DateTimeStyles.None, out d2)) return false;
			// Fields 3 to 12 fill v[0] to v[9] in the order of the properties, from Redemption to
			// InflationFactor.
			for (int i = 0; i < 10; i++)
				if (!double.TryParse(p[i + 3], NumberStyles.Float, ci, out v[i])) return false;
			RowNumber = n; CouponDate = d1; CouponXDate = d2;
			Redemption = v[0]; Coupon = v[1]; RealReceipt = v[2]; RedemptionNominalReceipt = v[3]; CouponNominalReceipt = v[4];
			NominalReceipt = v[5]; RedemptionNet = v[6]; TaxedCouponNet = v[7]; RealReceiptNet = v[8]; InflationFactor = v[9];
			return true;
		}
	}

	public class AocMenuInfo
	{
		public string Name { get; set; }
		public string Text { get; set; }
		public string Command { get; set; }
		public string Checked { get; set; }
	}

	public class AocMenuInfoList : List<AocMenuInfo>
	{
		public void AddRange(AocMenuInfoList l) { base.AddRange(l); }
	}

	/// <summary>Menu entries as attribute dictionaries (name, command, text ...).</summary>
	public class AocAttribsList : List<Dictionary<string, object>> { }

	public class NamedProperty
	{
		public NamedProperty(string name, Type type, object value) { Name = name; Type = type; Value = value; }
		public string Name { get; set; }
		public Type Type { get; set; }
		public object Value { get; set; }
	}

	/// <summary>Monitor lock that logs (instead of hanging silently) when it waits too long.</summary>
	public static class TimedLock
	{
		sealed class Releaser : IDisposable
		{
			readonly object m_O;
			public Releaser(object o) { m_O = o; }
			public void Dispose() { Monitor.Exit(m_O); }
		}

		/// <summary>
		/// Waits up to 10 s, then logs a warning and blocks without limit, so it never gives up.
		/// The returned object must be disposed exactly once on the same thread, as Monitor.Exit
		/// requires.
		/// </summary>
		public static IDisposable Lock(object o)
		{
			if (!Monitor.TryEnter(o, 10000))
			{
				Logger.WriteWarning("TimedLock: waiting over 10s for a lock on {0}", o.GetType().Name);
				Monitor.Enter(o);
			}
			return new Releaser(o);
		}
	}

	/// <summary>Forwards the mouse events of a child control to its host control, in host coordinates.</summary>
	public class MouseEventsDispatcher
	{
		[Flags]
		public enum Events { None = 0, Down = 1, Up = 2, Move = 4, Click = 8, DoubleClick = 16, Wheel = 32, All = 63 }

		readonly Control m_Source, m_Target;

		public MouseEventsDispatcher(Control source, Control target, Events events)
		{
			m_Source = source; m_Target = target;
			// The events mask decides which handlers are attached. A double click raises both
			// OnDoubleClick and OnMouseDoubleClick on the host.
			if ((events & Events.Down) != 0) source.MouseDown += (s, e) => Raise("OnMouseDown", e);
			if ((events & Events.Up) != 0) source.MouseUp += (s, e) => Raise("OnMouseUp", e);
			if ((events & Events.Move) != 0) source.MouseMove += (s, e) => Raise("OnMouseMove", e);
			if ((events & Events.Click) != 0) source.MouseClick += (s, e) => Raise("OnMouseClick", e);
			if ((events & Events.DoubleClick) != 0) source.MouseDoubleClick += (s, e) => { Raise("OnDoubleClick", e); Raise("OnMouseDoubleClick", e); };
			if ((events & Events.Wheel) != 0) source.MouseWheel += (s, e) => Raise("OnMouseWheel", e);
		}

		void Raise(string method, MouseEventArgs e)
		{
			// Maps the point through screen coordinates, so a click at (5,5) in a child placed at
			// (10,20) inside a borderless host arrives at (15,25).
			var p = m_Target.PointToClient(m_Source.PointToScreen(e.Location));
			// Invokes the protected On* methods virtually, so the host's overrides run and its own
			// events fire. The MouseEventArgs fits OnDoubleClick because it derives from
			// EventArgs.
			var m = typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic); // OnDoubleClick takes EventArgs, the others MouseEventArgs
			// The new arguments carry the host-space point and keep the button, click count and
			// wheel delta.
			m.Invoke(m_Target, new object[] { new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta) });
		}
	}

	/// <summary>A notification from an embedded page: the URL it navigated to.</summary>
	public class aieBrowserEventArgs : EventArgs
	{
		public aieBrowserEventArgs(string url) { Url = url; }
		public string Url { get; set; }
	}
}
