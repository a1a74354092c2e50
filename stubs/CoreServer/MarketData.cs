// Stand-in for the market-data core server: the securities (loaded from CoreData/securities.json, option chains and
// curve-parameter items generated from it), the field catalogue (CoreData/fields.tsv), field values computed from the
// live state, and the price ticks that move the market.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Stubs.CoreServer
{
	class FieldDef
	{
		public string Symbol, Header, Type, Format, Ns = "";
		public int Width;
		public bool Editable, Rtl, Internal, Account;
		public string Key { get { return Ns == "" ? Symbol : Symbol + "@" + Ns; } }
	}

	class Bar { public DateTime T; public double O, H, L, C, V; }

	class TradeRec { public DateTime Time; public double Price, Amount, Turnover; public string Side; }

	class Sec
	{
		public string Sym, Name, Eng, Kind, Exchange = "israel", Base = "", Chain = "";
		public List<string> Lists = new List<string>();
		public JObject P = new JObject();
		public Sec Und;
		public double Strike, Mult = 1, Vol, Skew;
		public DateTime Expiry;
		public bool IsCall;
		public string Parity = "";
		public BondInfo Bond;
		// live state of today
		public double BasePx = double.NaN, Open = double.NaN, High = double.NaN, Low = double.NaN, LastPx = double.NaN;
		public double Prev1 = double.NaN, Prev2 = double.NaN, LastSize, Volume, Turnover, OpenVol = double.NaN, Y;
		public int Trades;
		public DateTime UpdTime, TradeTime;
		public double[] Bid = new double[5], Ask = new double[5], BidQ = new double[5], AskQ = new double[5];
		public List<TradeRec> TradeList = new List<TradeRec>();
		public SortedList<DateTime, Bar> Minutes = new SortedList<DateTime, Bar>();

		public double Last { get { return double.IsNaN(LastPx) ? BasePx : LastPx; } }
		public double Pd(string k, double def = double.NaN) { JToken t = P[k]; return t == null || t.Type == JTokenType.Null ? def : (double)t; }
		public string Ps(string k) { JToken t = P[k]; return t == null ? "" : (string)t; }
		public bool IsDerivative { get { return Kind == "option" || Kind == "future" || Kind == "warrant"; } }
		public bool HasBook { get { return Kind != "index" && Kind != "param" && Kind != "fund"; } }
		public string ItemType
		{
			get
			{
				switch (Kind)
				{
					case "share": return "Stock";
					case "bond": return "Bond";
					case "option": return "Options";
					case "future": return "AllOtherFuturesTypes";
					case "fund": return "MutualFund";
					case "currency": return "Currencies";
					case "foreign": return "StockForeign";
					case "warrant": return "Warrants";
					default: return "Indexes";
				}
			}
		}
		/// <summary>Shekels of turnover per unit of amount times price (agorot-priced papers: 0.01).</summary>
		public double VF { get { return Kind == "share" || Kind == "bond" || Kind == "fund" || Kind == "warrant" ? 0.01 : Kind == "option" || Kind == "future" ? Mult / 100.0 : 1; } }
	}

	class Ctx
	{
		public string Account;
		public Order Ord;
		public AccTrade Trd;
		public string OrderId;

		/// <summary>Parses "account:12,type:order,id:7", "{account:12}" or a bare account number.</summary>
		public static Ctx Parse(string s)
		{
			Ctx c = new Ctx();
			s = (s ?? "").Trim().Trim('{', '}', '#', '\'', '"').Trim();
			if (s == "")
				return c;
			if (!s.Contains(":"))
			{
				c.Account = s;
				return c;
			}
			foreach (string part in s.Split(','))
			{
				string[] kv = part.Split(new[] { ':' }, 2);
				if (kv.Length < 2) continue;
				string k = kv[0].Trim().ToLowerInvariant(), v = kv[1].Trim();
				if (k == "account") c.Account = v;
				else if (k == "id") c.OrderId = v;
			}
			return c;
		}
	}

	class FieldError : Exception { public FieldError(string m) : base(m) { } }

	class TickResult
	{
		public HashSet<Sec> Changed = new HashSet<Sec>();
	}

	partial class Market
	{
		public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		public readonly object Sync = new object();
		public readonly Dictionary<string, Sec> Secs = new Dictionary<string, Sec>();
		public readonly List<Sec> All = new List<Sec>();
		public readonly Dictionary<string, List<string>> Lists = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
		/// <summary>The option branch name of a chain where it has one of its own ("מעו\"ף" for the index options).</summary>
		public readonly Dictionary<string, string> ChainTitles = new Dictionary<string, string>();
		readonly Dictionary<string, FieldDef> m_Fields = new Dictionary<string, FieldDef>(), m_FieldsCI = new Dictionary<string, FieldDef>(StringComparer.OrdinalIgnoreCase);
		public readonly List<FieldDef> FieldList = new List<FieldDef>();
		public double Interest, Infl, Nmi, Tax, Comm;
		public int WebPort;
		public DateTime Today;
		/// <summary>The wall clock's offset, and whether today is taken as a trading day (see CoreStandIn.Clock).</summary>
		readonly TimeSpan m_Shift;
		readonly bool m_Session;
		public DateTime Now { get { return DateTime.Now + m_Shift; } }
		readonly Random m_Rng;
		readonly Dictionary<string, string> m_Cache = new Dictionary<string, string>();
		JObject m_Data;

		public Market(string folder, string clock = null)
		{
			if (clock != null)
			{
				m_Shift = DateTime.Today + TimeSpan.Parse(clock, CultureInfo.InvariantCulture) - DateTime.Now;
				m_Session = true;
			}
			Today = Now.Date;
			m_Rng = new Random((int)(Today.Ticks / TimeSpan.TicksPerDay));
			LoadFields(Path.Combine(folder, "fields.tsv"));
			m_Data = JObject.Parse(File.ReadAllText(Path.Combine(folder, "securities.json")));
			JObject mk = (JObject)m_Data["market"];
			Interest = (double)mk["interest"]; Infl = (double)mk["infl"]; Nmi = (double)mk["nmi"];
			Tax = (double)mk["tax"]; Comm = (double)mk["comm"]; WebPort = (int)mk["webport"];
			BuildCpi(ParseDate((string)mk["cpi_from"]));
			LoadSecurities();
			LoadAccounts((JArray)m_Data["accounts"]);
			Pregenerate(Now);
		}

		void LoadFields(string file)
		{
			foreach (string line in File.ReadAllLines(file))
			{
				if (line.StartsWith("#") || line.Trim() == "") continue;
				string[] c = line.Split('\t');
				FieldDef f = new FieldDef { Symbol = c[0], Header = c[1], Format = c[3], Width = int.Parse(c[4]), Ns = c.Length > 6 ? c[6] : "" };
				f.Type = c[2] == "D" ? "System.Double" : c[2] == "I" ? "System.Int32" : c[2] == "T" ? "System.DateTime" : "System.String";
				string fl = c.Length > 5 ? c[5] : "";
				f.Editable = fl.Contains("e"); f.Rtl = fl.Contains("r"); f.Internal = fl.Contains("i"); f.Account = fl.Contains("a");
				FieldList.Add(f);
				m_Fields[f.Key] = f;
				if (!m_FieldsCI.ContainsKey(f.Key)) m_FieldsCI[f.Key] = f;
			}
		}

		/// <summary>Finds a field by its symbol ("Bid", "buyquantity@trade"), case-insensitively; a namespaced field also by its bare symbol.</summary>
		public FieldDef Field(string sym)
		{
			FieldDef f;
			if (m_Fields.TryGetValue(sym ?? "", out f) || m_FieldsCI.TryGetValue(sym ?? "", out f)) return f;
			return FieldList.FirstOrDefault(x => x.Ns != "" && string.Equals(x.Symbol, sym, StringComparison.OrdinalIgnoreCase));
		}

		public Sec Get(string sym) { Sec s; return sym != null && Secs.TryGetValue(sym.Trim(), out s) ? s : null; }

		/// <summary>A date "yyyy-MM-dd", or relative to today: "+5m", "-7m", "+30d".</summary>
		public DateTime ParseDate(string s)
		{
			if (s.StartsWith("+") || s.StartsWith("-"))
			{
				int n = int.Parse(s.Substring(0, s.Length - 1), Inv);
				return s.EndsWith("m") ? Today.AddMonths(n) : Today.AddDays(n);
			}
			return DateTime.ParseExact(s, "yyyy-MM-dd", Inv);
		}

		Sec Add(Sec s, JObject p)
		{
			s.P = p ?? new JObject();
			if (s.Name == null) s.Name = s.Ps("name");
			if (s.Eng == null) s.Eng = s.Ps("eng");
			if (p != null && p["lists"] != null)
				foreach (string l in p["lists"]) s.Lists.Add(l);
			foreach (string l in s.Lists)
			{
				if (!Lists.ContainsKey(l)) Lists[l] = new List<string>();
				Lists[l].Add(s.Sym);
			}
			Secs[s.Sym] = s;
			All.Add(s);
			return s;
		}

		void LoadSecurities()
		{
			foreach (JObject p in m_Data["shares"]) Add(new Sec { Sym = (string)p["sym"], Kind = "share", Vol = (double)p["vol"] }, p).BasePx = (double)p["price"];
			foreach (JObject p in m_Data["foreign"]) Add(new Sec { Sym = (string)p["sym"], Kind = "foreign", Exchange = "intl", Vol = (double)p["vol"] }, p).BasePx = (double)p["price"];
			foreach (JObject p in m_Data["currencies"]) Add(new Sec { Sym = (string)p["sym"], Kind = "currency", Vol = (double)p["vol"] }, p).BasePx = (double)p["price"];
			foreach (JObject p in m_Data["funds"]) Add(new Sec { Sym = (string)p["sym"], Kind = "fund", Vol = (double)p["vol"] }, p).BasePx = (double)p["price"];
			foreach (JObject p in m_Data["bonds"])
			{
				Sec s = Add(new Sec { Sym = (string)p["sym"], Kind = "bond", Vol = 0.03 }, p);
				s.Bond = BuildBond(s);
				s.Y = s.Bond.Y0;
				s.BasePx = RoundTick(s, BondPrice(s.Bond, s.Y, PrevTradingDay(s, Today), double.NaN));
			}
			foreach (JObject p in m_Data["indexes"])
			{
				Sec s = Add(new Sec { Sym = (string)p["sym"], Kind = "index" }, p);
				s.BasePx = (double)p["price"];
			}
			foreach (JObject p in m_Data["warrants"])
			{
				Sec s = Add(new Sec { Sym = (string)p["sym"], Kind = "warrant", Vol = (double)p["vol"], Strike = (double)p["strike"], IsCall = true }, p);
				s.Und = Get((string)p["base"]); s.Base = s.Und.Sym; s.Expiry = ParseDate((string)p["expiry"]); s.Mult = (double)p["ratio"];
			}
			foreach (JObject ch in m_Data["chains"]) BuildChain(ch);
			foreach (JObject cv in m_Data["curves"]) BuildCurve(cv);
			// Yesterday's closes of the derivatives and curve parameters come from their own (generated) history.
			foreach (Sec s in All.Where(x => x.IsDerivative || x.Kind == "param"))
			{
				Daily d = GetDaily(s);
				s.BasePx = d.D.Length > 0 ? d.C[d.D.Length - 1] : s.IsDerivative ? Theo(s, PrevTradingDay(s, Today)) : double.NaN;
			}
			foreach (Sec s in All)
			{
				s.UpdTime = Now;
				if (s.Kind == "fund") NewTrade(s, Today.AddHours(17), RoundTick(s, s.BasePx * Math.Exp(s.Vol / 16 * Gauss(s.Sym + "nav", Day(Today)))), 0, "", null);
				if (s.HasBook) Requote(s, s.IsDerivative ? Theo(s, Now) : s.Last);
			}
		}

		/// <summary>Options (calls and puts on every strike and expiry, weekly ones named " W-n") and futures on one base asset.</summary>
		void BuildChain(JObject ch)
		{
			Sec und = Get((string)ch["base"]);
			string chain = (string)ch["name"];
			und.Chain = chain;
			if (ch["title"] != null) ChainTitles[chain] = (string)ch["title"];
			List<DateTime> monthly = new List<DateTime>(), weekly = new List<DateTime>();
			for (DateTime m = new DateTime(Today.Year, Today.Month, 1); monthly.Count < (int)ch["monthly"] || monthly.Count < (int)ch["futures"]; m = m.AddMonths(1))
			{
				DateTime d = m.AddMonths(1).AddDays(-1);
				while (d.DayOfWeek != DayOfWeek.Thursday) d = d.AddDays(-1);
				if (d > Today) monthly.Add(d);
			}
			for (DateTime d = Today.AddDays(1); weekly.Count < (int)ch["weekly"]; d = d.AddDays(1))
				if (d.DayOfWeek == DayOfWeek.Thursday && !monthly.Contains(d)) weekly.Add(d);
			var exps = weekly.Select((d, i) => new { d, w = i + 1 }).Concat(monthly.Take((int)ch["monthly"]).Select(d => new { d, w = 0 })).OrderBy(e => e.d).ToList();
			int symbase = (int)ch["symbase"], ei = 0;
			string shortList = (string)ch["shortcall"];
			foreach (var e in exps)
			{
				int ki = 0;
				for (double k = (double)ch["from"]; k <= (double)ch["to"] + 1e-9; k += (double)ch["step"], ki++)
				{
					Sec[] pair = new Sec[2];
					for (int put = 0; put < 2; put++)
					{
						string sym = (symbase + ei * 1000 + ki * 2 + put).ToString(Inv);
						string nm = (put == 0 ? "C " : "P ") + k.ToString(Inv) + " " + (e.w > 0 ? "W-" + e.w : e.d.ToString("MMM", Inv).ToUpperInvariant());
						Sec o = new Sec { Sym = sym, Name = nm, Eng = nm, Kind = "option", Und = und, Base = und.Sym, Chain = chain, Strike = k, Expiry = e.d, IsCall = put == 0, Mult = (double)ch["mult"], Vol = (double)ch["vol"], Skew = (double)ch["skew"] };
						o.Lists.Add(chain);
						if (put == 0 && shortList != null && e.d == monthly[0]) o.Lists.Add(shortList);
						pair[put] = Add(o, null);
					}
					pair[0].Parity = pair[1].Sym; pair[1].Parity = pair[0].Sym;
				}
				ei++;
			}
			for (int i = 0; i < (int)ch["futures"]; i++)
			{
				string nm = "F " + und.Eng + " " + monthly[i].ToString("MMM", Inv).ToUpperInvariant();
				Add(new Sec { Sym = (symbase + 900001 + i).ToString(Inv), Name = nm, Eng = nm, Kind = "future", Und = und, Base = und.Sym, Expiry = monthly[i], Mult = (double)ch["mult"], Vol = (double)ch["vol"] }, null);
			}
		}

		// ---- deterministic noise (hash of a key and a number) ----
		static ulong Mix(ulong x) { x += 0x9E3779B97F4A7C15UL; x = (x ^ (x >> 30)) * 0xBF58476D1CE4E5B9UL; x = (x ^ (x >> 27)) * 0x94D049BB133111EBUL; return x ^ (x >> 31); }
		static ulong Hash(string s) { ulong h = 1469598103934665603UL; foreach (char c in s) { h ^= c; h *= 1099511628211UL; } return h; }
		public static double Uni(string key, long n) { return ((Mix(Hash(key) ^ Mix((ulong)n)) >> 11) + 0.5) * (1.0 / (1UL << 53)); }
		public static double Gauss(string key, long n) { return Math.Sqrt(-2 * Math.Log(Uni(key, 2 * n))) * Math.Cos(2 * Math.PI * Uni(key, 2 * n + 1)); }
		public static long Day(DateTime d) { return d.Ticks / TimeSpan.TicksPerDay; }

		// ---- trading calendar ----
		public bool IsTradingDay(Sec s, DateTime d)
		{
			if (m_Session && d == Today) return true;
			return s.Exchange == "intl" ? d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday : d.DayOfWeek != DayOfWeek.Friday && d.DayOfWeek != DayOfWeek.Saturday;
		}
		public DateTime PrevTradingDay(Sec s, DateTime d) { do d = d.AddDays(-1); while (!IsTradingDay(s, d)); return d; }
		public TimeSpan OpenTime(Sec s) { return s.Exchange == "intl" ? new TimeSpan(16, 30, 0) : new TimeSpan(9, 30, 0); }
		public TimeSpan CloseTime(Sec s) { return s.Exchange == "intl" ? new TimeSpan(23, 0, 0) : new TimeSpan(17, 25, 0); }
		public bool InSession(Sec s, DateTime t) { return IsTradingDay(s, t.Date) && t.TimeOfDay >= OpenTime(s) && t.TimeOfDay <= CloseTime(s); }

		public static double TickSize(Sec s, double p)
		{
			if (s.Kind == "bond") return 0.01;
			p = Math.Abs(p);
			return p >= 1000 ? 1 : p >= 100 ? 0.1 : p >= 10 ? 0.01 : p >= 1 ? 0.001 : 0.0001;
		}
		public static double RoundTick(Sec s, double p) { double t = TickSize(s, p); return Math.Round(Math.Round(p / t) * t, 6); }

		// ---- ticking ----
		/// <summary>Fills today from the session open up to now, one market step a minute, so intraday charts and trades exist at start.</summary>
		void Pregenerate(DateTime now)
		{
			Random r = m_Rng;
			for (DateTime t = Today.AddHours(8); t <= now; t = t.AddMinutes(1))
			{
				TickResult res = new TickResult();
				foreach (Sec s in All.Where(x => IsPrimary(x) && InSession(x, t)))
					if (r.NextDouble() < 0.7) Move(s, t, r, res);
				if (res.Changed.Count > 0) Propagate(t, r, res, 3);
			}
		}

		static bool IsPrimary(Sec s) { return s.Kind == "share" || s.Kind == "bond" || s.Kind == "currency" || s.Kind == "foreign"; }

		/// <summary>One live step: a few securities in their session trade, then indexes, derivatives, curves and orders follow.</summary>
		public TickResult Tick(DateTime t)
		{
			TickResult res = new TickResult();
			List<Sec> prim = All.Where(x => IsPrimary(x) && InSession(x, t)).ToList();
			for (int i = 0; i < 3 && prim.Count > 0; i++) Move(prim[m_Rng.Next(prim.Count)], t, m_Rng, res);
			Propagate(t, m_Rng, res, 2);
			m_Cache.Clear();
			return res;
		}

		void Move(Sec s, DateTime t, Random r, TickResult res)
		{
			double p;
			if (s.Kind == "bond")
			{
				s.Y = Math.Max(s.Bond.Y0 - 0.003, Math.Min(s.Bond.Y0 + 0.003, s.Y + (r.Next(3) - 1) * 0.00005));
				p = RoundTick(s, BondPrice(s.Bond, s.Y, Today, double.NaN));
			}
			else
			{
				double tick = TickSize(s, s.Last), step = Math.Max(tick, RoundTick(s, s.Last * s.Vol / 300));
				p = s.Last + (r.Next(5) - 2) * step;
				if (Math.Abs(p / s.BasePx - 1) > 0.05) p = s.Last - Math.Sign(p - s.BasePx) * step;
				p = RoundTick(s, p);
			}
			double adv = s.Pd("adv", 100000);
			NewTrade(s, t, p, Math.Max(1, Math.Round(adv / 400 * Math.Exp(r.NextDouble() * 2 - 1))), r.Next(2) == 0 ? "buy" : "sell", res);
			Requote(s, p);
		}

		/// <summary>Records a trade: OHLC, volume, turnover, previous trades, the minute bar, the trade list.</summary>
		public void NewTrade(Sec s, DateTime t, double p, double amt, string side, TickResult res)
		{
			s.Prev2 = s.Prev1; s.Prev1 = s.LastPx; s.LastPx = p;
			if (double.IsNaN(s.Open)) { s.Open = p; s.OpenVol = amt; }
			s.High = double.IsNaN(s.High) ? p : Math.Max(s.High, p);
			s.Low = double.IsNaN(s.Low) ? p : Math.Min(s.Low, p);
			s.UpdTime = t;
			if (amt > 0)
			{
				TradeRec tr = new TradeRec { Time = t, Price = p, Amount = amt, Turnover = p * amt * s.VF, Side = side };
				s.Volume += amt; s.Turnover += tr.Turnover; s.Trades++; s.LastSize = amt; s.TradeTime = t;
				s.TradeList.Add(tr);
			}
			DateTime m = new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, 0);
			Bar b;
			if (!s.Minutes.TryGetValue(m, out b)) s.Minutes[m] = b = new Bar { T = m, O = p, H = p, L = p };
			b.H = Math.Max(b.H, p); b.L = Math.Min(b.L, p); b.C = p; b.V += amt;
			if (res != null) res.Changed.Add(s);
		}

		/// <summary>Rebuilds the five-level book around a price; the quantity at a price is drawn (deterministically) from the
		/// security's daily volume, so an unchanged price level keeps its quantity.</summary>
		void Requote(Sec s, double mid)
		{
			if (double.IsNaN(mid) || mid <= 0) { for (int i = 0; i < 5; i++) s.Bid[i] = s.Ask[i] = s.BidQ[i] = s.AskQ[i] = double.NaN; return; }
			double tick = TickSize(s, mid), q = s.IsDerivative ? 20 : s.Pd("adv", 100000) / 100;
			double b = Math.Floor(mid / tick + 1e-9) * tick, a = Math.Ceiling(mid / tick - 1e-9) * tick;
			if (a - b < tick / 2) { if (Uni(s.Sym, (long)Math.Round(mid / tick)) < 0.5) b -= tick; else a += tick; }
			for (int i = 0; i < 5; i++)
			{
				s.Bid[i] = Math.Round(b - i * tick, 6); s.Ask[i] = Math.Round(a + i * tick, 6);
				s.BidQ[i] = Math.Max(1, Math.Round(q * (0.3 + Uni(s.Sym + "b", (long)Math.Round(s.Bid[i] / tick))) * (1 + i * 0.4)));
				s.AskQ[i] = Math.Max(1, Math.Round(q * (0.3 + Uni(s.Sym + "a", (long)Math.Round(s.Ask[i] / tick))) * (1 + i * 0.4)));
				if (s.Bid[i] <= 0) s.Bid[i] = s.BidQ[i] = double.NaN;
			}
		}

		void Propagate(DateTime t, Random r, TickResult res, int derivTrades)
		{
			foreach (Sec ix in All.Where(x => x.Kind == "index"))
			{
				double v = Math.Round(IndexValue(ix, s => s.Last), 2);
				if (v != ix.LastPx) { NewTrade(ix, t, v, 0, "", res); ix.Volume = Members(ix).Sum(m => m.Turnover); ix.Turnover = ix.Volume; }
			}
			List<Sec> ders = All.Where(x => x.IsDerivative && res.Changed.Contains(x.Und)).ToList();
			foreach (Sec o in ders) { Requote(o, Theo(o, t)); o.UpdTime = t; res.Changed.Add(o); }
			List<Sec> tradable = All.Where(x => x.IsDerivative && !double.IsNaN(x.Bid[0]) && x.Expiry >= Today && InSession(x, t)).ToList();
			for (int i = 0; i < derivTrades && tradable.Count > 0; i++)
			{
				Sec o = tradable[r.Next(tradable.Count)];
				bool buy = r.Next(2) == 0;
				NewTrade(o, t, buy ? o.Ask[0] : o.Bid[0], 1 + r.Next(20), buy ? "buy" : "sell", res);
			}
			if (res.Changed.Any(x => x.Kind == "bond")) RefitCurves(t, res);
			MatchOrders(t, res);
		}

		public IEnumerable<Sec> Members(Sec ix) { List<string> l; return Lists.TryGetValue(ix.Ps("members"), out l) ? l.Select(Get) : Enumerable.Empty<Sec>(); }

		/// <summary>Capitalisation-weighted index, scaled so yesterday's member closes give the index's base value.</summary>
		public double IndexValue(Sec ix, Func<Sec, double> price)
		{
			double b = Members(ix).Sum(m => m.Pd("shares") * m.BasePx), c = Members(ix).Sum(m => m.Pd("shares") * price(m));
			return ix.Pd("price") * c / b;
		}

		// ---- option arithmetic ----
		public static double Ncdf(double x)
		{
			double z = Math.Abs(x) / Math.Sqrt(2), t = 1 / (1 + 0.5 * z);
			double r = t * Math.Exp(-z * z - 1.26551223 + t * (1.00002368 + t * (0.37409196 + t * (0.09678418 + t * (-0.18628806 + t * (0.27886807 + t * (-1.13520398 + t * (1.48851587 + t * (-0.82215223 + t * 0.17087277)))))))));
			return x >= 0 ? 1 - r / 2 : r / 2;
		}
		public static double Npdf(double x) { return Math.Exp(-x * x / 2) / Math.Sqrt(2 * Math.PI); }

		public static double BS(bool call, double S, double K, double T, double r, double v)
		{
			if (T <= 0 || v <= 0) return Math.Max(0, call ? S - K : K - S);
			double sq = v * Math.Sqrt(T), d1 = (Math.Log(S / K) + (r + v * v / 2) * T) / sq, d2 = d1 - sq;
			return call ? S * Ncdf(d1) - K * Math.Exp(-r * T) * Ncdf(d2) : K * Math.Exp(-r * T) * Ncdf(-d2) - S * Ncdf(-d1);
		}

		public static double ImpliedVol(bool call, double price, double S, double K, double T, double r)
		{
			if (!(price > 0) || T <= 0 || price <= BS(call, S, K, T, r, 0.001) || price >= BS(call, S, K, T, r, 5)) return double.NaN;
			double lo = 0.001, hi = 5;
			for (int i = 0; i < 80; i++) { double m = (lo + hi) / 2; if (BS(call, S, K, T, r, m) > price) hi = m; else lo = m; }
			return (lo + hi) / 2;
		}

		public double Years(Sec o, DateTime t) { return Math.Max(0, (o.Expiry.Add(CloseTime(o)) - t).TotalDays / 365.0); }
		public double ModelVol(Sec o, double S, double T)
		{
			return Math.Max(0.05, o.Vol + o.Skew * Math.Log(o.Strike / (S * Math.Exp(Interest * T))));
		}
		public double Theo(Sec o, DateTime t) { return Theo(o, t, o.Und == null ? double.NaN : o.Und.Last); }
		public double Theo(Sec o, DateTime t, double S)
		{
			double T = Years(o, t);
			if (o.Kind == "future") return S * Math.Exp(Interest * T);
			return BS(o.IsCall, S, o.Strike, T, Interest, ModelVol(o, S, T)) * (o.Kind == "warrant" ? o.Mult : 1);
		}

		/// <summary>Value of one unit under margin scenario n (1..44: the underlying +-0..10% with sigma +-5 points; 43/44: +-20% with double sigma), minus today's value, times the multiplier.</summary>
		double Scenario(Sec o, int n)
		{
			double S = o.Und.Last, T = Years(o, Today.AddMinutes((int)Now.TimeOfDay.TotalMinutes)), sigma = o.Kind == "future" ? o.Vol : ModelVol(o, S, T);
			double ch = 0.1 * ((n + 1) / 4), sch = n % 2 == 1 ? 1 : -1;
			if ((n - 3) % 4 > 1) ch = -ch;
			if (n >= 43) { ch = n == 43 ? 2 : -2; sch = 0; sigma *= 2; }
			double S2 = S * (1 + ch * 10 / 100.0), v2 = Math.Max(0.01, sigma + sch * 5 / 100.0);
			double p0 = o.Kind == "future" ? S * Math.Exp(Interest * T) : BS(o.IsCall, S, o.Strike, T, Interest, sigma);
			double p1 = o.Kind == "future" ? S2 * Math.Exp(Interest * T) : BS(o.IsCall, S2, o.Strike, T, Interest, v2);
			return (p1 - p0) * o.Mult;
		}

		// ---- field values ----
		/// <summary>The value of a field as the protocol's invariant string ("" for no value).</summary>
		public string ValueString(Sec s, FieldDef f, Ctx c)
		{
			bool cacheable = !f.Account;
			string key = s.Sym + "|" + f.Key, v;
			if (cacheable && m_Cache.TryGetValue(key, out v)) return v;
			v = Format(Value(s, f, c ?? new Ctx()));
			if (cacheable) m_Cache[key] = v;
			return v;
		}

		public static string Format(object v)
		{
			if (v == null) return "";
			if (v is double) { double d = (double)v; return double.IsNaN(d) || double.IsInfinity(d) ? "" : Math.Round(d, 8).ToString("0.########", Inv); }
			if (v is DateTime) { DateTime d = (DateTime)v; return d == DateTime.MinValue ? "" : d.ToString("yyyy-MM-dd HH:mm:ss", Inv); }
			if (v is bool) return (bool)v ? "True" : "False";
			return Convert.ToString(v, Inv);
		}

		static double Pcg(double x, double b) { return b > 0 ? x / b - 1 : double.NaN; }
		static double Lvl(string f, string stem) { string n = f.Substring(stem.Length).Replace("_pcg", "").Replace("_nis", ""); return n == "" ? 1 : n[0] - '0'; }

		public object Value(Sec s, FieldDef fd, Ctx c)
		{
			if (fd.Account)
			{
				if (string.IsNullOrEmpty(c.Account)) throw new FieldError("!error!context invalid for field");
				return AccountValue(s, fd, c);
			}
			string f = fd.Symbol.ToLowerInvariant();
			DateTime now = Now;
			switch (f)
			{
				case "symbol": return s.Sym;
				case "name": return s.Name;
				case "official_symbol": return s.P["tkr"] != null ? s.Ps("tkr") : s.Sym;
				case "official_symbol_eng": return s.Eng;
				case "sec_type_code":
					switch (s.Kind)
					{
						case "share": return 41; case "index": return 15; case "option": return 44; case "future": return 45;
						case "fund": return 46; case "warrant": return 47; case "foreign": return 49; case "param": return 57;
						case "currency": return (int)s.Pd("code");
						default: return s.Bond.Coupon == 0 ? 35 : 42;
					}
				case "xcode": return IsDividendDay(s, Today) ? "אקס דיבידנד" : s.Bond != null && s.Bond.Flows.Any(x => x.Date.AddDays(-10) == Today) ? "אקס ריבית" : "";
				case "issuer_num": return s.P["issuer"] == null ? null : (object)(int)s.P["issuer"];
				case "sector": return s.Kind == "option" || s.Kind == "future" ? "מעוף" : s.Kind == "fund" ? s.Ps("primary") : s.Ps("sector");
				case "sec_note": return s.Ps("note");
				case "last": case "lasttrade": case "last_known": return s.Last;
				case "base": return s.BasePx;
				case "open": return s.Open;
				case "high": return s.High;
				case "low": return s.Low;
				case "close": return now.TimeOfDay >= CloseTime(s) ? s.LastPx : double.NaN;
				case "change": return s.Last - s.BasePx;
				case "percentchange": return Pcg(s.Last, s.BasePx);
				case "last_known_pcg": case "ast_known_pcg": return Pcg(s.Last, s.BasePx);
				case "open_pcg": return Pcg(s.Open, s.BasePx);
				case "high_pcg": return Pcg(s.High, s.BasePx);
				case "low_pcg": return Pcg(s.Low, s.BasePx);
				case "close_pcg": return now.TimeOfDay >= CloseTime(s) ? Pcg(s.LastPx, s.BasePx) : double.NaN;
				case "prevtrade": return s.Prev1;
				case "prevprevtrade": return s.Prev2;
				case "last1_pcg": return Pcg(s.Prev1, s.BasePx);
				case "last2_pcg": return Pcg(s.Prev2, s.BasePx);
				case "average_rate": return s.Volume > 0 && s.Kind != "index" ? s.Turnover / s.Volume / s.VF : double.NaN;
				case "average_rate_pcg": return s.Volume > 0 && s.Kind != "index" ? Pcg(s.Turnover / s.Volume / s.VF, s.BasePx) : double.NaN;
				case "volume": return s.Kind == "index" ? double.NaN : s.Volume;
				case "value": return s.Turnover;
				case "tradescount": return s.Trades;
				case "updatetime": return s.UpdTime;
				case "lasttradetime": return s.TradeTime;
				case "last_rate_date": return !double.IsNaN(s.LastPx) ? Today : PrevTradingDay(s, Today);
				case "last_trans_size": return s.Trades > 0 ? s.LastSize : double.NaN;
				case "open_vol": return s.OpenVol;
				case "close_vol": return now.TimeOfDay >= CloseTime(s) && s.Minutes.Count > 0 ? s.Minutes.Values[s.Minutes.Count - 1].V : double.NaN;
				case "market_value":
					if (s.Kind == "index") return Members(s).Sum(m => m.Last * m.Pd("shares") * m.VF);
					if (s.Kind == "bond") return s.Last / 100 * s.Pd("capital");
					return s.Last * s.Pd(s.Kind == "fund" ? "units" : "shares") * s.VF;
				case "listed_capital": return s.Pd(s.Kind == "bond" ? "capital" : s.Kind == "fund" ? "units" : "shares");
				case "max_fluctuation": case "min_fluctuation": case "max_open_rate": case "min_open_rate":
					{
						if (!s.HasBook || s.IsDerivative) return double.NaN;
						double lim = (s.Kind == "bond" ? 0.05 : 0.1) * (f.Contains("open") ? 0.5 : 1);
						return RoundTick(s, s.BasePx * (1 + (f.StartsWith("max") ? lim : -lim)));
					}
				case "max_size_rezef": return s.HasBook ? (s.IsDerivative ? 1000 : Math.Round(s.Pd("adv", 100000) / 5)) : double.NaN;
				case "min_size_rezef": return s.HasBook ? 1.0 : double.NaN;
				case "trade_status_break": return "לא";
				case "trade_status_stage":
					{
						TimeSpan tod = now.TimeOfDay;
						if (!IsTradingDay(s, Today)) return "אין מסחר";
						return tod < OpenTime(s) ? "טרום פתיחה" : tod < CloseTime(s) - TimeSpan.FromMinutes(10) ? "מסחר רציף" : tod < CloseTime(s) ? "טרום נעילה" : "לאחר נעילה";
					}
				case "jumbo": return s.HasBook ? Math.Ceiling(1200000 / (s.Last * s.VF)) : double.NaN;
				case "quantity_difference": return s.HasBook ? s.BidQ.Where(x => !double.IsNaN(x)).Sum() - s.AskQ.Where(x => !double.IsNaN(x)).Sum() : double.NaN;
				case "fund_manager": return s.Ps("manager");
				case "fund_primary_sector": return s.Ps("primary");
				case "fund_secondary_sector": return s.Ps("secondary");
				case "fund_super_title": return s.Ps("super");
			}
			if (s.Kind == "fund" && (f == "bid" || f == "ask")) return f == "bid" ? s.Last : s.Last * (1 - s.Pd("exitfee", 0));   // buy and redemption prices
			if (s.HasBook && (f.StartsWith("bid") || f.StartsWith("ask")))
			{
				bool bid = f.StartsWith("bid");
				int lv = (int)Lvl(f, f.StartsWith("bidq") || f.StartsWith("askq") ? f.Substring(0, 4) : f.Substring(0, 3)) - 1;
				if (lv < 0 || lv > 4) return null;
				double px = bid ? s.Bid[lv] : s.Ask[lv], q = bid ? s.BidQ[lv] : s.AskQ[lv];
				if (f.EndsWith("_pcg")) return Pcg(px, s.BasePx);
				if (f.EndsWith("_nis")) return px * q * s.VF;
				return f.Length > 3 && f[3] == 'q' ? q : px;
			}
			if (s.Bond != null) { object v = BondValue(s, f); if (v != null) return v; }
			if (s.IsDerivative) return DerivValue(s, f);
			return null;
		}

		object DerivValue(Sec o, string f)
		{
			DateTime now = Now;
			now = now.AddSeconds(-now.Second).AddMilliseconds(-now.Millisecond);
			double S = o.Und.Last, T = Years(o, now), r = Interest, sig = ModelVol(o, S, T), K = o.Strike;
			// the market price: the book's middle when both sides exist, else the last trade, else the model
			double last = o.Last, mkt = !double.IsNaN(o.Bid[0]) && !double.IsNaN(o.Ask[0]) ? (o.Bid[0] + o.Ask[0]) / 2 : o.Trades > 0 ? o.LastPx : Theo(o, now);
			bool fut = o.Kind == "future";
			double sq = sig * Math.Sqrt(Math.Max(T, 1e-9)), d1 = (Math.Log(S / K) + (r + sig * sig / 2) * T) / sq, d2 = d1 - sq;
			Sec par = Get(o.Parity);
			Func<Sec, double> mid = x => x == null ? double.NaN : !double.IsNaN(x.Bid[0] + x.Ask[0]) ? (x.Bid[0] + x.Ask[0]) / 2 : x.Last;
			double C = o.IsCall ? mkt : mid(par), Pp = o.IsCall ? mid(par) : mkt;
			switch (f)
			{
				case "exercise_price_nominal": case "exercise_price_adjusted": return fut ? double.NaN : K;
				case "expiration_date": case "internal_expiration_date_bursa": return o.Expiry;
				case "days_2expiration": case "daystillexp": return (o.Expiry - Today).Days;
				case "years_2expiration": return T;
				case "iscall": return fut ? null : (object)o.IsCall;
				case "parityoption": case "underlying_synthetic_put": return o.Parity;
				case "underlying_name": case "convertbasename": return o.Und.Name;
				case "underlying_last_rate": case "convertbaserate": return S;
				case "underlying_last_pcg": return Pcg(S, o.Und.BasePx);
				case "underlying_bid": return o.Und.HasBook ? o.Und.Bid[0] : double.NaN;
				case "underlying_ask": return o.Und.HasBook ? o.Und.Ask[0] : double.NaN;
				case "underlying_mult": case "internal_underlyine_mult": case "convert_ratio": return o.Mult;
				case "underlying_turnover_nis": return o.Und.Turnover;
				case "internal_symbol": return o.Und.Sym;
				case "interest_bs": return r;
				case "open_pos": return Math.Round(2000 * Uni(o.Sym, 1) * Math.Exp(-Math.Abs(Math.Log(K / S)) * 8)) + o.Volume / 2;
				case "open_pos_pcg": { double y = Math.Round(2000 * Uni(o.Sym, 1) * Math.Exp(-Math.Abs(Math.Log(K / S)) * 8)); return y > 0 ? (o.Volume / 2) / y : double.NaN; }
				case "implied_interest":
					if (fut) return T > 0 ? Math.Log(mkt / S) / T : double.NaN;
					return T > 0 && S - C + Pp > 0 ? Math.Log(K / (S - C + Pp)) / T : double.NaN;
				case "implied_underlying": return fut ? mkt * Math.Exp(-r * T) : C - Pp + K * Math.Exp(-r * T);
			}
			if (fut)
			{
				if (f == "bs_price") return S * Math.Exp(r * T);
				if (f == "bs_price_diff") return last - S * Math.Exp(r * T);
				if (f.StartsWith("margin")) return MarginValue(o, f);
				return null;
			}
			double theo = BS(o.IsCall, S, K, T, r, sig) * (o.Kind == "warrant" ? o.Mult : 1), delta = o.IsCall ? Ncdf(d1) : Ncdf(d1) - 1;
			switch (f)
			{
				case "bs_price": return theo;
				case "bs_price_diff": return last - theo;
				case "bs_price_gap_pcg": return Pcg(last, theo);
				case "std_bs": return sig;
				case "iv": case "convertbaseiv": return ImpliedVol(o.IsCall, mkt / (o.Kind == "warrant" ? o.Mult : 1), S, K, T, r);
				case "iv_future":
					{
						// Black-76 on the forward implied by put-call parity of this strike.
						double F = (C - Pp) * Math.Exp(r * T) + K;
						return F > 0 ? ImpliedVol(o.IsCall, mkt * Math.Exp(r * T), F, K, T, 0) : double.NaN;
					}
				case "delta": return delta;
				case "delta50": return Math.Abs(Math.Abs(delta) - 0.5);
				case "gamma": return Npdf(d1) / (S * sq);
				case "vega": return S * Npdf(d1) * Math.Sqrt(T) / 100;
				case "theta": return (-S * Npdf(d1) * sig / (2 * Math.Sqrt(Math.Max(T, 1e-9))) + (o.IsCall ? -1 : 1) * r * K * Math.Exp(-r * T) * Ncdf(o.IsCall ? d2 : -d2)) / 365;
				case "omega": return theo > 0 ? delta * S / theo : double.NaN;
				case "naive_value": return Math.Max(0, o.IsCall ? S - K : K - S);
				case "premia": return last - Math.Max(0, o.IsCall ? S - K : K - S);
				case "convertpremium": return S > 0 ? (last / o.Mult + K) / S - 1 : double.NaN;
				case "cp_parity": return C - Pp - (S - K * Math.Exp(-r * T));
				case "underlying_synthetic_buy": case "underlying_synthetic_sell":
					{
						if (par == null) return double.NaN;
						Sec call = o.IsCall ? o : par, put = o.IsCall ? par : o;
						return f.EndsWith("buy") ? K + call.Ask[0] - put.Bid[0] : K + call.Bid[0] - put.Ask[0];
					}
				case "underlying_synthetic_buy_amount": case "underlying_synthetic_sell_amount":
					{
						if (par == null) return double.NaN;
						Sec call = o.IsCall ? o : par, put = o.IsCall ? par : o;
						return f.Contains("buy") ? Math.Min(call.AskQ[0], put.BidQ[0]) : Math.Min(call.BidQ[0], put.AskQ[0]);
					}
			}
			if (f.StartsWith("margin")) return MarginValue(o, f);
			return null;
		}

		object MarginValue(Sec o, string f)
		{
			int n;
			if (f == "margin_max") return Enumerable.Range(1, 44).Max(i => Math.Abs(Scenario(o, i)));
			return int.TryParse(f.Substring(6), out n) && n >= 1 && n <= 44 ? (object)Scenario(o, n) : null;
		}
	}
}
