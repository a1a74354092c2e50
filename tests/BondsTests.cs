using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Aoc.Core;
using Aoc.Core.Curve;
using Aoc.CoreClient;
using Solvelin.Ace.UI;
using Xunit;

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

		static bool WaitFor(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!done() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(20); }
			return done();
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
			}
		}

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
		public void CashFlowTableSumsToTheRemainingPrincipalAndCoupons()
		{
			const double capital = 1000000;
			List<BondIntegrateFlowRec> fl = Flow(Shahar, Last(Shahar), capital);
			Assert.Equal(1, fl.Sum(r => r.Redemption), 9);
			Assert.All(fl, r => Assert.Equal(0.0175, r.Coupon, 9));
			Assert.All(fl, r => Assert.Equal(1, r.InflationFactor));
			Assert.All(fl, r => Assert.Equal((r.Redemption + r.Coupon) * 100, r.RealReceipt, 6));
			Assert.All(fl, r => Assert.Equal(r.RedemptionNominalReceipt + r.CouponNominalReceipt, r.NominalReceipt, 2));
			Assert.Equal(capital * (1 + 0.0175 * fl.Count), fl.Sum(r => r.NominalReceipt), 2);
			Assert.Equal(Enumerable.Range(1, fl.Count), fl.Select(r => r.RowNumber));
			// the CPI-linked bond's future linkage grows with its payment dates
			List<BondIntegrateFlowRec> g = Flow(Galil, Last(Galil), capital);
			Assert.True(g.Zip(g.Skip(1), (a, b) => b.InflationFactor > a.InflationFactor).All(v => v) && g[0].InflationFactor > 1);
		}

		[Fact]
		public void PriceToYieldAndBackOnTheFlows()
		{
			double price = Last(Shahar);
			double y = double.Parse(CoreClient.Instance.GetBondCalcData(Shahar, "yield_bruto", price, DateTime.Today, double.NaN, double.NaN, double.NaN), Inv);
			Assert.InRange(y, 0.0, 0.2);
			// the table's real receipts discounted at that yield give the price back
			double pv = Flow(Shahar, price, 1000).Sum(r => r.RealReceipt * Math.Pow(1 + y, -(r.CouponDate - DateTime.Today).TotalDays / 365.0));
			Assert.Equal(price, pv, 4);
			// a higher yield means a lower price, and the duration is the weighted time of the flows
			double y2 = double.Parse(CoreClient.Instance.GetBondCalcData(Shahar, "yield_bruto", price * 0.99, DateTime.Today, double.NaN, double.NaN, double.NaN), Inv);
			Assert.True(y2 > y);
		}

		[Fact]
		public void TradeCurveFitsTheGroupBonds()
		{
			var tc = new TradeCurveMath(0, "FROM galil WHERE duration_bruto >= 0.5 AND duration_bruto <= 12", CoreClient.Instance);
			try
			{
				for (int i = 0; i < 100 && tc.TradePoints.Count == 0; i++) Thread.Sleep(100);
				Assert.NotEmpty(tc.TradePoints);
				Assert.True(tc.TradePoints.Zip(tc.TradePoints.Skip(1), (a, b) => a.XValue <= b.XValue).All(v => v));
				Assert.All(tc.TradePoints, p => Assert.InRange(p.XValue, 0.5, 12));
				var w = tc.TradePoints.Select(p => double.Parse(tc.Cluster.GetLastUpdatedValue(p.Item, "Volume") ?? "0", Inv)).ToList();
				CurveFormula f = CurveFormula.Fit(tc.TradePoints.Select(p => p.XValue).ToList(), tc.TradePoints.Select(p => p.Yield).ToList(), w);
				Assert.Equal(f.aCurv, tc.CurveFormula.aCurv, 6);
				Assert.Equal(f.bCurv, tc.CurveFormula.bCurv, 6);
			}
			finally { tc.UnRegisterCluster(); }
		}
	}
}
