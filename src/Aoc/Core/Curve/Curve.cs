using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using Aoc.CoreClient;
using Aoc.FinMath.Bond;
using Solvelin.Ace;

namespace Aoc.Core.Curve
{
	public enum CurveYieldKind
	{
		[Description("תשואה ברוטו")] Bruto,
		[Description("תשואה נטו")] Neto,
		None
	}

	public interface ICurveMath
	{
		CurveFormula CurveFormula { get; }
		CurveMathKind Kind { get; }
		string GetCurveString();
	}

	/// <summary>A yield curve y = aCurv + bCurv·ln(x) (x duration in years, y yield in percent), fitted over [MinValue, MaxValue].</summary>
	public class CurveFormula
	{
		public double aCurv = double.NaN, bCurv = double.NaN, MinValue, MaxValue;

		/// <summary>Weighted least squares of y on ln(x) over the points with x &gt; 0 (weights: volumes; when fewer than two
		/// points carry weight, all weigh alike). Fewer than two points give NaN coefficients.</summary>
		public static CurveFormula Fit(IList<double> x, IList<double> y, IList<double> w)
		{
			var f = new CurveFormula();
			var idx = Enumerable.Range(0, x.Count).Where(i => x[i] > 0 && !double.IsNaN(y[i])).ToList();
			if (idx.Count == 0) return f;
			f.MinValue = idx.Min(i => x[i]); f.MaxValue = idx.Max(i => x[i]);
			bool weighted = w != null && idx.Count(i => w[i] > 0) >= 2;
			double sw = 0, sl = 0, sy = 0, sll = 0, sly = 0;
			foreach (int i in idx)
			{
				double wi = weighted ? (w[i] > 0 ? w[i] : 0) : 1, l = System.Math.Log(x[i]);
				sw += wi; sl += wi * l; sy += wi * y[i]; sll += wi * l * l; sly += wi * l * y[i];
			}
			double det = sw * sll - sl * sl;
			if (sw <= 0) return f;
			if (System.Math.Abs(det) < 1e-12 * sw * sw) { f.aCurv = sy / sw; f.bCurv = 0; return f; }
			f.bCurv = (sw * sly - sl * sy) / det;
			f.aCurv = (sy - f.bCurv * sl) / sw;
			return f;
		}

		public double Value(double x) { return x > 0 ? aCurv + bCurv * System.Math.Log(x) : double.NaN; }

		public override string ToString()
		{
			if (double.IsNaN(aCurv)) return "";
			return string.Format("y = {0:0.####} {1} {2:0.####}·ln(x)", aCurv, bCurv < 0 ? "-" : "+", System.Math.Abs(bCurv));
		}
	}

	/// <summary>One bond of a trade curve: duration (XValue) and yield in percent.</summary>
	public class TradePoint
	{
		public double XValue { get; set; }
		public double Yield { get; set; }
		public string Name { get; set; }
		public Item Item { get; set; }
	}

	/// <summary>The curve of a bond group from today's trades: a live cluster of the group's bonds (duration, yields,
	/// volume, next redemption), refitted on each update.</summary>
	public class TradeCurveMath : ICurveMath, IClusterUser
	{
		ClientCluster m_Cluster;
		string m_YieldField = "yield_bruto";

		TradeCurveMath() { DisplayTradePoints = true; VolField = "Volume"; TradePoints = new List<TradePoint>(); CurveFormula = new CurveFormula(); }

		public TradeCurveMath(long gcode, string clusterString, object coreClient) : this()
		{
			GroupCode = gcode;
			ClusterString = clusterString;
			CoreClient = coreClient as ICoreClient;
			SetCluster();
		}

		public event EventHandler DataChanged, CaptionChanged;

		[Saveable] public long GroupCode { get; set; }
		[Saveable] public string ClusterString { get; set; }
		[Saveable] public bool DisplayTradePoints { get; set; }
		[Saveable] public int MinimumExpDays { get; set; }
		[Saveable] public bool UseMinExpDaysCalc { get; set; }
		[Saveable] public bool UseMinExpDaysDisplay { get; set; }
		/// <summary>The volume field that weighs the fit ("" for none).</summary>
		[Saveable] public string VolField { get; set; }
		public bool SuspendCalculation { get; set; }
		public ICoreClient CoreClient { get; set; }
		public CurveFormula CurveFormula { get; private set; }
		public List<TradePoint> TradePoints { get; private set; }
		public CurveMathKind Kind { get { return CurveMathKind.Trade; } }

		[Saveable]
		public CurveYieldKind YieldKind
		{
			get { return m_YieldField == "yield_neto" ? CurveYieldKind.Neto : CurveYieldKind.Bruto; }
			set { m_YieldField = value == CurveYieldKind.Neto ? "yield_neto" : "yield_bruto"; CalculateCurv(); }
		}

		public string Caption
		{
			get
			{
				CurveGroupCluster g = CurveDataManager.Instance.GetGroupInfo(GroupCode);
				return g != null ? g.Caption : ClusterString ?? "";
			}
		}

		public ClientCluster Cluster
		{
			get { return m_Cluster; }
			set
			{
				if (m_Cluster == value) return;
				if (m_Cluster != null && m_Cluster.Core != null) m_Cluster.Core.UnRegisterCluster(m_Cluster);
				m_Cluster = value;
				if (m_Cluster != null && m_Cluster.Core != null)
				{
					m_Cluster.Core.RegisterCluster(m_Cluster, false);
					m_Cluster.Enabled = true;
				}
			}
		}

		/// <summary>(Re)opens the group's cluster on the current core client.</summary>
		public void SetCluster()
		{
			if (CoreClient == null || string.IsNullOrEmpty(ClusterString)) { Cluster = null; return; }
			string vol = string.IsNullOrEmpty(VolField) ? "" : ", " + VolField;
			Cluster = CoreClient.CreateCluster("select name, duration_bruto, yield_bruto, yield_neto, next_principal_date" + vol + " " + ClusterString + " headers none,nototal", this);
		}

		/// <summary>Follows another set of rows ("from ... where ...").</summary>
		public void SetCluster(string clusterString)
		{
			ClusterString = clusterString;
			SetCluster();
			if (CaptionChanged != null) CaptionChanged(this, EventArgs.Empty);
		}

		public void UnRegisterCluster() { Cluster = null; }

		/// <summary>A cluster value as the core formats it ("1,234.5"; "3.45%": 0.0345) as a number.</summary>
		static double Num(string s)
		{
			double d;
			bool pct = s != null && s.EndsWith("%");
			if (!double.TryParse(pct ? s.TrimEnd('%') : s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out d)) return double.NaN;
			return pct ? d / 100 : d;
		}

		/// <summary>Reads the bonds of the cluster into TradePoints (sorted by duration) and fits the curve on them; bonds
		/// redeemed within MinimumExpDays leave the fit (UseMinExpDaysCalc) and the display (UseMinExpDaysDisplay).</summary>
		public void CalculateCurv()
		{
			if (SuspendCalculation) return;
			var pts = new List<TradePoint>();
			var x = new List<double>(); var y = new List<double>(); var w = new List<double>();
			ClientCluster c = m_Cluster;
			if (c != null)
				foreach (Item it in c.GetItems())
				{
					double dur = Num(c.GetLastUpdatedValue(it, "duration_bruto")), yld = Num(c.GetLastUpdatedValue(it, m_YieldField)) * 100;
					if (!(dur > 0) || double.IsNaN(yld)) continue;
					DateTime red = DateTimeParser.ToDateTime(c.GetLastUpdatedValue(it, "next_principal_date"));
					bool near = MinimumExpDays > 0 && red != DateTime.MinValue && (red - DateTime.Today).TotalDays < MinimumExpDays;
					if (!(near && UseMinExpDaysDisplay))
						pts.Add(new TradePoint { XValue = dur, Yield = yld, Item = it, Name = c.GetLastUpdatedValue(it, "name") ?? it.Symbol });
					if (near && UseMinExpDaysCalc) continue;
					x.Add(dur); y.Add(yld);
					w.Add(string.IsNullOrEmpty(VolField) ? 1 : Num(c.GetLastUpdatedValue(it, VolField)));
				}
			TradePoints = pts.OrderBy(p => p.XValue).ToList();
			CurveFormula = CurveFormula.Fit(x, y, w);
			if (DataChanged != null) DataChanged(this, EventArgs.Empty);
		}

		public string GetCurveString() { return CurveFormula.ToString(); }

		public TradeCurveMath Clone()
		{
			var t = (TradeCurveMath)MemberwiseClone();
			t.m_Cluster = null; t.DataChanged = null; t.CaptionChanged = null;
			t.SetCluster();
			return t;
		}

		#region IClusterUser
		void IClusterUser.OnClusterUpdate(ClusterUpdates updates) { CalculateCurv(); }
		void IClusterUser.OnClusterItemsChanged() { CalculateCurv(); }
		void IClusterUser.OnClusterError(string err) { Logger.WriteError("TradeCurveMath {0}: {1}", ClusterString, err); }
		void IClusterUser.OnClusterId(string clusterId) { }
		void IClusterUser.OnAccountName(string context) { }
		void IClusterUser.OnHierarchyChanged() { }
		void IDisposable.Dispose() { UnRegisterCluster(); }
		#endregion
	}

	/// <summary>The curve of a bond group on a past date: each bond's yield and duration at its close of that date (the
	/// core's bond calculator), fitted as the trade curve is.</summary>
	public class HistCurveMath : ICurveMath
	{
		string m_Period;
		CurveYieldKind m_YieldKind;

		HistCurveMath() { CurveFormula = new CurveFormula(); }

		public HistCurveMath(long gcode, CurveYieldKind yield, string period) : this()
		{
			GroupCode = gcode; m_YieldKind = yield; m_Period = period;
			GetCurve();
		}

		public event EventHandler DataChanged;

		[Saveable] public long GroupCode { get; set; }
		[Saveable] public string Period { get { return m_Period; } set { if (m_Period == value) return; m_Period = value; GetCurve(); } }
		[Saveable] public CurveYieldKind YieldKind { get { return m_YieldKind; } set { if (m_YieldKind == value) return; m_YieldKind = value; GetCurve(); } }
		public bool SuspendCalculation { get; set; }
		public CurveFormula CurveFormula { get; private set; }
		public CurveMathKind Kind { get { return CurveMathKind.Historical; } }
		/// <summary>The bonds of the last calculation: (symbol, duration, yield %).</summary>
		public List<Tuple<string, double, double>> Points { get; private set; }

		public string Caption
		{
			get { CurveGroupCluster g = CurveDataManager.Instance.GetGroupInfo(GroupCode); return g == null ? GroupCode.ToString() : g.Caption; }
		}

		public void GetCurve()
		{
			DateTime date;
			ICoreClient core = Aoc.CoreClient.CoreClient.Instance;
			CurveGroupCluster g = CurveDataManager.Instance.GetGroupInfo(GroupCode);
			if (SuspendCalculation || g == null || !CurveDataManager.Instance.TryPeriodToDate(m_Period, out date) || core.GetConnectionStatus() != ConnectionStatus.ONLINE)
				return;
			// the group's bonds: the sources of its cluster (today's where-clause does not hold on a past date)
			var spec = new ClientCluster(null) { Query = "select name " + g.ClusterString };
			ClusterValues rows = core.GetClusterValuesInChunks("select name from " + string.Join(" + ", spec.Elements.Select(e => e.Symbol)), 100, 10);
			string yf = m_YieldKind == CurveYieldKind.Neto ? "yield_neto" : "yield_bruto";
			var pts = new List<Tuple<string, double, double>>();
			foreach (ClusterValue cv in rows.Cells.Where(v => v.Column == 0))
			{
				double px = Num(core.GetKnownRate(cv.Value, date));
				if (!(px > 0)) continue;
				double dur = Num(core.GetBondCalcData(cv.Value, "duration_bruto", px, date, double.NaN, double.NaN, double.NaN));
				double y = Num(core.GetBondCalcData(cv.Value, yf, px, date, double.NaN, double.NaN, double.NaN)) * 100;
				if (dur > 0 && !double.IsNaN(y)) pts.Add(Tuple.Create(cv.Value, dur, y));
			}
			Points = pts;
			CurveFormula = CurveFormula.Fit(pts.Select(p => p.Item2).ToList(), pts.Select(p => p.Item3).ToList(), null);
			if (DataChanged != null) DataChanged(this, EventArgs.Empty);
		}

		static double Num(string s)
		{
			double d;
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
		}

		public string GetCurveString() { return CurveFormula.ToString(); }
	}

	/// <summary>The bond groups of the curves, read from YieldCurveConfig.ace (YieldCurve/Groups/Group with a Code and a
	/// Cluster), and the periods a curve is drawn for: the live curve, fixed periods back, or a date "dd-MM-yy".</summary>
	public class CurveDataManager
	{
		static CurveDataManager s_Instance;
		readonly Dictionary<long, CurveGroup> m_Groups = new Dictionary<long, CurveGroup>();

		public static CurveDataManager Instance { get { return s_Instance ?? (s_Instance = new CurveDataManager()); } }

		public static string YieldCurveGraph { get { return "RealTime"; } }

		static readonly string[][] s_Periods = { new[] { "1W", "לפני שבוע" }, new[] { "1M", "לפני חודש" }, new[] { "3M", "לפני 3 חודשים" }, new[] { "1Y", "לפני שנה" } };

		public List<long> CurveGroupArrange { get; } = new List<long>();

		CurveDataManager()
		{
			var doc = new XmlDocument();
			if (!AceFile.Instance.TryReadUserXmlFile("", doc, "YieldCurveConfig.ace") || doc.DocumentElement == null) return;
			foreach (XmlElement e in doc.SelectNodes("YieldCurve/Groups/Group"))
			{
				long code;
				if (!long.TryParse(e.GetAttribute("Code"), out code) || e.GetAttribute("Cluster") == "") continue;
				var g = new CurveGroup { Code = code, Caption = e.GetAttribute("Name"), ClusterString = e.GetAttribute("Cluster"), FirstDate = DateTime.Today.AddYears(-2), LastDate = DateTime.Today.AddDays(-1) };
				g.FixedPeriodList.AddRange(s_Periods.Select(p => p[0]));
				m_Groups[code] = g;
				CurveGroupArrange.Add(code);
			}
		}

		public CurveGroup GetCurveGroup(object code)
		{
			CurveGroup g;
			return code != null && m_Groups.TryGetValue(Convert.ToInt64(code), out g) ? g : null;
		}

		public CurveGroupCluster GetGroupInfo(long code) { return GetCurveGroup(code); }

		static string Rows(string clusterString)
		{
			var c = new ClientCluster(null) { Query = "select name " + clusterString };
			return c.ToShortString();
		}

		/// <summary>The group whose rows are these (0: none, a private group).</summary>
		public long ClusterStringToGroupCode(string query)
		{
			string q = Rows(query);
			return m_Groups.Values.Where(g => string.Equals(Rows(g.ClusterString), q, StringComparison.OrdinalIgnoreCase)).Select(g => g.Code).FirstOrDefault();
		}

		public string PeriodToHebrew(string period)
		{
			if (period == YieldCurveGraph) return "עקום זמן אמת";
			string[] p = s_Periods.FirstOrDefault(x => x[0] == period);
			return p != null ? p[1] : period ?? "";
		}

		/// <summary>The date of a historical period; false for the live curve or an unreadable period.</summary>
		public bool TryPeriodToDate(string period, out DateTime date)
		{
			DateTime t = DateTime.Today;
			switch (period)
			{
				case "1W": date = t.AddDays(-7); return true;
				case "1M": date = t.AddMonths(-1); return true;
				case "3M": date = t.AddMonths(-3); return true;
				case "1Y": date = t.AddYears(-1); return true;
			}
			CultureInfo c = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			c.DateTimeFormat.Calendar.TwoDigitYearMax = t.Year;   // a picked date is a past one: its year is of the hundred up to this one
			return DateTime.TryParseExact(period ?? "", "dd-MM-yy", c, DateTimeStyles.None, out date);
		}
	}
}
