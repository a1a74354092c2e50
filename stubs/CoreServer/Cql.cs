// Stand-in for the market-data core server: the CQL query language (parser and evaluator) and the open clusters,
// whose changed cells and changed row sets are pushed to the client. A cluster's values go out formatted by each
// column's format (the query's "{fmt:F}" after the column, else the catalogue's), its pushed cells with the stance
// of the raw value ("up", "down", "same"); a "raw" open (one-off fetches) sends the raw invariant values.
//   select f1[:width|:#][{fmt:F}], f2 ... [from] <symbol | list | chain | s1 + s2 ... | {order:all,account:N}# | {trade:all,account:N}# | {holding:all,account:N}#>
//          [where <expr>] [sortby f [asc|desc], ...] [top|bottom n f] [headers none|nototal|onelevel|footer, ...] [context '<ctx>']
// A live cluster of several securities (a list, a chain, an account's rows, or s1 + s2 ...) with a headers clause comes in
// branches as the clause asks: header rows "$h.level.0.branch.<caption as UTF-8 hex>" of the kind of security (level 1)
// and of its sector (level 2), a total row "$f..." after each branch with "footer", and the grand total "$f.0." last;
// "onelevel" gives the sectors alone, "none" no branches, "nototal" no grand total. Header and total rows hold the
// branch's count in "name" and its sums in the whole-number (N0) columns. A query with no headers clause, of one
// security, or a one-off ("raw") fetch gives the securities' rows alone.
// Clauses after the source may come in any order. expr: comparisons (= != <> < > <= >=), f like "<regex>",
// f in (a, b) (two numbers: a range, else a set), and / or / not, parentheses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Stubs.CoreServer
{
	class CqlError : Exception { public CqlError(string m) : base(m) { } }

	class Row { public string Key, Symbol, Name; public Sec Sec; public Ctx Ctx; public List<Row> Of; }

	abstract class Ex { public abstract object Eval(Func<FieldDef, object> get); }

	class Lit : Ex { public object V; public override object Eval(Func<FieldDef, object> get) { return V; } }

	class FieldRef : Ex { public FieldDef F; public override object Eval(Func<FieldDef, object> get) { return get(F); } }

	class Logic : Ex
	{
		public string Op; public Ex L, R;
		public override object Eval(Func<FieldDef, object> get)
		{
			if (Op == "not") return !Cql.Truth(L.Eval(get));
			bool l = Cql.Truth(L.Eval(get));
			return Op == "and" ? l && Cql.Truth(R.Eval(get)) : l || Cql.Truth(R.Eval(get));
		}
	}

	class Cmp : Ex
	{
		public string Op; public Ex L, R; public List<object> Set; public Regex Rx;
		public override object Eval(Func<FieldDef, object> get)
		{
			object a = L.Eval(get);
			if (Rx != null) return a != null && Rx.IsMatch(Market.Format(a));
			if (Set != null)
			{
				double x, lo, hi;
				if (Set.Count == 2 && Cql.Num(Set[0], out lo) && Cql.Num(Set[1], out hi) && Cql.Num(a, out x))
					return x >= Math.Min(lo, hi) && x <= Math.Max(lo, hi);
				return Set.Any(v => Cql.Compare(a, v) == 0);
			}
			int? c = Cql.Compare(a, R.Eval(get));
			if (c == null) return Op == "!=" || Op == "<>" ? a != null : false;
			switch (Op)
			{
				case "=": return c == 0;
				case "!=": case "<>": return c != 0;
				case "<": return c < 0;
				case ">": return c > 0;
				case "<=": return c <= 0;
				default: return c >= 0;
			}
		}
	}

	class Query
	{
		public List<FieldDef> Cols = new List<FieldDef>();
		public List<int> Widths = new List<int>();
		public List<string> Formats = new List<string>();
		public List<string> Source = new List<string>();
		public string Special, SpecialAccount, Context;
		public Ex Where;
		public List<KeyValuePair<FieldDef, bool>> Sort = new List<KeyValuePair<FieldDef, bool>>();
		public int Top = -1;
		public bool Bottom, NoHeaders, NoTotal, OneLevel, Footer, From, Headers;
		public FieldDef TopField;
	}

	class Cql
	{
		static readonly HashSet<string> Clauses = new HashSet<string> { "from", "where", "sortby", "top", "bottom", "headers", "none", "nototal", "context" };
		readonly List<string[]> m_T = new List<string[]>();   // {kind, text}: w word, s string, p punctuation, r {...}#
		readonly Market m_M;
		int m_P;

		Cql(Market m, string text) { m_M = m; Lex(text); }

		void Lex(string s)
		{
			int i = 0;
			while (i < s.Length)
			{
				char c = s[i];
				if (char.IsWhiteSpace(c)) { i++; continue; }
				int st = i;
				if (c == '\'' || c == '"')
				{
					int e = s.IndexOf(c, i + 1);
					if (e < 0) throw new CqlError("!error!syntax unterminated string");
					m_T.Add(new[] { "s", s.Substring(i + 1, e - i - 1) });
					i = e + 1;
				}
				else if (c == '{')
				{
					int e = s.IndexOf('}', i);
					if (e < 0) throw new CqlError("!error!syntax unterminated {");
					i = e + 1;
					if (i < s.Length && s[i] == '#') i++;
					m_T.Add(new[] { "r", s.Substring(st, i - st) });
				}
				else if (char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '$' || c == '-' && i + 1 < s.Length && char.IsDigit(s[i + 1]))
				{
					i++;
					while (i < s.Length && (char.IsLetterOrDigit(s[i]) || "_.@/$".IndexOf(s[i]) >= 0 || s[i] == '-' && char.IsDigit(s[i - 1]) && i + 1 < s.Length && char.IsDigit(s[i + 1]))) i++;
					m_T.Add(new[] { "w", s.Substring(st, i - st) });
				}
				else if (i + 1 < s.Length && new[] { "<=", ">=", "<>", "!=" }.Contains(s.Substring(i, 2)))
				{
					m_T.Add(new[] { "p", s.Substring(i, 2) });
					i += 2;
				}
				else if ("=<>(),+:#".IndexOf(c) >= 0) { m_T.Add(new[] { "p", c.ToString() }); i++; }
				else throw new CqlError("!error!syntax unexpected '" + c + "'");
			}
		}

		string[] Peek { get { return m_P < m_T.Count ? m_T[m_P] : new[] { "", "" }; } }
		bool IsWord(string w) { return Peek[0] == "w" && string.Equals(Peek[1], w, StringComparison.OrdinalIgnoreCase); }
		bool IsP(string p) { return Peek[0] == "p" && Peek[1] == p; }
		string Next() { if (m_P >= m_T.Count) throw new CqlError("!error!syntax unexpected end"); return m_T[m_P++][1]; }
		void Expect(string p) { if (!IsP(p)) throw new CqlError("!error!syntax expected '" + p + "' at '" + Peek[1] + "'"); m_P++; }
		FieldDef FieldOf(string w) { FieldDef f = m_M.Field(w); if (f == null) throw new CqlError("!error!unknown field " + w); return f; }

		public static Query Parse(Market m, string text)
		{
			Cql p = new Cql(m, text);
			Query q = new Query();
			if (!p.IsWord("select")) throw new CqlError("!error!syntax query must start with select");
			p.m_P++;
			do
			{
				if (p.Peek[0] != "w") throw new CqlError("!error!syntax expected a field at '" + p.Peek[1] + "'");
				q.Cols.Add(p.FieldOf(p.Next()));
				int w = -1;
				if (p.IsP(":"))
				{
					p.m_P++;
					string ws = p.Next();
					if (ws == "#") w = 0;
					else if (!int.TryParse(ws, out w)) throw new CqlError("!error!syntax bad width " + ws);
				}
				q.Widths.Add(w);
				string fmt = null;
				if (p.Peek[0] == "r" && Regex.IsMatch(p.Peek[1], @"^\{(fmt|hdr|agg|wavg):"))
					foreach (string kv in p.Next().Trim('{', '}', '#').Split(','))
						if (kv.StartsWith("fmt:")) fmt = Uri.UnescapeDataString(kv.Substring(4));
				q.Formats.Add(fmt);
			} while (p.IsP(",") && p.m_P++ >= 0);
			while (p.m_P < p.m_T.Count)
			{
				string w = p.Peek[0] == "w" ? p.Peek[1].ToLowerInvariant() : "";
				if (w == "from" || !Clauses.Contains(w) && q.Source.Count == 0 && q.Special == null)
				{
					if (w == "from") p.m_P++;
					q.From = true;
					// "from" with nothing after it (a client's empty item list) gives no rows
					if (p.m_P >= p.m_T.Count || p.Peek[0] == "w" && Clauses.Contains(p.Peek[1].ToLowerInvariant())) continue;
					if (p.Peek[0] == "r")
					{
						Ctx c = Ctx.Parse(p.Next());
						string kind = p.m_T[p.m_P - 1][1].ToLowerInvariant();
						q.Special = kind.Contains("trade:") ? "trade" : kind.Contains("order:") ? "order" : kind.Contains("holding:") ? "holding" : throw new CqlError("!error!syntax unknown source " + kind);
						q.SpecialAccount = c.Account;
						continue;
					}
					do
					{
						if (p.Peek[0] != "w") throw new CqlError("!error!syntax expected a symbol at '" + p.Peek[1] + "'");
						q.Source.Add(p.Next());
					} while (p.IsP("+") && p.m_P++ >= 0);
				}
				else if (w == "where") { p.m_P++; q.Where = p.Or(); }
				else if (w == "sortby")
				{
					p.m_P++;
					do
					{
						FieldDef f = p.FieldOf(p.Next());
						bool desc = p.IsWord("desc");
						if (desc || p.IsWord("asc")) p.m_P++;
						q.Sort.Add(new KeyValuePair<FieldDef, bool>(f, desc));
					} while (p.IsP(",") && p.m_P++ >= 0);
				}
				else if (w == "top" || w == "bottom")
				{
					p.m_P++;
					q.Bottom = w == "bottom";
					if (!int.TryParse(p.Next(), out q.Top)) throw new CqlError("!error!syntax bad count for " + w);
					q.TopField = p.FieldOf(p.Next());
				}
				else if (w == "headers" || w == "none" || w == "nototal")
				{
					if (w == "headers") p.m_P++;
					q.Headers = true;
					while (p.IsWord("none") || p.IsWord("nototal") || p.IsWord("onelevel") || p.IsWord("footer") || p.IsP(","))
					{
						string f = p.Next().ToLowerInvariant();
						if (f == "none") q.NoHeaders = true;
						if (f == "nototal") q.NoTotal = true;
						if (f == "onelevel") q.OneLevel = true;
						if (f == "footer") q.Footer = true;
					}
				}
				else if (w == "context") { p.m_P++; q.Context = p.Next(); }
				else throw new CqlError("!error!syntax unexpected '" + p.Peek[1] + "'");
			}
			if (!q.From) throw new CqlError("!error!syntax no source");
			return q;
		}

		Ex Or() { Ex l = And(); while (IsWord("or")) { m_P++; l = new Logic { Op = "or", L = l, R = And() }; } return l; }
		Ex And() { Ex l = Not(); while (IsWord("and")) { m_P++; l = new Logic { Op = "and", L = l, R = Not() }; } return l; }
		Ex Not() { if (IsWord("not")) { m_P++; return new Logic { Op = "not", L = Not() }; } return Prim(); }

		Ex Prim()
		{
			if (IsP("(")) { m_P++; Ex e = Or(); Expect(")"); return e; }
			Ex l = Operand(true);
			if (IsWord("like"))
			{
				m_P++;
				string rx = Next();
				try { return new Cmp { L = l, Rx = new Regex(rx) }; }
				catch (ArgumentException) { throw new CqlError("!error!syntax bad pattern " + rx); }
			}
			if (IsWord("in"))
			{
				m_P++;
				Expect("(");
				List<object> set = new List<object>();
				do set.Add(((Lit)Operand(false)).V); while (IsP(",") && m_P++ >= 0);
				Expect(")");
				return new Cmp { L = l, Set = set };
			}
			if (Peek[0] == "p" && new[] { "=", "!=", "<>", "<", ">", "<=", ">=" }.Contains(Peek[1]))
			{
				string op = Next();
				return new Cmp { Op = op, L = l, R = Operand(false) };
			}
			return l;
		}

		/// <summary>A number, a quoted string, or a word: a field (required on the left of a comparison), else text such as a date.</summary>
		Ex Operand(bool left)
		{
			string[] t = Peek;
			string v = Next();
			double d;
			if (t[0] == "s") return new Lit { V = v };
			if (t[0] != "w") throw new CqlError("!error!syntax unexpected '" + v + "'");
			if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return new Lit { V = d };
			FieldDef f = m_M.Field(v);
			if (f != null && !(v.Contains("/") || v.Contains("-"))) return new FieldRef { F = f };
			if (left && !v.Contains("/")) throw new CqlError("!error!unknown field " + v);
			return new Lit { V = v };
		}

		// ---- values ----
		public static bool Truth(object o)
		{
			if (o is bool) return (bool)o;
			double d;
			if (Num(o, out d)) return d != 0;
			return o is string && string.Equals((string)o, "true", StringComparison.OrdinalIgnoreCase);
		}

		public static bool Num(object o, out double d)
		{
			d = double.NaN;
			if (o is double || o is int || o is long || o is decimal) d = Convert.ToDouble(o, CultureInfo.InvariantCulture);
			else if (o is string) double.TryParse((string)o, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
			return !double.IsNaN(d);
		}

		static bool Date(object o, out DateTime d)
		{
			d = DateTime.MinValue;
			if (o is DateTime) { d = (DateTime)o; return true; }
			string s = o as string;
			return s != null && (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d) || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
				|| DateTime.TryParseExact(s, new[] { "d/M/yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d));
		}

		/// <summary>Dates as dates, numbers as numbers, else text ignoring case; null when either side has no value.</summary>
		public static int? Compare(object a, object b)
		{
			if (a == null || b == null || "".Equals(a) || "".Equals(b)) return null;
			DateTime da, db;
			double x, y;
			if (a is DateTime || b is DateTime) return Date(a, out da) && Date(b, out db) ? da.CompareTo(db) : (int?)null;
			if (Num(a, out x) && Num(b, out y)) return x.CompareTo(y);
			if (a is double || b is double) return null;
			return string.Compare(Market.Format(a), Market.Format(b), StringComparison.OrdinalIgnoreCase);
		}

		static object Val(Market m, Row r, FieldDef f)
		{
			if (r.Sec == null) return null;
			try { return m.Value(r.Sec, f, r.Ctx); }
			catch (FieldError) { return null; }
		}

		/// <summary>The rows of a query now: source, where, sortby, then top/bottom (per group of the first sort key when there are several keys).</summary>
		public static List<Row> Rows(Market m, Query q, Ctx ctx)
		{
			List<Row> rows = new List<Row>();
			if (q.Special != null)
			{
				string acc = q.SpecialAccount ?? ctx.Account;
				if (q.Special == "order")
					foreach (Order o in m.Orders.Where(x => x.Account == acc))
						rows.Add(new Row { Key = "o" + o.Id, Symbol = o.Symbol + "{account:" + acc + ",type:order,id:" + o.Id + "}", Sec = m.Get(o.Symbol), Ctx = new Ctx { Account = acc, Ord = o } });
				else if (q.Special == "holding")
				{
					Account a;
					if (acc != null && m.Accounts.TryGetValue(acc, out a))
						foreach (var h in a.Hold.Where(x => x.Value.Amount + x.Value.SimAmount != 0 && m.Get(x.Key) != null))
							rows.Add(new Row { Key = "h" + h.Key, Symbol = h.Key + "{account:" + acc + "}", Sec = m.Get(h.Key), Ctx = new Ctx { Account = acc } });
				}
				else
					foreach (AccTrade t in m.AccTrades.Where(x => x.Account == acc))
						rows.Add(new Row { Key = "t" + t.Id, Symbol = t.Symbol + "{account:" + acc + ",type:trade,id:" + t.Id + "}", Sec = m.Get(t.Symbol), Ctx = new Ctx { Account = acc, Trd = t } });
			}
			else
			{
				foreach (string src in q.Source)
				{
					List<string> l;
					if (m.Lists.TryGetValue(src, out l) && m.Get(src) == null)
						rows.AddRange(l.Select(s => new Row { Key = s, Symbol = s, Sec = m.Get(s), Ctx = ctx }));
					else if (m.Get(src) != null)
						rows.Add(new Row { Key = src, Symbol = src, Sec = m.Get(src), Ctx = ctx });
					else if (q.Source.Count == 1)
						throw new CqlError("!error!unknown symbol " + src);
					else
						rows.Add(new Row { Key = src, Symbol = src, Ctx = ctx });
				}
			}
			foreach (Row r in rows) r.Name = r.Sec == null ? "" : r.Sec.Name;
			if (q.Where != null)
				rows = rows.Where(r => r.Sec != null && Truth(q.Where.Eval(f => Val(m, r, f)))).ToList();
			if (q.Sort.Count > 0)
			{
				Dictionary<Row, object[]> keys = rows.ToDictionary(r => r, r => q.Sort.Select(k => Val(m, r, k.Key)).ToArray());
				Comparison<Row> cmp = (a, b) =>
				{
					for (int i = 0; i < q.Sort.Count; i++)
					{
						object x = keys[a][i], y = keys[b][i];
						int? c = Compare(x, y);
						if (c == null) c = Compare(x, x) == null ? (Compare(y, y) == null ? 0 : 1) : -1;
						else if (q.Sort[i].Value) c = -c;
						if (c != 0) return c.Value;
					}
					return 0;
				};
				rows = rows.Select((r, i) => new { r, i }).OrderBy(x => x.r, Comparer<Row>.Create(cmp)).ThenBy(x => x.i).Select(x => x.r).ToList();
			}
			if (q.Top >= 0)
			{
				Func<Row, string> group = r => q.Sort.Count >= 2 ? Market.Format(Val(m, r, q.Sort[0].Key)) : "";
				HashSet<Row> keep = new HashSet<Row>();
				foreach (IGrouping<string, Row> g in rows.GroupBy(group))
				{
					List<Row> withVal = g.Where(r => Compare(Val(m, r, q.TopField), 0.0) != null || Val(m, r, q.TopField) is string).ToList();
					Comparer<object> c = Comparer<object>.Create((x, y) => Compare(x, y) ?? 0);
					IEnumerable<Row> sel = q.Bottom ? withVal.OrderBy(r => Val(m, r, q.TopField), c) : withVal.OrderByDescending(r => Val(m, r, q.TopField), c);
					foreach (Row r in sel.Take(q.Top)) keep.Add(r);
				}
				rows = rows.Where(keep.Contains).ToList();
			}
			return rows;
		}

		static readonly Dictionary<string, string> KindNames = new Dictionary<string, string>
		{
			{ "share", "מניות" }, { "bond", "אג\"ח" }, { "option", "אופציות" }, { "future", "חוזים" }, { "fund", "קרנות נאמנות" },
			{ "currency", "מט\"ח" }, { "foreign", "ניירות זרים" }, { "warrant", "כתבי אופציה" }, { "index", "מדדים" },
		};

		/// <summary>The rows in their branches with header and total rows, as the query's headers options ask (see the top).</summary>
		public static List<Row> Branches(Market m, Query q, List<Row> rows)
		{
			bool several = q.Special != null || q.Source.Count > 1 || q.Source.Count == 1 && m.Get(q.Source[0]) == null;
			if (!several || !q.Headers) return rows;
			FieldDef sectorField = m.Field("sector");
			Func<Row, string> kind = r => r.Sec == null ? "" : KindNames.TryGetValue(r.Sec.Kind, out string k) ? k : r.Sec.Kind;
			Func<Row, string> sector = r => sectorField == null ? "" : Market.Format(Val(m, r, sectorField));
			List<Row> res = new List<Row>();
			Action<string, int, List<Row>, Action> branch = (caption, level, members, inner) =>
			{
				if (caption == "") { inner(); return; }
				string hex = BitConverter.ToString(System.Text.Encoding.UTF8.GetBytes(caption)).Replace("-", "");
				res.Add(new Row { Key = "h" + level + hex, Symbol = "$h." + level + ".0.branch." + hex, Name = caption, Of = members });
				inner();
				if (q.Footer) res.Add(new Row { Key = "f" + level + hex, Symbol = "$f." + level + "." + hex, Name = caption, Of = members });
			};
			if (q.NoHeaders)
				res.AddRange(rows);
			else if (q.OneLevel)
				foreach (IGrouping<string, Row> g in rows.GroupBy(r => { string sec = sector(r); return sec != "" ? sec : kind(r); }))
					branch(g.Key, 1, g.ToList(), () => res.AddRange(g));
			else
				foreach (IGrouping<string, Row> k in rows.GroupBy(kind))
					branch(k.Key, 1, k.ToList(), () =>
					{
						foreach (IGrouping<string, Row> g in k.GroupBy(sector))
							branch(g.Key, 2, g.ToList(), () => res.AddRange(g));
					});
			if (!q.NoTotal) res.Add(new Row { Key = "t", Symbol = "$f.0.", Name = "סה\"כ", Of = rows });
			return res;
		}

		/// <summary>A header or total row's value of a column: the count of its securities in "name", the sum of a whole-number
		/// (N0) column, else empty.</summary>
		public static string Aggregate(Market m, Row r, FieldDef f)
		{
			List<Row> secs = r.Of.Where(x => x.Sec != null).ToList();
			if (string.Equals(f.Symbol, "name", StringComparison.OrdinalIgnoreCase)) return secs.Count.ToString(CultureInfo.InvariantCulture);
			if (f.Format != "N0") return "";
			double sum = 0, d;
			bool any = false;
			foreach (Row x in secs)
				if (Num(Val(m, x, f), out d) && !double.IsInfinity(d)) { sum += d; any = true; }
			return any ? Market.Format(sum) : "";
		}
	}

	/// <summary>An open cluster: evaluated on open and after every market step; pushes what changed.</summary>
	class ClusterState
	{
		public int Cid;
		public Query Q;
		public Ctx Ctx;
		public bool Raw;
		List<string> m_Keys = new List<string>();
		List<string[]> m_Vals = new List<string[]>(), m_Shown = new List<string[]>();

		public ClusterState(Market m, int cid, string cql, string context, bool raw = false)
		{
			Cid = cid;
			Raw = raw;
			Q = Cql.Parse(m, cql);
			Ctx = Ctx.Parse(string.IsNullOrEmpty(Q.Context) ? context : Q.Context);
			if (Ctx.Account == null) Ctx.Account = Q.SpecialAccount;
			if (Ctx.Account == null && Q.Cols.Any(f => f.Account)) throw new CqlError("!error!context invalid for field");
		}

		JArray Eval(Market m)
		{
			List<Row> rows = Cql.Rows(m, Q, Ctx);
			if (!Raw) rows = Cql.Branches(m, Q, rows);
			m_Keys = rows.Select(r => r.Key).ToList();
			m_Vals = rows.Select(r => Q.Cols.Select(f => Cell(m, r, f)).ToArray()).ToList();
			m_Shown = m_Vals.Select(v => v.Select((x, c) => Raw ? x : Show(x, Q.Cols[c], Q.Formats[c])).ToArray()).ToList();
			return new JArray(rows.Select((r, i) => new JObject { ["symbol"] = r.Symbol, ["name"] = r.Name, ["values"] = new JArray(m_Shown[i]) }));
		}

		/// <summary>A raw invariant value as the format (fmt, else the field's) writes it in the current culture; text,
		/// errors, "" and values of no format or "link" stay as they are ("ext:F": a text field shown with F).</summary>
		public static string Show(string raw, FieldDef f, string fmt)
		{
			fmt = fmt ?? f.Format ?? "";
			if (fmt.StartsWith("ext:")) fmt = fmt.Substring(4);
			if (raw == "" || raw.StartsWith("!") || fmt == "" || fmt == "link") return raw;
			double d;
			DateTime t;
			if (f.Type == "System.DateTime" && DateTime.TryParseExact(raw, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
				return t.ToString(fmt, CultureInfo.CurrentCulture);
			if (f.Type != "System.DateTime" && double.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return d.ToString(fmt, CultureInfo.CurrentCulture);
			return raw;
		}

		static string Stance(string now, string before)
		{
			double a, b;
			if (!double.TryParse(now, NumberStyles.Float, CultureInfo.InvariantCulture, out a) || !double.TryParse(before, NumberStyles.Float, CultureInfo.InvariantCulture, out b) || a == b) return "same";
			return a > b ? "up" : "down";
		}

		static string Cell(Market m, Row r, FieldDef f)
		{
			if (r.Of != null) return Cql.Aggregate(m, r, f);
			if (r.Sec == null) return "";
			try { return m.ValueString(r.Sec, f, r.Ctx); }
			catch (FieldError e) { return e.Message; }
		}

		public JObject Open(Market m)
		{
			JArray cols = new JArray(Q.Cols.Select((f, i) => new JObject { ["symbol"] = f.Key, ["header"] = f.Header, ["width"] = Q.Widths[i] >= 0 ? Q.Widths[i] : f.Width }));
			return new JObject { ["columns"] = cols, ["rows"] = Eval(m) };
		}

		/// <summary>A "rows" push when the set or order of rows changed, else a "cluster" push of the changed cells, else null.</summary>
		public JObject Update(Market m)
		{
			List<string> oldKeys = m_Keys;
			List<string[]> oldVals = m_Vals, oldShown = m_Shown;
			JArray rows = Eval(m);
			if (!oldKeys.SequenceEqual(m_Keys)) return new JObject { ["push"] = "rows", ["cid"] = Cid, ["rows"] = rows };
			JArray cells = new JArray();
			for (int r = 0; r < m_Vals.Count; r++)
				for (int c = 0; c < m_Vals[r].Length; c++)
					if (m_Shown[r][c] != oldShown[r][c])
						cells.Add(new JObject { ["row"] = r, ["col"] = c, ["value"] = m_Shown[r][c], ["prev"] = oldShown[r][c], ["stance"] = Stance(m_Vals[r][c], oldVals[r][c]) });
			return cells.Count == 0 ? null : new JObject { ["push"] = "cluster", ["cid"] = Cid, ["cells"] = cells };
		}
	}
}
