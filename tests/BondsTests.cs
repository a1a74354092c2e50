using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Aoc;
using Aoc.Core;
using Aoc.Core.Curve;
using Aoc.CoreClient;
using Aoc.FinMath.Bond;
using Solvelin.Ace.UI;
using Xunit;
using static Ace.Tests.Ui;

namespace Ace.Tests
{
	/// <summary>The bond tools as the shell opens them, and the rules they rest on: the curve fit, the cash-flow table of a
	/// bond, price to yield and back.</summary>
	[Collection("core")]
	public class BondsTests
	{
		const string Shahar = "1135557", Galil = "1120583";
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		static List<BondIntegrateFlowRec> Flow(string sym, double price, double capital)
		{
			string s = CoreClient.Instance.GetIntegrateFlow(sym, price, capital);
			return s.Split('\n').Select(l => { var r = new BondIntegrateFlowRec(); Assert.True(r.FromString(l), l); return r; }).ToList();
		}

		static T Field<T>(object c, string n) { return (T)c.GetType().GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c); }

		/// <summary>Opens a control as the shell does: in a window, connected, active, given the bond.</summary>
		static AceRTControlBase Open(Form form, string type, string symbol)
		{
			var c = (AceRTControlBase)Activator.CreateInstance(typeof(AceRTControlBase).Assembly.GetType("Solvelin.Ace.UI." + type));
			c.Dock = DockStyle.Fill;
			form.Controls.Add(c);
			form.Show();
			c.ConnectToCore();
			c.ActiveStatus = true;
			c.SetItem(CoreClient.Instance.GetItem(symbol));
			return c;
		}

		[Fact]
		public void SensitivityGivesThePriceOfATypedYield()
		{
			using (var form = new Form())
			{
				AceRTControlBase bs = Open(form, "BondSensitivity", Shahar);
				TextBox rate = Field<TextBox>(bs, "m_RateInput"), yield = Field<TextBox>(bs, "m_YieldInput");
				Assert.True(WaitFor(() => rate.Text != "" && yield.Text != ""));
				double first = double.Parse(rate.Text, Inv);
				yield.Text = "5.00%";
				Assert.True(WaitFor(() => double.Parse(rate.Text, Inv) != first));
				double price = double.Parse(rate.Text, Inv);
				Assert.True(price < first);
				// the core's yield at the price found is the one typed
				double y = double.Parse(CoreClient.Instance.GetBondCalcData(Shahar, "yield_bruto", price, DateTime.Today, double.NaN, double.NaN, double.NaN), Inv);
				Assert.InRange(y * 100, 4.98, 5.02);
				Assert.Equal("5.00%", yield.Text);
				// and a typed price gives the core's yield at that price
				rate.Text = "99.00";
				double y99 = double.Parse(CoreClient.Instance.GetBondCalcData(Shahar, "yield_bruto", 99, DateTime.Today, double.NaN, double.NaN, double.NaN), Inv);
				Assert.True(WaitFor(() => yield.Text == (y99 * 100).ToString("0.00", Inv) + "%"), yield.Text);
				// a price typed with its percent sign, which the calculation can't read, stops no later one
				rate.Text = "98%";
				rate.Text = "98.00";
				double y98 = double.Parse(CoreClient.Instance.GetBondCalcData(Shahar, "yield_bruto", 98, DateTime.Today, double.NaN, double.NaN, double.NaN), Inv);
				Assert.True(WaitFor(() => yield.Text == (y98 * 100).ToString("0.00", Inv) + "%"), yield.Text);
			}
		}

		[Fact]
		public void CashFlowShowsTheCoreFlowAndExportsIt()
		{
			using (var form = new Form())
			{
				AceRTControlBase bf = Open(form, "BondFlow", Galil);
				var grid = Field<DataGridView>(bf, "m_Grid1");
				Assert.True(WaitFor(() => grid.Rows.Count > 0));
				double capital = Convert.ToDouble(CoreClient.Instance.GetData(Galil, "listed_capital"), Inv);
				List<BondIntegrateFlowRec> flow = Flow(Galil, Last(Galil), capital);
				Assert.Equal(flow.Count, grid.Rows.Count);
				var rows = Field<List<BondIntegrateFlowRec>>(bf, "m_DataList");
				Assert.Equal(flow.Select(r => r.NominalReceipt), rows.Select(r => r.NominalReceipt));
				// snapshot export: a CSV with the grid's headers and a line per payment
				string dir = AceFile.Instance.CreateUserFolder(null, "Export");
				DateTime before = DateTime.Now.AddSeconds(-1);
				bf.MenuClick("", "ExportToExcel", "Snapshot");
				FileInfo f = new DirectoryInfo(dir).GetFiles("BondFlow_*.csv").Where(x => x.LastWriteTime >= before).OrderBy(x => x.LastWriteTime).LastOrDefault();
				Assert.NotNull(f);
				string[] csv = File.ReadAllLines(f.FullName);
				Assert.Equal(grid.Rows.Count + 1, csv.Length);
				Assert.Contains("תאריך תשלום", csv[0]);
			}
		}

		/// <summary>A graph of a group as the WinForms yield-curve control makes one (CreateMathManager).</summary>
		static GroupCurveMath Graph(long code)
		{
			CurveGroupCluster cc = CurveDataManager.Instance.GetGroupInfo(code);
			var g = new GroupCurveMath(cc.Code) { Caption = cc.Caption, YieldKind = CurveYieldKind.Bruto, Period = CurveDataManager.YieldCurveGraph };
			g.HistMath = new HistCurveMath(g.GroupCode, g.YieldKind, g.Period);
			var tc = new TradeCurveMath(g.GroupCode, cc.ClusterString, CoreClient.Instance) { SuspendCalculation = true, DisplayTradePoints = true, VolField = "Volume" };
			g.TradeMath = tc;
			tc.SuspendCalculation = false;
			return g;
		}

		[Fact]
		public void CurvesOfTwoGroupsLiveAndOnAPastDate()
		{
			Assert.Equal(2, CurveDataManager.Instance.CurveGroupArrange.Count);
			GroupCurveMath cpi = Graph(600000101), fix = Graph(600000102);
			try
			{
				foreach (GroupCurveMath g in new[] { cpi, fix })
				{
					for (int i = 0; i < 100 && g.TradeMath.TradePoints.Count < 2; i++) { Thread.Sleep(100); g.TradeMath.CalculateCurv(); }
					g.CalculatePoints();
					// the fitted curve, then the bonds' trade points
					Assert.Equal(2, g.CurvePoints.Count);
					CurvePointList curve = g.CurvePoints[0], trades = g.CurvePoints[1];
					Assert.Equal(g.MathId + "_", trades.Id);
					Assert.Equal(g.TradeMath.TradePoints.Count, trades.Count);
					Assert.All(curve.Where(p => p.XValue > 0), p => Assert.Equal(g.TradeMath.CurveFormula.Value(p.XValue), p.YValue, 9));
				}
				Assert.Contains(cpi.GetTradePoints().Cast<TradeCurvePoint>(), p => p.Item.Symbol == Galil);
				Assert.Contains(fix.GetTradePoints().Cast<TradeCurvePoint>(), p => p.Item.Symbol == Shahar);
				// a month back: the same bonds at that date's closes
				fix.Period = "1M";
				Assert.Same(fix.HistMath, fix.CurveMath);
				Assert.Equal("לפני חודש", CurveDataManager.Instance.PeriodToHebrew(fix.Period));
				DateTime d = DateTime.Today.AddMonths(-1);
				Tuple<string, double, double> sh = fix.HistMath.Points.Single(p => p.Item1 == Shahar);
				double px = double.Parse(CoreClient.Instance.GetKnownRate(Shahar, d), Inv);
				Assert.Equal(double.Parse(CoreClient.Instance.GetBondCalcData(Shahar, "yield_bruto", px, d, double.NaN, double.NaN, double.NaN), Inv) * 100, sh.Item3, 9);
				fix.Period = DateTime.Today.AddDays(-10).ToString("dd-MM-yy");
				Assert.NotEmpty(fix.HistMath.Points);
				fix.CalculatePoints();
				Assert.All(fix.CurvePoints[0].Where(p => p.XValue > 0), p => Assert.Equal(fix.HistMath.CurveFormula.Value(p.XValue), p.YValue, 9));
			}
			finally { cpi.UnRegisterCluster(); fix.UnRegisterCluster(); }
		}

		[Fact]
		public void PageCurveIsTheNelsonSiegelOfTheParameterItems()
		{
			using (var form = new Form())
			{
				var c = (HtmlYieldCurveControl)Open(form, "HtmlYieldCurveControl", Galil);
				Assert.True(WaitFor(() => Field<bool>(c, "m_HtmlReady")));
				c.Browser.FollowLink("aie:readyforgroups");
				// the live CPI-linked curve's parameters: last_known - 100 of its four items
				var ps = Field<ConcurrentDictionary<Tuple<string, string>, NsParams>>(c, "m_NsParams");
				var live = Tuple.Create("gov_cpi", "זמן אמת");
				Assert.True(WaitFor(() => ps.ContainsKey(live) && !double.IsNaN(ps[live].tau)));
				NsParams p = ps[live];
				Assert.Equal(Last("9996414") - 100, p.tau, 6);
				Assert.Equal(Last("9996422") - 100, p.beta0, 6);
				// the group and its bonds reach the page
				Assert.True(WaitFor(() => c.Browser.ShownText.Contains("ממשלתי צמוד") && c.Browser.ShownText.Contains(Galil)));
				// the export table: a row per 0.1 of duration, the curve's annual yield in it
				var table = (DataTable)c.GetType().GetMethod("CreateTableForExport", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				Assert.True((bool)c.GetType().GetMethod("FillTableForExport", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { table }));
				Assert.Equal(130, table.Rows.Count);
				Assert.Equal(5m, Convert.ToDecimal(table.Rows[49][0]));
				double x = 5 / p.tau, f1 = (1 - Math.Exp(-x)) / x, zc = p.beta0 + p.beta1 * f1 + p.beta2 * (f1 - Math.Exp(-x));
				Assert.Equal(Math.Exp(zc / 100) - 1, (double)table.Rows[49][1], 9);
				// the fixed-rate group chosen on the page: its curve, and the table of its bonds in place of the other group's
				c.Browser.SetChecked("ממשלתי שקלי", true);
				Follow(c, "הצג קבוצות נבחרות");
				Assert.True(WaitFor(() => Field<List<NsGroup>>(c, "m_Groups").Single().id == "gov_ils_fix"));
				Assert.True(WaitFor(() => c.Browser.Tables.Count == 1 && c.Browser.Tables[0].Any(r => r.Contains(Shahar))));
				List<string[]> bonds = c.Browser.Tables[0];
				Assert.Contains(CoreClient.Instance.GetData(Shahar, "name"), bonds.Single(r => r.Contains(Shahar)));
				object nsc = ((System.Collections.IDictionary)Field<object>(c, "m_NsClusters"))["gov_ils_fix"];
				Assert.Equal(((ClientCluster)nsc.GetType().GetProperty("Cluster").GetValue(nsc)).GetItems().Count(), bonds.Count - 1);
				// a past date from the page: the parameters are the items' known rates of that date
				DateTime d = DateTime.Today.AddMonths(-1);
				c.Browser.SetInput("date.gov_ils_fix", d.ToString("dd/MM/yyyy"));
				Follow(c, "הצג קבוצות נבחרות");
				var past = Tuple.Create("gov_ils_fix", d.ToString("dd/MM/yyyy"));
				Assert.True(WaitFor(() => ps.ContainsKey(past) && ps[past].beta2 != 0));
				Assert.Equal(double.Parse(CoreClient.Instance.GetKnownRate("9996380", d), Inv) - 100, ps[past].beta0, 6);
				// a group whose date's parameters have not arrived: its export column stays empty
				Field<List<NsGroup>>(c, "m_Groups").Add(new NsGroup { id = "gov_cpi", date = "01/01/2000" });
				table = (DataTable)c.GetType().GetMethod("CreateTableForExport", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				Assert.True((bool)c.GetType().GetMethod("FillTableForExport", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { table }));
				Assert.True(table.Rows[49].IsNull(table.Columns.Count - 1));
			}
		}

		static void Follow(HtmlCtrlBase c, string text) { c.Browser.FollowLink(c.Browser.Links.First(l => l.Key == text).Value); }

		static double Last(string sym) { return Convert.ToDouble(CoreClient.Instance.GetData(sym, "last_known"), Inv); }

		[Fact]
		public void CurveFitRecoversKnownLogCurve()
		{
			var x = new List<double> { 0.5, 1, 2, 4, 7, 10 };
			var y = x.Select(v => 2 + 0.8 * Math.Log(v)).ToList();
			CurveFormula f = CurveFormula.Fit(x, y, null);
			Assert.Equal(2, f.aCurv, 9);
			Assert.Equal(0.8, f.bCurv, 9);
			Assert.Equal(0.5, f.MinValue);
			Assert.Equal(10, f.MaxValue);
			// weights: a point with no volume does not pull the curve
			x.Add(3); y.Add(50);
			f = CurveFormula.Fit(x, y, x.Select((v, i) => i == x.Count - 1 ? 0.0 : 1000).ToList());
			Assert.Equal(0.8, f.bCurv, 9);
		}

		[Fact]
		public void TradeCurveTakesTheGroupsBondsAndLeavesThoseNearRedemptionOutOfTheFitAndTheGraph()
		{
			SynchronizationContext.SetSynchronizationContext(null); // its cluster is called on the client's reader thread
			var tc = new TradeCurveMath(0, "FROM galil", CoreClient.Instance);
			try
			{
				for (int i = 0; i < 100 && tc.TradePoints.Count < 4; i++) Thread.Sleep(100);
				Assert.Equal(4, tc.TradePoints.Count);
				Assert.All(tc.TradePoints, p => Assert.Equal(Convert.ToDouble(CoreClient.Instance.GetData(p.Item.Symbol, "yield_bruto"), Inv) * 100, p.Yield, 2));
				Assert.Equal(Galil, tc.TradePoints[0].Item.Symbol);   // the shortest
				double b = tc.CurveFormula.bCurv;
				// redeemed within MinimumExpDays: out of the fit, then also out of the graph
				tc.MinimumExpDays = (DateTimeParser.ToDateTime(CoreClient.Instance.GetData(Galil, "next_principal_date")) - DateTime.Today).Days + 1;
				tc.UseMinExpDaysCalc = true;
				tc.CalculateCurv();
				Assert.Equal(4, tc.TradePoints.Count);
				Assert.Equal(tc.TradePoints[1].XValue, tc.CurveFormula.MinValue);
				Assert.NotEqual(b, tc.CurveFormula.bCurv);
				tc.UseMinExpDaysDisplay = true;
				tc.CalculateCurv();
				Assert.DoesNotContain(tc.TradePoints, p => p.Item.Symbol == Galil);
			}
			finally { tc.UnRegisterCluster(); }
		}
	}
}
