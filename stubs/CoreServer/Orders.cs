// Stand-in for the order-routing server behind the market-data core: accounts and holdings (from
// CoreData/securities.json), orders (ops order.submit/update/cancel), their executions against the book, simulations
// (op simulation.add), the per-account "trade" fields a grid edits, and the fields of orders and executions.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Stubs.CoreServer
{
	class Holding { public double Amount, Avg, SimAmount, SimAvg; }

	class Account
	{
		public string Id, Name;
		public double Cash;
		public Dictionary<string, Holding> Hold = new Dictionary<string, Holding>();
		public Dictionary<string, double> Edits = new Dictionary<string, double>();
	}

	class Order
	{
		public int Id;
		public string Account, Symbol, Op, SubOp, Jumbo, Status = "approved", XStatus = "accepted", Message = "";
		public double Rate, Amount, Filled, AvgFill;
		public DateTime Time, UpdTime;
		public bool Open { get { return Status != "cancelled" && (XStatus == "accepted" || XStatus == "partfill"); } }
	}

	class AccTrade
	{
		public int Id, OrderId;
		public string Account, Symbol, Op;
		public double Rate, Amount, Value;
		public DateTime Time;
	}

	partial class Market
	{
		public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
		public readonly List<Order> Orders = new List<Order>();
		public readonly List<AccTrade> AccTrades = new List<AccTrade>();
		public int OrdersVersion;

		void LoadAccounts(JArray arr)
		{
			foreach (JObject a in arr)
			{
				Account acc = new Account { Id = (string)a["account"], Name = (string)a["name"], Cash = (double)a["cash"] };
				foreach (JProperty h in ((JObject)a["holdings"]).Properties())
					acc.Hold[h.Name] = new Holding { Amount = (double)h.Value[0], Avg = (double)h.Value[1] };
				Accounts[acc.Id] = acc;
			}
		}

		Holding Hold(Account a, string sym) { Holding h; if (!a.Hold.TryGetValue(sym, out h)) a.Hold[sym] = h = new Holding(); return h; }

		/// <summary>"ok:&lt;order id&gt;" or "err:&lt;reason&gt;". Sells may not exceed the holding less the amount already offered.</summary>
		public string SubmitOrder(string account, string op, string subop, string symbol, double amount, double rate, string jumbo)
		{
			Account a;
			Sec s = Get(symbol);
			string err = CheckOrder(account, op, subop, s, amount, rate, null, out a);
			if (err != null) return "err:" + err;
			Order o = new Order { Id = Orders.Count + 1, Account = account, Symbol = s.Sym, Op = op, SubOp = (subop ?? "limit").ToLowerInvariant(), Jumbo = jumbo ?? "", Rate = rate, Amount = amount, Time = Now, UpdTime = Now };
			Orders.Add(o);
			OrdersVersion++;
			Execute(o, Now, null);
			return "ok:" + o.Id;
		}

		string CheckOrder(string account, string op, string subop, Sec s, double amount, double rate, Order old, out Account a)
		{
			a = null;
			if (account == null || !Accounts.TryGetValue(account, out a)) return "חשבון לא קיים";
			if (s == null) return "נייר לא קיים";
			if (op != "buy" && op != "sell") return "פעולה לא חוקית";
			if (!(amount > 0)) return "חובה לרשום כמות גדולה מאפס";
			string so = (subop ?? "").ToLowerInvariant();
			if (so != "market" && so != "mtfu" && !(rate > 0)) return "חובה לרשום שער גדול מאפס";
			if (s.IsDerivative && s.Expiry < Today) return "הנייר פקע";
			if (op == "sell")
			{
				Account acc = a;
				double offered = Orders.Where(o => o != old && o.Open && o.Account == acc.Id && o.Symbol == s.Sym && o.Op == "sell").Sum(o => o.Amount - o.Filled);
				if (amount > Hold(a, s.Sym).Amount - offered) return "לא ניתן למכור יותר מהכמות בתיק";
			}
			return null;
		}

		public string UpdateOrder(string account, int id, string op, string subop, string symbol, double amount, double rate, string jumbo)
		{
			Order o = Orders.FirstOrDefault(x => x.Id == id && x.Account == account);
			if (o == null) return "err:הוראה לא קיימת";
			if (!o.Open) return "err:לא ניתן לעדכן הוראה שאינה פעילה";
			Account a;
			string err = CheckOrder(account, op ?? o.Op, subop ?? o.SubOp, Get(o.Symbol), amount + o.Filled, rate, o, out a);
			if (err != null) return "err:" + err;
			o.Amount = amount + o.Filled; o.Rate = rate; o.Op = op ?? o.Op; o.SubOp = (subop ?? o.SubOp).ToLowerInvariant();
			o.Status = "changed"; o.UpdTime = Now;
			OrdersVersion++;
			Execute(o, Now, null);
			return "ok:" + o.Id;
		}

		public string CancelOrder(string account, int id)
		{
			Order o = Orders.FirstOrDefault(x => x.Id == id && x.Account == account);
			if (o == null) return "err:הוראה לא קיימת";
			if (!o.Open) return "err:ההוראה אינה פעילה";
			o.Status = "cancelled"; o.UpdTime = Now;
			OrdersVersion++;
			return "ok:" + o.Id;
		}

		/// <summary>A market order takes the opposite best price; a limit order fills when that price reaches its limit.
		/// The fill is capped by the quantity shown at that price; the rest stays open.</summary>
		void Execute(Order o, DateTime t, TickResult res)
		{
			Sec s = Get(o.Symbol);
			if (!o.Open || !s.HasBook || !InSession(s, t)) return;
			bool buy = o.Op == "buy";
			double px = buy ? s.Ask[0] : s.Bid[0], q = buy ? s.AskQ[0] : s.BidQ[0];
			if (double.IsNaN(px) || o.SubOp != "market" && o.SubOp != "mtfu" && (buy ? px > o.Rate : px < o.Rate)) return;
			double amt = Math.Min(o.Amount - o.Filled, q);
			Account a = Accounts[o.Account];
			Holding h = Hold(a, s.Sym);
			double value = px * amt * s.VF;
			if (buy) { h.Avg = (h.Avg * Math.Max(0, h.Amount) + px * amt) / (Math.Max(0, h.Amount) + amt); h.Amount += amt; a.Cash -= value; }
			else { h.Amount -= amt; a.Cash += value; }
			o.AvgFill = (o.AvgFill * o.Filled + px * amt) / (o.Filled + amt);
			o.Filled += amt; o.UpdTime = t;
			o.XStatus = o.Filled >= o.Amount ? "filled" : "partfill";
			AccTrades.Add(new AccTrade { Id = AccTrades.Count + 1, OrderId = o.Id, Account = o.Account, Symbol = s.Sym, Op = o.Op, Rate = px, Amount = amt, Value = value, Time = t });
			if (buy) s.AskQ[0] -= amt; else s.BidQ[0] -= amt;
			NewTrade(s, t, px, amt, o.Op, res);
			if ((buy ? s.AskQ[0] : s.BidQ[0]) <= 0) Requote(s, px);
			OrdersVersion++;
		}

		void MatchOrders(DateTime t, TickResult res)
		{
			foreach (Order o in Orders.Where(x => x.Open).ToList()) Execute(o, t, res);
		}

		public string AddSimulation(string symbol, double amount, double rate, Ctx c)
		{
			Account a;
			if (c.Account == null || !Accounts.TryGetValue(c.Account, out a)) return "err:חשבון לא קיים";
			if (Get(symbol) == null) return "err:נייר לא קיים";
			Holding h = Hold(a, symbol);
			// The position's average rate after the move: a move that adds to it averages in its rate, one that reduces it
			// keeps the average, one that turns it over takes its rate; the simulated part's average is what makes it so.
			double held = h.Amount + h.SimAmount, after = held + amount, avg = held != 0 ? (h.Avg * h.Amount + h.SimAvg * h.SimAmount) / held : 0;
			avg = after == 0 ? 0 : held * amount >= 0 ? (avg * held + rate * amount) / after : held * after > 0 ? avg : rate;
			h.SimAvg = h.SimAmount + amount != 0 ? (avg * after - h.Avg * h.Amount) / (h.SimAmount + amount) : 0;
			h.SimAmount += amount;
			return "ok:" + symbol;
		}

		public string UpdateField(Sec s, FieldDef f, Ctx c, string value)
		{
			if (!f.Editable) return "!error!field is not editable";
			Account a;
			if (c.Account == null || !Accounts.TryGetValue(c.Account, out a)) return "!error!context invalid for field";
			double v;
			if (string.IsNullOrEmpty(value)) a.Edits.Remove(s.Sym + "|" + f.Key);
			else if (double.TryParse(value, System.Globalization.NumberStyles.Float, Inv, out v)) a.Edits[s.Sym + "|" + f.Key] = v;
			else return "!error!bad value " + value;
			return null;
		}

		/// <summary>The account status page's body: cash, holdings at the last price with their profit, open orders and the
		/// day's executions; links switch to another account (account.changed=N).</summary>
		public string AccountStatusHtml(string context)
		{
			Func<string, string> e = System.Net.WebUtility.HtmlEncode;
			Func<double, string> n = d => double.IsNaN(d) ? "" : d.ToString("#,0.##", Inv);
			Func<string[], IEnumerable<string[]>, string> table = (h, rows) => "<table><tr>" + string.Concat(h.Select(x => "<th>" + e(x) + "</th>")) + "</tr>"
				+ string.Concat(rows.Select(r => "<tr>" + string.Concat(r.Select(x => "<td>" + x + "</td>")) + "</tr>")) + "</table>";
			string links = "<p>חשבונות: " + string.Join(" ", Accounts.Values.Select(x => "<a href=\"aie:account.changed=" + x.Id + "\">" + e(x.Id + " " + x.Name) + "</a>")) + "</p>";
			Account a;
			if (!Accounts.TryGetValue(Ctx.Parse(context).Account ?? "", out a)) return "<p>לא נבחר חשבון</p>" + links;
			var held = a.Hold.Where(h => h.Value.Amount != 0 && Get(h.Key) != null).Select(h => new { S = Get(h.Key), H = h.Value }).ToList();
			double value = held.Sum(h => h.H.Amount * h.S.Last * h.S.VF);
			return "<h3>" + e(a.Id + " - " + a.Name) + "</h3>"
				+ table(new[] { "מזומן", "שווי ניירות", "סה\"כ" }, new[] { new[] { n(a.Cash), n(value), n(a.Cash + value) } })
				+ "<h3>החזקות</h3>" + table(new[] { "נייר", "כמות", "שער ממוצע", "שער", "שווי", "רווח" }, held.Select(h => new[] { e(h.S.Name + " (" + h.S.Sym + ")"),
					n(h.H.Amount), n(h.H.Avg), n(h.S.Last), n(h.H.Amount * h.S.Last * h.S.VF), n(h.H.Amount * (h.S.Last - h.H.Avg) * h.S.VF) }))
				+ "<h3>הוראות פתוחות</h3>" + table(new[] { "הוראה", "נייר", "פעולה", "כמות", "בוצע", "שער" }, Orders.Where(o => o.Account == a.Id && o.Open)
					.Select(o => new[] { o.Id.ToString(Inv), e(o.Symbol), e(o.Op), n(o.Amount), n(o.Filled), n(o.Rate) }))
				+ "<h3>ביצועים</h3>" + table(new[] { "ביצוע", "נייר", "פעולה", "כמות", "שער", "תמורה", "זמן" }, AccTrades.Where(t => t.Account == a.Id)
					.Select(t => new[] { t.Id.ToString(Inv), e(t.Symbol), e(t.Op), n(t.Amount), n(t.Rate), n(t.Value), t.Time.ToString("HH:mm:ss", Inv) }))
				+ links;
		}

		/// <summary>Fields that need an account: holdings with simulations, edited trade fields, and orders / executions (from the
		/// row's order or execution, or the order named by the context's id).</summary>
		object AccountValue(Sec s, FieldDef fd, Ctx c)
		{
			Account a;
			if (!Accounts.TryGetValue(c.Account, out a)) throw new FieldError("!error!context invalid for field");
			string f = fd.Symbol.ToLowerInvariant();
			Holding h = Hold(a, s.Sym);
			double ed;
			switch (f)
			{
				case "simamount": return h.Amount + h.SimAmount;
				case "avgsimbuyrate": return h.Amount + h.SimAmount > 0 ? (h.Avg * h.Amount + h.SimAvg * h.SimAmount) / (h.Amount + h.SimAmount) : double.NaN;
				case "simprincipal": return (h.Avg * h.Amount + h.SimAvg * h.SimAmount) * s.VF;
				case "account": return a.Id;
			}
			if (fd.Ns == "trade") return a.Edits.TryGetValue(s.Sym + "|" + fd.Key, out ed) ? (object)ed : null;
			AccTrade t = c.Trd;
			Order o = c.Ord ?? (t != null ? Orders.FirstOrDefault(x => x.Id == t.OrderId) : Orders.FirstOrDefault(x => x.Id.ToString(Inv) == c.OrderId && x.Account == a.Id));
			if (t != null)
				switch (f)
				{
					case "tradeid": return t.Id;
					case "tradeop": return t.Op;
					case "traderate": return t.Rate;
					case "tradeamount": return t.Amount;
					case "tradevalue": return t.Value;
					case "tradetime": return t.Time;
				}
			if (o == null) return null;
			switch (f)
			{
				case "orderid": return o.Id;
				case "orderop": return o.Op;
				case "ordersubop": return o.SubOp;
				case "orderrate": return o.Rate;
				case "orderamount": return o.Amount;
				case "ordertotalfillamount": return o.Filled;
				case "orderavgfillrate": return o.Filled > 0 ? o.AvgFill : double.NaN;
				case "orderjumbo": return o.Jumbo;
				case "orderstatus_internal": return o.Status;
				case "orderxstatus_internal": return o.XStatus;
				case "ordertime": return o.Time;
				case "orderupdatetime": return o.UpdTime;
				case "ordermessage": return o.Message;
			}
			return null;
		}
	}
}
