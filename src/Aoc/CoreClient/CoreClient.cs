/*
 * Keeps one TCP connection to the market-data core, exchanging one JSON object per line, and
 * serves the controls' calls through it. Connect opens the socket, starts a reader thread, loads
 * the field and item catalogues with blocking requests, and then re-opens every registered
 * cluster, history user and trade client and calls OnConnected on each registered user. Each
 * outgoing request gets a fresh id and a callback in m_Pending. ReadLoop hands replies to those
 * callbacks by id and routes pushes to clusters by cid, intraday history users by symbol and trade
 * clients by tid. The Register methods capture SynchronizationContext.Current, so they must be
 * called on the thread that should receive the updates. m_Lock guards the socket, the writer, the
 * pending and open maps and the registration lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Aoc.Core;
using Aoc.Misc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Aoc.CoreClient
{
	/// <summary>What the controls call on the core client (AceRTControlBase.CoreClient).</summary>
	public interface ICoreClient
	{
		object SyncObject { get; }
		string SessionId { get; }
		string AocHistDbType { get; }
		bool IsNetAocHistDb { get; }
		ConnectionStatus GetConnectionStatus();
		FieldInfo GetFieldInfo(string symbol, string ns = "");
		Field GetField(string symbol);
		ItemInfo GetItemInfo(object item, string context = "");
		Item GetItem(string symbol);
		string GetItemName(object item);
		void SetItemNameCache(string symbol, string name);
		bool isStockForeign(ItemInfo item);
		IEnumerable<string> GetAvailableBaseAssetsNames();
		string GetBaseAssetChain(string baseAsset);
		Cluster CreateCluster(string cql, object owner);
		void RegisterCluster(ClientCluster cluster, bool notUsed);
		void UnRegisterCluster(ClientCluster cluster);
		ClusterValues GetClusterValuesInChunks(string cql, int chunk, int timeoutSeconds);
		void ForceClustersUpdatesNow(bool all);
		void ForceHistUpdatesNow();
		void ForceTradeUpdatesNow();
		object GetData(object item, object field, object context = null);
		ArrayResponse GetManyFields(string symbol, string fields, object context);
		string UpdateData(object symbol, object field, object context, string value);
		string GetCoreProperty(string name);
		string GetCoreHttpUrl();
		string GetKnownRate(string symbol, DateTime date);
		string GetBondCalcData(object symbol, object field, double rate, DateTime date, double inflation, double coupon, double nextVarCoupon);
		string GetIntegrateFlow(object symbol, double price, double capital);
		AocDayResponse AocDayQuery(string sql, object notUsed);
		AocDayQueryInfoResponse AocDayQueryInfo(string sql);
		AocDayScalarResponse AocDayScalar(string sql);
		AocDayResponse Hodek(Item item);
		void AddSimulation(string symbol, decimal amount, decimal rate, int kind, DateTime date, string context);
		IAocHistUser CreateAocHistUser(Item item, HistSqlDataKind kind);
		IAocHistUser CreateAocHistUser(Item item, HistSqlDataKind kind, string extension, TradeStage stage, DateTime from, DateTime to);
		void RegisterAocHistUser(IAocHistUser user);
		void UnRegisterAocHistUser(IAocHistUser user);
		void RegisterLanralinTradeClient(LanralinTradeClient client);
		void UnRegisterLanralinTradeClient(LanralinTradeClient client);
		void RegisterCoreClientUser(ICoreClientBase user);
	}

	/// <summary>
	/// The client of the market-data core (protocol: one JSON object a line over TCP). Requests carry an id and get a
	/// reply with it; the core also pushes cluster, history and trade changes, which reach their users on the thread
	/// that registered them.
	/// </summary>
	public partial class CoreClient : ICoreClient
	{
		/// <summary>
		/// The one process-wide client. It stays Disconnected, with empty catalogues, until Connect
		/// succeeds.
		/// </summary>
		public static CoreClient Instance { get; } = new CoreClient();

		/// <summary>
		/// Shared limit for the TCP connect, for each blocking Request, and for the history timer
		/// in RequestHist.
		/// </summary>
		const int TimeoutMs = 10000;
		/// <summary>
		/// Guards m_Tcp, m_Writer, m_Pending, m_Open and the four registration lists. m_Names is
		/// locked on itself instead.
		/// </summary>
		readonly object m_Lock = new object();
		TcpClient m_Tcp;
		StreamWriter m_Writer;
		/// <summary>
		/// Feeds request ids, cluster cids and trade tids from one counter, so no two of them
		/// collide.
		/// </summary>
		int m_NextId;
		/// <summary>
		/// Written without the lock: Connect sets ONLINE and ReadLoop sets Disconnected when the
		/// stream ends. Disconnect itself leaves it as it is.
		/// </summary>
		ConnectionStatus m_Status = ConnectionStatus.Disconnected;
		/// <summary>
		/// Request id to reply callback. An entry leaves when its reply arrives, on timeout, on a
		/// failed write, or when ReadLoop flushes all of them with "disconnected".
		/// </summary>
		readonly Dictionary<int, Action<JObject>> m_Pending = new Dictionary<int, Action<JObject>>();
		/// <summary>
		/// cid to the cluster that receives its pushes. Only OpenCluster fills it, and it is
		/// emptied when the connection drops.
		/// </summary>
		readonly Dictionary<int, ClientCluster> m_Open = new Dictionary<int, ClientCluster>();
		/// <summary>
		/// The registration lists outlive a connection; Connect replays them after each reconnect.
		/// </summary>
		readonly List<ClientCluster> m_Clusters = new List<ClientCluster>();
		readonly List<AocHistUser> m_HistUsers = new List<AocHistUser>();
		readonly List<LanralinTradeClient> m_Trades = new List<LanralinTradeClient>();
		readonly List<ICoreClientBase> m_Users = new List<ICoreClientBase>();
		/// <summary>
		/// Fields are keyed case-insensitively, items case-sensitively. LoadCatalogues replaces
		/// both dictionaries whole rather than editing them.
		/// </summary>
		Dictionary<string, FieldInfo> m_Fields = new Dictionary<string, FieldInfo>(StringComparer.OrdinalIgnoreCase);
		Dictionary<string, ItemInfo> m_Items = new Dictionary<string, ItemInfo>();
		/// <summary>
		/// Names set through SetItemNameCache; GetItemName prefers them over catalogue names.
		/// </summary>
		readonly Dictionary<string, string> m_Names = new Dictionary<string, string>();

		public object SyncObject { get; } = new object();
		public string SessionId { get; private set; }
		public string AocHistDbType { get { return "Net"; } }
		public bool IsNetAocHistDb { get { return true; } }
		public ConnectionStatus GetConnectionStatus() { return m_Status; }

		#region connection
		/// <summary>Connects, loads the catalogues and revives registered clusters, history and trade users.</summary>
		public bool Connect(string host, int port)
		{
			// Closing any earlier socket ends its reader thread. The check in ReadLoop keeps that
			// thread from tearing down a newer connection once m_Tcp holds it.
			Disconnect();
			try
			{
				var tcp = new TcpClient();
				// Waits at most 10 s. A timeout closes the socket and returns false without
				// logging; errors raised by the wait go to the catch below.
				if (!tcp.ConnectAsync(host, port).Wait(TimeoutMs)) { tcp.Close(); return false; }
				var stream = tcp.GetStream();
				// The writer is published under the lock so Send sees it. It writes UTF-8 without
				// a BOM, uses "\n" endings and flushes after each request.
				lock (m_Lock) { m_Tcp = tcp; m_Writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" }; }
				var reader = new StreamReader(stream, Encoding.UTF8);
				// The reader must run before LoadCatalogues, because Request blocks until the
				// reader delivers the reply. It is a background thread, so it won't keep the
				// process alive.
				new Thread(() => ReadLoop(tcp, reader)) { IsBackground = true, Name = "CoreClient reader" }.Start();
				if (!LoadCatalogues()) { Disconnect(); return false; }
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex, "CoreClient.Connect " + host + ":" + port);
				Disconnect();
				return false;
			}
			// Each successful connect gets a new session id.
			SessionId = Guid.NewGuid().ToString("N");
			m_Status = ConnectionStatus.ONLINE;
			Logger.WriteInfo("CoreClient connected to {0}:{1}: {2} fields, {3} items", host, port, m_Fields.Count, m_Items.Count);
			ClientCluster[] clusters; AocHistUser[] hist; LanralinTradeClient[] trades; ICoreClientBase[] users;
			// Snapshots taken under the lock, so callbacks that register or unregister can't
			// change the lists mid-loop.
			lock (m_Lock) { clusters = m_Clusters.ToArray(); hist = m_HistUsers.ToArray(); trades = m_Trades.ToArray(); users = m_Users.ToArray(); }
			// Only live clusters reopen; history users re-request their series, and trade clients
			// get a new tid in OpenTrades.
			foreach (var c in clusters) if (c.IsLive) c.Open();
			foreach (var h in hist) RequestHist(h);
			foreach (var t in trades) OpenTrades(t);
			// Each user is called on its own, so one that throws doesn't stop the rest.
			foreach (var u in users) try { u.OnConnected(); } catch (Exception ex) { Logger.WriteException(ex); }
			return true;
		}

		public void Disconnect()
		{
			TcpClient tcp;
			// The connection is swapped out under the lock and closed outside it. Closing ends the
			// reader's ReadLine, which then runs the cleanup in ReadLoop.
			lock (m_Lock) { tcp = m_Tcp; m_Tcp = null; m_Writer = null; }
			if (tcp != null) tcp.Close();
		}

		bool LoadCatalogues()
		{
			// Two blocking requests, up to 10 s each. A timeout comes back with "error" set, so it
			// also fails the load.
			JObject f = Request(new JObject { ["op"] = "fields" }), i = Request(new JObject { ["op"] = "items" });
			if (!string.IsNullOrEmpty((string)f["error"]) || !string.IsNullOrEmpty((string)i["error"]))
			{
				Logger.WriteError("CoreClient: catalogues failed: {0} {1}", f["error"], i["error"]);
				return false;
			}
			var fields = new Dictionary<string, FieldInfo>(StringComparer.OrdinalIgnoreCase);
			// Once no error is reported, the "fields" and "items" arrays are taken to be present.
			foreach (JObject o in f["fields"])
			{
				// The type name is resolved with Type.GetType. A missing or unresolvable name
				// gives string.
				Type t = Type.GetType((string)o["type"] ?? "System.String") ?? typeof(string);
				var fi = new FieldInfo((string)o["symbol"], (string)o["ns"], (string)o["header"], t, new Formatter((string)o["format"]), (int?)o["width"] ?? 0, (bool?)o["editable"] ?? false)
				{ RightToLeft = (bool?)o["rtl"] ?? false, IsInternal = (bool?)o["internal"] ?? false };
				// Keyed by FullSymbol, the form FindField tries first, so one symbol in two
				// namespaces gives two entries.
				fields[fi.FullSymbol] = fi;
			}
			var items = new Dictionary<string, ItemInfo>();
			foreach (JObject o in i["items"])
			{
				ItemType type;
				// The parse result is ignored; an unknown type name leaves the enum's default
				// value.
				Enum.TryParse((string)o["type"], out type);
				var ii = new ItemInfo((string)o["symbol"], (string)o["name"], type)
				{
					Exchange = (string)o["exchange"], Base = (string)o["base"] ?? "", Chain = (string)o["chain"] ?? "",
					Lists = o["lists"] == null ? new List<string>() : o["lists"].Select(x => (string)x).ToList(),
				};
				// A Stock listed on exchange "intl" is recast as StockForeign, which
				// isStockForeign also checks.
				if (type == ItemType.Stock && ii.Exchange == "intl") ii.ItemType = ItemType.StockForeign;
				items[ii.Symbol] = ii;
			}
			// This reply's error is not checked. When "lists" isn't an object, nothing is added;
			// otherwise each list that isn't already an item becomes a chain entry, titled from
			// "titles" or by its key.
			JObject l = Request(new JObject { ["op"] = "lists" });
			if (l["lists"] is JObject)
				foreach (var kv in (JObject)l["lists"])
					if (!items.ContainsKey(kv.Key)) items[kv.Key] = new ItemInfo(kv.Key, (string)l["titles"]?[kv.Key] ?? kv.Key) { IsChain = true, Exchange = "", Base = "", Chain = "" };
			// Published only after both dictionaries are complete, so readers see either the old
			// catalogues or the new ones.
			m_Fields = fields; m_Items = items;
			return true;
		}

		void ReadLoop(TcpClient tcp, StreamReader reader)
		{
			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					JObject msg;
					// An unparseable line is logged and skipped; the loop keeps reading.
					try { msg = JObject.Parse(line); } catch (JsonException) { Logger.WriteError("CoreClient: bad line {0}", line); continue; }
					try
					{
						// Messages with "push" are unsolicited updates; every other message is a
						// reply matched by "id".
						if (msg["push"] != null) { Push(msg); continue; }
						Action<JObject> cb;
						// The callback is removed before it runs, so it runs at most once. A reply
						// whose id is gone, for example after a timeout, is dropped.
						lock (m_Lock) { int id = (int)msg["id"]; if (m_Pending.TryGetValue(id, out cb)) m_Pending.Remove(id); }
						// Runs on this reader thread. A callback that waited on another Request
						// would block until the timeout, since replies arrive only through this
						// loop.
						if (cb != null) cb(msg);
					}
					catch (Exception ex) { Logger.WriteException(ex, "CoreClient: handling " + line); }
				}
			}
			catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException) { }
			List<Action<JObject>> pending;
			lock (m_Lock)
			{
				if (m_Tcp != null && m_Tcp != tcp) return;   // an older connection
				m_Tcp = null; m_Writer = null;
				// Pending callbacks are taken out for failing. m_Open is emptied so clusters
				// opened on the next connection map afresh.
				pending = m_Pending.Values.ToList(); m_Pending.Clear(); m_Open.Clear();
			}
			m_Status = ConnectionStatus.Disconnected;
			Logger.WriteWarning("CoreClient: disconnected");
			// Called outside the lock. Waiting Requests wake with this error, and RequestHist
			// reports it to the listener as a timeout.
			foreach (var cb in pending) cb(new JObject { ["error"] = "disconnected" });
		}

		/// <summary>
		/// The first id is 1, so 0 can mean "none", as LanralinTradeClient.Tid does.
		/// </summary>
		internal int NewId() { return Interlocked.Increment(ref m_NextId); }

		/// <summary>Sends a request; onReply gets the reply (or {"error":"not connected"}) on the reader thread.</summary>
		void Send(JObject req, Action<JObject> onReply)
		{
			// The id is written into the request itself, so Request can read it back to drop the
			// pending entry on timeout.
			int id = NewId();
			req["id"] = id;
			bool sent = false;
			lock (m_Lock)
			{
				if (m_Writer != null)
				{
					// Registered before writing, so a reply that comes back at once still finds
					// it.
					if (onReply != null) m_Pending[id] = onReply;
					// Only IOException is caught here; a null writer means not connected.
					try { m_Writer.WriteLine(req.ToString(Formatting.None)); sent = true; }
					catch (IOException) { m_Pending.Remove(id); }
				}
			}
			// The failure reply runs on the caller's thread, outside the lock, and never reaches
			// the reader.
			if (!sent && onReply != null) onReply(new JObject { ["error"] = "not connected" });
		}

		/// <summary>Sends a request and waits for its reply ({"error":"timeout"} after 10 s).</summary>
		JObject Request(JObject req)
		{
			JObject reply = null;
			using (var done = new ManualResetEvent(false))
			{
				// A reply that arrives after the wait has ended may find the event already
				// disposed, hence the guarded Set.
				Send(req, r => { reply = r; try { done.Set(); } catch (ObjectDisposedException) { } });
				if (!done.WaitOne(TimeoutMs))
				{
					// Removing the entry makes ReadLoop drop a late reply.
					lock (m_Lock) m_Pending.Remove((int)req["id"]);
					return new JObject { ["error"] = "timeout" };
				}
			}
			// Not null here: the callback sets reply before signalling. Callers index into it
			// directly.
			return reply;
		}

		/// <summary>
		/// Null for a missing or empty "error", else its text.
		/// </summary>
		static string Err(JObject r) { return string.IsNullOrEmpty((string)r["error"]) ? null : (string)r["error"]; }

		void Push(JObject msg)
		{
			string kind = (string)msg["push"];
			if (kind == "cluster" || kind == "rows")
			{
				ClientCluster c;
				// Pushes for a cid that is not open, such as a closed cluster or one from before a
				// reconnect, are ignored.
				lock (m_Lock) m_Open.TryGetValue((int)msg["cid"], out c);
				if (c == null) return;
				// "cluster" carries changed cells and "rows" carries a new row set; both are
				// handed over on the reader thread.
				if (kind == "cluster") c.UpdateCells((JArray)msg["cells"]);
				else c.SetRows(null, (JArray)msg["rows"]);
			}
			else if (kind == "hist")
			{
				string sym = (string)msg["symbol"];
				ChartPointInfo p = Bar((JObject)msg["bar"]);
				AocHistUser[] users;
				// Only intraday users whose item symbol matches exactly receive bars.
				lock (m_Lock) users = m_HistUsers.Where(u => u.IsIntraday && u.Item.Symbol == sym).ToArray();
				foreach (var u in users)
					Post(u.Sync, () =>
					{
						var l = u.List;
						// A bar with the last bar's time replaces it, and any other time is
						// appended. With the last bar at 10:05, a 10:05 push overwrites it and a
						// 10:06 push is added.
						if (l.Count > 0 && l[l.Count - 1].Time == p.Time) l[l.Count - 1] = p; else l.Add(p);
						// Pushes notify with false; RequestHist's full load passes true.
						if (u.Active && u.m_Listener != null) u.m_Listener.OnDataUpdate(u, false);
					});
			}
			else if (kind == "trade")
			{
				LanralinTradeClient t;
				// Unregistered clients have Tid 0 and are no longer in the list, so their pushes
				// find nothing.
				lock (m_Lock) t = m_Trades.FirstOrDefault(x => x.Tid == (int)msg["tid"]);
				if (t == null) return;
				TradeInfoEx ti = Trade((JObject)msg["trade"]);
				// The trade is parsed here on the reader thread, then added on the client's own
				// context.
				Post(t.Sync, () => { t.Add(ti); if (t.Active) t.User.OnDataUpdate(t.Values, false); });
			}
		}

		static void Post(SynchronizationContext sync, Action a)
		{
			// Exceptions from user code are logged so they can't end the reader loop or a timer or
			// pool thread.
			Action safe = () => { try { a(); } catch (Exception ex) { Logger.WriteException(ex, "CoreClient user"); } };
			// With no captured context, the action runs inline on whatever thread called Post.
			if (sync != null) sync.Post(_ => safe(), null); else safe();
		}
		#endregion

		#region catalogues
		internal FieldInfo FindField(string fullSymbol)
		{
			FieldInfo f;
			if (m_Fields.TryGetValue(fullSymbol ?? "", out f)) return f;
			// First an exact, case-insensitive full-symbol match. A name without "@" then falls
			// back to the first field whose bare Symbol matches, in any namespace; a name with "@"
			// has no fallback. Null is looked up as "".
			return (fullSymbol ?? "").Contains("@") ? null : m_Fields.Values.FirstOrDefault(x => string.Equals(x.Symbol, fullSymbol, StringComparison.OrdinalIgnoreCase));
		}

		internal ItemInfo FindItem(string symbol)
		{
			ItemInfo i;
			// Exact, case-sensitive symbol match; null gives null.
			return m_Items.TryGetValue(symbol ?? "", out i) ? i : null;
		}

		/// <summary>The catalogues, for the shell's choosers: every item (lists and chains with IsChain) and field.</summary>
		public IEnumerable<ItemInfo> CatalogueItems { get { return m_Items.Values; } }
		/// <summary>
		/// These are live views of the current dictionaries; after a reconnect, newly read values
		/// come from the new catalogues.
		/// </summary>
		public IEnumerable<FieldInfo> CatalogueFields { get { return m_Fields.Values; } }

		/// <summary>A copy of the field's catalogue entry (symbol may be "symbol@ns"); null if the core has no such field.</summary>
		public FieldInfo GetFieldInfo(string symbol, string ns = "")
		{
			if (string.IsNullOrEmpty(symbol)) return new FieldInfo(); // no field chosen (e.g. the fields graph's Y2 axis)
			// The namespace is added only when the symbol has none, so ("last", "x") is looked up
			// as "last@x".
			if (!string.IsNullOrEmpty(ns) && !symbol.Contains("@")) symbol += "@" + ns;
			FieldInfo f = FindField(symbol);
			// Returns a copy, so caller edits don't reach the catalogue.
			return f == null ? null : new FieldInfo(f);
		}

		/// <summary>
		/// When the core has no such field, a bare Field with the given symbol is returned.
		/// </summary>
		public Field GetField(string symbol) { return (Field)GetFieldInfo(symbol) ?? new Field(symbol); }

		/// <summary>The item (symbol, Item or "symbol{context}") with its catalogue data; null if the core doesn't know it.</summary>
		public ItemInfo GetItemInfo(object item, string context = "")
		{
			// A string is parsed as an Item, so "symbol{context}" is looked up by its bare Symbol
			// while the result keeps the full form.
			Item it = item as Item ?? new Item(Convert.ToString(item));
			ItemInfo known = FindItem(it.Symbol);
			if (known == null) return null;
			// Catalogue data under the caller's FullSymbol; the caller's ViewType, where set,
			// overrides the catalogue's.
			return new ItemInfo(it.FullSymbol, known.Name, known.ItemType) { IsChain = known.IsChain, Exchange = known.Exchange, Base = known.Base, Chain = known.Chain, Lists = known.Lists, ViewType = it.ViewType ?? known.ViewType };
		}

		public Item GetItem(string symbol) { return (Item)GetItemInfo(symbol) ?? new Item(symbol); }

		public string GetItemName(object item)
		{
			// Names are keyed by bare symbol, so any context in the string is ignored.
			string sym = item is Item ? ((Item)item).Symbol : new Item(Convert.ToString(item)).Symbol;
			string name;
			lock (m_Names) if (m_Names.TryGetValue(sym, out name)) return name;
			ItemInfo i = FindItem(sym);
			// Returns the symbol itself when no name is known; BranchName relies on this to tell
			// named from unnamed.
			return i != null ? i.Name : sym;
		}

		public void SetItemNameCache(string symbol, string name) { lock (m_Names) m_Names[symbol] = name; }

		public bool isStockForeign(ItemInfo item)
		{
			// Checks the catalogue entry for the symbol, not the type on the object passed in.
			ItemInfo i = item == null ? null : FindItem(item.Symbol);
			return i != null && (i.ItemType == ItemType.StockForeign || i.Exchange == "intl");
		}

		/// <summary>Names of the underlying assets that have an option chain.</summary>
		public IEnumerable<string> GetAvailableBaseAssetsNames()
		{
			// Only options with both a chain and a base count; several options of one branch give
			// one name.
			return m_Items.Values.Where(i => !string.IsNullOrEmpty(i.Chain) && !string.IsNullOrEmpty(i.Base))
				.Select(i => BranchName(i)).Distinct().ToList();
		}

		/// <summary>The option chain of an underlying asset, by its name or symbol ("" if none).</summary>
		public string GetBaseAssetChain(string baseAsset)
		{
			// Matches on the base symbol, the base's name or the branch name, taking the first hit
			// in dictionary order.
			ItemInfo o = m_Items.Values.FirstOrDefault(i => !string.IsNullOrEmpty(i.Chain) && (i.Base == baseAsset || GetItemName(i.Base) == baseAsset || BranchName(i) == baseAsset));
			return o == null ? "" : o.Chain;
		}

		/// <summary>An option's branch: its chain's own name where the core gives one, else its base asset's name.</summary>
		string BranchName(ItemInfo option)
		{
			string chain = GetItemName(option.Chain);
			// When the chain symbol has no name, GetItemName returns it unchanged, so the base
			// asset's name is used instead.
			return chain != option.Chain ? chain : GetItemName(option.Base);
		}
		#endregion

		#region clusters
		public Cluster CreateCluster(string cql, object owner)
		{
			// The cluster is only parsed here; nothing is sent until it is registered and opened.
			var c = new Cluster(this) { Owner = owner as IClusterUser };
			c.Parse(cql);
			return c;
		}

		public void RegisterCluster(ClientCluster cluster, bool notUsed)
		{
			// Adds the cluster once. Register gets the caller's context, so it should be called on
			// the thread that consumes updates.
			lock (m_Lock) if (!m_Clusters.Contains(cluster)) m_Clusters.Add(cluster);
			cluster.Register(SynchronizationContext.Current);
		}

		public void UnRegisterCluster(ClientCluster cluster)
		{
			lock (m_Lock) m_Clusters.Remove(cluster);
			cluster.UnRegister();
		}

		internal void OpenCluster(ClientCluster c, int cid, string cql, string context, Action<JObject> onReply)
		{
			// The cid is mapped before sending, so pushes that follow the reply are routed.
			lock (m_Lock) m_Open[cid] = c;
			Send(new JObject { ["op"] = "cluster.open", ["cid"] = cid, ["cql"] = cql, ["context"] = context }, onReply);
		}

		internal void CloseCluster(int cid)
		{
			bool was;
			lock (m_Lock) was = m_Open.Remove(cid);
			// The close is sent only if the cid was open, so a second close, or one after a
			// disconnect, sends nothing.
			if (was) Send(new JObject { ["op"] = "cluster.close", ["cid"] = cid }, null);
		}

		/// <summary>The cells of a one-off query (rows and columns from 1, as in a cluster), raw: its callers compute with them
		/// (OptMaofGrid parses the dates with the current culture), so they come as invariant values, not formatted.</summary>
		public ClusterValues GetClusterValuesInChunks(string cql, int chunk, int timeoutSeconds)
		{
			int cid = NewId();
			// A blocking open with "raw" set; the cid is never put in m_Open, so any pushes for it
			// are ignored.
			JObject r = Request(new JObject { ["op"] = "cluster.open", ["cid"] = cid, ["cql"] = cql, ["context"] = "", ["raw"] = true });
			// Closed without waiting for a reply, whether or not the open succeeded.
			Send(new JObject { ["op"] = "cluster.close", ["cid"] = cid }, null);
			var res = new ClusterValues { Error = Err(r) ?? "", Cells = new List<ClusterValue>() };
			if (res.Error != "") return res;
			int row = 0;
			// Rows count from 1, with column 0 the row's symbol and values from column 1. Two rows
			// of three values give eight cells.
			foreach (JObject o in (JArray)r["rows"])
			{
				row++;
				res.Cells.Add(new ClusterValue { Row = row, Column = 0, Value = (string)o["symbol"] });
				int col = 0;
				foreach (var v in (JArray)o["values"]) res.Cells.Add(new ClusterValue { Row = row, Column = ++col, Value = (string)v });
			}
			return res;
		}

		/// <summary>Updates are handed on as they arrive, so there is never a backlog to flush.</summary>
		public void ForceClustersUpdatesNow(bool all) { }
		public void ForceHistUpdatesNow() { }
		public void ForceTradeUpdatesNow() { }
		#endregion

		#region single values
		static void Target(object item, object context, out string symbol, out string ctx)
		{
			Item it = item as Item ?? new Item(Convert.ToString(item));
			symbol = it.Symbol;
			// The context comes from a Context object, from any other object's text parsed as a
			// Context, or else from the context inside the item string.
			ctx = context is Context ? ((Context)context).Symbol : context != null ? new Context(context.ToString()).Symbol : it.GetContextString();
		}

		/// <summary>A field's value, typed by the field's catalogue type (null when empty or on failure; "!error!..." as text).</summary>
		public object GetData(object item, object field, object context = null)
		{
			string sym, ctx;
			Target(item, context, out sym, out ctx);
			// A Field object is sent by its FullSymbol; anything else as its text.
			string f = field is Field ? ((Field)field).FullSymbol : Convert.ToString(field);
			JObject r = Request(new JObject { ["op"] = "get", ["symbol"] = sym, ["field"] = f, ["context"] = ctx });
			if (Err(r) != null) { Logger.WriteVerbose("GetData {0} {1}: {2}", sym, f, Err(r)); return null; }
			string v = (string)r["value"];
			// Empty gives null; an "!error!" value comes back as text, unconverted.
			if (string.IsNullOrEmpty(v) || v.StartsWith("!error!")) return string.IsNullOrEmpty(v) ? null : v;
			FieldInfo fi = FindField(f);
			// Converted to the catalogue type, with string for unknown fields; when conversion
			// gives null, the raw text is returned.
			return Formatter.Convert(v, fi == null ? typeof(string) : fi.DataType) ?? v;
		}

		public ArrayResponse GetManyFields(string symbol, string fields, object context)
		{
			string sym, ctx;
			Target(symbol, context, out sym, out ctx);
			JObject r = Request(new JObject { ["op"] = "many", ["symbol"] = sym, ["fields"] = fields, ["context"] = ctx });
			// Error is "" on success; missing values give an empty array.
			return new ArrayResponse { Error = Err(r) ?? "", Values = new StringArray(r["values"] == null ? new string[0] : r["values"].Select(x => (string)x)) };
		}

		/// <summary>Writes an editable field; returns the core's error text, or null.</summary>
		public string UpdateData(object symbol, object field, object context, string value)
		{
			string sym, ctx;
			Target(symbol, context, out sym, out ctx);
			string f = field is Field ? ((Field)field).FullSymbol : Convert.ToString(field);
			// Returns null when the update succeeded.
			return Err(Request(new JObject { ["op"] = "update", ["symbol"] = sym, ["field"] = f, ["context"] = ctx, ["value"] = value }));
		}

		/// <summary>
		/// Null on any error, timeouts included.
		/// </summary>
		string Value(JObject req) { JObject r = Request(req); return Err(r) == null ? (string)r["value"] : null; }

		public string GetCoreProperty(string name) { return Value(new JObject { ["op"] = "coreprop", ["name"] = name }); }

		public string GetCoreHttpUrl() { return GetCoreProperty("CoreRoot"); }

		public string GetKnownRate(string symbol, DateTime date)
		{
			// Dates are sent in invariant yyyy-MM-dd form, as in every request here.
			return Value(new JObject { ["op"] = "knownrate", ["symbol"] = symbol, ["date"] = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) });
		}

		public string GetBondCalcData(object symbol, object field, double rate, DateTime date, double inflation, double coupon, double nextVarCoupon)
		{
			return Value(new JObject
			{
				["op"] = "bond.calc", ["symbol"] = Convert.ToString(symbol), ["field"] = field is Field ? ((Field)field).FullSymbol : Convert.ToString(field),
				["rate"] = rate, ["date"] = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), ["inflation"] = inflation, ["coupon"] = coupon, ["nextVarCoupon"] = nextVarCoupon,
			});
		}

		/// <summary>The bond's cash flow as text, a BondIntegrateFlowRec line each ("" on failure).</summary>
		public string GetIntegrateFlow(object symbol, double price, double capital)
		{
			return Value(new JObject { ["op"] = "bond.flow", ["symbol"] = Convert.ToString(symbol), ["price"] = price, ["capital"] = capital }) ?? "";
		}

		public void AddSimulation(string symbol, decimal amount, decimal rate, int kind, DateTime date, string context)
		{
			JObject r = Request(new JObject
			{
				["op"] = "simulation.add", ["symbol"] = symbol, ["amount"] = amount, ["rate"] = rate, ["kind"] = kind,
				["date"] = date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), ["context"] = context,
			});
			// Failures are only logged; the caller is told nothing.
			if (Err(r) != null) Logger.WriteError("AddSimulation {0}: {1}", symbol, Err(r));
		}
		#endregion

		#region day database
		static AocDayResponse DayResponse(JObject r)
		{
			// Missing arrays give empty ones, so callers can iterate without null checks.
			return new AocDayResponse
			{
				Error = Err(r) ?? "",
				Fields = r["fields"] == null ? new string[0] : r["fields"].Select(x => (string)x).ToArray(),
				Records = r["records"] == null ? new List<string[]>() : r["records"].Select(rec => rec.Select(x => (string)x).ToArray()).ToList(),
			};
		}

		public AocDayResponse AocDayQuery(string sql, object notUsed) { return DayResponse(Request(new JObject { ["op"] = "day.query", ["sql"] = sql })); }

		public AocDayQueryInfoResponse AocDayQueryInfo(string sql)
		{
			JObject r = Request(new JObject { ["op"] = "day.info", ["sql"] = sql });
			return new AocDayQueryInfoResponse
			{
				Error = Err(r) ?? "",
				FieldInfoList = r["fieldinfo"] == null ? null : r["fieldinfo"].Select(x => new AocDayFieldInfo { Name = (string)x["name"], Type = (string)x["type"] }).ToArray(),
			};
		}

		public AocDayScalarResponse AocDayScalar(string sql)
		{
			JObject r = Request(new JObject { ["op"] = "day.scalar", ["sql"] = sql });
			return new AocDayScalarResponse { Error = Err(r) ?? "", value = (string)r["value"] };
		}

		/// <summary>The security's interested-party holdings table (op "hodek").</summary>
		public AocDayResponse Hodek(Item item) { return DayResponse(Request(new JObject { ["op"] = "hodek", ["symbol"] = item == null ? "" : item.Symbol })); }
		#endregion

		#region history
		public IAocHistUser CreateAocHistUser(Item item, HistSqlDataKind kind)
		{
			// MinValue dates mean "unset", so RequestHist chooses the range.
			return new AocHistUser(item, kind, TradeStage.ALL, DateTime.MinValue, DateTime.MinValue);
		}

		public IAocHistUser CreateAocHistUser(Item item, HistSqlDataKind kind, string extension, TradeStage stage, DateTime from, DateTime to)
		{
			return new AocHistUser(item, kind, stage, from, to);
		}

		public void RegisterAocHistUser(IAocHistUser user)
		{
			var u = (AocHistUser)user;
			// The caller's context is captured, so updates come back on the registering thread.
			u.Sync = SynchronizationContext.Current;
			lock (m_Lock) if (!m_HistUsers.Contains(u)) m_HistUsers.Add(u);
			// Does nothing while offline; Connect requests the series again once online.
			RequestHist(u);
		}

		public void UnRegisterAocHistUser(IAocHistUser user) { lock (m_Lock) m_HistUsers.Remove(user as AocHistUser); }

		static ChartPointInfo Bar(JObject b)
		{
			// Missing prices become NaN and a missing volume becomes 0.
			return new ChartPointInfo(DateTime.Parse((string)b["t"], CultureInfo.InvariantCulture),
				(double?)b["c"] ?? double.NaN, (double?)b["o"] ?? double.NaN, (double?)b["h"] ?? double.NaN, (double?)b["l"] ?? double.NaN, (double?)b["v"] ?? 0);
		}

		/// <summary>Asks for the user's series (intraday with no dates: the last week, the longest an intraday period shows); its listener hears OnDataUpdate, or OnDataTimeOut when the core doesn't answer.</summary>
		void RequestHist(AocHistUser u)
		{
			// Offline requests are skipped; Connect replays them after connecting.
			if (m_Status != ConnectionStatus.ONLINE) return;
			DateTime to = u.EndDate == DateTime.MinValue ? DateTime.Today : u.EndDate;
			// Without dates, an intraday user gets today minus 7 days through today, and any other
			// user today minus 10 years.
			DateTime from = u.StartDate != DateTime.MinValue ? u.StartDate : u.IsIntraday ? DateTime.Today.AddDays(-7) : DateTime.Today.AddYears(-10);
			var req = new JObject
			{
				["op"] = "hist", ["symbol"] = u.Item.Symbol, ["kind"] = u.DataKind.ToString(),
				["from"] = from.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), ["to"] = to.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
			};
			// Whichever of the timer and the reply sets this first acts; the other does nothing.
			int answered = 0;
			Timer timer = null;
			// One-shot timer after 10 s; it is assigned long before it can fire.
			timer = new Timer(_ =>
			{
				timer.Dispose();
				if (Interlocked.Exchange(ref answered, 1) == 0)
					Post(u.Sync, () => { if (u.m_Listener != null) u.m_Listener.OnDataTimeOut(u); });
			}, null, TimeoutMs, Timeout.Infinite);
			Send(req, r =>
			{
				if (Interlocked.Exchange(ref answered, 1) != 0) return;
				timer.Dispose();
				// Connection failures reach the listener as a timeout. Other errors are logged and
				// still delivered, with whatever bars came back, possibly none.
				if (Err(r) == "timeout" || Err(r) == "disconnected" || Err(r) == "not connected")
				{
					Post(u.Sync, () => { if (u.m_Listener != null) u.m_Listener.OnDataTimeOut(u); });
					return;
				}
				if (Err(r) != null) Logger.WriteWarning("hist {0} {1}: {2}", u.Item.Symbol, u.DataKind, Err(r));
				var bars = r["bars"] == null ? new List<ChartPointInfo>() : r["bars"].Select(b => Bar((JObject)b)).ToList();
				Post(u.Sync, () =>
				{
					// Discarded if the user was unregistered while the request was in flight.
					lock (m_Lock) if (!m_HistUsers.Contains(u)) return;
					u.List.Clear(); u.List.AddRange(bars);
					if (u.m_Listener != null) u.m_Listener.OnDataUpdate(u, true);
				});
			});
		}
		#endregion

		#region trades and users
		static TradeInfoEx Trade(JObject t)
		{
			// Missing numbers become 0 and a missing jumbo flag false; every trade gets stage
			// Trade.
			return new TradeInfoEx
			{
				Time = DateTime.Parse((string)t["time"], CultureInfo.InvariantCulture), Rate = (double?)t["price"] ?? 0,
				Volume = (double?)t["amount"] ?? 0, ExVolume = (double?)t["turnover"] ?? 0, Jumbo = (bool?)t["jumbo"] ?? false,
				TradeStage = TradeStage.Trade,
			};
		}

		public void RegisterLanralinTradeClient(LanralinTradeClient client)
		{
			client.Sync = SynchronizationContext.Current;
			// Unlike history users, a client registered twice is added twice.
			lock (m_Lock) m_Trades.Add(client);
			OpenTrades(client);
		}

		public void UnRegisterLanralinTradeClient(LanralinTradeClient client)
		{
			lock (m_Lock) m_Trades.Remove(client);
			// Tid 0 means nothing is open. Clearing it makes later pushes and pending loads for
			// the old tid miss this client.
			if (client.Tid != 0) Send(new JObject { ["op"] = "trades.close", ["tid"] = client.Tid }, null);
			client.Tid = 0;
		}

		/// <summary>Loads the security's trades of the day, headed by its base rate.</summary>
		void OpenTrades(LanralinTradeClient t)
		{
			if (m_Status != ConnectionStatus.ONLINE) return;
			// A new tid on each open; the delivery below checks it, so a stale load is dropped.
			int tid = t.Tid = NewId();
			string sym = t.Item.Symbol;
			// Runs on the thread pool, since GetData and Request each block for up to 10 s.
			ThreadPool.QueueUserWorkItem(_ =>
			{
				// The base rate is typed by the catalogue and used only when it comes back as a
				// double.
				object b = GetData(sym, "base");
				JObject r = Request(new JObject { ["op"] = "trades.open", ["tid"] = tid, ["symbol"] = sym });
				// On failure the client's current trades stay as they are.
				if (Err(r) != null) { Logger.WriteWarning("trades {0}: {1}", sym, Err(r)); return; }
				var list = r["trades"].Select(x => Trade((JObject)x)).ToList();
				Post(t.Sync, () =>
				{
					if (t.Tid != tid) return;
					// Rebuilt from scratch: the base row, dated today, first, then the day's
					// trades.
					t.Reset();
					if (b is double) t.Add(new TradeInfoEx { Rate = (double)b, TradeStage = TradeStage.Base, Time = DateTime.Today });
					foreach (var ti in list) t.Add(ti);
					if (t.Active) t.User.OnDataUpdate(t.Values, true);
				});
			});
		}

		public void RegisterCoreClientUser(ICoreClientBase user)
		{
			// Not deduplicated. Users hear OnConnected only on a later Connect, not on
			// registering.
			lock (m_Lock) m_Users.Add(user);
		}
		#endregion
	}
}
