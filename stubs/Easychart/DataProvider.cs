// Stand-in for the Easychart .NET charting library (Easychart.Finance.DataProvider): the price series a chart
// draws (open, high, low, close, volume, date), grouped into bars of the chart's data cycle, and the managers
// that hand them out by symbol. Written from the callers in src/.
using System;
using System.Collections.Generic;

namespace Easychart.Finance.DataProvider
{
	/// <summary>Named series (OPEN, HIGH, LOW, CLOSE, VOLUME, DATE as OLE dates) of one symbol, all of Count bars.</summary>
	public interface IDataProvider
	{
		double[] this[string name] { get; }
		int Count { get; }
		DataCycle DataCycle { get; set; }
		DataManagerBase DataManager { get; }
		string GetStringData(string name);
	}

	/// <summary>Hands out the data of a symbol.</summary>
	public class DataManagerBase
	{
		public virtual IDataProvider GetData(string symbol, int count) { return null; }
		public IDataProvider this[string symbol] { get { return GetData(symbol, int.MaxValue); } }
	}

	/// <summary>Raw points loaded with LoadBinary, served as bars of DataCycle (none for TICK or a null cycle).</summary>
	public class CommonDataProvider : IDataProvider
	{
		static readonly string[] Cols = { "OPEN", "HIGH", "LOW", "CLOSE", "VOLUME", "DATE" };
		double[][] m_Raw = { new double[0], new double[0], new double[0], new double[0], new double[0], new double[0] };
		double[][] m_Bars;
		DataCycle m_Cycle;
		string m_CycleKey;
		readonly Dictionary<string, string> m_Strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public CommonDataProvider(DataManagerBase manager) { DataManager = manager; }

		public DataManagerBase DataManager { get; private set; }

		public DataCycle DataCycle { get { return m_Cycle; } set { m_Cycle = value; m_Bars = null; } }

		/// <summary>Six arrays of equal length: open, high, low, close, volume, date.</summary>
		public void LoadBinary(double[][] data)
		{
			if (data == null || data.Length < 6) throw new ArgumentException("LoadBinary needs open, high, low, close, volume and date arrays");
			m_Raw = new double[6][];
			for (int i = 0; i < 6; i++) m_Raw[i] = (double[])data[i].Clone();
			m_Bars = null;
		}

		public void SetStringData(string name, object value) { m_Strings[name] = value == null ? null : value.ToString(); }

		public string GetStringData(string name) { string s; return m_Strings.TryGetValue(name, out s) ? s : null; }

		public int Count { get { return Bars[5].Length; } }

		public double[] this[string name]
		{
			get
			{
				switch ((name ?? "").ToUpperInvariant())
				{
					case "O": case "OPEN": return Bars[0];
					case "H": case "HIGH": return Bars[1];
					case "L": case "LOW": return Bars[2];
					case "C": case "CLOSE": return Bars[3];
					case "V": case "VOL": case "VOLUME": return Bars[4];
					case "D": case "DATE": return Bars[5];
					default: throw new ArgumentException("No such series: " + name);
				}
			}
		}

		double[][] Bars
		{
			get
			{
				string key = m_Cycle == null ? "" : m_Cycle.ToString();
				if (m_Bars == null || key != m_CycleKey) { m_Bars = Group(); m_CycleKey = key; }
				return m_Bars;
			}
		}

		/// <summary>Groups the raw points into bars: first open, highest high, lowest low, last close, summed volume,
		/// dated at the bar start. NaN values are skipped; a bar of NaN points stays NaN, so padding dates survive.</summary>
		double[][] Group()
		{
			if (m_Cycle == null || m_Cycle.CycleBase == DataCycleBase.TICK) return m_Raw;
			var res = new List<double>[6];
			for (int i = 0; i < 6; i++) res[i] = new List<double>();
			int n = m_Raw[5].Length;
			for (int i = 0; i < n; i++)
			{
				double start = m_Cycle.BarStart(DateTime.FromOADate(m_Raw[5][i])).ToOADate();
				int last = res[5].Count - 1;
				if (last < 0 || res[5][last] != start)
				{
					if (last >= 0 && start < res[5][last]) continue; // out of order point
					for (int c = 0; c < 5; c++) res[c].Add(m_Raw[c][i]);
					res[5].Add(start);
					continue;
				}
				double o = m_Raw[0][i], h = m_Raw[1][i], l = m_Raw[2][i], cl = m_Raw[3][i], v = m_Raw[4][i];
				if (double.IsNaN(res[0][last])) res[0][last] = o;
				if (!double.IsNaN(h) && (double.IsNaN(res[1][last]) || h > res[1][last])) res[1][last] = h;
				if (!double.IsNaN(l) && (double.IsNaN(res[2][last]) || l < res[2][last])) res[2][last] = l;
				if (!double.IsNaN(cl)) res[3][last] = cl;
				if (!double.IsNaN(v)) res[4][last] = double.IsNaN(res[4][last]) ? v : res[4][last] + v;
			}
			var arr = new double[6][];
			for (int i = 0; i < 6; i++) arr[i] = res[i].ToArray();
			return arr;
		}
	}

	/// <summary>Made-up daily prices (a random walk seeded by the symbol), for trying formulas out.</summary>
	public class RandomDataManager : DataManagerBase
	{
		readonly bool m_Intraday;
		readonly int m_Count;

		public RandomDataManager(bool intraday, int count) { m_Intraday = intraday; m_Count = Math.Max(1, count); }

		public override IDataProvider GetData(string symbol, int count)
		{
			int n = Math.Min(m_Count, Math.Max(1, count));
			var rnd = new Random((symbol ?? "").GetHashCode());
			var d = new double[6][];
			for (int i = 0; i < 6; i++) d[i] = new double[n];
			double price = 100;
			DateTime t = m_Intraday ? DateTime.Today.AddHours(10) : DateTime.Today.AddDays(-n);
			for (int i = 0; i < n; i++)
			{
				double open = price, close = Math.Max(1, open * (1 + (rnd.NextDouble() - 0.5) * 0.04));
				d[0][i] = open; d[3][i] = close;
				d[1][i] = Math.Max(open, close) * (1 + rnd.NextDouble() * 0.01);
				d[2][i] = Math.Min(open, close) * (1 - rnd.NextDouble() * 0.01);
				d[4][i] = Math.Round(rnd.NextDouble() * 100000);
				d[5][i] = (m_Intraday ? t.AddMinutes(i) : t.AddDays(i)).ToOADate();
				price = close;
			}
			var dp = new CommonDataProvider(this);
			dp.LoadBinary(d);
			dp.SetStringData("Code", symbol);
			return dp;
		}
	}
}
