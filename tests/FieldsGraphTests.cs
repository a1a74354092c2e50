using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aoc.Core;
using Aoc.CoreClient;
using Solvelin.Ace.UI;
using Xunit;
using static Ace.Tests.Ui;

namespace Ace.Tests
{
	/// <summary>The fields graph's data: the cluster's rows in, the points out (X, Y by two fields); its axis limits and
	/// formats.</summary>
	[Collection("core")]
	public class FieldsGraphTests
	{
		/// <summary>Hands the cluster's updates to the helper, as the control's OnClusterUpdate does.</summary>
		class Feed : IClusterUser
		{
			public FieldGraphHelper Helper;
			public ClientCluster Cluster { get; set; }
			/// <summary>
			/// Updates with a negative row count or no cells never reach the helper.
			/// </summary>
			public void OnClusterUpdate(ClusterUpdates updates) { if (updates.RowsCount >= 0 && updates.Cells.Count > 0) Helper.SetUpdates(updates); }
			public void OnClusterItemsChanged() { }
			public void OnClusterError(string err) { }
			public void OnHierarchyChanged() { }
			public void OnClusterId(string clusterId) { }
			public void OnAccountName(string context) { }
			public void Dispose() { }
		}

		[Fact]
		public void TheTa25MembersStandAtTheirMarketValueAndChangeAndMoveWithPrices()
		{
			// Without this context the cluster's updates would not arrive on the thread that
			// WaitFor pumps with DoEvents.
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			CoreClient core = CoreClient.Instance;
			var feed = new Feed();
			feed.Helper = new FieldGraphHelper(core, null);
			feed.Helper.AxisXField = core.GetFieldInfo("market_value", "");
			feed.Helper.AxisYField = core.GetFieldInfo("PercentChange", "");
			feed.Cluster = core.CreateCluster("select market_value,PercentChange from ta25 headers none,nototal", feed);
			foreach (FieldInfo f in feed.Cluster.Columns) f.Formatter = new Formatter("0.####################");   // as the control asks for its axes' fields: plain numbers
			// Formatters are set before the cluster is registered and enabled, so the cell values
			// parsed below are plain numbers.
			core.RegisterCluster(feed.Cluster, false);
			feed.Cluster.Enabled = true;
			FieldInfo x = feed.Cluster.Columns[0], y = feed.Cluster.Columns[1];
			// A point matches when both of its coordinates equal the last values the cluster
			// delivered for its item.
			Func<FieldsGraphItem, bool> atClusterValues = p =>
				p.XValue == double.Parse(feed.Cluster.GetLastUpdatedCell(p.Item, x).Value)
				&& p.YValue == double.Parse(feed.Cluster.GetLastUpdatedCell(p.Item, y).Value);
			int members = core.GetClusterValuesInChunks("select name from ta25", 100, 10).Cells.Count(c => c.Column == 0);
			// Updates arrive over several pumps, so this waits until every ta25 member has a point
			// and all points agree with the cluster.
			Assert.True(WaitFor(() => feed.Helper.ItemsCount == members && feed.Helper.GetItemInfoList().All(atClusterValues)));

			FieldGraphItemList points = feed.Helper.GetItemInfoList();
			Assert.Equal(points.Min(p => p.XValue), feed.Helper.MinX);
			Assert.Equal(points.Max(p => p.YValue), feed.Helper.MaxY);
			// Comparing the X values with a sorted copy of themselves checks that the list comes
			// ascending by X.
			Assert.Equal(points.Select(p => p.XValue).OrderBy(v => v), points.Select(p => p.XValue));   // drawn left to right
			// At least one member's Y must move away from the snapshot taken above, so the points
			// follow later updates.
			Assert.True(WaitFor(() => feed.Helper.GetItemInfoList().Any(p => p.YValue != points.First(q => q.Item.Symbol == p.Item.Symbol).YValue)));
			core.UnRegisterCluster(feed.Cluster);
		}

		[Theory]
		[InlineData(3, 47, 5, 0, 50)]
		[InlineData(0, 1e10, 5, 0, 1e10)]   // no step covers it: the range as it is
		public void AxisLimitsAreTheFirstRoundStepWhoseTicksCoverTheRange(double min, double max, int ticks, double low, double high)
		{
			// For example, 3 to 47 with 5 ticks gives 0 to 50, while 0 to 1e10 comes back
			// unchanged.
			FieldGraphHelper.GraphLimit limit = FieldGraphHelper.GetGraphLimits(min, max, ticks);
			Assert.Equal(low, limit.MinValue, 9);
			Assert.Equal(high, limit.MaxValue, 9);
		}

		[Fact]
		public void TheAxisFormatFollowsTheSizeOfTheLargestValue()
		{
			// The format widens with the maximum: 0.5 keeps two decimals and 5000 keeps none. In
			// .NET custom formats each comma before K or M divides by 1000, so 2,000,000 shows in
			// thousands and 5e8 shows in millions.
			Assert.Equal("#,#0.00;-#,#0.00", FieldGraphHelper.GetRecommendedFormat(0, 0.5));
			Assert.Equal("#,#0.;-#,#0.", FieldGraphHelper.GetRecommendedFormat(0, 5000));
			Assert.Equal("0,K;-0,K", FieldGraphHelper.GetRecommendedFormat(0, 2000000));
			Assert.Equal("0,,M;-0,,M", FieldGraphHelper.GetRecommendedFormat(0, 5e8));
		}

		[Fact]
		public void TheChangeOnTheDefaultGraphsAxisAndPointLabelsShowsAsAPercent()
		{
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			var graph = new FieldsGraphControl { SmartLabelInfo = LabelDataInfo.NameAxisY };
			MziControlHelper.Start(graph, null, null);
			var chart = graph.Controls.OfType<System.Windows.Forms.DataVisualization.Charting.Chart>().Single();
			Assert.True(WaitFor(() => chart.Series.Count > 0 && chart.Series[0].Points.Count > 1));   // the ta25 members, market value across, change (0.00%) up
			// Formatting 0.015 with the axis format shows that the format multiplies by 100 and
			// adds a percent sign.
			Assert.Equal("1.50%", 0.015.ToString(chart.ChartAreas["Default"].AxisY.LabelStyle.Format));
			// Each point label must begin with its Y value as a two-decimal percent followed by "
			// :".
			Assert.All(chart.Series[0].Points, p => Assert.Matches(@"^-?\d+\.\d\d% :", p.Label));
			// a range typed on the tool bar comes back with the saved layout
			graph.AxisYRange = "-0.05,0.05";
			var again = new FieldsGraphControl();
			// The saved XML goes into a fresh control, which is started before its range is read
			// back.
			again.LoadFromXmlElement(graph.GetXmlElement(new System.Xml.XmlDocument()));
			MziControlHelper.Start(again, null, null);
			Assert.Equal("-0.05,0.05", again.AxisYRange);
			// Neither control sits in a form or a using block, so both are disposed here.
			again.Dispose();
			graph.Dispose();
		}
	}
}
