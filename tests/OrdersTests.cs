using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Aoc.FinMath.BScalc;
using Solvelin.Ace.UI;
using Xunit;

namespace Ace.Tests
{
	/// <summary>Orders and trading: the order entry page, the orders and executions tables, the account status, the
	/// quick order, the basket, simulations; the order rules, Black-Scholes and the margin scenarios.</summary>
	[Collection("core")]
	public class OrdersTests : IDisposable
	{
		const string Share = "1101011", Acc = "1001";
		readonly List<string> m_Shown = new List<string>();

		public OrdersTests()
		{
			// Trading is an entitlement: these tests include it themselves.
			ApplicationOptions.TradingMode = TradingModeOptions.Included;
			AceMessageBox.Answer = (t, m) => { lock (m_Shown) m_Shown.Add(t + ": " + m); return t == "מחיקת הוראה" || t == "שידור הוראות" ? AceMessageBoxResult.Yes : AceMessageBoxResult.Ok; };
		}

		public void Dispose()
		{
			AceMessageBox.Answer = null;
			ApplicationOptions.TradingMode = TradingModeOptions.NotIncluded;
			ApplicationOptions.FastOrderOptions = new FastOrderOptions();
		}

		static void WaitFor(Func<bool> done, string what)
		{
			var sw = Stopwatch.StartNew();
			while (!done() && sw.ElapsedMilliseconds < 10000) { Application.DoEvents(); Thread.Sleep(50); }
			Assert.True(done(), what);
		}

		static T Open<T>(string symbol, string context) where T : AceRTControlBase, new()
		{
			var c = new T();
			MziControlHelper.Start(c, symbol == null ? null : new Item(symbol), context == null ? null : new Context(context));
			return c;
		}

		static void Follow(HtmlCtrlBase c, string text)
		{
			WaitFor(() => c.Browser.Links.Any(l => l.Key.StartsWith(text)), "link " + text);
			c.Browser.FollowLink(c.Browser.Links.First(l => l.Key.StartsWith(text)).Value);
		}

		/// <summary>A query's rows: the symbol, then the values.</summary>
		static List<string[]> Rows(string cql)
		{
			return CoreClient.Instance.GetClusterValuesInChunks(cql, 100, 10).Cells.GroupBy(c => c.Row).Select(g => g.OrderBy(c => c.Column).Select(c => c.Value).ToArray()).ToList();
		}

		static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }
		static string Field(string sym, string field, string ctx) { return CoreClient.Instance.GetManyFields(sym, field, ctx).Values[0]; }
		static string Order(string id, string field) { return Field(Share, field, "account:" + Acc + ",type:order,id:" + id); }

		string LastOrderId()
		{
			string m = m_Shown.LastOrDefault(x => x.Contains("הועברה לשרת"));
			Assert.NotNull(m);
			return new string(m.Split(' ').First(w => w.All(char.IsDigit) && w.Length > 0).ToArray());
		}

		/// <summary>Enters an order on the order entry page (the page's fields, then its send link).</summary>
		HtmlOrderFeed Enter(string op, double amount, double rate)
		{
			var feed = Open<HtmlOrderFeed>(null, "account:" + Acc);
			feed.SetItem(new Item(Share), null);
			WaitFor(() => feed.Browser.ShownText.Contains("[amount]"), "order form on the page");
			feed.Browser.SetInput("op", op);
			feed.Browser.SetInput("amount", amount.ToString(CultureInfo.InvariantCulture));
			feed.Browser.SetInput("rate", rate.ToString(CultureInfo.InvariantCulture));
			Follow(feed, "שלח הוראה");
			return feed;
		}

		[Fact]
		public void OrderEntryOrdersTableChangeAndCancel()
		{
			double ask = Num(Field(Share, "Ask", ""));
			Enter("buy", 7, Math.Floor(ask * 0.85));
			string other = LastOrderId();
			Enter("buy", 10, Math.Floor(ask * 0.9));
			string id = LastOrderId();
			Assert.Equal("accepted", Order(id, "orderxstatus_internal"));

			// Both orders of the same security, each its own row (the row's symbol carries the order).
			var grid = Open<HtmlOrdersGrid>(null, "account:" + Acc);
			WaitFor(() => grid.Browser.ShownText.Split('\n').Any(l => l.StartsWith(Share + " | " + id + " |") && l.Contains(" | 10 | "))
				&& grid.Browser.ShownText.Split('\n').Any(l => l.StartsWith(Share + " | " + other + " |") && l.Contains(" | 7 | ")), "the orders in the orders table");

			// Change: the order page with the order in its context.
			var edit = Open<HtmlOrderFeed>(null, "account:" + Acc + ",type:order,id:" + id);
			edit.SetItem(new Item(Share), id);
			WaitFor(() => edit.Browser.ShownText.Contains("[amount]"), "order form");
			edit.Browser.SetInput("amount", "20");
			edit.Browser.SetInput("rate", Math.Floor(ask * 0.8).ToString(CultureInfo.InvariantCulture));
			Follow(edit, "עדכן הוראה");
			Assert.Equal("20", Order(id, "orderamount"));
			Assert.Equal("changed", Order(id, "orderstatus_internal"));

			// Cancel from the orders table (confirmed).
			grid.CreateControl(); var h = grid.Handle;
			grid.Browser.SetInput("account", Acc);
			grid.Browser.SetInput("order", id);
			grid.Browser.SetInput("symbol", Share);
			Follow(grid, "מחיקת הוראה");
			WaitFor(() => Order(id, "orderstatus_internal") == "cancelled", "order cancelled");
			grid.Dispose(); edit.Dispose();
		}

		[Fact]
		public void FilledOrderShowsInExecutionsAndAccountStatus()
		{
			double held = Num(Field(Share, "simamount", Acc));
			double ask = Num(Field(Share, "Ask", ""));
			Enter("buy", 5, ask);
			string id = LastOrderId();
			Assert.Equal("filled", Order(id, "orderxstatus_internal"));
			Assert.Equal(held + 5, Num(Field(Share, "simamount", Acc)));

			var trades = Open<HtmlTradesGrid>(null, "account:" + Acc);
			WaitFor(() => trades.Browser.ShownText.Split('\n').Any(l => l.StartsWith(Share + " |") && l.Contains("buy")), "the execution");
			var status = Open<AccountStatus>(null, "account:" + Acc);
			WaitFor(() => status.Browser.ShownText.Contains("ביצועים") && status.Browser.ShownText.Contains((held + 5).ToString("#,0", CultureInfo.InvariantCulture)), "holding in account status");
			// The account's holdings as a query source (portfolio tables).
			Assert.Contains(Rows("select simamount from {holding:all,account:" + Acc + "}#"), r => r[0] == Share + "{account:" + Acc + "}" && Num(r[1]) == held + 5);
			trades.Dispose(); status.Dispose();
		}

		[Fact]
		public void AccountPagesSwitchAccountAndGreeksGetTheirTemplate()
		{
			var status = Open<AccountStatus>(null, "account:" + Acc);
			Follow(status, "1002");
			WaitFor(() => status.Browser.ShownText.Contains("1002 - חשבון משני"), "the other account's status");
			Assert.Equal("1002", status.Context["account"]);
			var greeks = Open<HtmlGreeksControl>(null, "account:" + Acc);
			WaitFor(() => greeks.Browser.ShownText.Contains("אין נתונים לחשבון"), "greeks template");
			status.Dispose(); greeks.Dispose();
		}

		[Fact]
		public void QuickOrderFromADoubleClickedPrice()
		{
			ApplicationOptions.FastOrderOptions = new FastOrderOptions { Behavior = FastOrderOptions.DoubleClickBehavior.QuickOrdeR, ILSValue = 1000 };
			ItemInfo item = CoreClient.Instance.GetItemInfo(Share);
			double bid = Num(Field(Share, "Bid", ""));
			int before = Rows("select orderid from {order:all,account:" + Acc + "}#").Count;
			FastOrder.Instance.Context = new Context(Acc);
			Assert.True(FastOrder.Instance.ApplyOrder(this, CoreClient.Instance.GetFieldInfo("Bid"), item, false), string.Join("; ", m_Shown));
			var cells = Rows("select orderid, orderop, orderamount, orderrate from {order:all,account:" + Acc + "}# sortby orderid desc");
			Assert.True(cells.Count > before);
			// A sell at the bid, worth 1000 shekels: floor(1000 / (bid * 0.01)) shares.
			Assert.Equal("sell", cells[0][2]);
			Assert.Equal(Math.Floor(1000 / (bid * 0.01)), Num(cells[0][3]));
		}

		[Fact]
		public void BasketTransmitsTheValidOrders()
		{
			int before = Rows("select orderid from {order:all,account:1002}#").Count;
			var basket = new OrdersGrid { Context = new Context("account:1002") };
			ItemInfo item = CoreClient.Instance.GetItemInfo(Share);
			var acc = new TorenAccount("1002", "חשבון משני");
			basket.AddNewOrderRow(new OrderParams { ItemSymbol = Share, Op = "buy", SubOp = "limit", Amount = 3, Rate = 100 }, acc, item, 100);
			basket.AddNewOrderRow(new OrderParams { ItemSymbol = Share, Op = "buy", SubOp = "limit", Amount = 0, Rate = 100 }, acc, item, 100);
			basket.TransmitAll();
			// One of two is invalid: the user is asked, and the valid one is sent.
			Assert.Contains(m_Shown, m => m.Contains("1 הוראות מתוך 2 אינן חוקיות"));
			Assert.True(before + 1 == Rows("select orderid from {order:all,account:1002}#").Count, string.Join("; ", m_Shown));
		}

		[Fact]
		public void SimulationChangesThePosition()
		{
			double before = Num(Field("1105012", "simamount", Acc));
			using (var f = new AddSimulationForm(new Item("1105012"), new Context("account:" + Acc)))
			{
				f.Controls.Find("m_Amount", true)[0].Text = "100";
				f.Show();
				((Button)f.Controls.Find("m_ButtonSend", true)[0]).PerformClick();
			}
			Assert.Equal(before + 100, Num(Field("1105012", "simamount", Acc)));
		}

		[Fact]
		public void OrderRules()
		{
			// No selling more than is held (less what is already offered).
			double held = Num(Field("1107018", "simamount", "1002"));
			string r = AceBase.TradeHelper.SubmitOrder(1002, "sell", "limit", "1107018", (decimal)held + 1, 400, "");
			Assert.StartsWith("err:", r);
			Assert.StartsWith("ok:", AceBase.TradeHelper.SubmitOrder(1002, "sell", "limit", "1107018", (decimal)held, 100000, ""));
			Assert.StartsWith("err:", AceBase.TradeHelper.SubmitOrder(1002, "sell", "limit", "1107018", 1, 100000, ""));
			// A limit order needs a rate, any order a quantity; unknown accounts are refused.
			Assert.StartsWith("err:", AceBase.TradeHelper.SubmitOrder(1001, "buy", "limit", Share, 1, 0, ""));
			Assert.StartsWith("err:", AceBase.TradeHelper.SubmitOrder(1001, "buy", "limit", Share, 0, 100, ""));
			Assert.StartsWith("err:", AceBase.TradeHelper.SubmitOrder(9999, "buy", "limit", Share, 1, 100, ""));
			// The page checks before sending: nothing reaches the server.
			Enter("buy", 0, 0);
			Assert.Contains(m_Shown, m => m.Contains("חובה לרשום כמות גדולה מאפס") && m.Contains("חובה לרשום שער גדול מאפס"));
			// Without the trading entitlement nothing is sent.
			ApplicationOptions.TradingMode = TradingModeOptions.NotIncluded;
			Assert.False(AceBase.TradeHelper.Connected);
			Assert.StartsWith("err:", AceBase.TradeHelper.SubmitOrder(1001, "buy", "limit", Share, 1, 100, ""));
		}

		[Fact]
		public void BlackScholesPriceAndGreeks()
		{
			// S = K = 100, r = 5%, sigma = 20%, one year (Hull's textbook values).
			var bs = new BSComputations();
			bs.Init(100, 100, 0.05, 365, 0, 1);
			double delta, omega, gamma, vega, theta, rho;
			Assert.Equal(10.4506, bs.CalcBSPrice(true, 0.2, out delta, out omega, out gamma, out vega, out theta, out rho), 4);
			Assert.Equal(0.6368, delta, 4);
			Assert.Equal(0.018762, gamma, 6);
			Assert.Equal(0.37524, vega, 5);
			Assert.Equal(-6.4140 / 365, theta, 5);
			Assert.Equal(0.53232, rho, 5);
			Assert.Equal(6.09, omega, 2);
			Assert.Equal(5.5735, bs.CalcBSPrice(false, 0.2, out delta, out omega, out gamma, out vega, out theta, out rho), 4);
			Assert.Equal(-0.3632, delta, 4);
			// A future is the call less the put: S - K e^-rT.
			var mc = new MarginsComputations();
			Assert.Equal(100 - 100 * Math.Exp(-0.05), mc.CalcBSPrice(0, 0, 0, 0, 100, 365, 100, 1, true, 0.2, 0.05, 0, true), 4);
		}

		[Fact]
		public void MarginScenarioGrid()
		{
			var mc = new MarginsComputations();
			Func<int, double> scen = n => mc.CalcScenario(n, 5, 10, 100, 30, 100, 100, true, 0.2, 0.05, 0, false, 1);
			Func<double, double, double> bs = (s, sigma) => mc.CalcBSPrice(0, 0, 0, 0, 100, 30, s, 100, true, sigma, 0.05, 0, false);
			Assert.Equal(45, MarginsComputations.ScenariosCount);
			Assert.Equal(bs(100, 0.2), scen(45), 6);
			// Price moves of idxamp% per 0.1 step, +,+,-,- in each group of four; sigma up on odd, down on even.
			Assert.Equal(bs(100, 0.25), scen(1), 6);
			Assert.Equal(bs(100, 0.15), scen(2), 6);
			Assert.Equal(bs(101, 0.25), scen(3), 6);
			Assert.Equal(bs(99, 0.25), scen(5), 6);
			Assert.Equal(bs(90, 0.15), scen(42), 6);
			Assert.Equal(bs(120, 0.4), scen(43), 6);
			Assert.Equal(0, scen(46));
			// An option position: its 44 scenarios, calls worth more as the price rises.
			string call = Rows("select IsCall from maofalon").First(r => r[1].ToLowerInvariant() == "true")[0];
			var rec = new WhatIFSecRecord(new SecRecord(new AceHolding(CoreClient.Instance.GetItemInfo(call), 10, 0)))
			{ m_Sigamp = 5, m_Idxamp = 10, m_UnderlyingAssetPrice = 4868, m_Days = 30, m_Sigma = 0.26, m_Interest = 0.04, m_BaseCurrInterest = 0, m_DeltaMult = 1 };
			List<decimal> s = rec.Scenarios;
			Assert.Equal(44, s.Count);
			Assert.True(s[2] > s[0] && s[4] < s[0] && s[38] > s[2] && s[40] < s[4]);
			Assert.True(rec.TheoreticalPrice > 0);
		}
	}
}
