// Stand-in for the maker's web server (the core's CoreRoot): an HttpListener on 127.0.0.1 answering the pages per
// security that ApplicationOptions names (…PageNew: HistoricData.html, LeketGeneral.html, LeketBalance.html,
// LeketHolder.html, FundComposition.html, FundGeneral.html, FundDisclosure.html, AssetFunds(Managers).html,
// AssetProvidentFunds(Managers).html, ProvidentFundComposition.html) and the portfolio sensitivity (SensivityChart),
// for ?seccode=<symbol> (&context=account:N), from the core stand-in's data and data/webpages.json. Pages are plain
// HTML: the embedded browser's links of the "aie:" scheme go back to the program (opendetails, exportexcel, button=),
// and the element "ppd.load" is where the program puts its own template. Also the core's "hodek" answer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs.CoreServer
{
	class WebServer
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		readonly Market m_Market;
		readonly HttpListener m_Listener = new HttpListener();
		readonly JObject m_Data;

		WebServer(Market m)
		{
			m_Market = m;
			string f = Path.Combine(CoreStandIn.DataFolder, "webpages.json");
			m_Data = File.Exists(f) ? JObject.Parse(File.ReadAllText(f)) : new JObject();
		}

		/// <summary>Serves the pages on http://127.0.0.1:port/ (a port in use is reported, not thrown).</summary>
		public static WebServer Start(Market m, int port)
		{
			var w = new WebServer(m);
			try
			{
				w.m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				w.m_Listener.Start();
			}
			catch (Exception e) { Console.Error.WriteLine("web stand-in: port " + port + ": " + e.Message); return null; }
			new Thread(w.Loop) { IsBackground = true, Name = "web stand-in" }.Start();
			return w;
		}

		void Loop()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext c;
				try { c = m_Listener.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Answer(c));
			}
		}

		void Answer(HttpListenerContext c)
		{
			string html;
			int status = 200;
			try
			{
				string page = Path.GetFileNameWithoutExtension(c.Request.Url.AbsolutePath.Trim('/')).ToLowerInvariant();
				string sym = (c.Request.QueryString["seccode"] ?? "").Split('{')[0].Trim();
				lock (m_Market.Sync) html = Page(page, sym, c.Request.QueryString["context"] ?? "");
				if (html == null) { status = 404; html = Doc("דף לא נמצא", "<p>אין דף " + Enc(c.Request.Url.AbsolutePath) + "</p>"); }
			}
			catch (Exception e) { status = 500; html = Doc("שגיאה", "<p>" + Enc(e.Message) + "</p>"); }
			byte[] b = Encoding.UTF8.GetBytes(html);
			try
			{
				c.Response.StatusCode = status;
				c.Response.ContentType = "text/html; charset=utf-8";
				c.Response.ContentLength64 = b.Length;
				c.Response.OutputStream.Write(b, 0, b.Length);
				c.Response.Close();
			}
			catch (Exception) { }
		}

		#region pages
		string Page(string page, string sym, string context)
		{
			Market m = m_Market;
			if (page == "sensivitychart") return Sensitivity(context);
			if (page == "accountstatus") return Doc("מצב חשבון", m.AccountStatusHtml(context));
			Sec s = m.Get(sym);
			if (s == null) return Doc("נייר לא ידוע", "<p>אין נייר " + Enc(sym) + "</p>");
			string title = s.Name + " (" + s.Sym + ")";
			switch (page)
			{
				case "historicdata":
					{
						Daily d = m.GetDaily(s);
						var rows = Enumerable.Range(Math.Max(0, d.D.Length - 30), Math.Min(30, d.D.Length)).Reverse()
							.Select(i => new[] { d.D[i].ToString("dd/MM/yyyy", Inv), N(d.O[i]), N(d.H[i]), N(d.L[i]), N(d.C[i]), N(i > 0 ? (d.C[i] / d.C[i - 1] - 1) * 100 : double.NaN), N(d.V[i]) });
						return Doc("פרטים היסטוריים - " + title, Table(new[] { "תאריך", "פתיחה", "גבוה", "נמוך", "נעילה", "% שינוי", "מחזור" }, rows));
					}
				case "leketgeneral":
					return Doc("לקט כללי - " + title, Fields(s, "name", "official_symbol_eng", "sector", "issuer_num", "Last", "base", "PercentChange", "High", "Low", "market_value", "listed_capital", "Volume", "value"));
				case "leketbalance":
					{
						double eps = s.Pd("eps"), bvps = s.Pd("bvps"), sh = s.Pd("shares");
						var rows = new List<string[]>
						{
							new[] { "רווח למניה (אג')", N(eps) }, new[] { "הון למניה (אג')", N(bvps) },
							new[] { "רווח נקי (אלפי ש\"ח)", N(eps * sh / 100000) }, new[] { "הון עצמי (אלפי ש\"ח)", N(bvps * sh / 100000) },
							new[] { "מכפיל רווח", N(s.Last / eps) }, new[] { "מכפיל הון", N(s.Last / bvps) }, new[] { "תשואת דיבידנד %", N(s.Pd("div") * 100) },
						};
						return Doc("לקט דוחות כספים - " + title, Table(new[] { "נתון", "ערך" }, rows) + "<p><a href=\"aie:button=פתח דוחות כספיים מלאים\">פתח דוחות כספיים מלאים</a></p>");
					}
				case "leketholder":
					{
						var rows = Arr("holders", s.Sym).Select(h => new[] { Enc((string)h["name"]), Enc((string)h["kind"]), N((double)h["pct"] * 100), N((double)h["pct"] * s.Pd("shares")) });
						var trans = Arr("holdertrans", s.Sym).Select(t => new[] { Enc((string)t["name"]), m.ParseDate(Date((string)t["date"])).ToString("dd/MM/yyyy", Inv), N((double)t["units"]), N((double)t["price"]), N((double)t["units"] * (double)t["price"] / 100) });
						return Doc("אחזקות בעלי עניין - " + title, "<h3>אחזקות</h3>" + Table(new[] { "בעל עניין", "סוג", "% החזקה", "כמות" }, rows)
							+ "<h3>עסקאות בעלי עניין</h3>" + Table(new[] { "בעל עניין", "תאריך", "כמות", "שער", "שווי (ש\"ח)" }, trans));
					}
				case "fundgeneral":
				case "funddisclosure":
					if (s.Kind != "fund") return Doc(title, "<p>הנייר אינו קרן נאמנות</p>");
					return Doc((page == "fundgeneral" ? "מידע כללי לקרן - " : "גילוי נאות - ") + title,
						Fields(s, "name", "fund_manager", "fund_super_title", "fund_primary_sector", "fund_secondary_sector", "Last", "PercentChange", "market_value", "listed_capital")
						+ (page == "funddisclosure" ? "<p>דמי יציאה: " + N(s.Pd("exitfee") * 100) + "%</p><h3>חמש האחזקות הגדולות</h3>" + Composition(FundHoldings(s.Sym).Take(5), FundValue(s)) : ""));
				case "fundcomposition":
					if (s.Kind != "fund") return Doc(title, "<p>הנייר אינו קרן נאמנות</p>");
					return Doc("הרכב קרן - " + title, Composition(FundHoldings(s.Sym), FundValue(s)));
				case "assetfunds":
				case "assetfundsmanagers":
					{
						var funds = ((JObject)m_Data["fundholdings"] ?? new JObject()).Properties().Where(p => p.Value[s.Sym] != null && m.Get(p.Name) != null)
							.Select(p => new { Fund = m.Get(p.Name), Weight = (double)p.Value[s.Sym] }).ToList();
						if (page == "assetfunds")
							return Doc("קרנות המחזיקות בנייר - " + title, Table(new[] { "קרן", "מנהל", "% מנכסי הקרן", "שווי (ש\"ח)" },
								funds.Select(f => new[] { Link(f.Fund), f.Fund.Ps("manager"), N(f.Weight * 100), N(f.Weight * FundValue(f.Fund)) })));
						return Doc("מנהלי קרנות המחזיקים בנייר - " + title, Table(new[] { "מנהל", "מספר קרנות", "שווי (ש\"ח)" },
							funds.GroupBy(f => f.Fund.Ps("manager")).Select(g => new[] { Enc(g.Key), g.Count().ToString(Inv), N(g.Sum(f => f.Weight * FundValue(f.Fund))) })));
					}
				case "assetprovidentfunds":
				case "assetprovidentfundsmanagers":
				case "providentfundcomposition":
					{
						var funds = (m_Data["provident"] ?? new JArray()).Where(p => p["holdings"][s.Sym] != null).ToList();
						if (page == "assetprovidentfunds")
							return Doc("קופות המחזיקות בנייר - " + title, Table(new[] { "קופה", "מנהל", "% מנכסי הקופה", "שווי (ש\"ח)" },
								funds.Select(p => new[] { Enc((string)p["name"]), Enc((string)p["manager"]), N((double)p["holdings"][s.Sym] * 100), N((double)p["holdings"][s.Sym] * (double)p["assets"]) })));
						if (page == "assetprovidentfundsmanagers")
							return Doc("מנהלי קופות המחזיקים בנייר - " + title, Table(new[] { "מנהל", "מספר קופות", "שווי (ש\"ח)" },
								funds.GroupBy(p => (string)p["manager"]).Select(g => new[] { Enc(g.Key), g.Count().ToString(Inv), N(g.Sum(p => (double)p["holdings"][s.Sym] * (double)p["assets"])) })));
						return Doc("הרכב קופות המחזיקות בנייר - " + title, funds.Count == 0 ? "<p>אין נתונים</p>" : string.Concat(funds.Select(p => "<h3>" + Enc((string)p["name"]) + "</h3>"
							+ Composition(((JObject)p["holdings"]).Properties().Select(h => new KeyValuePair<Sec, double>(m.Get(h.Name), (double)h.Value)).Where(h => h.Key != null), (double)p["assets"]))));
					}
			}
			return null;
		}

		/// <summary>The account's holdings and their value when all prices move by -10%, -5%, +5%, +10%.</summary>
		string Sensitivity(string context)
		{
			string acc = context.Trim('{', '}').Split(',').Select(x => x.Split(':')).Where(x => x.Length == 2 && x[0].Trim() == "account").Select(x => x[1].Trim()).FirstOrDefault();
			Account a;
			if (acc == null || !m_Market.Accounts.TryGetValue(acc, out a)) return Doc("רגישות תיק", "<p>לא נבחר חשבון</p>");
			double[] moves = { -0.10, -0.05, 0.05, 0.10 };
			var held = a.Hold.Where(h => h.Value.Amount != 0 && m_Market.Get(h.Key) != null).Select(h => new { S = m_Market.Get(h.Key), V = h.Value.Amount * m_Market.Get(h.Key).Last * m_Market.Get(h.Key).VF }).ToList();
			var rows = held.Select(h => new[] { Link(h.S), N(h.V) }.Concat(moves.Select(x => N(h.V * x))).ToArray()).ToList();
			rows.Add(new[] { "סה\"כ", N(held.Sum(h => h.V)) }.Concat(moves.Select(x => N(held.Sum(h => h.V) * x))).ToArray());
			return Doc("רגישות תיק - חשבון " + Enc(acc), Table(new[] { "נייר", "שווי (ש\"ח)", "-10%", "-5%", "+5%", "+10%" }, rows));
		}

		IEnumerable<KeyValuePair<Sec, double>> FundHoldings(string fund)
		{
			JObject h = (JObject)(m_Data["fundholdings"] ?? new JObject())[fund] ?? new JObject();
			return h.Properties().Select(p => new KeyValuePair<Sec, double>(m_Market.Get(p.Name), (double)p.Value)).Where(p => p.Key != null).OrderByDescending(p => p.Value);
		}

		double FundValue(Sec f) { return f.Last * f.Pd("units") * f.VF; }

		/// <summary>Holdings (security, share of assets) of assets worth total: value and units at today's prices.</summary>
		string Composition(IEnumerable<KeyValuePair<Sec, double>> holdings, double total)
		{
			return Table(new[] { "נייר", "% מהנכסים", "שווי (ש\"ח)", "כמות", "שער" },
				holdings.Select(h => new[] { Link(h.Key), N(h.Value * 100), N(h.Value * total), N(Math.Round(h.Value * total / (h.Key.Last * h.Key.VF))), N(h.Key.Last) }));
		}

		IEnumerable<JToken> Arr(string key, string sym) { return (m_Data[key] ?? new JObject())[sym] ?? new JArray(); }

		static string Date(string rel) { return rel.StartsWith("-") ? DateTime.Today.AddDays(-int.Parse(rel.Trim('-', 'd'), Inv)).ToString("yyyy-MM-dd", Inv) : rel; }

		string Fields(Sec s, params string[] fields)
		{
			return Table(new[] { "שדה", "ערך" }, fields.Select(f => m_Market.Field(f)).Where(f => f != null).Select(f =>
			{
				string v;
				try { v = m_Market.ValueString(s, f, null); } catch (FieldError e) { v = e.Message; }
				double d;
				return new[] { Enc(f.Header), double.TryParse(v, NumberStyles.Float, Inv, out d) ? ((f.Format ?? "").Contains("%") ? d.ToString(f.Format, Inv) : N(d)) : Enc(v) };
			}));
		}
		#endregion

		#region html
		static string Enc(string s) { return WebUtility.HtmlEncode(s ?? ""); }
		static string N(double d) { return double.IsNaN(d) || double.IsInfinity(d) ? "" : Math.Abs(d) >= 1000 ? d.ToString("#,0", Inv) : d.ToString("0.##", Inv); }
		static string Link(Sec s) { return "<a href=\"aie:opendetails(" + s.Sym + ")\">" + Enc(s.Name) + "</a>"; }

		static string Table(string[] head, IEnumerable<string[]> rows)
		{
			var sb = new StringBuilder("<table><tr>");
			foreach (string h in head) sb.Append("<th>").Append(Enc(h)).Append("</th>");
			sb.Append("</tr>");
			int n = 0;
			foreach (string[] r in rows) { n++; sb.Append("<tr>").Append(string.Concat(r.Select(c => "<td>" + c + "</td>"))).Append("</tr>"); }
			return sb.Append("</table>").Append(n == 0 ? "<p>אין נתונים</p>" : "").ToString();
		}

		/// <summary>A page: its title, its body, the program's template place and the export link.</summary>
		static string Doc(string title, string body)
		{
			return "<!DOCTYPE html><html dir=\"rtl\"><head><meta charset=\"utf-8\"><title>" + Enc(title) + "</title></head><body><h2>" + Enc(title) + "</h2>"
				+ body + "<div id=\"ppd.load\"></div><p><a href=\"aie:exportexcel\">ייצוא לאקסל</a></p></body></html>";
		}
		#endregion

		/// <summary>The core's "hodek" answer for a security: its last ten trading days (date, close, % change, volume,
		/// turnover), as day.query's {fields, records}.</summary>
		public static JObject Hodek(Market m, Sec s)
		{
			Daily d = m.GetDaily(s);
			var recs = new JArray();
			for (int i = d.D.Length - 1; i >= Math.Max(0, d.D.Length - 10); i--)
				recs.Add(new JArray(d.D[i].ToString("yyyy-MM-dd", Inv), Market.Format(d.C[i]), i > 0 ? Market.Format(Math.Round((d.C[i] / d.C[i - 1] - 1) * 100, 2)) : "",
					Market.Format(d.V[i]), Market.Format(Math.Round(d.V[i] * d.C[i] * s.VF))));
			return new JObject { ["fields"] = new JArray("date", "close", "change_pcg", "volume", "turnover"), ["records"] = recs };
		}
	}
}
