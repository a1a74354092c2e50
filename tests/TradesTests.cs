using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Aoc.Misc;
using Solvelin.Ace.UI;
using Xunit;
using static Ace.Tests.Ui;

namespace Ace.Tests
{
	/// <summary>The sort rules of the trades table: by a column either way, ties in arrival order in the sort's direction.</summary>
	public class TradesTests
	{
		static TradeRowList Trades(params double[] amounts)
		{
			var list = new TradeRowList();
			DateTime t = DateTime.Today.AddHours(10);
			for (int i = 0; i < amounts.Length; i++)
				list.AddTrade(new TradeInfoEx { Time = t.AddMinutes(i), Rate = 100 + i, Volume = amounts[i], TradeStage = Aoc.Core.TradeStage.CONTINUOUS_TRADING });
			return list;
		}

		static int[] Order(TradeRowList list) { return list.Select(r => r.LastTrade).ToArray(); }

		[Fact]
		public void SortingByAmountOrdersTheRowsEitherWayWithTiesInArrivalOrderInTheSortsDirection()
		{
			TradeRowList list = Trades(300, 100, 500, 100, 200);
			list.Sort(SortOrder.Ascending, TradeRowSortType.TradeVolume);
			Assert.Equal(new[] { 2, 4, 5, 1, 3 }, Order(list));
			list.Sort(SortOrder.Descending, TradeRowSortType.TradeVolume);
			Assert.Equal(new[] { 3, 1, 5, 4, 2 }, Order(list));   // descending: ascending reversed, ties too
		}

		[Fact]
		public void TradesOfOneSecondComeNewestFirstAsTheyArrive()
		{
			var list = new TradeRowList();
			for (int i = 0; i < 3; i++)
			{
				list.AddTrade(new TradeInfoEx { Time = DateTime.Today.AddHours(10), Rate = 100, Volume = 10, TradeStage = Aoc.Core.TradeStage.CONTINUOUS_TRADING });
				list.Sort(SortOrder.Descending, TradeRowSortType.TradeTime);   // as the table sorts on each new trade
			}
			Assert.Equal(new[] { 3, 2, 1 }, Order(list));
		}
	}

	/// <summary>The trades table on a share: its trades in, the rows out in order, live, sorted and exported.</summary>
	[Collection("core")]
	public class TradesTableTests
	{
		static List<T> Column<T>(DataGridView grid, int col)
		{
			return Enumerable.Range(0, grid.RowCount).Select(r => (T)grid.Rows[r].Cells[col].Value).ToList();
		}

		/// <summary>Opens the trades table on 1101011 from the shell; grid: its rows.</summary>
		static TradesControl Open(out ShellForm shell, out DataGridView grid)
		{
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			shell = new ShellForm();
			shell.Show();
			var table = (TradesControl)shell.OpenControl("TradesControl", "1101011");
			grid = (DataGridView)typeof(TradesControl).GetField("m_DataGridView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(table);
			return table;
		}

		[Fact]
		public void TradesTableListsTheSharesTradesNewestFirstTakesNewOnesSortsByAmountAndExports()
		{
			ShellForm shell;
			DataGridView grid;
			TradesControl table = Open(out shell, out grid);
			Func<int> trades = () => table.TradeClient == null ? 0 : table.TradeClient.Values.Count(t => t.IsRealTrade());   // the base rate is no row
			Assert.True(WaitFor(() => trades() > 0 && grid.RowCount == trades()));

			// Trades in, rows out: every trade once, newest first.
			Assert.Equal(table.TradeClient.Values.Where(t => t.IsRealTrade()).Select(t => t.Time).OrderByDescending(t => t), Column<DateTime>(grid, 0));
			Assert.Equal(Enumerable.Range(1, grid.RowCount), Column<int>(grid, 8).OrderBy(n => n));   // "עיסקות": the trades numbered from the day's first, 1
			int count = trades();
			Assert.True(WaitFor(() => trades() > count && grid.RowCount == trades(), 120), "a new trade");   // the core trades a few securities a second
			Assert.Equal(table.TradeClient.Values.Last().Time, Column<DateTime>(grid, 0)[0]);

			table.TradeRowSortType = TradeRowSortType.TradeVolume;
			var amounts = Column<double>(grid, 2);
			Assert.Equal(amounts.OrderByDescending(a => a), amounts);

			string csv = (string)typeof(TradesControl).GetMethod("DataToCSV", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(table, null);
			string[] lines = csv.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal(grid.RowCount + 3, lines.Length);   // a title, the headers, a line a trade, the totals
			Assert.StartsWith("סה\"כ", lines.Last());

			// more last trades than the tool bar's box first held (100), as the properties dialog sets them
			table.TopTradesNumber = 150;
			var box = MziControlView.GetMziControlView(table).ToolBarCollection.SelectMany(b => b.Items.OfType<AceToolStripIntegerUpDown>()).Single();
			Assert.Equal(150m, box.NumericUpDown.Value);
			shell.Close();
		}

		[Fact]
		public void TheChangeColumnsShowTheTradesChangeAsPercentChangeShowsIt()
		{
			ShellForm shell;
			DataGridView grid;
			TradesControl table = Open(out shell, out grid);
			MethodInfo shown = typeof(TradesControl).GetMethod("GetFormattedValue", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(int), typeof(int), typeof(bool) }, null);
			Func<string> newest = () => (string)shown.Invoke(table, new object[] { grid.Rows[0].Cells[4].Value, 4, 80, false });   // the change column of the newest row
			Func<string> core = () => Aoc.CoreClient.CoreClient.Instance.GetFieldInfo("PercentChange").Formatter.ToString(Aoc.CoreClient.CoreClient.Instance.GetData("1101011", "PercentChange"), typeof(double), 0);
			Assert.True(WaitFor(() => grid.RowCount > 0 && (double)grid.Rows[0].Cells[1].Value != (double)Aoc.CoreClient.CoreClient.Instance.GetData("1101011", "base")));
			// as the core shows the security's change at that trade's price (a move from 4,868 to 4,904: 0.74%)
			Assert.True(WaitFor(() => newest() == core()), newest() + " / " + core());
			double rate = (double)grid.Rows[0].Cells[1].Value, base_ = (double)Aoc.CoreClient.CoreClient.Instance.GetData("1101011", "base");
			Assert.Equal((rate / base_ - 1).ToString("0.00%"), newest());
			shell.Close();
		}
	}
}
