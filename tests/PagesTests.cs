/*
 * Exercises the per-security web page controls on the shared core: each test starts a control on a
 * symbol or context, then polls its browser's shown text or links with WaitFor until page loads
 * and pushed updates arrive. Tests that change static state set it before opening a control, and
 * two of them restore it in finally blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Solvelin.Ace.UI;
using Xunit;

namespace Ace.Tests
{
	/// <summary>The web pages per security: a page base loads the item's page with its data and hands the page's
	/// notifications to the program; Hodek, the SKEW chart, the statements digest and the portfolio sensitivity.</summary>
	[Collection("core")]
	public class PagesTests
	{
		const string Share = "1101011";

		/// <summary>
		/// A null symbol starts the control with no item, and the context defaults to none.
		/// </summary>
		static T Open<T>(string symbol, Context context = null) where T : AceRTControlBase, new()
		{
			var c = new T();
			MziControlHelper.Start(c, symbol == null ? null : new Item(symbol), context);
			return c;
		}

		/// <summary>
		/// Polls every 50 ms for up to 10 s, pumping messages with DoEvents so updates reach the
		/// controls on this thread; the assertion checks done once more, so a condition met right
		/// at the timeout still passes.
		/// </summary>
		static void WaitFor(Func<bool> done, string what)
		{
			var sw = Stopwatch.StartNew();
			while (!done() && sw.ElapsedMilliseconds < 10000) { Application.DoEvents(); Thread.Sleep(50); }
			Assert.True(done(), what);
		}

		/// <summary>
		/// Needs the exact link key and throws if the page has not rendered that link yet, so
		/// callers wait for it first.
		/// </summary>
		static void Follow(HtmlCtrlBase c, string text)
		{
			c.Browser.FollowLink(c.Browser.Links.First(l => l.Key == text).Value);
		}

		[Fact]
		public void DetailsPageShowsTheItemsDataAndItsExportLinkReachesTheProgram()
		{
			// A new, uniquely named app data root, so the single export file looked up below can
			// only be this run's.
			string data = Path.Combine(Path.GetTempPath(), "pages-tests-" + Guid.NewGuid().ToString("N"));
			AceFile.Instance.AceAppData = data;
			var page = Open<HistoricData>(Share);
			// The web server's page: the security's last 30 trading days.
			WaitFor(() => page.Browser.ShownText.Contains("פרטים היסטוריים - אלון תעשיות (1101011)"), "page of the item");
			Assert.Equal(30, page.Browser.ShownText.Split('\n').Count(l => l.Contains("/20")));
			// The program's template with its live query of the item ("cluster.updates").
			WaitFor(() => page.Browser.ShownText.Contains("1101011 | אלון תעשיות"), "live data pushed to the page");

			// The export lands as a CSV under the Export folder of the app data root set above.
			Follow(page, "ייצוא לאקסל");
			// what the page shows: its 30 days, then the live row
			string[] csv = File.ReadAllLines(Directory.GetFiles(Path.Combine(data, "Export"), "HistoricData_*.csv").Single());
			Assert.Equal(30, csv.Count(l => l.Contains("/20")));
			Assert.Contains(csv, l => l.StartsWith("1101011,אלון תעשיות,"));
			page.Dispose();
		}

		[Fact]
		public void PageGivenASecondSecurityShowsThatSecuritysLiveRow()
		{
			var page = Open<FundComposition>("5122222");
			WaitFor(() => page.Browser.ShownText.Contains("\n5122222 | "), "live row of the first fund");
			page.SetItem(new Item("5111111"));
			WaitFor(() => page.Browser.ShownText.Contains("\n5111111 | "), "live row of the second fund");
			page.Dispose();
		}

		[Fact]
		public void HodekSendsTheCoresHodekAnswerWrapped()
		{
			var h = Open<HodekControl>(Share);
			// The core's answer, fetched directly, is the expected value; the page must show its
			// fields and first record joined by the ' | ' column separator of the shown text.
			AocDayResponse expected = CoreClient.Instance.Hodek(new Item(Share));
			Assert.Equal(10, expected.Records.Count);
			WaitFor(() => h.Browser.ShownText.Contains("HodekResult:"), "hodek message shown");
			string text = h.Browser.ShownText;
			Assert.Contains(string.Join(" | ", expected.Fields), text);
			Assert.Contains(string.Join(" | ", expected.Records[0]), text);
			h.Dispose();
		}

		[Fact]
		public void FieldsChartRunsTheFixedSkewQueryOnlyWhenItsFieldsAreSet()
		{
			var f = Open<HtmlFieldsChart>(null);
			// One row per short call strike: symbol | strike | implied volatility | turnover.
			WaitFor(() => f.Browser.ShownText.Split('\n').Count(l => l.StartsWith("8") && l.Split('|').Length == 4) > 3, "skew rows");
			f.Dispose();

			// The chart's query fields sit in a static table shared by every HtmlFieldsChart, so
			// the entry is put back in finally for later tests.
			string saved = HtmlCtrlBase.ClustersFields["fieldschart"];
			HtmlCtrlBase.ClustersFields["fieldschart"] = "";
			try
			{
				var g = new HtmlFieldsChart();
				g.ConnectToCore();
				// Only activation is inside Throws, so connecting with empty fields must succeed
				// and setting ActiveStatus must throw E.
				Assert.Throws<E>(() => g.ActiveStatus = true);
				g.Dispose();
			}
			finally { HtmlCtrlBase.ClustersFields["fieldschart"] = saved; }
		}

		[Fact]
		public void StatementsDigestButtonOpensTheFinancialReport()
		{
			string shown = null;
			// Records the message box text instead of showing it; shown staying null proves the
			// button raised no message.
			AceMessageBox.Answer = (t, m) => { shown = m; return AceMessageBoxResult.Ok; };
			try
			{
				var b = Open<LeketBalance>(Share);
				WaitFor(() => b.Browser.Links.Any(l => l.Key == "פתח דוחות כספיים מלאים"), "button of the page");
				Follow(b, "פתח דוחות כספיים מלאים");
				Assert.Null(shown);
				Assert.Contains(AceRTControlBase.OpenControls, c => c.GetType().Name == "FinancialReportControl" && c.GetActiveItem().Symbol == Share);
				b.Dispose();
			}
			finally { AceMessageBox.Answer = null; }
		}

		[Fact]
		public void SensitivityPageShowsTheAccountsHoldings()
		{
			var s = Open<SensivityChart>(null, new Context("account:1001"));
			Assert.Contains("context={account:1001}", s.Browser.Url);
			Assert.Contains("ip=http://127.0.0.1:" + (CoreFixture.Port + 1) + "/", s.Browser.Url);
			WaitFor(() => s.Browser.ShownText.Contains("רגישות תיק - חשבון 1001"), "sensitivity of the account");
			Assert.Contains("אלון תעשיות", s.Browser.ShownText);
			Assert.Contains("מגן ביטוח", s.Browser.ShownText);
			s.Dispose();
		}
	}
}
