// Stand-in for the market-data core server: daily history (about three years of trading days, generated
// deterministically per security so that it ends at yesterday's close in the data), the series derived from it for each
// HistSqlDataKind the charts ask for, intraday bars (today's built from the ticks, past days' drawn through each day's
// open, high, low and close), dividends and known rates.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stubs.CoreServer
{
	class Daily
	{
		public DateTime[] D;
		public double[] O, H, L, C, V, Y;
		public Dictionary<DateTime, int> Idx = new Dictionary<DateTime, int>();
		public Daily(List<DateTime> days)
		{
			int n = days.Count;
			D = days.ToArray(); O = new double[n]; H = new double[n]; L = new double[n]; C = new double[n]; V = new double[n]; Y = new double[n];
			for (int i = 0; i < n; i++) Idx[D[i]] = i;
		}
		/// <summary>Index of the last day on or before d, or -1.</summary>
		public int At(DateTime d) { int i = Array.BinarySearch(D, d.Date); return i >= 0 ? i : ~i - 1; }
	}

	partial class Market
	{
		readonly Dictionary<string, Daily> m_Daily = new Dictionary<string, Daily>();
		readonly Dictionary<string, double[]> m_Fits = new Dictionary<string, double[]>();

		List<DateTime> TradingDays(Sec s, DateTime from, DateTime to)
		{
			List<DateTime> l = new List<DateTime>();
			for (DateTime d = from.Date; d <= to; d = d.AddDays(1)) if (IsTradingDay(s, d)) l.Add(d);
			return l;
		}

		public Daily GetDaily(Sec s)
		{
			Daily d;
			if (m_Daily.TryGetValue(s.Sym, out d)) return d;
			DateTime end = PrevTradingDay(s, Today), start = Today.AddYears(-3);
			if (s.Bond != null && s.Bond.Issue > start) start = s.Bond.Issue.AddDays(1);
			if (s.Kind == "option" || s.Kind == "future") start = new DateTime(Math.Max(start.Ticks, s.Expiry.AddDays(-(s.Name.Contains(" W-") ? 14 : 120)).Ticks));
			List<DateTime> days = TradingDays(s, start, s.IsDerivative && s.Expiry < end ? s.Expiry : end);
			d = new Daily(days);
			int n = days.Count;
			if (s.Kind == "bond") BondDaily(s, d);
			else if (s.Kind == "index")
			{
				List<Daily> mem = Members(s).Select(GetDaily).ToList();
				List<Sec> ms = Members(s).ToList();
				double b = ms.Sum(m => m.Pd("shares") * m.BasePx) / s.Pd("price");
				for (int i = 0; i < n; i++)
				{
					Func<Func<Daily, double[]>, double> sum = a => Math.Round(ms.Select((m, j) => m.Pd("shares") * a(mem[j])[mem[j].At(d.D[i])]).Sum() / b, 2);
					d.O[i] = sum(x => x.O); d.H[i] = sum(x => x.H); d.L[i] = sum(x => x.L); d.C[i] = sum(x => x.C);
					d.V[i] = ms.Select((m, j) => mem[j].C[mem[j].At(d.D[i])] * mem[j].V[mem[j].At(d.D[i])] * m.VF).Sum();
				}
			}
			else if (s.IsDerivative)
			{
				Daily u = GetDaily(s.Und);
				for (int i = 0; i < n; i++)
				{
					int k = u.At(d.D[i]);
					if (k < 0) { d.O[i] = d.H[i] = d.L[i] = d.C[i] = double.NaN; continue; }
					Func<double, double> px = S => PriceOn(s, d.D[i], S);
					d.C[i] = px(u.C[k]); d.O[i] = px(u.O[k]);
					d.H[i] = s.IsCall || s.Kind == "future" ? px(u.H[k]) : px(u.L[k]);
					d.L[i] = s.IsCall || s.Kind == "future" ? px(u.L[k]) : px(u.H[k]);
					d.V[i] = Math.Round(40 * Uni(s.Sym + "v", Day(d.D[i])) * Math.Exp(-Math.Abs(Math.Log(Math.Max(1e-9, s.Kind == "future" ? 1 : s.Strike / u.C[k]))) * 6));
				}
			}
			else if (s.Kind == "param")
			{
				Curve c = m_Curves.First(x => x.P.Contains(s));
				int k = Array.IndexOf(c.P, s);
				for (int i = 0; i < n; i++)
				{
					double[] p = CurveOn(c, d.D[i]);
					d.O[i] = d.H[i] = d.L[i] = d.C[i] = p == null ? double.NaN : Math.Round(100 + p[k], 2);
				}
			}
			else
			{
				// Geometric random walk run backwards from yesterday's close, so the history ends at the price in the data.
				double sd = s.Vol / Math.Sqrt(252), adv = s.Pd("adv", s.Kind == "fund" ? 20000 : 100000);
				if (n > 0) d.C[n - 1] = s.BasePx;
				for (int i = n - 1; i > 0; i--) d.C[i - 1] = RoundTick(s, d.C[i] / Math.Exp(sd * Gauss(s.Sym, Day(d.D[i])) + 0.04 / 252));
				for (int i = 0; i < n; i++)
				{
					long dn = Day(d.D[i]);
					d.O[i] = s.Kind == "fund" ? d.C[i] : RoundTick(s, (i > 0 ? d.C[i - 1] : d.C[0]) * Math.Exp(0.3 * sd * Gauss(s.Sym + "o", dn)));
					d.H[i] = RoundTick(s, Math.Max(d.O[i], d.C[i]) * Math.Exp(Math.Abs(Gauss(s.Sym + "h", dn)) * sd * 0.4));
					d.L[i] = RoundTick(s, Math.Min(d.O[i], d.C[i]) * Math.Exp(-Math.Abs(Gauss(s.Sym + "l", dn)) * sd * 0.4));
					d.V[i] = Math.Round(adv * Math.Exp(0.5 * Gauss(s.Sym + "v", dn) - 0.125));
				}
			}
			m_Daily[s.Sym] = d;
			return d;
		}

		/// <summary>Yields walk back from today's yield (a rate factor shared by all bonds of a linkage plus the bond's own noise); prices from the flows.</summary>
		void BondDaily(Sec s, Daily d)
		{
			int n = d.D.Length;
			if (n == 0) return;
			d.Y[n - 1] = s.Bond.Y0;
			for (int i = n - 1; i > 0; i--) d.Y[i - 1] = d.Y[i] - 0.0004 * Gauss(s.Bond.Cpi ? "real" : "nominal", Day(d.D[i])) - 0.00015 * Gauss(s.Sym, Day(d.D[i]));
			for (int i = 0; i < n; i++)
			{
				long dn = Day(d.D[i]);
				d.C[i] = RoundTick(s, BondPrice(s.Bond, d.Y[i], d.D[i], double.NaN));
				d.O[i] = RoundTick(s, BondPrice(s.Bond, d.Y[i] + 0.0002 * Gauss(s.Sym + "o", dn), d.D[i], double.NaN));
				d.H[i] = Math.Max(d.O[i], d.C[i]) + RoundTick(s, Math.Abs(Gauss(s.Sym + "h", dn)) * 0.1);
				d.L[i] = Math.Min(d.O[i], d.C[i]) - RoundTick(s, Math.Abs(Gauss(s.Sym + "l", dn)) * 0.1);
				d.V[i] = Math.Round(s.Pd("capital") / 5000 * Math.Exp(0.5 * Gauss(s.Sym + "v", dn)));
			}
		}

		/// <summary>A derivative's price at the close of a past day, its chain's volatility moving from day to day.</summary>
		double PriceOn(Sec o, DateTime day, double S)
		{
			DateTime t = day.Add(CloseTime(o));
			if (o.Kind == "future") return RoundTick(o, Theo(o, t, S));
			double T = Years(o, t), v = ModelVol(o, S, T) + o.Vol * 0.1 * Gauss(o.Und.Sym + "iv", Day(day));
			return RoundTick(o, BS(o.IsCall, S, o.Strike, T, Interest, v) * (o.Kind == "warrant" ? o.Mult : 1));
		}

		/// <summary>The curve fitted to its bonds' closes of a past day (null if fewer than three bonds traded).</summary>
		double[] CurveOn(Curve c, DateTime day)
		{
			string key = c.Id + day.ToString("yyyyMMdd");
			double[] p;
			if (m_Fits.TryGetValue(key, out p)) return p;
			List<double[]> pts = new List<double[]>();
			foreach (Sec b in CurveBonds(c))
			{
				Daily d = GetDaily(b);
				int i;
				if (!d.Idx.TryGetValue(day, out i)) continue;
				double dur = Duration(CashFlows(b.Bond, day, double.NaN, double.NaN, false, 0), d.Y[i]);
				if (!double.IsNaN(dur)) pts.Add(new[] { dur, 100 * d.Y[i] });
			}
			p = pts.Count >= 3 ? FitNS(pts) : null;
			m_Fits[key] = p;
			return p;
		}

		DateTime DividendDate(Sec s, int year)
		{
			string md = s.Ps("divmd");
			DateTime d = DateTime.ParseExact(year.ToString(Inv) + "-" + md, "yyyy-MM-dd", Inv);
			while (!IsTradingDay(s, d)) d = d.AddDays(1);
			return d;
		}

		public bool IsDividendDay(Sec s, DateTime d) { return s.Kind == "share" && s.Pd("div", 0) > 0 && DividendDate(s, d.Year) == d.Date; }

		/// <summary>The close on the last trading day on or before the date; today and later: the last price.</summary>
		public double KnownRate(Sec s, DateTime date)
		{
			if (date.Date >= Today) return s.Last;
			Daily d = GetDaily(s);
			int i = d.At(date);
			return i < 0 ? double.NaN : d.C[i];
		}

		/// <summary>A past day's minute bars through its session: a bridge of noise from the day's open to its close, its rises
		/// scaled to reach the day's high and its falls its low; the day's volume spread over the minutes (an index's none, as its ticks carry none).</summary>
		IEnumerable<Bar> DayMinutes(Sec s, Daily d, int i)
		{
			if (double.IsNaN(d.C[i])) yield break;
			int n = (int)(CloseTime(s) - OpenTime(s)).TotalMinutes;
			long dn = Day(d.D[i]);
			double[] w = new double[n + 1];
			for (int k = 1; k <= n; k++) w[k] = w[k - 1] + Gauss(s.Sym + "m", dn * 1000 + k);
			double up = 1e-9, down = -1e-9;
			for (int k = 0; k <= n; k++) { w[k] -= w[n] * k / n; up = Math.Max(up, w[k]); down = Math.Min(down, w[k]); }
			double prev = d.O[i];
			for (int k = 1; k <= n; k++)
			{
				double line = d.O[i] + (d.C[i] - d.O[i]) * k / n;
				double p = RoundTick(s, w[k] >= 0 ? line + w[k] / up * (d.H[i] - line) : line + w[k] / down * (d.L[i] - line));
				yield return new Bar { T = d.D[i].Add(OpenTime(s)).AddMinutes(k - 1), O = prev, H = Math.Max(prev, p), L = Math.Min(prev, p), C = p, V = s.Kind == "index" ? 0 : Math.Round(d.V[i] / n * Math.Exp(0.5 * Gauss(s.Sym + "mv", dn * 1000 + k) - 0.125)) };
				prev = p;
			}
		}

		/// <summary>Bars of a history kind between two dates (inclusive). Derived kinds put their value in o/h/l/c.</summary>
		public List<Bar> Hist(Sec s, string kind, DateTime from, DateTime to)
		{
			kind = kind.ToLowerInvariant();
			Daily dl = GetDaily(s);
			if (kind == "intraday" || kind == "price")
			{
				List<Bar> mins = new List<Bar>();
				int first = Array.BinarySearch(dl.D, from.Date);
				for (int i = first < 0 ? ~first : first; i < dl.D.Length && dl.D[i] <= to.Date; i++) mins.AddRange(DayMinutes(s, dl, i));
				return mins.Concat(s.Minutes.Values.Where(b => b.T >= from && b.T.Date <= to.Date).Select(b => new Bar { T = b.T, O = b.O, H = b.H, L = b.L, C = b.C, V = b.V })).ToList();
			}
			List<Bar> bars = new List<Bar>();
			for (int i = 0; i < dl.D.Length; i++) bars.Add(new Bar { T = dl.D[i], O = dl.O[i], H = dl.H[i], L = dl.L[i], C = dl.C[i], V = dl.V[i] });
			if (IsTradingDay(s, Today) && !double.IsNaN(s.LastPx) && (!s.IsDerivative || s.Expiry >= Today))
				bars.Add(new Bar { T = Today, O = double.IsNaN(s.Open) ? s.Last : s.Open, H = double.IsNaN(s.High) ? s.Last : s.High, L = double.IsNaN(s.Low) ? s.Last : s.Low, C = s.Last, V = s.Kind == "index" ? s.Turnover : s.Volume });
			Func<Bar, double> val = null;
			switch (kind)
			{
				case "close": case "dayhistoryrates": case "historyrates": case "daytraderates": case "change": case "proportional":
				case "closedbasis": case "indexes": case "general": case "options": case "currency": case "otc": case "range":
					break;
				case "amount": case "volume": case "shareamount": val = b => b.V; break;
				case "value": val = b => s.Kind == "index" ? b.V : b.C * b.V * s.VF; break;
				case "yields": case "yieldrate": case "duration":
					if (s.Bond == null) return new List<Bar>();
					val = b => BondCalc(s, kind == "duration" ? "duration_bruto" : "yield_bruto", b.C, b.T, double.NaN, double.NaN, double.NaN);
					break;
				case "histspread":
					if (s.Bond == null) return new List<Bar>();
					val = b =>
					{
						Curve c = m_Curves.FirstOrDefault(x => x.Id == (s.Bond.Cpi ? "gov_cpi" : "gov_ils_fix"));
						double[] p = c == null ? null : b.T == Today ? c.P.Select(x => x.Last - 100).ToArray() : CurveOn(c, b.T);
						double y = BondCalc(s, "yield_bruto", b.C, b.T, double.NaN, double.NaN, double.NaN);
						return p == null ? double.NaN : y - NS(p, BondCalc(s, "duration_bruto", b.C, b.T, double.NaN, double.NaN, double.NaN)) / 100;
					};
					break;
				case "sigma":
					{
						double[] sig = new double[bars.Count];
						for (int i = 0; i < bars.Count; i++)
						{
							if (i < 20) { sig[i] = double.NaN; continue; }
							double[] r = Enumerable.Range(i - 19, 20).Select(j => Math.Log(bars[j].C / bars[j - 1].C)).ToArray();
							double m = r.Average();
							sig[i] = Math.Sqrt(r.Sum(x => (x - m) * (x - m)) / 19 * 252);
						}
						int k = 0;
						val = b => sig[k++];
						break;
					}
				case "ivrate":
					if (s.Kind != "option" && s.Kind != "warrant") return new List<Bar>();
					val = b => ImpliedVol(s.IsCall, b.C / (s.Kind == "warrant" ? s.Mult : 1), KnownRate(s.Und, b.T), s.Strike, Years(s, b.T.Add(CloseTime(s))), Interest);
					break;
				case "marketvalue": case "securitymarketvalue":
					val = b => s.Kind == "bond" ? b.C / 100 * s.Pd("capital") : b.C * s.Pd(s.Kind == "fund" ? "units" : "shares") * s.VF;
					break;
				case "peratio": case "priceearningsratio": val = b => b.C / s.Pd("eps"); break;
				case "pbvratio": val = b => b.C / s.Pd("bvps"); break;
				case "navrate": case "navx": if (s.Kind != "fund") return new List<Bar>(); break;
				case "redemptionrate": case "redemprate": case "deemedredeemrates":
					if (s.Kind != "fund") return new List<Bar>();
					val = b => b.C * (1 - s.Pd("exitfee", 0));
					break;
				case "dividend":
					{
						List<Bar> div = new List<Bar>();
						if (s.Kind == "share" && s.Pd("div", 0) > 0)
							foreach (Bar b in bars)
								if (IsDividendDay(s, b.T)) { double a = Math.Round(s.Pd("div") * b.C, 2); div.Add(new Bar { T = b.T, O = a, H = a, L = a, C = a }); }
						bars = div;
						break;
					}
				default: return new List<Bar>();
			}
			if (val != null)
				foreach (Bar b in bars) { double v = val(b); b.O = b.H = b.L = b.C = v; }
			return bars.Where(b => b.T >= from.Date && b.T <= to && !double.IsNaN(b.C)).ToList();
		}
	}
}
