// Stand-in for the market-data core server: a TCP listener on 127.0.0.1 speaking the line-delimited JSON protocol of
// the core client (one thread per connection), the dispatch of its requests, and the pushes (clusters, trades, intraday
// bars) after each market step of the price timer.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stubs.CoreServer.DayDb;

namespace Stubs.CoreServer
{
	public class CoreStandIn
	{
		static string s_DataFolder;
		/// <summary>Folder of the data files; default: CoreData beside CoreServer.dll.</summary>
		public static string DataFolder
		{
			get { return s_DataFolder ?? Path.Combine(Path.GetDirectoryName(typeof(CoreStandIn).Assembly.Location), "CoreData"); }
			set { s_DataFolder = value; }
		}

		/// <summary>The stand-in's clock: null for the wall clock; "HH:mm" starts it at that time of today, taken as a
		/// trading day, from which it runs on as time passes (the setting CoreClock; tests set it).</summary>
		public static string Clock = ConfigurationManager.AppSettings["CoreClock"];

		internal Market Market { get; private set; }
		readonly TcpListener m_Listener;
		readonly List<Conn> m_Conns = new List<Conn>();
		readonly int m_Port;
		volatile bool m_Stop;
		string m_DayError;

		CoreStandIn(int port)
		{
			m_Port = port;
			Market = new Market(DataFolder, Clock);
			try { DayDatabase.Open(DataFolder); }
			catch (Exception e) { m_DayError = "day database not available: " + e.Message; }
			m_Listener = new TcpListener(IPAddress.Loopback, port);
		}

		/// <summary>Loads the data, listens on 127.0.0.1:port and starts the price timer.</summary>
		public static CoreStandIn Start(int port)
		{
			CoreStandIn s = new CoreStandIn(port);
			s.m_Listener.Start();
			new Thread(s.AcceptLoop) { IsBackground = true, Name = "core stand-in accept" }.Start();
			new Thread(s.TimerLoop) { IsBackground = true, Name = "core stand-in prices" }.Start();
			WebServer.Start(s.Market, s.Market.WebPort > 0 ? s.Market.WebPort : port + 1);
			return s;
		}

		public void Stop()
		{
			m_Stop = true;
			m_Listener.Stop();
			lock (m_Conns) { foreach (Conn c in m_Conns) c.Close(); m_Conns.Clear(); }
		}

		void AcceptLoop()
		{
			while (!m_Stop)
			{
				TcpClient tc;
				try { tc = m_Listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				Conn c = new Conn(tc);
				lock (m_Conns) m_Conns.Add(c);
				new Thread(() => ReadLoop(c)) { IsBackground = true, Name = "core stand-in connection" }.Start();
			}
		}

		void ReadLoop(Conn c)
		{
			try
			{
				string line;
				while (!m_Stop && (line = c.Reader.ReadLine()) != null)
				{
					if (line.Trim() == "") continue;
					JObject req, rep;
					try { req = JObject.Parse(line); }
					catch (JsonException e) { c.Send(new JObject { ["id"] = null, ["error"] = "bad request: " + e.Message }); continue; }
					try { rep = Handle(c, req); }
					catch (CqlError e) { rep = new JObject { ["error"] = e.Message }; }
					catch (Exception e) { rep = new JObject { ["error"] = e.GetType().Name + ": " + e.Message }; }
					JObject msg = new JObject { ["id"] = req["id"], ["error"] = rep["error"] ?? JValue.CreateNull() };
					foreach (var p in rep) if (p.Key != "error") msg[p.Key] = p.Value;
					c.Send(msg);
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			finally { c.Close(); lock (m_Conns) m_Conns.Remove(c); }
		}

		void TimerLoop()
		{
			while (!m_Stop)
			{
				Thread.Sleep(1000);
				List<Conn> conns;
				lock (m_Conns) conns = m_Conns.ToList();
				List<KeyValuePair<Conn, JObject>> out_ = new List<KeyValuePair<Conn, JObject>>();
				lock (Market.Sync)
				{
					try
					{
						Market.Tick(Market.Now);
						foreach (Conn c in conns) out_.AddRange(c.Pushes(Market).Select(p => new KeyValuePair<Conn, JObject>(c, p)));
					}
					catch (Exception e) { Console.Error.WriteLine("core stand-in: " + e); }
				}
				foreach (var p in out_) p.Key.Send(p.Value);
			}
		}

		static string S(JObject r, string k) { JToken t = r[k]; return t == null || t.Type == JTokenType.Null ? null : (string)t; }
		static double D(JObject r, string k)
		{
			JToken t = r[k];
			double d;
			if (t == null || t.Type == JTokenType.Null) return double.NaN;
			if (t.Type == JTokenType.Float || t.Type == JTokenType.Integer) return (double)t;
			return double.TryParse((string)t, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
		}
		/// <summary>The order's buy/sell: key "op" is the request's name, so it travels as "orderop" (or "side").</summary>
		static string OrderOp(JObject r) { return (S(r, "orderop") ?? S(r, "side") ?? "").ToLowerInvariant(); }
		static DateTime Dt(JObject r, string k, DateTime def)
		{
			string s = S(r, k);
			DateTime d;
			return s != null && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : def;
		}
		static JObject Bar(Bar b)
		{
			return new JObject { ["t"] = b.T.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), ["o"] = N(b.O), ["h"] = N(b.H), ["l"] = N(b.L), ["c"] = N(b.C), ["v"] = N(b.V) };
		}
		static JObject Trade(TradeRec t)
		{
			return new JObject { ["time"] = t.Time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), ["price"] = N(t.Price), ["amount"] = N(t.Amount), ["turnover"] = N(t.Turnover), ["side"] = t.Side };
		}
		static JToken N(double d) { return double.IsNaN(d) || double.IsInfinity(d) ? JValue.CreateNull() : new JValue(Math.Round(d, 8)); }
		static JObject Err(string e) { return new JObject { ["error"] = e }; }

		JObject Handle(Conn c, JObject r)
		{
			string op = S(r, "op") ?? "";
			Market m = Market;
			if (op.StartsWith("day.")) return Day(op, S(r, "sql"));
			lock (m.Sync)
			{
				Sec s = m.Get(S(r, "symbol"));
				Ctx ctx = Ctx.Parse(S(r, "context"));
				string unknown = "!error!unknown symbol " + S(r, "symbol");
				switch (op)
				{
					case "fields":
						return new JObject { ["fields"] = new JArray(m.FieldList.Select(f => new JObject { ["symbol"] = f.Symbol, ["header"] = f.Header, ["type"] = f.Type, ["format"] = f.Format, ["width"] = f.Width, ["editable"] = f.Editable, ["ns"] = f.Ns, ["rtl"] = f.Rtl, ["internal"] = f.Internal })) };
					case "items":
						return new JObject { ["items"] = new JArray(m.All.Select(x => new JObject { ["symbol"] = x.Sym, ["name"] = x.Name, ["type"] = x.ItemType, ["exchange"] = x.Exchange, ["lists"] = new JArray(x.Lists), ["base"] = x.Base, ["chain"] = x.Chain })) };
					case "lists":
						return new JObject { ["lists"] = new JObject(m.Lists.Select(l => new JProperty(l.Key, new JArray(l.Value)))), ["titles"] = JObject.FromObject(m.ChainTitles) };
					case "cluster.open":
						{
							ClusterState cs = new ClusterState(m, (int)r["cid"], S(r, "cql") ?? "", S(r, "context"), r["raw"] != null && (bool)r["raw"]);
							JObject rep = cs.Open(m);
							lock (c) c.Clusters[cs.Cid] = cs;
							return rep;
						}
					case "cluster.close":
						lock (c) c.Clusters.Remove((int)r["cid"]);
						return new JObject();
					case "get":
						{
							if (s == null) return new JObject { ["error"] = unknown, ["value"] = unknown };
							FieldDef f = m.Field(S(r, "field"));
							if (f == null) { string e = "!error!unknown field " + S(r, "field"); return new JObject { ["error"] = e, ["value"] = e }; }
							try { return new JObject { ["value"] = m.ValueString(s, f, ctx) }; }
							catch (FieldError e) { return new JObject { ["error"] = e.Message, ["value"] = e.Message }; }
						}
					case "many":
						{
							if (s == null) return Err(unknown);
							JArray vals = new JArray();
							foreach (string fs in (S(r, "fields") ?? "").Split(',').Select(x => x.Trim()))
							{
								FieldDef f = m.Field(fs);
								try { vals.Add(f == null ? "!error!unknown field " + fs : m.ValueString(s, f, ctx)); }
								catch (FieldError e) { vals.Add(e.Message); }
							}
							return new JObject { ["values"] = vals };
						}
					case "update":
						{
							if (s == null) return Err(unknown);
							FieldDef f = m.Field(S(r, "field"));
							if (f == null) return Err("!error!unknown field " + S(r, "field"));
							return Err(m.UpdateField(s, f, ctx, S(r, "value")));
						}
					case "coreprop":
						if (S(r, "name") == "CoreRoot") return new JObject { ["value"] = "http://127.0.0.1:" + (m.WebPort > 0 ? m.WebPort : m_Port + 1) + "/" };
						return new JObject { ["error"] = "!error!unknown property " + S(r, "name"), ["value"] = "" };
					case "hodek": return s == null ? Err(unknown) : WebServer.Hodek(m, s);
					case "knownrate":
						if (s == null) return new JObject { ["error"] = unknown, ["value"] = unknown };
						return new JObject { ["value"] = Market.Format(m.KnownRate(s, Dt(r, "date", m.Today))) };
					case "hist":
						{
							if (s == null) return Err(unknown);
							string kind = S(r, "kind") ?? "Close";
							List<Bar> bars = m.Hist(s, kind, Dt(r, "from", DateTime.MinValue), Dt(r, "to", DateTime.MaxValue.Date));
							if (kind.Equals("intraday", StringComparison.OrdinalIgnoreCase) || kind.Equals("price", StringComparison.OrdinalIgnoreCase))
								lock (c) c.Hist.Add(s.Sym);
							return new JObject { ["bars"] = new JArray(bars.Select(Bar)) };
						}
					case "trades.open":
						if (s == null) return Err(unknown);
						lock (c) c.Trades[(int)r["tid"]] = new KeyValuePair<Sec, int>(s, s.TradeList.Count);
						return new JObject { ["trades"] = new JArray(s.TradeList.Select(Trade)) };
					case "trades.close":
						lock (c) c.Trades.Remove((int)r["tid"]);
						return new JObject();
					case "bond.flow":
						if (s == null || s.Bond == null) return Err(s == null ? unknown : "!error!not a bond " + s.Sym);
						return new JObject { ["value"] = m.FlowText(s, D(r, "price"), D(r, "capital")) };
					case "bond.calc":
						if (s == null || s.Bond == null) return Err(s == null ? unknown : "!error!not a bond " + s.Sym);
						return new JObject { ["value"] = Market.Format(m.BondCalc(s, S(r, "field") ?? "", D(r, "rate"), Dt(r, "date", m.Today), D(r, "inflation"), D(r, "coupon"), D(r, "nextVarCoupon"))) };
					case "order.submit":
						return new JObject { ["result"] = m.SubmitOrder(S(r, "account"), OrderOp(r), S(r, "subop"), S(r, "symbol"), D(r, "amount"), D(r, "rate"), S(r, "jumbo")) };
					case "order.update":
						return new JObject { ["result"] = m.UpdateOrder(S(r, "account"), (int)D(r, "orderid"), OrderOp(r) == "" ? null : OrderOp(r), S(r, "subop"), S(r, "symbol"), D(r, "amount"), D(r, "rate"), S(r, "jumbo")) };
					case "order.cancel":
						return new JObject { ["result"] = m.CancelOrder(S(r, "account"), (int)D(r, "orderid")) };
					case "accounts":
						return new JObject { ["accounts"] = new JArray(m.Accounts.Values.Select(x => new JObject { ["account"] = x.Id, ["name"] = x.Name })) };
					case "simulation.add":
						return new JObject { ["result"] = m.AddSimulation(S(r, "symbol"), D(r, "amount"), D(r, "rate"), ctx) };
				}
			}
			return Err("unknown op " + op);
		}

		JObject Day(string op, string sql)
		{
			if (m_DayError != null) return Err(m_DayError);
			DayResult d = DayDatabase.Query(sql ?? "");
			if (d.Error != null) return Err(d.Error);
			switch (op)
			{
				case "day.query": return new JObject { ["fields"] = new JArray(d.Fields), ["records"] = new JArray(d.Records.Select(x => new JArray(x))) };
				case "day.info": return new JObject { ["fieldinfo"] = new JArray(d.Fields.Select((f, i) => new JObject { ["name"] = f, ["type"] = d.Types[i] })) };
				case "day.scalar": return new JObject { ["value"] = d.Records.Count > 0 && d.Records[0].Length > 0 ? d.Records[0][0] : "" };
			}
			return Err("unknown op " + op);
		}

		class Conn
		{
			public readonly TcpClient Client;
			public readonly StreamReader Reader;
			readonly StreamWriter m_Writer;
			public readonly Dictionary<int, ClusterState> Clusters = new Dictionary<int, ClusterState>();
			public readonly Dictionary<int, KeyValuePair<Sec, int>> Trades = new Dictionary<int, KeyValuePair<Sec, int>>();
			public readonly HashSet<string> Hist = new HashSet<string>();
			readonly Dictionary<string, string> m_LastBar = new Dictionary<string, string>();

			public Conn(TcpClient c)
			{
				Client = c;
				Reader = new StreamReader(c.GetStream(), new UTF8Encoding(false));
				m_Writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { NewLine = "\n" };
			}

			public void Send(JObject o)
			{
				string line = o.ToString(Formatting.None);
				lock (m_Writer)
				{
					try { m_Writer.WriteLine(line); m_Writer.Flush(); }
					catch (Exception) { Close(); }
				}
			}

			public void Close() { try { Client.Close(); } catch (Exception) { } }

			/// <summary>What this connection is owed after a market step: cluster changes, new trades, changed intraday bars.</summary>
			public List<JObject> Pushes(Market m)
			{
				List<JObject> l = new List<JObject>();
				lock (this)
				{
					foreach (ClusterState cs in Clusters.Values)
					{
						JObject p;
						try { p = cs.Update(m); }
						catch (CqlError e) { p = null; Console.Error.WriteLine("core stand-in: cluster " + cs.Cid + ": " + e.Message); }
						if (p != null) l.Add(p);
					}
					foreach (int tid in Trades.Keys.ToList())
					{
						KeyValuePair<Sec, int> t = Trades[tid];
						for (int i = t.Value; i < t.Key.TradeList.Count; i++)
							l.Add(new JObject { ["push"] = "trade", ["tid"] = tid, ["trade"] = Trade(t.Key.TradeList[i]) });
						Trades[tid] = new KeyValuePair<Sec, int>(t.Key, t.Key.TradeList.Count);
					}
					foreach (string sym in Hist)
					{
						Sec s = m.Get(sym);
						if (s.Minutes.Count == 0) continue;
						JObject b = Bar(s.Minutes.Values[s.Minutes.Count - 1]);
						string sig = b.ToString(Formatting.None), old;
						if (m_LastBar.TryGetValue(sym, out old) && old == sig) continue;
						m_LastBar[sym] = sig;
						l.Add(new JObject { ["push"] = "hist", ["symbol"] = sym, ["bar"] = b });
					}
				}
				return l;
			}
		}
	}
}
