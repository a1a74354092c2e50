using System;
using System.Linq;
using Aoc.Core;
using Easychart.Finance;
using Easychart.Finance.Objects;
using Easychart.Finance.Win;
using FML;
using Solvelin.Ace.UI;
using Xunit;

namespace Ace.Tests
{
	/// <summary>The rules the chart job rests on: the period manager's ranges, a formula's values on
	/// known data, and the drawing objects' XML round trip.</summary>
	[Collection("core")]
	public class ChartTests
	{
		const string Share = "1101011", Share2 = "1102019";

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

			// Five trading days back from today's open, Friday and Saturday not counted for a Tel Aviv share.
			pm.ChartPeriodOption = ChartPeriodOption.Days5;
			DateTime d = BursaTradePeriod.StartTradeTime(Share);
			for (int n = 0; n < 5; )
			{
				d = d.AddDays(-1);
				if (d.DayOfWeek != DayOfWeek.Friday && d.DayOfWeek != DayOfWeek.Saturday) n++;
			}
			Assert.Equal(d, pm.ViewStartTime);
			Assert.True(pm.ViewEndTime > pm.ViewStartTime);
			pm.Destroy();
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
			Assert.Equal(new double[] { 5, 10, 20, -30 }, diff[0].Data);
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
