// Stand-in for the market-data core server: bond cash flows (coupon and principal schedules, CPI linkage), price <->
// yield to maturity, Macaulay duration, the bond fields, the flow table of op "bond.flow", the calculator of op
// "bond.calc", and the Nelson-Siegel parameters of the government curves (items whose last_known is 100 + parameter).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Stubs.CoreServer
{
	/// <summary>One payment, per 100 of original par in real (unlinked) terms; Out is the principal outstanding before it.</summary>
	class BondFlow { public DateTime Date; public double Coupon, Principal, Out; }

	class BondInfo
	{
		public bool Cpi;
		public double Coupon, Y0, CpiBase;
		public int Freq;
		public DateTime Maturity, Issue;
		public List<BondFlow> Flows = new List<BondFlow>();
	}

	class Curve { public string Id; public List<string> Lists = new List<string>(); public Sec[] P = new Sec[4]; }

	partial class Market
	{
		static readonly Regex YieldRx = new Regex(@"^(yield_bruto|yield_neto|yield_rel|yield_plus|yield_effective|yield_deposit|pari_yield_bruto)(?:_(bid|ask)(\d)?)?(?:_(buy|sell))?$");
		static readonly string[] NsNames = { "tau", "beta0", "beta1", "beta2" };
		readonly List<double> m_Cpi = new List<double>();
		readonly List<Curve> m_Curves = new List<Curve>();
		DateTime m_CpiFrom;

		/// <summary>Monthly consumer price index from the given month (100) to next month: expected inflation plus deterministic noise.</summary>
		void BuildCpi(DateTime from)
		{
			m_CpiFrom = from;
			double v = 100;
			for (int m = 0; from.AddMonths(m) <= Today.AddMonths(1); m++)
			{
				m_Cpi.Add(Math.Round(v, 2));
				v *= 1 + Infl / 12 + 0.002 * Gauss("cpi", m);
			}
		}

		/// <summary>The index known on a date: last month's, published on the 15th.</summary>
		public double CpiKnown(DateTime d)
		{
			DateTime m = new DateTime(d.Year, d.Month, 1).AddMonths(d.Day >= 15 ? -1 : -2);
			int i = (m.Year - m_CpiFrom.Year) * 12 + m.Month - m_CpiFrom.Month;
			return m_Cpi[Math.Max(0, Math.Min(m_Cpi.Count - 1, i))];
		}

		BondInfo BuildBond(Sec s)
		{
			BondInfo b = new BondInfo { Cpi = s.P["cpi"] != null && (bool)s.P["cpi"], Coupon = s.Pd("coupon"), Freq = (int)s.Pd("freq", 1), Maturity = ParseDate(s.Ps("maturity")), Issue = ParseDate(s.Ps("issue")), Y0 = s.Pd("yield") };
			b.CpiBase = CpiKnown(b.Issue);
			List<DateTime> dates = new List<DateTime>();
			for (int i = 0; b.Maturity.AddMonths(-12 / b.Freq * i) > b.Issue; i++) dates.Insert(0, b.Maturity.AddMonths(-12 / b.Freq * i));
			int amort = (int)s.Pd("amort", 1);
			double outst = 100;
			for (int i = 0; i < dates.Count; i++)
			{
				double pr = i >= dates.Count - amort ? 100.0 / amort : 0;
				b.Flows.Add(new BondFlow { Date = dates[i], Coupon = outst * b.Coupon / b.Freq, Principal = pr, Out = outst });
				outst -= pr;
			}
			return b;
		}

		/// <summary>Index ratio on a date (CPI-linked bonds), with an optional next-month inflation in percent.</summary>
		double Ratio(BondInfo b, DateTime d, double inflPct) { return b.Cpi ? CpiKnown(d) / b.CpiBase * (double.IsNaN(inflPct) ? 1 : 1 + inflPct / 100) : 1; }
		static double Outstanding(BondInfo b, DateTime d) { BondFlow f = b.Flows.FirstOrDefault(x => x.Date > d); return f == null ? 0 : f.Out; }

		/// <summary>Remaining flows after d as (years, real amount). coupon/nextVar: annual rates in percent replacing the coupon
		/// (all / the next one); net: coupons after tax and the tax on the real gain over cost (per 100 real) at redemption.</summary>
		List<double[]> CashFlows(BondInfo b, DateTime d, double coupon, double nextVar, bool net, double cost)
		{
			List<double[]> cf = new List<double[]>();
			double outst = Outstanding(b, d), gain = net && outst > 0 && !double.IsNaN(cost) ? Math.Max(0, outst - cost) / outst : 0;
			bool first = true;
			foreach (BondFlow f in b.Flows.Where(x => x.Date > d))
			{
				double c = f.Coupon;
				if (first && !double.IsNaN(nextVar)) c = f.Out * nextVar / 100 / b.Freq;
				else if (!double.IsNaN(coupon)) c = f.Out * coupon / 100 / b.Freq;
				first = false;
				if (net) c *= 1 - Tax;
				cf.Add(new[] { (f.Date - d).TotalDays / 365.0, c + f.Principal * (1 - Tax * gain) });
			}
			return cf;
		}

		static double PV(List<double[]> cf, double y) { double s = 0; foreach (double[] f in cf) s += f[1] * Math.Pow(1 + y, -f[0]); return s; }

		/// <summary>Yield to maturity (annual compounding, actual/365) solving PV(y) = target: Newton, bisection if it strays.</summary>
		static double SolveYield(List<double[]> cf, double target)
		{
			if (cf.Count == 0 || !(target > 0)) return double.NaN;
			double y = 0.03;
			for (int i = 0; i < 50; i++)
			{
				double pv = PV(cf, y) - target, dv = 0;
				foreach (double[] f in cf) dv -= f[0] * f[1] * Math.Pow(1 + y, -f[0] - 1);
				double y2 = y - pv / dv;
				if (double.IsNaN(y2) || y2 <= -0.9 || y2 > 5) break;
				if (Math.Abs(y2 - y) < 1e-12) return y2;
				y = y2;
			}
			double lo = -0.5, hi = 2;
			for (int i = 0; i < 100; i++) { double m = (lo + hi) / 2; if (PV(cf, m) > target) lo = m; else hi = m; }
			return (lo + hi) / 2;
		}

		static double Duration(List<double[]> cf, double y)
		{
			double pv = 0, tw = 0;
			foreach (double[] f in cf) { double v = f[1] * Math.Pow(1 + y, -f[0]); pv += v; tw += f[0] * v; }
			return pv > 0 ? tw / pv : double.NaN;
		}

		public double BondPrice(BondInfo b, double y, DateTime d, double infl) { return PV(CashFlows(b, d, double.NaN, double.NaN, false, 0), y) * Ratio(b, d, infl); }

		/// <summary>A bond field at a given price and date (op bond.calc and the live bond fields). Yields are fractions.</summary>
		public double BondCalc(Sec s, string field, double price, DateTime d, double infl, double coupon, double nextVar)
		{
			BondInfo b = s.Bond;
			string f = field.ToLowerInvariant();
			Match m = YieldRx.Match(f);
			if (m.Success)
			{
				f = m.Groups[1].Value;
				if (m.Groups[4].Value == "buy") price *= 1 + Comm;
				if (m.Groups[4].Value == "sell") price *= 1 - Comm;
			}
			if (f.StartsWith("receipt")) f = "bond_flow_neto";
			double R = Ratio(b, d, infl), real = price / R;
			List<double[]> cf = CashFlows(b, d, coupon, nextVar, false, 0);
			if (cf.Count == 0 || !(price > 0)) return double.NaN;
			double y = SolveYield(cf, real);
			switch (f)
			{
				case "yield_bruto": case "yield_effective": return y;
				case "yield_neto": return SolveYield(CashFlows(b, d, coupon, nextVar, true, real), real);
				case "yield_rel": return y - Syn(s, Duration(cf, y));
				case "yield_plus": return b.Cpi ? (1 + y) * (1 + Infl) - 1 : y;
				case "yield_deposit": return (cf.Sum(x => x[1]) / real - 1) / cf[cf.Count - 1][0];
				case "yield_fluent": return b.Coupon * Outstanding(b, d) / real;
				case "duration_bruto": return Duration(cf, y);
				case "bond_flow_neto": return CashFlows(b, d, coupon, nextVar, true, real).Sum(x => x[1]) * R;
				case "syn_bruto": return Syn(s, Duration(cf, y));
				case "syn_diff": return y - Syn(s, Duration(cf, y));
			}
			return double.NaN;
		}

		/// <summary>Live bond fields: at the last price, or at a book level for the _bid/_ask variants.</summary>
		object BondValue(Sec s, string f)
		{
			BondInfo b = s.Bond;
			Func<string, double, object> at = (fld, px) => BondCalc(s, fld, px, Today, double.NaN, double.NaN, double.NaN);
			switch (f)
			{
				case "coupon_annual": return b.Coupon;
				case "next_coupon_date": { BondFlow x = b.Flows.FirstOrDefault(z => z.Date > Today && z.Coupon > 0); return x == null ? null : (object)x.Date; }
				case "next_principal_date": { BondFlow x = b.Flows.FirstOrDefault(z => z.Date > Today && z.Principal > 0); return x == null ? null : (object)x.Date; }
				case "maalot_rating": return s.Ps("rating");
				case "expiration_date": return b.Maturity;
				case "days_2expiration": return (b.Maturity - Today).Days;
				case "next_month_inflation": return b.Cpi ? Nmi : double.NaN;
				case "is_variable_coupon": return 0;
				case "linked_asset": case "bond_linked_asset": return b.Cpi ? "מדד המחירים לצרכן" : "לא צמוד";
				case "tase_yield_base": return BondCalc(s, "yield_bruto", s.BasePx, PrevTradingDay(s, Today), double.NaN, double.NaN, double.NaN);
				case "tase_yield_last": case "syn_bruto": case "syn_diff": case "duration_bruto": case "yield_fluent": case "bond_flow_neto":
					return at(f == "tase_yield_last" ? "yield_bruto" : f, s.Last);
				case "yield_commission": return Comm;
			}
			if (f.StartsWith("receiptbid") || f.StartsWith("receiptask"))
			{
				int lv = f[f.Length - 1] - '1';
				return lv < 0 || lv > 2 ? null : at("bond_flow_neto", f.StartsWith("receiptbid") ? s.Bid[lv] : s.Ask[lv]);
			}
			Match m = YieldRx.Match(f);
			if (!m.Success || m.Groups[1].Value == "pari_yield_bruto") return null;
			double px = s.Last;
			if (m.Groups[2].Success)
			{
				int lv = m.Groups[3].Success ? m.Groups[3].Value[0] - '1' : 0;
				if (lv < 0 || lv > 4) return null;
				px = m.Groups[2].Value == "bid" ? s.Bid[lv] : s.Ask[lv];
			}
			return at(f, px);
		}

		/// <summary>The integrated flow table of op bond.flow: one line per remaining payment, fields separated by '|':
		/// row, payment date, ex date (yyyy-MM-dd), redemption, coupon (fractions of par), real receipt per 100, redemption /
		/// coupon / total receipt in shekels for the capital, redemption net, coupon net (fractions), real net receipt per
		/// 100, future linkage factor. Lines are separated by "\n", with no trailing newline.</summary>
		public string FlowText(Sec s, double price, double capital)
		{
			BondInfo b = s.Bond;
			if (double.IsNaN(capital) || capital <= 0) capital = s.Pd("capital");
			double R = Ratio(b, Today, double.NaN), outst = Outstanding(b, Today);
			double gain = price > 0 && outst > 0 ? Math.Max(0, outst - price / R) / outst : 0;
			List<string> lines = new List<string>();
			int row = 1;
			foreach (BondFlow f in b.Flows.Where(x => x.Date > Today))
			{
				double lf = b.Cpi ? R * Math.Pow(1 + Infl, (f.Date - Today).TotalDays / 365.0) : 1;
				double red = f.Principal / 100, cpn = f.Coupon / 100, redNet = red * (1 - Tax * gain), cpnNet = cpn * (1 - Tax);
				double[] v = { red, cpn, (red + cpn) * 100, capital / 100 * f.Principal * lf, capital / 100 * f.Coupon * lf, capital * (red + cpn) * lf, redNet, cpnNet, (redNet + cpnNet) * 100, lf };
				lines.Add(row++ + "|" + f.Date.ToString("yyyy-MM-dd", Inv) + "|" + f.Date.AddDays(-10).ToString("yyyy-MM-dd", Inv) + "|" + string.Join("|", v.Select(x => Math.Round(x, 8).ToString("0.########", Inv))));
			}
			return string.Join("\n", lines);
		}

		// ---- Nelson-Siegel government curves ----
		void BuildCurve(JObject cv)
		{
			Curve c = new Curve { Id = (string)cv["id"] };
			foreach (string l in cv["lists"]) c.Lists.Add(l);
			for (int i = 0; i < 4; i++)
				c.P[i] = Add(new Sec { Sym = (string)cv[NsNames[i]], Kind = "param", Name = "נלסון-סיגל " + (string)cv["name"] + " " + NsNames[i], Eng = "NS " + c.Id + " " + NsNames[i] }, null);
			m_Curves.Add(c);
		}

		public static double NS(double[] p, double m)
		{
			double x = Math.Max(m, 1e-6) / p[0], f1 = (1 - Math.Exp(-x)) / x;
			return p[1] + p[2] * f1 + p[3] * (f1 - Math.Exp(-x));
		}

		/// <summary>Least-squares Nelson-Siegel fit of (duration, yield %) points: the betas solved for each tau of a grid
		/// (with a small ridge on beta1/beta2), the tau of least error kept. Returns tau, beta0, beta1, beta2.</summary>
		public static double[] FitNS(List<double[]> pts)
		{
			double[] best = null;
			double bestErr = double.MaxValue, lambda = 0.05;
			if (pts.Count < 2) return null;
			for (double tau = 0.25; tau <= 8; tau += 0.25)
			{
				double[,] A = new double[3, 4];
				foreach (double[] p in pts)
				{
					double x = Math.Max(p[0], 1e-6) / tau, f1 = (1 - Math.Exp(-x)) / x;
					double[] r = { 1, f1, f1 - Math.Exp(-x) };
					for (int i = 0; i < 3; i++) { for (int j = 0; j < 3; j++) A[i, j] += r[i] * r[j]; A[i, 3] += r[i] * p[1]; }
				}
				A[1, 1] += lambda; A[2, 2] += lambda;
				double[] beta = Solve3(A);
				if (beta == null) continue;
				double[] prm = { tau, beta[0], beta[1], beta[2] };
				double err = lambda * (beta[1] * beta[1] + beta[2] * beta[2]) + pts.Sum(p => Math.Pow(NS(prm, p[0]) - p[1], 2));
				if (err < bestErr) { bestErr = err; best = prm; }
			}
			return best;
		}

		static double[] Solve3(double[,] a)
		{
			for (int c = 0; c < 3; c++)
			{
				int piv = c;
				for (int r = c + 1; r < 3; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[piv, c])) piv = r;
				if (Math.Abs(a[piv, c]) < 1e-12) return null;
				for (int k = 0; k < 4; k++) { double t = a[c, k]; a[c, k] = a[piv, k]; a[piv, k] = t; }
				for (int r = 0; r < 3; r++)
				{
					if (r == c) continue;
					double fct = a[r, c] / a[c, c];
					for (int k = 0; k < 4; k++) a[r, k] -= fct * a[c, k];
				}
			}
			return new[] { a[0, 3] / a[0, 0], a[1, 3] / a[1, 1], a[2, 3] / a[2, 2] };
		}

		IEnumerable<Sec> CurveBonds(Curve c) { return c.Lists.Where(Lists.ContainsKey).SelectMany(l => Lists[l]).Select(Get); }

		void RefitCurves(DateTime t, TickResult res)
		{
			foreach (Curve c in m_Curves)
			{
				List<double[]> pts = CurveBonds(c).Select(s => new[] { BondCalc(s, "duration_bruto", s.Last, Today, double.NaN, double.NaN, double.NaN), 100 * BondCalc(s, "yield_bruto", s.Last, Today, double.NaN, double.NaN, double.NaN) }).Where(p => !double.IsNaN(p[0] + p[1])).ToList();
				double[] prm = FitNS(pts);
				if (prm == null) continue;
				for (int i = 0; i < 4; i++)
				{
					double v = Math.Round(100 + prm[i], 2);   // quoted as prices are, to 0.01 (the curve pages read them as shown)
					if (v != c.P[i].LastPx) NewTrade(c.P[i], t, v, 0, "", res);
				}
			}
		}

		/// <summary>The government curve's yield (fraction) at a duration: CPI-linked bonds on the linked curve, others on the shekel one.</summary>
		double Syn(Sec s, double dur)
		{
			Curve c = m_Curves.FirstOrDefault(x => x.Id == (s.Bond.Cpi ? "gov_cpi" : "gov_ils_fix"));
			if (c == null || double.IsNaN(dur)) return double.NaN;
			return NS(c.P.Select(p => p.Last - 100).ToArray(), dur) / 100;
		}
	}
}
