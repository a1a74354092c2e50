/*
 * Tests drive the real-time grid and the option chain the way the host does: connect to the core,
 * mark the control active, then hand it chooser results (fields, a list, an account), and pump the
 * UI through Ui.WaitFor until rows, columns or the cluster's query catch up. Most checks read a
 * cell back through the grid's Cluster and parse it with Value, then compare it with what
 * CoreClient itself returns for the same list or field. Private members (the drop handler, the
 * filter strip's type, the chain's inner grids) are reached by reflection. The "core" collection
 * keeps these tests from running in parallel with the others in that collection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aoc.Core;
using Aoc.CoreClient;
using Infragistics.Win.UltraWinTabControl;
using Solvelin.Ace.UI;
using Xunit;
using static Ace.Tests.Ui;

namespace Ace.Tests
{
	/// <summary>The real-time grid (FastGrid) and the option chain (OptMaofGrid) on the core stand-in.</summary>
	[Collection("core")]
	public class GridTests
	{
		/// <summary>A grid as the shell hands it: connected, active, fields from the FieldChooser and a list from the ItemChooser.</summary>
		static FastGrid OpenGrid(params string[] fields)
		{
			var g = new FastGrid();
			// The grid is never put on a form here; CreateControl gives it a handle so it can
			// connect and take updates without being shown.
			g.CreateControl();
			Assert.True(g.ConnectToCore());
			g.ActiveStatus = true;
			// Grouping and totals off keep every row of the cluster a ClientItem, so the row
			// counts and row-indexed reads below match the list one for one; the tests that want
			// headers or a footer turn them back on.
			g.Grouping = Solvelin.Ace.UI.GridGrouping.None;
			g.GrandTotal = g.ShowTotals = false;
			foreach (string f in fields) g.ChooserResult(null, CoreClient.Instance.GetField(f));   // chosen before the list: no default fields
			g.ChooserResult(null, CoreClient.Instance.GetItem("ta25"));
			return g;
		}

		/// <summary>A cell's value as the core formatted it, as a number ("1,234.50"; "2.13%": 0.0213).</summary>
		static double Value(FastGrid g, Item item, string field)
		{
			string s = g.Cluster.GetLastUpdatedValue(item, CoreClient.Instance.GetField(field));
			// double.Parse's default style allows thousands separators, so "1,234.50" gives 1234.5
			// under the invariant culture; "-0.50%" gives -0.5 / 100 = -0.005. An empty value
			// would throw.
			return s.EndsWith("%") ? double.Parse(s.TrimEnd('%'), CultureInfo.InvariantCulture) / 100 : double.Parse(s, CultureInfo.InvariantCulture);
		}

		[Fact]
		public void GridShowsTheListWithTheChosenFieldsLive()
		{
			FastGrid g = OpenGrid("Last", "Change", "Volume");
			// Five columns: the two the grid puts first (updatetime, name) and the three chosen
			// fields.
			WaitFor(() => g.DataGrid.RowCount > 0 && g.DataGrid.ColumnCount == 5, 8);
			Assert.Equal(new[] { "updatetime", "name", "Last", "Change", "Volume" }, g.TabColumns.Select(c => c.Symbol));
			// The grid's row count must equal the number of distinct result rows numbered above 0
			// in the same list query.
			Assert.Equal(CoreClient.Instance.GetClusterValuesInChunks("select name from ta25", 100, 10).Cells.Where(c => c.Row > 0).Select(c => c.Row).Distinct().Count(), g.DataGrid.RowCount);
			Item first = g.GetItemByRow(0);
			Assert.True(Value(g, first, "Last") > 0);
			// Column 2 is Last, after updatetime and name; the cell holds a CellData whose Value
			// is the same formatted string the cluster keeps.
			var cd = (CellData)g.DataGrid.Rows[0].Cells[2].Value;
			Assert.Equal(g.Cluster.GetLastUpdatedValue(first, CoreClient.Instance.GetField("Last")), cd.Value);
			// the market moves: some cell of the grid changes while it is shown
			Func<string> cells = () => string.Join("|", Enumerable.Range(0, g.DataGrid.RowCount).SelectMany(r => Enumerable.Range(2, 3).Select(c => ((CellData)g.DataGrid.Rows[r].Cells[c].Value).Value)));
			string before = cells();
			// The wait ends early on the first change; the assert then fails only if nothing moved
			// within the bound.
			WaitFor(() => cells() != before, 15);
			Assert.NotEqual(before, cells());
		}

		[Fact]
		public void SortByChangeDescendingAndTopFiveKeepTheFiveLargestInOrder()
		{
			FastGrid g = OpenGrid("Last", "Change");
			// Four columns mean Change sits at index 3, which both the sort and the top filter
			// address.
			WaitFor(() => g.DataGrid.ColumnCount == 4, 8);
			// Sorts column 3 descending, so the top filter below keeps the largest changes.
			g.MenuClick("", "SortColumn", "3,desc,1");
			var top = new TopFilterToolStripItem(g, null);
			g.SelectedColumnIndex = 3;
			// The top filter acts on the selected column, so index 3 must be set before the "5"
			// item is clicked.
			top.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "5").PerformClick();
			Assert.Contains("sortby Change desc top 5 Change", g.Cluster.ToString());
			WaitFor(() => g.Cluster.GetItems().Count == 5, 8);
			var changes = g.Cluster.GetItems().Select(i => Value(g, i, "Change")).ToList();
			Assert.Equal(5, changes.Count);
			// Equality with its own descending order proves the five are already sorted largest
			// first.
			Assert.Equal(changes.OrderByDescending(c => c), changes);
		}

		[Fact]
		public void AListGivenToAnEmptyGridBringsTheDefaultFieldsWithPrices()
		{
			FastGrid g = OpenGrid();
			WaitFor(() => g.DataGrid.RowCount > 0 && g.DataGrid.ColumnCount > 2, 8);
			// With no fields chosen before the list, the grid falls back to its default tab and
			// its columns.
			Assert.Equal("מסחר", g.TabsData.SelectedTabData.Caption);
			Assert.Equal(new[] { "updatetime", "name", "Last", "PercentChange" }, g.TabColumns.Take(4).Select(c => c.Symbol));
			Assert.True(Value(g, g.GetItemByRow(0), "Last") > 0);
		}

		[Fact]
		public void AShareSecondTabOnTheHostsStripShowsItsColumns()
		{
			using (var shell = new ShellForm())
			{
				shell.Show();
				// The host opens the grid on a single share; the tab strip it adds sits first
				// among the grid's parent's controls.
				var g = (FastGrid)shell.OpenControl("FastGrid", "1101011");
				var strip = (UltraTabSelectionControl)g.Parent.Controls[0];
				Assert.True(WaitFor(() => strip.TabCount == 2, 8));
				Assert.Equal("ספר פקודות", strip.TabPages[1].Text);
				strip.SelectedIndex = 1;
				// TabColumns switch as soon as the second tab is selected, while the DataGrid's
				// ten columns follow later, hence the wait below.
				Assert.Equal("updatetime,name,bidq,bid,ask,askq,bid2,ask2,last,lasttradetime", string.Join(",", g.TabColumns.Select(c => c.Symbol)).ToLowerInvariant());
				Assert.True(WaitFor(() => g.DataGrid.ColumnCount == 10, 8));
			}
		}

		[Fact]
		public void BranchesShowTheKindAndSectorHeadersAndTheTotalsAsTheGridAsks()
		{
			FastGrid g = OpenGrid("Volume");
			// Full grouping adds kind headers (level 1) and sector headers (level 2) to the
			// cluster's items; totals add footers.
			g.Grouping = Solvelin.Ace.UI.GridGrouping.All;
			g.ShowTotals = g.GrandTotal = true;
			Assert.True(WaitFor(() => g.Cluster.GetItems().OfType<ItemHeader>().Any(), 8), "no branch headers");
			var rows = g.Cluster.GetItems();
			var kind = (ItemHeader)rows[0];
			Assert.Equal(1, kind.Level);
			Assert.Equal("מניות", kind.Caption);
			// each share right under the header of its sector
			for (int i = 1; i < rows.Count; i++)
				if (rows[i] is ClientItem)
				{
					var h = rows[i - 1] as ItemHeader;
					Assert.NotNull(h);
					Assert.Equal(2, h.Level);
					Assert.Equal(CoreClient.Instance.GetData(rows[i], "sector").ToString(), h.Caption);
				}
			// the last row: the grand total, the list's whole volume
			Assert.IsType<ItemFooter>(rows.Last());
			Func<System.Collections.Generic.List<Item>> items = () => g.Cluster.GetItems().ToList();
			// Volumes tick, so the footer is compared with a fresh sum of the shares on each try,
			// within 0.5, until the two agree.
			Assert.True(WaitFor(() => Math.Abs(items().OfType<ClientItem>().Sum(i => Value(g, i, "Volume")) - Value(g, items().Last(), "Volume")) < 0.5, 8), "the total is not the sum");
			// ShowTotals stays on; with no grouping and no grand total, the cluster must hold
			// shares only.
			g.Grouping = Solvelin.Ace.UI.GridGrouping.None;
			g.GrandTotal = false;
			Assert.True(WaitFor(() => g.Cluster.GetItems().Count > 0 && g.Cluster.GetItems().All(i => i is ClientItem), 8), "headers or totals left");
		}

		[Fact]
		public void ARowDraggedOntoTheTotalsRowGoesLastInTheList()
		{
			FastGrid g = OpenGrid("Volume");
			g.ShowTotals = g.GrandTotal = true;
			using (var form = new Form { Width = 800, Height = 900 })
			{
				g.Dock = DockStyle.Fill;
				form.Controls.Add(g);
				form.Show();
				DataGridView grid = g.DataGrid;
				// The footer must be the last displayed row before its rectangle is taken as the
				// drop target.
				Assert.True(WaitFor(() => grid.RowCount > 3 && g.GetItemByRow(grid.RowCount - 1) is ItemFooter, 8));
				// Rows other than footers give the list's length, which a move must keep.
				int count = Enumerable.Range(0, grid.RowCount).Count(r => !(g.GetItemByRow(r) is ItemFooter));   // the list's shares
				Item first = g.GetItemByRow(0);
				// the first row dragged within the grid and dropped on the totals row
				System.Drawing.Rectangle from = grid.GetCellDisplayRectangle(1, 0, false), to = grid.GetCellDisplayRectangle(1, grid.RowCount - 1, false);
				// The drop carries the source grid, the hit test of the pressed cell and the
				// dragged item, each stored under its own type.
				var data = new DataObject();
				data.SetData(g);
				data.SetData(typeof(DataGridView.HitTestInfo), grid.HitTest(from.X + 3, from.Y + 3));
				data.SetData(typeof(Item), first);
				// DragEventArgs takes screen coordinates, so the footer cell's point is converted
				// from grid coordinates.
				System.Drawing.Point at = grid.PointToScreen(new System.Drawing.Point(to.X + 3, to.Y + 3));
				// The private drop handler is called directly, with no real drag loop.
				typeof(FastGrid).GetMethod("HandleDragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(g, new object[] { grid, new DragEventArgs(data, 0, at.X, at.Y, DragDropEffects.Move, DragDropEffects.Move) });
				// Same element count: the row was moved, not copied, and the first share is now
				// last.
				Assert.Equal(count, g.Cluster.Elements.Count);
				Assert.Equal(first.Symbol, g.Cluster.Elements.Last().Symbol);
			}
		}

		static GridFilterControl FilterStrip(FastGrid g)
		{
			// The strip's type is not public, so it is looked up by name and built with the grid;
			// its hosted control is the filter editor.
			Type t = typeof(FastGrid).Assembly.GetType("Solvelin.Ace.UI.GridFilterToolStrip");
			return (GridFilterControl)((ToolStripControlHost)Activator.CreateInstance(t, g, null)).Control;
		}

		[Fact]
		public void FilterStripBuildsTheWhereOfTheSelectedColumn()
		{
			FastGrid g = OpenGrid("Change", "last_known_pcg");
			GridFilterControl f = FilterStrip(g);
			// Index 2 is Change and 3 is last_known_pcg, after the two fixed columns.
			g.SelectedColumnIndex = 2;
			f.Operator = ">"; f.Value = "0";
			Assert.Equal("Change > 0", g.Cluster.Filter.ToString());
			f.Operator = "in"; f.Value = "1,5";
			// "in" with "1,5" becomes an inclusive range on the selected column.
			Assert.Equal("(Change >= 1 and Change <= 5)", g.Cluster.Filter.ToString());
			// a percent column takes the value as typed on screen: 2 means 0.02
			g.SelectedColumnIndex = 3;
			f.Operator = "<"; f.Value = "2";
			// Conditions on different columns are joined with "and"; setting one column's operator
			// to "none" below drops only its own part.
			Assert.Equal("((Change >= 1 and Change <= 5) and last_known_pcg < 0.02)", g.Cluster.Filter.ToString());
			g.SelectedColumnIndex = 2;
			f.Operator = "none";
			Assert.Equal("last_known_pcg < 0.02", g.Cluster.Filter.ToString());
			WaitFor(() => g.Cluster.GetItems().Count > 0, 8);
			Assert.All(g.Cluster.GetItems(), i => Assert.True(Value(g, i, "last_known_pcg") <= 0.02));   // as shown: rounded to 0.01%
		}

		/// <summary>
		/// Reads a private instance field of the chain by name; a wrong name makes GetField return
		/// null and the read throw.
		/// </summary>
		static T Part<T>(OptMaofGrid m, string name) { return (T)typeof(OptMaofGrid).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m); }

		static OptMaofGrid OpenChain(string expiryGroup)
		{
			var m = new OptMaofGrid();
			m.CreateControl();
			Assert.True(m.ConnectToCore());
			m.ActiveStatus = true;
			// OptionType takes either an expiry group's name or a single expiration date, as the
			// tests below use it.
			m.OptionType = expiryGroup;
			m.OptionBranch = CoreClient.Instance.GetItemName("1025");
			return m;
		}

		[Fact]
		public void OptionChainShowsCallsAndTheirPutsByStrikeForAnExpiry()
		{
			OptMaofGrid m = OpenChain("הכל");
			FastGrid callGrid = Part<FastGrid>(m, "callGrid"), putGrid = Part<FastGrid>(m, "putGrid");
			WaitFor(() => callGrid.DataGrid.RowCount > 0, 8);
			DateTime last = OptMaofGrid.GetAvailableExpirations(CoreClient.Instance.GetItemName("1025")).Last();
			// Narrowing the chain to its last expiration; the wait below checks that the date
			// reached the cluster's query.
			m.OptionType = last.ToShortDateString();
			WaitFor(() => m.Cluster.GetItems().Count > 0 && m.Cluster.ToString().Contains(m.OptionType), 8);
			var calls = m.Cluster.GetItems();
			Assert.NotEmpty(calls);
			Assert.All(calls, c => Assert.StartsWith("C ", m.Cluster.GetLastUpdatedValue(c, new Field("name"))));
			// The call and put grids each show one row per call of the cluster, in the same strike
			// order.
			WaitFor(() => callGrid.DataGrid.RowCount == calls.Count && putGrid.DataGrid.RowCount == calls.Count, 8);
			Assert.Equal(calls.Count, callGrid.DataGrid.RowCount);
			Assert.Equal(calls.Count, putGrid.DataGrid.RowCount);
			for (int r = 0; r < calls.Count; r++)
			{
				string call = callGrid.Cluster.GetLastUpdatedValue(callGrid.GetItemByRow(r), new Field("name"));
				string put = putGrid.Cluster.GetLastUpdatedValue(putGrid.GetItemByRow(r), new Field("name"));
				Assert.Equal(call.Substring(1), put.Substring(1));   // "C 2100 FEB" / "P 2100 FEB": the same strike and expiry
				Assert.StartsWith("P ", put);
			}
			// The strike grid between them has one row per call as well.
			Assert.Equal(calls.Count, Part<DataGridView>(m, "strikeGrid").RowCount);
		}

		[Fact]
		public void AFieldChosenForTheChainBecomesAColumnOfTheCallsAndOfThePuts()
		{
			OptMaofGrid m = OpenChain("הכל");
			FastGrid callGrid = Part<FastGrid>(m, "callGrid"), putGrid = Part<FastGrid>(m, "putGrid");
			WaitFor(() => callGrid.DataGrid.RowCount > 0 && putGrid.DataGrid.RowCount > 0, 8);
			int columns = callGrid.DataGrid.ColumnCount;
			// One chosen field is added as the last column of both grids and to CallColumns.
			m.ChooserResult(null, CoreClient.Instance.GetField("Delta"));
			Assert.Equal("Delta", callGrid.TabColumns.Last().Symbol);
			Assert.Equal("Delta", putGrid.TabColumns.Last().Symbol);
			Assert.Contains("Delta", m.CallColumns);   // saved with the layout
			Func<FastGrid, int, string> delta = (g, r) => g.Cluster.GetLastUpdatedValue(g.GetItemByRow(r), new Field("Delta"));
			WaitFor(() => callGrid.DataGrid.ColumnCount == columns + 1 && putGrid.DataGrid.ColumnCount == columns + 1 && !string.IsNullOrEmpty(delta(callGrid, 0)) && !string.IsNullOrEmpty(delta(putGrid, 0)), 8);
			Assert.Equal(columns + 1, putGrid.DataGrid.ColumnCount);
			// a call's delta lies between 0 and 1, its put's between -1 and 0
			for (int r = 0; r < callGrid.DataGrid.RowCount; r++)
			{
				Assert.InRange(Value(callGrid, callGrid.GetItemByRow(r), "Delta"), 0, 1);
				Assert.InRange(Value(putGrid, putGrid.GetItemByRow(r), "Delta"), -1, 0);
			}
		}

		[Fact]
		public void ExpiryGroupsGiveTheirExpirationDatesInTheChainQuery()
		{
			string asset = CoreClient.Instance.GetItemName("1025");
			OpenChain("הכל");   // reads the chain's expirations
			var exps = OptMaofGrid.GetAvailableExpirations(asset);
			var kinds = CoreClient.Instance.GetClusterValuesInChunks("select expiration_date, name from maofta25", 100, 10).Cells;
			// In this query column 1 is expiration_date and column 2 the name; an expiration is
			// weekly when some option with " W-" in its name expires on that date.
			Func<DateTime, bool> weekly = d => kinds.Any(c => c.Column == 2 && c.Value.Contains(" W-") && kinds.Any(x => x.Row == c.Row && x.Column == 1 && DateTime.Parse(x.Value, CultureInfo.InvariantCulture).Date == d));
			var w = exps.Where(weekly).ToList();
			var mo = exps.Where(d => !weekly(d)).ToList();
			Func<DateTime, string> eq = d => "expiration_date = " + d.ToShortDateString();
			const string calls = "name like \"^(..?)?C\"";
			// Each group's query keeps the calls filter and adds its dates: weekly takes the first
			// two weekly dates, short monthly the first monthly one, short both, long every date
			// from the second monthly on. The indexing needs at least two weekly and two monthly
			// expirations.
			Assert.Contains(" from maofta25 where " + calls + " headers none,nototal", OpenChain("הכל").Cluster.ToString());
			Assert.Contains("where (" + calls + " and (" + eq(w[0]) + " or " + eq(w[1]) + ")) headers", OpenChain("שבועיות").Cluster.ToString());
			Assert.Contains("where (" + calls + " and " + eq(mo[0]) + ") headers", OpenChain("קצרות חודשיות").Cluster.ToString());
			Assert.Contains("where (" + calls + " and ((" + eq(w[0]) + " or " + eq(w[1]) + ") or " + eq(mo[0]) + ")) headers", OpenChain("קצרות").Cluster.ToString());
			Assert.Contains("where (" + calls + " and expiration_date >= " + mo[1].ToShortDateString() + ") headers", OpenChain("ארוכות").Cluster.ToString());
			OptMaofGrid longOnes = OpenChain("ארוכות");
			WaitFor(() => longOnes.Cluster.GetItems().Count > 0, 8);
			Assert.All(longOnes.Cluster.GetItems(), c => Assert.True(DateTime.Parse(CoreClient.Instance.GetData(c, "expiration_date").ToString(), CultureInfo.InvariantCulture) >= mo[1]));
		}

		[Fact]
		public void ADoubleClickOnAPriceCellIsTheQuickOrder()
		{
			string shown = null;
			// The message box is answered at once and its text kept, so the refusal can be read
			// without a user.
			AceMessageBox.Answer = (t, m) => { shown = m; return AceMessageBoxResult.Ok; };
			ApplicationOptions.FastOrderOptions = new FastOrderOptions { Behavior = FastOrderOptions.DoubleClickBehavior.QuickOrdeR, ILSValue = 1000 };
			// Forms open before the test are noted, so only those it opened are closed in finally.
			var open = Application.OpenForms.Cast<Form>().ToList();
			var form = new Form { Width = 800, Height = 400 };
			try
			{
				FastGrid g = OpenGrid("Last");
				g.Dock = DockStyle.Fill;
				form.Controls.Add(g);
				form.Show();
				// An account context gives the quick order an account to go out on.
				g.ChooserResult(null, new Context("account:1001"));
				Func<int> col = () => g.TabColumns.Select(c => c.Symbol).ToList().IndexOf("Last");
				Assert.True(WaitFor(() => g.DataGrid.RowCount > 0 && col() >= 0 && g.DataGrid.ColumnCount > col() && g.GetItemByRow(0) != null, 8));
				// the pointer on the first row's last price; the double click raised as Mono raises it (a second press, then DoubleClick)
				System.Drawing.Rectangle r = g.DataGrid.GetCellDisplayRectangle(col(), 0, false);
				var at = new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2);
				Cursor.Position = g.DataGrid.PointToScreen(at);
				// The click is raised only once the pointer is reported over the cell's centre.
				WaitFor(() => Control.MousePosition == g.DataGrid.PointToScreen(at), 2);
				// Clicks = 2 marks the press as the second of a double click.
				var click = new MouseEventArgs(MouseButtons.Left, 2, at.X, at.Y, 0);
				foreach (string on in new[] { "OnMouseDown", "OnDoubleClick" })
					typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(g.DataGrid, new object[] { click });
				// trading is off as shipped: the quick order reaches the core, which refuses it, and the user is told
				Assert.Contains("מסחר אינו כלול בהרשאות", shown);
			}
			finally
			{
				AceMessageBox.Answer = null;
				// The shared static options and the box's answer are reset so later tests see the
				// defaults.
				ApplicationOptions.FastOrderOptions = new FastOrderOptions();
				foreach (Form f in Application.OpenForms.Cast<Form>().Except(open).ToList()) f.Close();   // the grid's and the details window it opens after the refusal
			}
		}
	}
}
