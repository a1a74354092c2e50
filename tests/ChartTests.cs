using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Easychart.Finance;
using Easychart.Finance.Objects;
using Easychart.Finance.Win;
using FML;
using Solvelin.Ace.UI;
using Xunit;

namespace Ace.Tests
{
	/// <summary>The chart job (גרף) through the shell, then the rules it rests on: the period manager's ranges,
	/// a formula's values on known data, and the drawing objects' XML round trip.</summary>
	[Collection("core")]
	public class ChartTests
	{
		const string Share = "1101011", Share2 = "1102019";

		/// <summary>The job as the shell runs it: the chart opened on a share and switched to daily bars plots the
		/// share's history; a moving average from the studies tree, a line from the drawing tools, a pen colour
		/// from the colour editor and a compared share all survive saving and reopening the layout; the export
		/// lists the plotted closes.</summary>
		[Fact]
		public void ChartPlotsTheHistoryAndKeepsItsStudiesDrawingsPensAndComparedShareInTheLayout()
		{
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			var history = new HistoryListener();
			IAocHistUser user = CoreClient.Instance.CreateAocHistUser(new Item(Share), HistSqlDataKind.HistoryRates);
			user.m_Listener = history;
			user.Active = true;
			CoreClient.Instance.RegisterAocHistUser(user);

			ShellForm shell;
			Chart chart = OpenChart(out shell);
			// History of the kind that suits the security (what Templates\Chart.default gives a new chart).
			chart.MenuClick("", "HistDataKindAutoCommand", null);
			chart.MenuClick("", "DayIntervalCommand", null);
			ChartWinControl plot = chart.Controls.OfType<ChartWinControl>().Single();
			// (daily bars in place of the intraday ones the chart opened with)
			Assert.True(Pump(() => history.Done && plot.Chart.DataProvider != null && plot.Chart.DataProvider.Count > 100 && DateTime.FromOADate(plot.Chart.DataProvider["DATE"][0]).TimeOfDay == TimeSpan.Zero));

			// History in, plotted series out: the daily closes drawn are the core's closes.
			var closes = history.List.OrderBy(p => p.Time).ToList();
			double[] plotted = plot.Chart.DataProvider["CLOSE"], dates = plot.Chart.DataProvider["DATE"];
			for (int i = 2; i <= 21; i++) // the last bar, today's, moves with the trades
			{
				Assert.Equal(closes[closes.Count - i].Time.Date, DateTime.FromOADate(dates[dates.Length - i]).Date);
				Assert.Equal(closes[closes.Count - i].Close, plotted[plotted.Length - i], 6);
			}

			// A moving average picked in the studies tree (Studies.xml) that the chart opens, into the main area.
			chart.MenuClick("", "OpenStudyChooserPanel", null);
			StudyChooser chooser = Open<StudyChooser>();
			Assert.Same(chart, chooser.ActiveChart);
			TreeNode maNode = All(chooser.StudyTreeView.Nodes).First(n => n is StudyTreeNode && ((StudyTreeNode)n).StudyInfo != null && ((StudyTreeNode)n).StudyInfo.StudyType == "MA");
			Assert.Equal("ממוצעים", maNode.Parent.Text);
			chooser.StudyTreeView.SelectedNode = maNode;
			typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(chooser.StudyTreeView, new object[] { EventArgs.Empty });
			Assert.True(Pump(() => plot.Chart.MainArea.Formulas.Any(f => f.TypeName == "MA") && plot.Chart.MainArea.FormulaDataArray.Count > 1));
			FormulaData ma = plot.Chart.MainArea.FormulaDataArray.First(d => d.Name.StartsWith("MA"));
			Assert.Equal(plotted.Skip(plotted.Length - 14).Average(), ma.Data[ma.Data.Length - 1], 6);

			// A line drawn with the drawing tools the chart opens: the Line tool, then a drag across the main area.
			chart.MenuClick("", "OpenDrawToolsPanel", null);
			DrawToolChooser tools = Open<DrawToolChooser>();
			Assert.Same(chart, tools.ActiveChart);
			Assert.Same(chart.ObjectToolPanel, All(tools).OfType<ObjectToolPanel>().Single());
			All(chart.ObjectToolPanel).OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripButton>()).First(b => b.Text == "Line").PerformClick();
			int last = plot.Chart.DataProvider.Count - 1;
			System.Drawing.PointF from = plot.Chart.GetPointAt(last - 2, plotted[last - 2]), to = plot.Chart.GetPointAt(last - 1, plotted[last - 1]);
			Mouse(plot, "OnMouseDown", (int)from.X, (int)from.Y);
			Mouse(plot, "OnMouseMove", (int)to.X, (int)to.Y);
			Mouse(plot, "OnMouseUp", (int)to.X, (int)to.Y);
			Assert.Contains("LineObject", chart.ObjectsXmlElementsString);
			// in a colour of its own, not the area's background (the skin's DrawPanel style)
			Assert.NotEqual(plot.Chart.MainArea.Back.BackGround.Color.ToArgb(), chart.ObjectManager.Objects.OfType<LineObject>().Single().LinePen.Color.ToArgb());

			// A second share compared, as the item chooser hands it to the chart.
			AceRTControlBase.OpenChooser = (c, tool, preset) => c.ChooserResult(null, CoreClient.Instance.GetItem(Share2));
			chart.MenuClick("", "AddGraphCommand", null);
			// (the chart asks anew for the history of all its items: the daily bars come back beside the compared share)
			Assert.True(Pump(() => plot.Chart.MainArea.FormulaDataArray.Any(d => d.Name == Share2 || (d.Name ?? "").Contains(CoreClient.Instance.GetItemInfo(Share2).Name)) && plot.Chart.DataProvider.Count > 100));

			// The moving average's pen made red in the chart's colour editor.
			string before = chart.StudiesPens;
			var click = new System.Windows.Forms.Timer { Interval = 100 };
			click.Tick += delegate
			{
				ChartPenEditor editor = Application.OpenForms.OfType<ChartPenEditor>().FirstOrDefault();
				if (editor == null) return;
				click.Stop();
				ListBox list = All(editor).OfType<ListBox>().Single();
				list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(o => o.ToString().StartsWith("MA"));
				All(editor).OfType<ColorPicker>().First(c => c.Visible).Value = System.Drawing.Color.Red;
				All(editor).OfType<Button>().Single(b => b.Text == "אשר").PerformClick();
			};
			click.Start();
			chart.MenuClick("", "GraphColorEditorCommandClick", null);
			string studies = chart.DefaultFormulas, pens = chart.StudiesPens, drawings = chart.ObjectsXmlElementsString;
			Assert.NotEqual(before, pens);
			Assert.Contains("Red", pens);

			// The export lists the plotted closes (yesterday's: today's bar moves with the prices).
			string csv = new ChartExcelExportManager(plot).GetChartDataText();
			Assert.Contains(plotted[plotted.Length - 2].ToString(), csv);

			// Saved and reopened, the chart keeps its studies, its compared share and its pens.
			Assert.True(shell.SaveLayout("chart-test-layout.xml"));
			var shell2 = new ShellForm();
			shell2.Show();
			shell2.LoadLayout("chart-test-layout.xml");
			var reopened = (Chart)shell2.OpenControls.Single();
			ChartWinControl plot2 = reopened.Controls.OfType<ChartWinControl>().Single();
			Assert.True(Pump(() => plot2.Chart.DataProvider != null && plot2.Chart.DataProvider.Count > 100 && plot2.Chart.MainArea.Formulas.Any(f => f.TypeName == "MA")));
			// Same studies in the same areas (the compared share's base rate, a parameter, is taken anew).
			Func<string, string> kinds = f => System.Text.RegularExpressions.Regex.Replace(f, @",[^()]*\)", ")");
			Assert.Contains("ITEMCP(" + Share2, studies);
			Assert.Equal(kinds(studies), kinds(reopened.DefaultFormulas));
			Assert.Equal(pens, reopened.StudiesPens);
			Assert.Equal(drawings, reopened.ObjectsXmlElementsString);
			shell2.Close();
			shell.Close();
		}

		/// <summary>The chart on the share in a new shell, with a fresh user folder of its own (the chart makes its Plugins
		/// folder there).</summary>
		static Chart OpenChart(out ShellForm shell)
		{
			AceFile.Instance.AceAppData = Path.Combine(Path.GetTempPath(), "chart-tests-" + Guid.NewGuid().ToString("N"));
			shell = new ShellForm();
			shell.Show();
			return (Chart)shell.OpenControl("Chart", Share);
		}

		static void Mouse(Control c, string handler, int x, int y)
		{
			typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		static T Open<T>() where T : Control
		{
			return Application.OpenForms.Cast<Form>().SelectMany(f => All(f)).OfType<T>().Last();
		}

		static System.Collections.Generic.IEnumerable<Control> All(Control c)
		{
			return new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));
		}

		static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNodeCollection nodes)
		{
			return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
		}

		static bool Pump(Func<bool> done)
		{
			var sw = Stopwatch.StartNew();
			while (sw.ElapsedMilliseconds < 30000)
			{
				Application.DoEvents();
				try { if (done()) return true; } catch (Exception) { }
				Thread.Sleep(20);
			}
			return false;
		}

		class HistoryListener : IAocHistUpdatee
		{
			public ChartPointInfoList List;
			public bool Done;
			public void OnDataUpdate(IAocHistUser user, bool totalUpdate) { List = user.List; Done = true; }
			public void OnDataTimeOut(IAocHistUser user) { Done = true; }
		}

		[Fact]
		public void PeriodManagerGivesCalendarAndTradeDayRanges()
		{
			var chart = new ChartWinControl { Symbol = Share };
			var pm = new ChartPeriodManager(chart);
			pm.ChartPeriodOption = ChartPeriodOption.Month3;
			Assert.Equal(DateTime.Today.AddMonths(-3), pm.ViewStartTime);
			Assert.Equal(DateTime.Today.AddDays(1), pm.ViewEndTime);

			pm.ChartPeriodOption = ChartPeriodOption.YearStart;
			Assert.Equal(new DateTime(DateTime.Today.Year, 1, 1), pm.ViewStartTime);
			pm.Destroy();
		}

		/// <summary>"5 ימים" on a share's intraday chart shows the bars of five trading days (today's among them once
		/// it has opened), served by the core for the days before today too.</summary>
		[Fact]
		public void FiveDayIntradayViewShowsFiveTradingDays()
		{
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			ShellForm shell;
			Chart chart = OpenChart(out shell);
			ChartWinControl plot = chart.Controls.OfType<ChartWinControl>().Single();
			// (once the chart has its share: the view goes by the share's exchange, its sessions and days off)
			Assert.True(Pump(() => plot.Symbol == Share));
			chart.MenuClick("", "Minute5IntervalCommand", null);
			chart.MenuClick("", "Days5PeriodCommandClick", null);
			// The sessions in the view that have opened by the wall clock the chart goes by (the core's own clock may be
			// set ahead), each with its bars.
			TimeSpan open = BursaTradePeriod.StartTradeTime(Share).TimeOfDay;
			var sessions = Enumerable.Range(0, (plot.EndTime.Date - plot.StartTime.Date).Days + 1).Select(i => plot.StartTime.Date.AddDays(i))
				.Where(d => !BursaTradePeriod.IsHolidayDate(Share, d) && d.Add(open) <= DateTime.Now).ToList();
			Func<bool> bars = () => sessions.All(d => plot.Chart.DataProvider["DATE"].Any(t => DateTime.FromOADate(t).Date == d));
			Pump(bars);
			Assert.Equal(5, sessions.Count);
			Assert.True(bars());
			shell.Close();
		}

		/// <summary>"הצג באחוזים" on a share's daily chart has the chart show its prices in percent (a share's prices
		/// allow it; yields, sigma, duration and spread do not).</summary>
		[Fact]
		public void PercentSettingShowsADailyShareInPercent()
		{
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			ShellForm shell;
			Chart chart = OpenChart(out shell);
			ChartWinControl plot = chart.Controls.OfType<ChartWinControl>().Single();
			Assert.True(Pump(() => plot.Symbol == Share));
			chart.MenuClick("", "DayIntervalCommand", null);
			chart.ShowAsPercent = true;
			Assert.True(plot.ShowAsPercent2 && plot.IsMainAxisY2);
			shell.Close();
		}

		[Fact]
		public void CompareFormulasLineUpTheComparedCloseByDate()
		{
			var dm = new EasyChartDataManager();
			var main = new ItemInfo(Share, "main");
			var other = new ItemInfo(Share2, "other");
			DateTime day = new DateTime(2024, 3, 3);
			double[] mainClose = { 105, 110, 120, 90 };
			for (int i = 0; i < mainClose.Length; i++)
				dm.AddPoint(main, new ChartPointInfo(day.AddDays(i), mainClose[i], mainClose[i], mainClose[i], mainClose[i], 1000));
			// The compared security has no bar on the third day: its last close carries on.
			dm.AddPoint(other, new ChartPointInfo(day, 100, 100, 100, 100, 10));
			dm.AddPoint(other, new ChartPointInfo(day.AddDays(1), 100, 100, 100, 100, 10));
			dm.AddPoint(other, new ChartPointInfo(day.AddDays(3), 60, 60, 60, 60, 10));
			dm.SymmetricalCompare = false;

			var dp = dm.GetData(Share, int.MaxValue);
			dp.DataCycle = DataCycle.Parse("DAY");
			var diff = new ItemDiff { ITEM = Share2 }.Run(dp);
			Assert.Equal(new double[] { 5, 10, 20, 30 }, diff[0].Data);
			var div = new ItemDiv { ITEM = Share2 }.Run(dp);
			Assert.Equal(new double[] { 1.05, 1.1, 1.2, 1.5 }, div[0].Data.Select(v => Math.Round(v, 6)).ToArray());
		}

		[Fact]
		public void DrawingObjectsSurviveTheXmlRoundTrip()
		{
			var objects = new ObjectCollection();
			var line = new LineObject { ControlPoints = new[] { new ObjectPoint(new DateTime(2024, 1, 2).ToOADate(), 48.5), new ObjectPoint(new DateTime(2024, 2, 6).ToOADate(), 52.25) } };
			line.LinePen = new PenMapper(System.Drawing.Color.Red, 3);
			objects.Add(line);
			objects.Add(new HorizontalLineObject { ControlPoints = new[] { new ObjectPoint(0, 50) } });

			var xml = DrawObjectsSerializer.ObjectsToXml(objects);
			var back = DrawObjectsSerializer.XmlToObjects(xml);

			Assert.Equal(2, back.Count);
			var l = Assert.IsType<LineObject>(back[0]);
			Assert.Equal(new[] { 48.5, 52.25 }, l.ControlPoints.Select(p => p.Y));
			Assert.Equal(new DateTime(2024, 2, 6), DateTime.FromOADate(l.ControlPoints[1].X));
			Assert.Equal(System.Drawing.Color.Red.ToArgb(), l.LinePen.Color.ToArgb());
			Assert.Equal(3, l.LinePen.Width);
			Assert.Equal(50, Assert.IsType<HorizontalLineObject>(back[1]).ControlPoints[0].Y);
		}
	}
}
