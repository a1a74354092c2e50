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
			// Cluster updates reach the controls on this thread, as the program's do on its UI thread.
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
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

		/// <summary>Enters an order on the order entry page (the page's fields, then its send link), for the share typed
		/// into the page of another security; the confirmation names the share.</summary>
		HtmlOrderFeed Enter(string op, double amount, double rate)
		{
			var feed = Open<HtmlOrderFeed>(null, "account:" + Acc);
			feed.SetItem(new Item("1105012"), null);
			WaitFor(() => feed.Browser.ShownText.Contains("[amount]"), "order form on the page");
			feed.Browser.SetInput("symbol", Share);
			feed.Browser.SetInput("op", op);
			feed.Browser.SetInput("amount", amount.ToString(CultureInfo.InvariantCulture));
			feed.Browser.SetInput("rate", rate.ToString(CultureInfo.InvariantCulture));
			int shown = m_Shown.Count;
			Follow(feed, "שלח הוראה");
			string confirm = m_Shown.Skip(shown).FirstOrDefault(x => x.StartsWith("אישור הוראה"));
			if (confirm != null) Assert.Contains(CoreClient.Instance.GetItemName(Share) + " (" + Share + ")", confirm);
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
			// Its "delete all" carries the open orders.
			WaitFor(() => grid.Browser.Links.Any(l => l.Key == "מחיקת כל ההוראות" && l.Value.Contains("\"OrderId\":\"" + id + "\"") && l.Value.Contains("\"OrderId\":\"" + other + "\"")), "the open orders in delete all");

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
			Enter("buy", 5, Math.Round(ask * 1.01)); // above the ask, which may move before the order arrives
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
		public void AccountStatusSwitchesAccount()
		{
			var status = Open<AccountStatus>(null, "account:" + Acc);
			Follow(status, "1002");
			WaitFor(() => status.Browser.ShownText.Contains("1002 - חשבון משני"), "the other account's status");
			Assert.Equal("1002", status.Context["account"]);
			status.Dispose();
		}

		[Fact]
		public void GreeksOfTheAccountsOptionPositions()
		{
			// The Greeks of the other account's option positions (a call and a put on the index).
			var greeks = Open<HtmlGreeksControl>(null, "account:1002");
			WaitFor(() => greeks.Browser.ShownText.Split('\n').Count(l => l.StartsWith("810020") && l.Split('|').Length == 9) == 2, "the option positions' Greeks");
			string call = greeks.Browser.ShownText.Split('\n').First(l => l.StartsWith("81002010 |"));
			Assert.InRange(Num(call.Split('|')[4].Trim()), 0.01, 0.99);
			greeks.Dispose();
		}

		[Fact]
		public void OrderFormWithItsBookAndTheQuickOrderSendOrders()
		{
			const string acc = "1002";
			Func<int> count = () => Rows("select orderid from {order:all,account:" + acc + "}#").Count;
			Func<string[]> last = () => Rows("select orderid, orderop, orderamount, orderrate from {order:all,account:" + acc + "}# sortby orderid desc")[0];
			ItemInfo item = CoreClient.Instance.GetItemInfo(Share);
			FastOrder.Instance.Context = new Context("account:" + acc);

			// A double click set to open the order form: the floating form comes back at once, filled; its basket sends.
			ApplicationOptions.FastOrderOptions = new FastOrderOptions { Behavior = FastOrderOptions.DoubleClickBehavior.OrderForm, ILSValue = 1000 };
			int before = count();
			Assert.True(FastOrder.Instance.ApplyOrder(this, item, 3, 100, "buy", "limit", false));
			MziFrameWin win = Application.OpenForms.OfType<MziFrameWin>().Last(w => All(w).OfType<OrderFeedBigControl>().Any());
			OrderFeedBigControl form = All(win).OfType<OrderFeedBigControl>().Single();
			Func<string, Button> button = t => All(form).OfType<Button>().Single(b => b.Text == t);
			button("הוסף לסל").PerformClick();
			button("שדר הכל").PerformClick();
			Assert.Equal(before + 1, count());
			Assert.Equal(new[] { "buy", "3", "100" }, last().Skip(2).ToArray());

			// Its book: a double click on the best ask is the quick order, a buy worth 1000 shekels at that price.
			ApplicationOptions.FastOrderOptions = new FastOrderOptions { Behavior = FastOrderOptions.DoubleClickBehavior.QuickOrdeR, ILSValue = 1000 };
			LTRTBook book = form.Controls.OfType<LTRTBook>().Single();
			LTRTLabel ask = book.Labels.Single(l => l.Field != null && l.Field.Symbol.Equals("Ask", StringComparison.OrdinalIgnoreCase));
			WaitFor(() => ask.Text != "", "the book's best ask");
			Action doubleClick = () => typeof(Control).GetMethod("OnMouseDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(ask, new object[] { new MouseEventArgs(MouseButtons.Left, 2, ask.Width / 2, ask.Height / 2, 0) });
			double ask0 = Num(Field(Share, "Ask", ""));
			doubleClick();
			Assert.Equal(before + 2, count());
			string[] quick = last();
			Assert.Equal("buy", quick[2]);
			Assert.InRange(Num(quick[4]), ask0 * 0.98, ask0 * 1.02);
			Assert.Equal(Math.Floor(1000 / (Num(quick[4]) * 0.01)), Num(quick[3]));
			Assert.Contains(m_Shown, m => m.Contains("הוראה " + quick[1] + " הועברה לשרת"));

			// Without the entitlement the quick order is refused, and says so.
			ApplicationOptions.TradingMode = TradingModeOptions.NotIncluded;
			doubleClick();
			Assert.Equal(before + 2, count());
			Assert.Contains(m_Shown, m => m.Contains("שליחת הוראה נכשלה") && m.Contains("מסחר אינו כלול בהרשאות"));
			win.Close();
		}

		static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }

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

		/// <summary>A simulation of 1105012 in account 1001, entered on its form: the form's rate and value after.</summary>
		Func<string, Control> Simulate(string amount, string rate)
		{
			var f = new AddSimulationForm(new Item("1105012"), new Context("account:" + Acc));
			Func<string, Control> c = n => f.Controls.Find(n, true)[0];
			f.Show();
			c("m_Amount").Text = amount;
			c("m_Rate").Text = rate;
			typeof(Control).GetMethod("OnKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(c("m_Rate"), new object[] { new KeyEventArgs(Keys.D0) });
			return c;
		}

		[Fact]
		public void SimulationRateAfterAndTheSimulatedPosition()
		{
			// 1105012 in account 1001: 2,000 at 2,600 (52,000 shekels). 100 more at 2,750: 54,750 shekels for 2,100.
			Func<string, Control> f = Simulate("100", "2750");
			Assert.Equal("52000", f("m_ValueBefore").Text);
			Assert.Equal("54750", f("m_ValueAfter").Text);
			Assert.Equal("2607.14", f("m_Rateafter").Text);
			((Button)f("m_ButtonSend")).PerformClick();
			Assert.Equal(2100, Num(Field("1105012", "simamount", Acc)));
			Assert.Equal(2607.14, Num(Field("1105012", "avgsimbuyrate", Acc)), 2);
			// A simulated sale leaves the average: what is left is valued at it.
			f = Simulate("-500", "2800");
			Assert.Equal("2607.14", f("m_RateBefore").Text);
			Assert.Equal("2607.14", f("m_Rateafter").Text);
			((Button)f("m_ButtonSend")).PerformClick();
			Assert.Equal(2607.14, Num(Field("1105012", "avgsimbuyrate", Acc)), 2);
			Assert.Equal(54750 * 1600 / 2100.0, Num(Field("1105012", "simprincipal", Acc)), 2);
		}

		[Fact]
		public void PositionIsTheHoldingWithItsSimulations()
		{
			// A short option position: 3 written, 2 more in simulation.
			string call = Rows("select IsCall from maofalon").First(r => r[1].ToLowerInvariant() == "true")[0];
			var rec = new WhatIFSecRecord(new SecRecord(new AceHolding(CoreClient.Instance.GetItemInfo(call), -3, -2)))
			{ m_Sigamp = 5, m_Idxamp = 10, m_UnderlyingAssetPrice = 4868, m_Days = 30, m_Sigma = 0.26, m_Interest = 0.04, m_BaseCurrInterest = 0, m_DeltaMult = 1 };
			Assert.Equal(-5, rec.Position);
			Assert.Equal(rec.FilledHoldingsTheoreticalValue + rec.SimulationsTheoreticalValue, rec.TheoreticalValue);
			Assert.True(rec.WorstMargin > 0);
			Assert.Equal(Math.Abs(rec.Scenarios.Max() * 5), rec.WorstMargin);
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
