/*
 * Holds a query spec, which Text writes as CQL and Parse reads back, and the latest result of that
 * query. Register stores the thread's SynchronizationContext. Once the cluster is both registered
 * and enabled, Open sends ServerQuery to the core under a fresh id. The reply's rows go through
 * SetRows, and later cell pushes go through UpdateCells. Both write m_Rows, m_Values, m_Cols and
 * m_Last under m_Lock, then post owner callbacks to the stored context. Edits to the spec go
 * through SpecChanged, which reopens a live query only when its server text no longer equals
 * m_SentQuery.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Aoc.Core;
using Newtonsoft.Json.Linq;

namespace Aoc.CoreClient
{
	/// <summary>
	/// A live CQL query: its spec (columns, row sources, filter, sort, top, headers option, context), which ToString writes
	/// as CQL and Parse reads back, and, while registered and enabled, its rows and values from the core, handed to the
	/// Owner as ClusterUpdates on the thread that registered it.
	/// </summary>
	public class ClientCluster
	{
		/// <summary>
		/// Words that start a clause in Parse. Inside a where clause, "top" is kept as part of the
		/// filter.
		/// </summary>
		static readonly string[] s_Keywords = { "select", "from", "where", "sortby", "top", "bottom", "headers", "context" };

		/// <summary>
		/// Guards the four result collections below, which core reply callbacks write while readers
		/// such as GetItems and LastCell read them.
		/// </summary>
		readonly object m_Lock = new object();
		/// <summary>
		/// Open runs only when both flags are set; either one can be set first, and the setter of
		/// the other opens the query.
		/// </summary>
		bool m_Enabled, m_Registered;
		/// <summary>
		/// The ServerQuery text at the last Open; SpecChanged and Enabled compare against it to
		/// decide whether to reopen.
		/// </summary>
		string m_SentQuery;
		/// <summary>
		/// Id of the open query, or 0 when none is open. Open's reply callback ignores replies
		/// whose id no longer matches.
		/// </summary>
		internal int m_Cid;
		/// <summary>
		/// Set by Register. Owner callbacks and resends are posted to it; when it is null they run
		/// inline on the calling thread.
		/// </summary>
		SynchronizationContext m_Sync;
		Cluster.TopOperator m_TopOp;
		int m_TopCount;
		string m_TopField;
		// data of the open query
		List<Item> m_Rows = new List<Item>();
		/// <summary>
		/// One string per column of m_Cols for each row, indexed 0-based like the core's pushes;
		/// UpdateCells overwrites entries in place.
		/// </summary>
		List<string[]> m_Values = new List<string[]>();
		/// <summary>
		/// The column snapshot taken at Open rather than Columns itself, so a later Columns edit
		/// cannot shift the indexes of the rows held.
		/// </summary>
		FieldInfo[] m_Cols = new FieldInfo[0];
		/// <summary>
		/// Per row item, the latest cell update per column; LastCell finds the column by symbol and
		/// returns the entry at that index.
		/// </summary>
		Dictionary<Item, ClusterCellUpdate[]> m_Last = new Dictionary<Item, ClusterCellUpdate[]>();

		public ClientCluster(ICoreClient core)
		{
			Core = core;
			Columns = new FieldInfoList();
			Elements = new List<ClusterElement>();
			SortFields = new List<string>();
			HeadersOption = new List<string>();
		}

		public ICoreClient Core { get; private set; }
		public IClusterUser Owner { get; set; }
		public FieldInfoList Columns { get; private set; }
		public List<ClusterElement> Elements { get; private set; }
		public Context Context { get; set; }
		public ExpNode Filter { get; set; }
		public List<string> SortFields { get; private set; }
		public List<string> HeadersOption { get; private set; }
		public bool IsCollecting { get; private set; }
		public DateTime LastUpdate { get; set; }
		public int Id { get { return m_Cid; } }

		/// <summary>Opens the query on the core when it becomes enabled (if registered), closes it when disabled.</summary>
		public bool Enabled
		{
			get { return m_Enabled; }
			set
			{
				// Setting true again while registered reopens the query if its server text has
				// changed since it was sent.
				if (m_Enabled == value)
				{
					// enabling it again sends the query again when its spec changed meanwhile (items, columns, ...)
					if (value && m_Registered && ServerQuery() != m_SentQuery) { Close(); Open(); }
					return;
				}
				m_Enabled = value;
				// While unregistered the flag is only recorded; Register opens the query later if
				// it is still enabled.
				if (!m_Registered) return;
				if (value) Open(); else Close();
			}
		}

		public string Query
		{
			get { return ToString(); }
			set { Parse(value); }
		}

		#region spec
		public void Add(object o)
		{
			var h = o as ItemHeader;
			// Headers are added by their symbol, items by full symbol, other non-null objects by
			// ToString; a null adds nothing but still triggers SpecChanged.
			if ((object)h != null) Elements.Add(new ClusterElement(ClusterElementKind.Header, h.Symbol));
			else if (o is Item) Elements.Add(new ClusterElement(ClusterElementKind.Item, ((Item)o).FullSymbol));
			else if (o is ClusterElement) Elements.Add((ClusterElement)o);
			else if (o != null) Elements.Add(new ClusterElement(ClusterElementKind.Item, o.ToString()));
			SpecChanged();
		}

		public void AddRange(System.Collections.IEnumerable items) { foreach (object o in items) Add(o); }

		public void Clear() { Elements.Clear(); SpecChanged(); }

		/// <summary>Removes a row source; a member of a list source is removed by putting the list's other members in
		/// the list's place (in the order the rows show them).</summary>
		public void Remove(object item)
		{
			string s = item is Item ? ((Item)item).FullSymbol : Convert.ToString(item);
			int i = Elements.FindIndex(e => e.Symbol == s);
			if (i >= 0) Elements.RemoveAt(i);
			else
			{
				// No element has this symbol, so the method looks for an element that is a
				// catalogue list containing it.
				var lists = Aoc.CoreClient.CoreClient.Instance.CatalogueItems.Where(x => x.FullSymbol == s && x.Lists != null).SelectMany(x => x.Lists).ToList();
				i = Elements.FindIndex(e => e.Kind == ClusterElementKind.Item && lists.Contains(e.Symbol));
				// Neither the item nor a list holding it is a source, so nothing changes and no
				// resend is scheduled.
				if (i < 0) return;
				string list = Elements[i].Symbol;
				List<string> members = Aoc.CoreClient.CoreClient.Instance.CatalogueItems.Where(x => x.Lists != null && x.Lists.Contains(list)).Select(x => x.FullSymbol).ToList();
				List<string> shown = GetItems().Select(x => x.FullSymbol).Where(members.Contains).ToList();
				Elements.RemoveAt(i);
				// Example: list L holds A, B, C and the rows show C, A, B; removing B replaces L
				// with C, A. Members not currently shown go after the shown ones.
				Elements.InsertRange(i, shown.Concat(members.Except(shown)).Where(m => m != s).Select(m => new ClusterElement(ClusterElementKind.Item, m)));
			}
			SpecChanged();
		}

		/// <summary>Removes a header, and with children the items up to the next header of the same or a higher level.</summary>
		public void Remove(ItemHeader header, bool children)
		{
			// Matches on the caption and level parsed from the symbol, not on the whole symbol,
			// which SetCollapsedHeader rewrites.
			int i = Elements.FindIndex(e => e.Kind == ClusterElementKind.Header && new ItemHeader(e.Symbol).Caption == header.Caption && new ItemHeader(e.Symbol).Level == header.Level);
			if (i < 0) return;
			Elements.RemoveAt(i);
			// Removes following items and deeper headers, stopping at the first header whose level
			// is the same as or higher than the removed one.
			while (children && i < Elements.Count && (Elements[i].Kind != ClusterElementKind.Header || new ItemHeader(Elements[i].Symbol).Level > header.Level))
				Elements.RemoveAt(i);
		}

		/// <summary>Sets the row sources to the given items, in that order.</summary>
		public void Reorder(ItemList items) { Elements.Clear(); AddRange(items); }

		/// <summary>
		/// A new list, so adding to or removing from it leaves Elements unchanged.
		/// </summary>
		public List<ClusterElement> GetAllItems() { return new List<ClusterElement>(Elements); }

		public string GetHeaderSymbol(ItemHeader header) { return header.Symbol; }

		public void SetCollapsedHeader(string symbol, bool collapsed)
		{
			var h = new ItemHeader(symbol);
			foreach (var e in Elements)
			{
				if (e.Kind != ClusterElementKind.Header) continue;
				var eh = new ItemHeader(e.Symbol);
				// The rewritten symbol carries the collapsed flag, so it appears in the next query
				// text built from Elements.
				if (eh.Caption == h.Caption && eh.Level == h.Level) { eh.Collapsed = collapsed; e.Symbol = eh.Symbol; }
			}
		}

		public void AddField(FieldInfo field) { Columns.Add(field); SpecChanged(); }
		public void AddFields(FieldInfoList fields) { Columns.AddRange(fields); SpecChanged(); }
		/// <summary>
		/// A null argument yields an empty column list.
		/// </summary>
		public void SetColumns(FieldInfoList fields) { Columns = fields ?? new FieldInfoList(); SpecChanged(); }

		/// <summary>The fields or items changed: once the caller is done (on the cluster's thread), a live cluster
		/// sends its query again if it now differs from the one sent.</summary>
		void SpecChanged()
		{
			// Each edit posts its own resend. The first one to run reopens with the whole spec;
			// later ones find ServerQuery equal to m_SentQuery and do nothing.
			Action resend = () => { if (IsLive && ServerQuery() != m_SentQuery) { Close(); Open(); } };
			if (m_Sync != null) m_Sync.Post(_ => resend(), null); else resend();
		}

		public void GetTop(out Cluster.TopOperator op, out int count, out string field) { op = m_TopOp; count = m_TopCount; field = m_TopField; }
		/// <summary>
		/// Only stored here; the top clause appears in the query text the next time it is built and
		/// sent.
		/// </summary>
		public void SetTop(Cluster.TopOperator op, int count, string field) { m_TopOp = op; m_TopCount = count; m_TopField = field; }
		public ClusterTopOperators TopOperator { get { return s_TopOperators; } }
		static readonly ClusterTopOperators s_TopOperators = new ClusterTopOperators();

		/// <summary>The rows and columns on screen; the whole result is kept, so nothing depends on it.</summary>
		public void SetBounds(int top, int bottom, int left, int right) { }

		public void SetContextValue(string key, string value)
		{
			// A Context with an empty symbol adds no context clause to the query text.
			if (Context == null) Context = new Context("");
			Context[key] = value;
		}

		/// <summary>Re-sends the query (after its spec changed) when it is live.</summary>
		public void GetNewClusterId(bool refresh)
		{
			if (m_Registered && m_Enabled) { Close(); Open(); }
		}
		#endregion

		#region CQL text
		/// <summary>
		/// Percent-escaping keeps commas, colons and braces in headers or formats from breaking the
		/// column syntax; ParseColumn unescapes the values.
		/// </summary>
		static string Esc(string s) { return Uri.EscapeDataString(s ?? ""); }

		/// <summary>A column as "symbol[@ns][:width|:#]" and its settings "{hdr:..,fmt:..,agg:..,wavg:..}" (when persist; for the
		/// core only a format other than the catalogue's: the core sends the column's values in it).</summary>
		static string ColumnText(FieldInfo f, ICoreClient core, bool persist)
		{
			var sb = new StringBuilder(f.FullSymbol);
			// A positive width is written as ":12", a negative one as ":#", and zero is omitted;
			// ParseColumn reads "#" back as -1.
			if (f.Width > 0) sb.Append(':').Append(f.Width); else if (f.Width < 0) sb.Append(":#");
			FieldInfo cat = core == null ? null : core.GetFieldInfo(f.FullSymbol, "");
			var x = new List<string>();
			if (persist && !string.IsNullOrEmpty(f.Header) && (cat == null || cat.Header != f.Header)) x.Add("hdr:" + Esc(f.Header));
			// With a catalogue entry, the format is written only when it differs from the
			// catalogue's. Without one, it is written only when persisting.
			if (f.Formatter != null && (cat == null ? persist : cat.Formatter.FormatString != f.Formatter.FormatString)) x.Add("fmt:" + Esc(f.Formatter.FormatString));
			// For the core only fmt can be present, because hdr needs persist. For example, price
			// with width 10 and format 0.00 gives "price:10{fmt:0.00}".
			if (!persist) return x.Count > 0 ? sb.Append('{').Append(x[0]).Append('}').ToString() : sb.ToString();
			if (f.AggFunc != AggFunc.None) x.Add("agg:" + f.AggFunc);
			if (f.WavgField != null) x.Add("wavg:" + Esc(f.WavgField.FullSymbol));
			if (x.Count > 0) sb.Append('{').Append(string.Join(",", x)).Append('}');
			return sb.ToString();
		}

		public static string FieldInfoListTostring(FieldInfoList list, ICoreClient core)
		{
			// ParseFieldInfoList splits on commas outside braces, so the commas between extras
			// stay inside their column.
			return list == null ? "" : string.Join(", ", list.Select(f => ColumnText(f, core, true)));
		}

		public static FieldInfoList ParseFieldInfoList(string text, ICoreClient core, string ns)
		{
			var l = new FieldInfoList();
			foreach (string t in SplitTop(text ?? "", ','))
				if (t.Trim() != "") l.Add(ParseColumn(t.Trim(), core, ns));
			return l;
		}

		static FieldInfo ParseColumn(string t, ICoreClient core, string ns)
		{
			string extras = null;
			int b = t.IndexOf('{');
			// Extras are taken only when the braces follow at least one character and close the
			// text.
			if (b > 0 && t.EndsWith("}")) { extras = t.Substring(b + 1, t.Length - b - 2); t = t.Substring(0, b); }
			string[] p = t.Split(':');
			FieldInfo f = core == null ? null : core.GetFieldInfo(p[0], ns ?? "");
			// For an unknown field, the symbol becomes the header, and the type is string with an
			// empty format.
			if (f == null) { f = new FieldInfo(p[0], p[0]); f.Formatter = new Formatter(); f.DataType = typeof(string); }
			int w;
			// A width that is neither "#" nor a number keeps the catalogue width.
			if (p.Length > 1) f.Width = p[1] == "#" ? -1 : int.TryParse(p[1], out w) ? w : f.Width;
			if (extras != null)
				foreach (string kv in extras.Split(','))
				{
					int c = kv.IndexOf(':');
					// Entries without a colon are skipped; unknown keys fall through the checks
					// and are ignored.
					if (c < 0) continue;
					string k = kv.Substring(0, c), v = Uri.UnescapeDataString(kv.Substring(c + 1));
					if (k == "hdr") f.Header = v;
					else if (k == "fmt") f.Formatter = new Formatter(v);
					else if (k == "agg") f.AggFunc = (AggFunc)Enum.Parse(typeof(AggFunc), v);
					else if (k == "wavg") f.WavgField = new Field(v);
				}
			return f;
		}

		/// <summary>"from &lt;sources&gt; [where &lt;filter&gt;]": the rows part of the query.</summary>
		public string ToShortString()
		{
			// Sources are joined with " + ", which Parse splits on.
			string s = "from " + string.Join(" + ", Elements.Select(e => e.Symbol));
			return Filter == null ? s : s + " where " + Filter;
		}

		string Text(bool persist)
		{
			var sb = new StringBuilder("select ");
			// the core wants a column: a query of rows only asks for their names (and ignores them)
			sb.Append(Columns.Count == 0 && !persist ? "name" : string.Join(", ", Columns.Select(f => ColumnText(f, Core, persist)))).Append(' ').Append(ToShortString());
			if (SortFields.Count > 0)
				sb.Append(" sortby ").Append(string.Join(", ", SortFields.Select(f => f.TrimEnd().EndsWith("-") ? f.TrimEnd().TrimEnd('-') + " desc" : f)));
			// For example, TOP with count 10 and field volume gives " top 10 volume". A count of 0
			// or operator NONE writes nothing.
			if (m_TopOp != Cluster.TopOperator.NONE && m_TopCount > 0)
				sb.Append(m_TopOp == Cluster.TopOperator.TOP ? " top " : " bottom ").Append(m_TopCount).Append(string.IsNullOrEmpty(m_TopField) ? "" : " " + m_TopField);
			if (HeadersOption.Count > 0) sb.Append(" headers ").Append(string.Join(",", HeadersOption));
			// The context symbol is single-quoted; Parse trims quotes of either kind.
			if (Context != null && Context.Symbol != "") sb.Append(" context '").Append(Context.Symbol).Append('\'');
			return sb.ToString();
		}

		/// <summary>The query as CQL, column settings included.</summary>
		public override string ToString() { return Text(true); }

		/// <summary>The query as the core reads it.</summary>
		internal string ServerQuery() { return Text(false); }

		/// <summary>Splits at sep outside quotes, braces and parentheses.</summary>
		static List<string> SplitTop(string s, char sep)
		{
			var parts = new List<string>();
			int depth = 0, start = 0;
			char quote = '\0';
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				// Inside quotes every character is skipped until the matching quote, including
				// separators and brackets.
				if (quote != '\0') { if (c == quote) quote = '\0'; continue; }
				if (c == '"' || c == '\'') quote = c;
				else if (c == '(' || c == '{') depth++;
				else if (c == ')' || c == '}') depth--;
				else if (depth == 0 && (sep == ' ' ? char.IsWhiteSpace(c) : c == sep)) { parts.Add(s.Substring(start, i - start)); start = i + 1; }
			}
			// For example, "a, b{x,y}" split on commas gives "a" and " b{x,y}".
			parts.Add(s.Substring(start));
			return parts;
		}

		/// <summary>Reads a CQL query into this cluster's spec (an empty text clears it).</summary>
		public void Parse(string cql)
		{
			// Clears the whole spec first, so clauses missing from the text end up empty or unset.
			Columns = new FieldInfoList(); Elements.Clear(); SortFields.Clear(); HeadersOption.Clear();
			Filter = null; Context = null; m_TopOp = Cluster.TopOperator.NONE; m_TopCount = 0; m_TopField = null;
			var clauses = new Dictionary<string, List<string>>();
			string key = null;
			foreach (string word in SplitTop((cql ?? "").Trim(), ' '))
			{
				string lw = word.ToLowerInvariant();
				// A repeated keyword appends to the clause already collected under it.
				if (s_Keywords.Contains(lw) && !(key == "where" && lw == "top")) { key = lw; if (!clauses.ContainsKey(key)) clauses[key] = new List<string>(); continue; }
				// Words before any keyword belong to the from clause.
				if (key == null) { key = "from"; clauses[key] = new List<string>(); }
				if (word != "") clauses[key].Add(word);
			}
			Func<string, string> text = k => clauses.ContainsKey(k) ? string.Join(" ", clauses[k]) : null;

			string select = text("select"), from = text("from");
			if (select != null && from == null)
			{
				// "select a, b src": the source follows the last column
				List<string> cols = SplitTop(select, ',');
				List<string> last = SplitTop(cols[cols.Count - 1].Trim(), ' ');
				// For example, select "a, b src" gives columns "a,b" and source "src".
				if (last.Count > 1) { from = string.Join(" ", last.Skip(1)); cols[cols.Count - 1] = last[0]; select = string.Join(",", cols); }
			}
			if (select != null) Columns = ParseFieldInfoList(select, Core, "");
			if (from != null)
			{
				List<string> srcs = SplitTop(from, '+').Select(x => x.Trim()).ToList();
				List<string> tail = SplitTop(srcs[srcs.Count - 1], ' ');
				// Words after the last source serve as the headers option unless an explicit
				// headers clause exists; for example, "L h1,h2" gives source L and headers h1 and
				// h2.
				if (tail.Count > 1) { srcs[srcs.Count - 1] = tail[0]; if (text("headers") == null) clauses["headers"] = tail.Skip(1).ToList(); }
				foreach (string s in srcs.Where(x => x != ""))
					Elements.Add(new ClusterElement(s.StartsWith(ItemHeaderPrefix) ? ClusterElementKind.Header : ClusterElementKind.Item, s));
			}
			if (text("where") != null) Filter = ExpNode.Parse(text("where"));
			if (text("sortby") != null)
				foreach (string s in SplitTop(text("sortby"), ','))
				{
					string[] w = s.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					// "price desc" is stored as "price-", the form Text writes back.
					if (w.Length > 0) SortFields.Add(w.Length > 1 && w[1].ToLowerInvariant() == "desc" ? w[0] + "-" : w[0]);
				}
			string top = text("top") ?? text("bottom");
			if (top != null)
			{
				string[] w = top.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				// When both clauses are present, top wins.
				m_TopOp = text("top") != null ? Cluster.TopOperator.TOP : Cluster.TopOperator.BOTTOM;
				// A count that is not a number leaves 0, so Text writes no top clause.
				int.TryParse(w.Length > 0 ? w[0] : "", out m_TopCount);
				m_TopField = w.Length > 1 ? w[1] : null;
			}
			if (text("headers") != null)
				HeadersOption.AddRange(text("headers").Split(',').Select(x => x.Trim()).Where(x => x != ""));
			if (text("context") != null) Context = new Context(text("context").Trim().Trim('\'', '"'));
		}

		const string ItemHeaderPrefix = "$h.";
		#endregion

		#region data
		/// <summary>Items of the current rows (1-based row i is element i-1).</summary>
		public ItemList GetItems() { lock (m_Lock) return new ItemList(m_Rows); }

		/// <summary>
		/// Out-of-range rows, including 0 (the header row), return null.
		/// </summary>
		public Item IndexToItem(int row) { lock (m_Lock) return row >= 1 && row <= m_Rows.Count ? m_Rows[row - 1] : null; }

		public ClusterCellUpdate GetLastUpdatedCell(object item, FieldInfo field) { return LastCell(item, field); }

		public string GetLastUpdatedValue(Item item, object field) { var c = LastCell(item, field); return c == null ? null : c.Value; }

		ClusterCellUpdate LastCell(object item, object field)
		{
			// Non-Item arguments are matched by their text; the field is matched against m_Cols by
			// full symbol, ignoring case.
			Item it = item as Item ?? new Item(Convert.ToString(item));
			string f = field is Field ? ((Field)field).FullSymbol : Convert.ToString(field);
			lock (m_Lock)
			{
				ClusterCellUpdate[] cells;
				// Returns null for an item that is not in the current result.
				if ((object)it == null || !m_Last.TryGetValue(it, out cells)) return null;
				for (int c = 0; c < m_Cols.Length; c++)
					if (string.Equals(m_Cols[c].FullSymbol, f, StringComparison.OrdinalIgnoreCase)) return cells[c];
				return null;
			}
		}

		internal void Register(SynchronizationContext sync)
		{
			m_Sync = sync;
			m_Registered = true;
			// Opens at once if the cluster was enabled before it was registered.
			if (m_Enabled) Open();
		}

		internal void UnRegister() { m_Registered = false; Close(); }

		internal bool IsLive { get { return m_Registered && m_Enabled; } }

		void Post(Action a)
		{
			// Calls are skipped while there is no Owner. Exceptions are logged and not rethrown,
			// so a failing owner handler does not reach the core's thread or the context's loop.
			Action safe = () => { try { if (Owner != null) a(); } catch (Exception ex) { Logger.WriteException(ex, "cluster user"); } };
			if (m_Sync != null) m_Sync.Post(_ => safe(), null); else safe();
		}

		/// <summary>Sends the query to the core under a new id.</summary>
		internal void Open()
		{
			var core = Aoc.CoreClient.CoreClient.Instance;
			FieldInfo[] cols = Columns.ToArray();
			m_SentQuery = ServerQuery();
			// With no sources or no connection, no request is made; the owner gets a table with
			// only the header row.
			if (Elements.Count == 0 || core.GetConnectionStatus() != ConnectionStatus.ONLINE)
			{
				SetRows(cols, new JArray());
				return;
			}
			// The new id is stored before the request, so any reply still due for an earlier id is
			// dropped.
			int cid = m_Cid = core.NewId();
			core.OpenCluster(this, cid, m_SentQuery, Context == null ? "" : Context.Symbol, reply =>
			{
				if (cid != m_Cid) return;
				string err = (string)reply["error"];
				if (!string.IsNullOrEmpty(err)) { Post(() => Owner.OnClusterError(err)); return; }
				Post(() => Owner.OnClusterId(cid.ToString()));
				// The columns snapshot from open time keeps the value indexes aligned with the
				// query the core answered.
				SetRows(cols, (JArray)reply["rows"] ?? new JArray());
			});
		}

		internal void Close()
		{
			// The core is asked to close only when a query is open; resetting to 0 makes further
			// Close calls do nothing.
			if (m_Cid != 0) Aoc.CoreClient.CoreClient.Instance.CloseCluster(m_Cid);
			m_Cid = 0;
		}

		/// <summary>New rows (open reply or "rows" push): keeps them and hands the whole table to the owner.</summary>
		internal void SetRows(FieldInfo[] cols, JArray rows)
		{
			ClusterUpdates u;
			lock (m_Lock)
			{
				if (cols != null) m_Cols = cols;
				// The collections are replaced rather than edited, so no stale row or cell from
				// the previous result stays.
				m_Rows = new List<Item>(); m_Values = new List<string[]>(); m_Last = new Dictionary<Item, ClusterCellUpdate[]>();
				u = new ClusterUpdates(rows.Count);
				for (int c = 0; c < m_Cols.Length; c++)
					u.Cells.Add(new ClusterCellUpdate { RowIndex = 0, ColumnIndex = c + 1, Field = m_Cols[c], Value = m_Cols[c].Header, Stance = StanceValue.Last });
				foreach (JObject row in rows)
				{
					Item item = Item.FromRow((string)row["symbol"]);
					var vals = new string[m_Cols.Length];
					var src = (JArray)row["values"] ?? new JArray();
					// Missing or null values become "", so every row has one value per column.
					for (int c = 0; c < vals.Length; c++) vals[c] = c < src.Count ? (string)src[c] ?? "" : "";
					m_Rows.Add(item); m_Values.Add(vals);
					int r = m_Rows.Count;
					u.Cells.Add(new ClusterCellUpdate { RowIndex = r, ColumnIndex = 0, Item = item, Value = item.FullSymbol, Stance = StanceValue.Last });
					var last = new ClusterCellUpdate[vals.Length];
					for (int c = 0; c < vals.Length; c++)
						u.Cells.Add(last[c] = new ClusterCellUpdate { RowIndex = r, ColumnIndex = c + 1, Item = item, Field = m_Cols[c], Value = vals[c], Stance = StanceValue.Last });
					m_Last[item] = last;
				}
			}
			// IsCollecting is true only while OnClusterUpdate runs.
			Post(() => { Owner.OnClusterItemsChanged(); IsCollecting = true; try { Owner.OnClusterUpdate(u); } finally { IsCollecting = false; } });
		}

		/// <summary>A "cluster" push: changed cells (0-based row and col of the rows and values).</summary>
		internal void UpdateCells(JArray cells)
		{
			ClusterUpdates u;
			lock (m_Lock)
			{
				u = new ClusterUpdates(m_Rows.Count);
				foreach (JObject cell in cells)
				{
					int r = (int)cell["row"], c = (int)cell["col"];
					// Cells outside the current table are skipped, such as pushes that refer to a
					// previous, larger result.
					if (r < 0 || r >= m_Rows.Count || c < 0 || c >= m_Cols.Length) continue;
					// When the push carries no previous value, the value held for that cell is
					// used.
					string v = (string)cell["value"] ?? "", prev = (string)cell["prev"] ?? m_Values[r][c];
					m_Values[r][c] = v;
					var cu = new ClusterCellUpdate { RowIndex = r + 1, ColumnIndex = c + 1, Item = m_Rows[r], Field = m_Cols[c], Value = v, PrevValue = prev, Stance = StanceValues.FromStyle((string)cell["stance"]) };
					m_Last[m_Rows[r]][c] = cu;
					u.Cells.Add(cu);
				}
			}
			// Nothing is posted when every cell in the push was skipped.
			if (u.Cells.Count > 0) Post(() => Owner.OnClusterUpdate(u));
		}
		#endregion
	}
}
