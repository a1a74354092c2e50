using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aoc.CoreClient;
using Solvelin.Ace.UI;
using Xunit;
using static Ace.Tests.Ui;

namespace Ace.Tests
{
	/// <summary>Security details ("פרטים לנייר"): the panel each kind of security gets, its labels' live values, and the
	/// order book's levels.</summary>
	[Collection("core")]
	public class DetailsTests
	{
		const string Share = "1101011", Share2 = "1102019", Bond = "1120583", Index = "1025", Fund = "5111111", Currency = "9001", Foreign = "70300121";

		static string FirstOption()
		{
			ClusterValues v = CoreClient.Instance.GetClusterValuesInChunks("select name from maofta25", 100, 10);
			return v.Cells.First(c => c.Column == 0).Value;
		}

		/// <summary>Opens the details on a security as the shell does: in a window, given the item, active.</summary>
		static LTRTDetailsBase Open(Form form, string symbol)
		{
			UiThread();
			var details = new LTRTDetails { Dock = DockStyle.Fill };
			form.Controls.Add(details);
			if (!form.Visible) form.Show();
			details.ActiveStatus = true;
			details.SetItem(CoreClient.Instance.GetItem(symbol));
			Assert.True(WaitFor(() => details.Controls.OfType<LTRTDetailsBase>().Any()));
			return details.Controls.OfType<LTRTDetailsBase>().Single();
		}

		/// <summary>The label of a field shows the field's live value as its formatter writes it.</summary>
		static void AssertShowsValue(LTRTDetailsBase panel, string symbol, string field)
		{
			LTRTLabel label = panel.Labels.First(l => l.Field != null && l.Field.Symbol.Equals(field, StringComparison.OrdinalIgnoreCase));
			Assert.Equal(symbol, label.Item.Symbol);
			// Values tick: the label catches up with the core's current value.
			Assert.True(WaitFor(() => label.Text != "" && label.Text == label.Field.Formatter.ToString(CoreClient.Instance.GetData(symbol, field), label.Field.DataType, 0)), field + ": " + label.Text);
		}

		[Fact]
		public void ShareAndOptionEachGetTheirPanelWithTheirFieldsValues()
		{
			using (var form = new Form())
			{
				LTRTDetailsBase share = Open(form, Share);
				Assert.IsType<LTRTDetailsContinuous>(share);
				AssertShowsValue(share, Share, "Base");
				AssertShowsValue(share, Share, "Bid");
				// Another share: the same panel follows the new item.
				share.AceParentControl.SetItem(CoreClient.Instance.GetItem(Share2));
				Assert.Same(share, share.AceParentControl.Controls.OfType<LTRTDetailsBase>().Single());
				AssertShowsValue(share, Share2, "Base");
				// the percent view chosen on the share's panel stays through an index's panel and back
				var percent = (RadioButton)typeof(LTRTDetailsContinuous).GetField("percentRadioButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(share);
				percent.Checked = true;
				var details = share.AceParentControl;
				details.SetItem(CoreClient.Instance.GetItem(Index));
				Assert.True(WaitFor(() => details.Controls.OfType<LTRTDetailsIndexes>().Any()));
				details.SetItem(CoreClient.Instance.GetItem(Share));
				Assert.True(WaitFor(() => details.Controls.OfType<LTRTDetailsContinuous>().Any()));
				Assert.Equal(ViewMode.Percent, details.Controls.OfType<LTRTDetailsContinuous>().Single().SelectedViewMode);

				string option = FirstOption();
				LTRTDetailsBase opt = Open(form, option);
				Assert.IsType<LTRTDetailsOptions>(opt);
				AssertShowsValue(opt, option, "bs_price");
				AssertShowsValue(opt, option, "Delta");
				AssertShowsValue(opt, option, "Base");
			}
		}

		[Fact]
		public void EachKindOfSecurityGetsItsPanel()
		{
			var expected = new Dictionary<string, Type>
			{
				{ Share, typeof(LTRTDetailsContinuous) }, { Bond, typeof(LTRTDetailsContinuous) },
				{ FirstOption(), typeof(LTRTDetailsOptions) }, { Index, typeof(LTRTDetailsIndexes) },
				{ Fund, typeof(LTRTDetailsMutualFunds) }, { Currency, typeof(LTRTDetailsCurrencies) },
				{ Foreign, typeof(LTRTDetailsForeign) },
			};
			using (var form = new Form())
				foreach (var kv in expected)
				{
					foreach (Control c in form.Controls.Cast<Control>().ToArray())
						c.Dispose();
					Assert.IsType(kv.Value, Open(form, kv.Key));
				}
		}

		/// <summary>The member of ta25 whose PercentChange is the highest (or lowest), as the core has it now.</summary>
		static string Extreme(bool highest)
		{
			var cells = CoreClient.Instance.GetClusterValuesInChunks("select PercentChange from ta25", 100, 10).Cells;
			var members = cells.Where(c => c.Column == 0).Select(c => new { c.Value, Change = double.Parse(cells.Single(v => v.Row == c.Row && v.Column == 1).Value, System.Globalization.CultureInfo.InvariantCulture) });
			return (highest ? members.OrderByDescending(m => m.Change) : members.OrderBy(m => m.Change)).First().Value;
		}

		/// <summary>The clusters' updates come to this thread, which the test pumps (not to the test runner's threads).</summary>
		static void UiThread() { SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext()); }

		[Fact]
		public void InChainModeThePanelShowsTheMemberThatLeadsOrTrailsInTheChosenField()
		{
			UiThread();
			using (var form = new Form())
			{
				var details = new LTRTDetails { Dock = DockStyle.Fill };
				form.Controls.Add(details);
				form.Show();
				details.ActiveStatus = true;
				// as the shell hands over the choosers' results: the list, then the field
				details.ChooserResult(null, CoreClient.Instance.GetItem("ta25"));
				details.ChooserResult(null, CoreClient.Instance.GetFieldInfo("PercentChange"));
				Func<LTRTDetailsBase> panel = () => details.Controls.OfType<LTRTDetailsBase>().SingleOrDefault();
				Func<string> shown = () => panel() == null || panel().Labels.First().Item == null ? null : panel().Labels.First().Item.Symbol;

				Assert.True(WaitFor(() => shown() != null && shown() == Extreme(true)), "the leader: " + shown());
				// every label shows the one member
				AssertShowsValue(panel(), shown(), "Base");
				AssertShowsValue(panel(), shown(), "Low");
				Assert.Contains(CoreClient.Instance.GetItemName(shown()) + " מוביל ב% שינוי", details.Title);
				Assert.Contains("מתוך ta25", details.Title);

				string leader = shown();
				details.Filter = FilterDirection.Minimal;
				Assert.True(WaitFor(() => shown() != leader && shown() == Extreme(false)), "the last: " + shown());
				AssertShowsValue(panel(), shown(), "Base");
				Assert.Contains(CoreClient.Instance.GetItemName(shown()) + " אחרון ב% שינוי", details.Title);
			}
		}

		[Fact]
		public void BookShowsFiveLevelsInOrderOnBothSides()
		{
			UiThread();
			using (var form = new Form())
			{
				var book = new LTRTBook(null) { Dock = DockStyle.Fill };
				form.Controls.Add(book);
				form.Show();
				book.ActiveStatus = true;
				book.Cluster = CoreClient.Instance.CreateCluster("select name from " + Share, book);
				Func<string, LTRTLabel> label = f => book.Labels.Single(l => l.Field != null && l.Field.Symbol.Equals(f, StringComparison.OrdinalIgnoreCase));
				string[] bids = { "Bid", "Bid2", "Bid3", "Bid4", "Bid5" }, asks = { "Ask", "Ask2", "Ask3", "Ask4", "Ask5" };
				Assert.True(WaitFor(() => bids.Concat(asks).All(f => label(f).Text != "")));
				double[] b = bids.Select(f => double.Parse(label(f).Text)).ToArray(), a = asks.Select(f => double.Parse(label(f).Text)).ToArray();
				for (int i = 1; i < 5; i++)
				{
					Assert.True(b[i] < b[i - 1], "bids fall level by level");
					Assert.True(a[i] > a[i - 1], "asks rise level by level");
				}
				Assert.True(b[0] < a[0], "the best bid is under the best ask");
				Assert.All(new[] { "Bidq", "Bidq5", "Askq", "Askq5" }, f => Assert.NotEqual("", label(f).Text));
			}
		}
	}
}
