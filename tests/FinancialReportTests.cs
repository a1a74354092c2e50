using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Aoc.Core;
using Aoc.Misc;
using Solvelin.Ace.UI;
using Xunit;

namespace Ace.Tests
{
	/// <summary>The financial report ("דוח כספי"): a company's statements by quarter out of the day database; the
	/// quarter and four-quarter figures, the ratios, the labels of the data, and a query's error.</summary>
	[Collection("core")]
	public class FinancialReportTests
	{
		static void WaitFor(Func<bool> done, string what)
		{
			var sw = Stopwatch.StartNew();
			while (!done() && sw.ElapsedMilliseconds < 15000) { Application.DoEvents(); Thread.Sleep(50); }
			Assert.True(done(), what);
		}

		static DataTable Query(string sql)
		{
			string err;
			DataTable t = AocDayQueryClient.ExecuteQuery(sql, out err);
			Assert.True(t != null, err);
			return t;
		}

		static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }

		/// <summary>The report's value of a field in a quarter's column (NaN for none).</summary>
		static double Value(DataTable report, string field, string column)
		{
			DataRow r = report.Rows.Cast<DataRow>().First(x => ((DPField)x["FieldProperties"]).DBField == field);
			return r[column] is DBNull || (r[column] as string) == "" ? double.NaN : Convert.ToDouble(r[column]);
		}

		static SADataProvider Provider()
		{
			WaitFor(() => SADataProvider.Instance.Initialized, "the day database's companies");
			return SADataProvider.Instance;
		}

		[Fact]
		public void ReportShowsEachCompanysBalanceSheetByQuarter()
		{
			DataTable db = Query("SELECT * FROM vClient_abaln");
			using (var form = new Form { Width = 900, Height = 600 })
			{
				var bar = new XMziBar();
				form.Controls.Add(bar); // the UI thread the report's data comes back to, as in the shell
				MziGui.Application.Instance.AceBar = bar;
				var report = new FinancialReportControl { Dock = DockStyle.Fill };
				form.Controls.Add(report);
				form.Show();
				try
				{
					MziControlHelper.Start(report, null, null);
					// The share's issuer gives the company (1101011: company 101, 1102019: company 102).
					foreach (var share in new[] { Tuple.Create("1101011", 101), Tuple.Create("1102019", 102) })
					{
						report.SetItem(new Item(share.Item1));
						SaGrid grid = All(report).OfType<SaGrid>().Single();
						DataRow[] rows = db.Rows.Cast<DataRow>().Where(r => Convert.ToInt32(r["ID"]) == share.Item2).ToArray();
						DataRow q = rows.Single(r => Convert.ToInt32(r["Qtr"]) == 173); // June 2023
						Func<DataTable> shown = () => grid.DataSource as DataTable;
						WaitFor(() => shown() != null && shown().Rows.Count > 0 && Value(shown(), "Cash", "06/23") == Convert.ToDouble(q["Cash"]), "the balance sheet of " + share.Item1);
						DataTable t = shown();
						Assert.Equal(ReportSection.Balance, report.ReportSection);
						// A column per quarter of the company's reports; each line the database's value of its field.
						Assert.Equal(rows.Length, t.Columns.Cast<DataColumn>().Count(c => Regex.IsMatch(c.ColumnName, @"^\d\d/\d\d$")));
						Assert.Equal("מזומנים ושווי מזומנים", t.Rows[0]["title"]);
						foreach (DataRow r in t.Rows)
							Assert.Equal(Convert.ToDouble(q[((DPField)r["FieldProperties"]).DBField]), Convert.ToDouble(r["06/23"]));
					}
				}
				finally { MziGui.Application.Instance.AceBar = null; report.Dispose(); }
			}
		}

		[Fact]
		public void QuarterAndFourQuarterFiguresOfTheYearToDateFlows()
		{
			SADataProvider p = Provider();
			DataTable acc = p.GetReportSection(101, ReportSection.ProfitAndLoss, PeriodKind.Accumulated);
			DataTable qtr = p.GetReportSection(101, ReportSection.ProfitAndLoss, PeriodKind.CalcQuarter);
			DataTable year = p.GetReportSection(101, ReportSection.ProfitAndLoss, PeriodKind.CalcYearly);
			foreach (string f in new[] { "Revenues", "Net_earnings" })
			{
				Func<string, double> a = c => Value(acc, f, c);
				// A quarter: the year to date less the year to the quarter before; March is the year's first.
				Assert.Equal(a("03/23"), Value(qtr, f, "03/23"));
				Assert.Equal(a("06/23") - a("03/23"), Value(qtr, f, "06/23"), 6);
				Assert.Equal(a("12/23") - a("09/23"), Value(qtr, f, "12/23"), 6);
				// Four quarters: the year to date and the rest of last year; December is the year; no last year, no value.
				Assert.Equal(a("09/23") + a("12/22") - a("09/22"), Value(year, f, "09/23"), 6);
				Assert.Equal(a("03/24") + a("12/23") - a("03/23"), Value(year, f, "03/24"), 6);
				Assert.Equal(a("12/23"), Value(year, f, "12/23"));
				Assert.True(double.IsNaN(Value(year, f, "06/22")));
			}
			Assert.Equal(378457, Value(acc, "Revenues", "06/23"));
		}

		[Fact]
		public void RatiosOfTheQuarter()
		{
			SADataProvider p = Provider();
			DataTable bal = p.GetReportSection(101, ReportSection.Balance, PeriodKind.Accumulated);
			DataTable pnl = p.GetReportSection(101, ReportSection.ProfitAndLoss, PeriodKind.Accumulated);
			DataTable ratios = p.GetReportSection(101, ReportSection.Ratios, PeriodKind.Accumulated);
			DataTable qRatios = p.GetReportSection(101, ReportSection.Ratios, PeriodKind.CalcQuarter);
			Func<string, string, double> b = (f, c) => Value(bal, f, c);
			Func<string, string, double> e = (f, c) => Value(pnl, f, c);
			Assert.Equal(b("Curr_asset", "06/23") / b("Curr_liability", "06/23"), Value(ratios, "r_curr", "06/23"), 6);
			Assert.Equal((b("Curr_asset", "06/23") - b("Inventory", "06/23")) / b("Curr_liability", "06/23"), Value(ratios, "r_fast", "06/23"), 6);
			Assert.Equal(e("Net_earnings", "09/23") / e("Revenues", "09/23"), Value(ratios, "r_net_profit", "09/23"), 6);
			// Flows over part of a year are made yearly: June's year to date twice, September's by 4/3, a quarter four times.
			Assert.Equal(e("Revenues", "06/23") * 2 / b("Total_balance", "06/23"), Value(ratios, "r_ROA", "06/23"), 6);
			Assert.Equal(e("Revenues", "09/23") * 4 / 3 / b("Total_balance", "09/23"), Value(ratios, "r_ROA", "09/23"), 6);
			Assert.Equal((e("Revenues", "06/23") - e("Revenues", "03/23")) * 4 / b("Total_balance", "06/23"), Value(qRatios, "r_ROA", "06/23"), 6);
		}

		[Fact]
		public void LabelsOfTheData()
		{
			foreach (ReportSection s in new[] { ReportSection.Balance, ReportSection.ProfitAndLoss, ReportSection.Cashflow, ReportSection.Capital, ReportSection.Ratios, ReportSection.Summary })
				Assert.Equal(s, SaConvert.ToReportSection(SaConvert.ToHebrewString(s)));
			Assert.Equal(ReportSection.ProfitAndLoss, SaConvert.ToReportSection("רוה\"ס"));
			Assert.Equal(ReportSection.Undefined, SaConvert.ToReportSection("אחר"));
			Assert.Equal(new[] { ReportKind.Regular, ReportKind.Bank, ReportKind.Insurance, ReportKind.Mutual, ReportKind.RealEstate, ReportKind.Undefined },
				SaConvert.ToReportKind("רבט*נx").ToArray());
			// Quarters count from 1980: the index of a quarter's last day, and back.
			Assert.Equal(173, SaConvert.ToQuarter(new DateTime(2023, 6, 30)));
			Assert.Equal(new DateTime(2023, 6, 30), SaConvert.ToDate(173));
			Assert.Equal(new DateTime(1981, 6, 30), SaConvert.ToDate(5));
			Assert.Equal(0, SaConvert.ToQuarter(DateTime.MinValue));
			Assert.Throws<Exception>(() => SaConvert.ToQuarter(new DateTime(2023, 6, 15)));
		}

		[Fact]
		public void QueryThatFailsReportsItsError()
		{
			string err;
			Assert.Null(AocDayQueryClient.ExecuteQuery("SELECT * FROM no_such_table", out err));
			Assert.Contains("no_such_table", err);
			Assert.Null(AocDayQueryClient.ExecuteScalar("SELECT COUNT(*) FROM no_such_table", out err));
			Assert.Contains("no_such_table", err);
			Assert.NotNull(AocDayQueryClient.ExecuteQuery("SELECT ID FROM Client_Acompany", out err));
			Assert.Equal("", err);
		}
	}
}
