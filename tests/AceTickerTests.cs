using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Aoc.Core;
using Aoc.CoreClient;
using Solvelin.Ace.UI;
using Xunit;
using static Ace.Tests.Ui;

namespace Ace.Tests
{
	/// <summary>The ticker (פסנוע): securities and their updates in, the items it scrolls out; then the scroller's rules.</summary>
	[Collection("core")]
	public class AceTickerTests
	{
		const string Share = "1101011", Share2 = "1102019";
		static readonly BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		static Scroller ScrollerOf(AceTicker t) { return (Scroller)typeof(AceTicker).GetField("m_Scroller", Private).GetValue(t); }

		static List<TickerItem> Displayed(AceTicker t)
		{
			var list = (List<TickerItemBase>)typeof(Scroller).GetField("m_DisplayList", Private).GetValue(ScrollerOf(t));
			return list.OfType<TickerItem>().ToList();
		}

		/// <summary>The strip shows the security under its name with a price it traded at today.</summary>
		static bool ScrollsCoreValue(AceTicker t, string symbol)
		{
			Func<string, double> core = f => double.Parse(Convert.ToString(CoreClient.Instance.GetData(symbol, f)));
			double v;
			return Displayed(t).Any(i => i.Item.Symbol == symbol && i.Name == Convert.ToString(CoreClient.Instance.GetItemName(i.Item))
				&& double.TryParse(i.Value("last_known"), out v) && v >= core("Low") && v <= core("High"));
		}

		[Fact]
		public void TickerScrollsItsSecuritiesWithTheirLiveValuesInTheChosenDirectionAndKeepsThemInTheLayout()
		{
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			var shell = new ShellForm();
			shell.Show();
			shell.Width = 250;   // narrower than two items: the strip scrolls without waiting for the market's next trades
			var ticker = (AceTicker)shell.OpenControl("AceTicker", Share);
			ticker.SuspendMode = TickerSuspendMode.None;   // the pointer may rest on the window
			ticker.ChooserResult(null, CoreClient.Instance.GetItem(Share2));
			Assert.Equal(new[] { "name", "last_known", "last_known_pcg", "updatetime" }, ticker.FieldInfoList.Select(f => f.Symbol).ToArray());
			Assert.True(WaitFor(() => ScrollsCoreValue(ticker, Share) && ScrollsCoreValue(ticker, Share2)), "scrolls both");

			foreach (TickerDirection d in new[] { TickerDirection.Right, TickerDirection.Left })
			{
				ticker.TickerDirection = d;
				ticker.MaxSpeed = 5;
				// the first item shown moves; when the strip replaces it, its successor is watched instead
				TickerItem first = null;
				int x = 0;
				Assert.True(WaitFor(() =>
				{
					TickerItem cur = Displayed(ticker).FirstOrDefault();
					if (cur != null && cur != first) { first = cur; x = cur.Location.X; }
					return cur != null && cur.Location.X != x;
				}), d + ": moves");
				Assert.Equal(d == TickerDirection.Left, first.Location.X < x);
				// the scroll runs to its end before the strip turns, so the item that it brings in is laid out again
				Assert.True(WaitFor(() => !(bool)typeof(Scroller).GetField("m_InScroll", Private).GetValue(ScrollerOf(ticker))), d + ": ends");
			}

			ticker.TickerDirection = TickerDirection.Up;
			XmlElement layout = ticker.GetXmlElement(new XmlDocument());
			var form = new Form();
			var again = new AceTicker { Dock = DockStyle.Fill };
			form.Controls.Add(again);
			form.Show();
			again.LoadFromXmlElement(layout);
			again.ConnectToCore();
			again.ActiveStatus = true;
			Assert.Equal(TickerDirection.Up, again.TickerDirection);
			Assert.Equal(5, again.MaxSpeed);
			Assert.Equal(TickerSuspendMode.None, again.SuspendMode);
			Assert.True(WaitFor(() => ScrollsCoreValue(again, Share) && ScrollsCoreValue(again, Share2)), "reopened");
			form.Close();
			shell.Close();
		}

		[Fact]
		public void DeleteSecurityOnTheRightClickMenuTakesTheSecurityUnderThePointerOut()
		{
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			var shell = new ShellForm();
			shell.Show();
			var ticker = (AceTicker)shell.OpenControl("AceTicker", Share);
			ticker.SuspendMode = TickerSuspendMode.MouseDown;
			ticker.ChooserResult(null, CoreClient.Instance.GetItem(Share2));
			Assert.True(WaitFor(() => Displayed(ticker).Any(i => i.Item.Symbol == Share && i.Size.Width > 0)), "shown");
			TickerItem shown = Displayed(ticker).First(i => i.Item.Symbol == Share && i.Size.Width > 0);
			var press = new MouseEventArgs(MouseButtons.Right, 1, shown.Location.X + 2, shown.Location.Y + 2, 0);
			typeof(Control).GetMethod("OnMouseDown", Private).Invoke(ticker, new object[] { press });
			ticker.GetCurrentCommands(null).Single(c => c.Caption == "מחק נייר " + Share).Execute();
			Assert.DoesNotContain(ticker.Cluster.Elements, e => e.Symbol == Share);
			Assert.Contains(ticker.Cluster.Elements, e => e.Symbol == Share2);
			shell.Close();
		}

		static TickerItem Quote(string symbol)
		{
			var ti = new TickerItem(new Item(symbol));
			ti.SetValue("name", "נייר " + symbol);
			ti.SetValue("last_known", "1234.5");
			ti.SetValue("last_known_pcg", "0.01");
			ti.SetValue("updatetime", "10:00:00");
			return ti;
		}

		[Fact]
		public void TheStripScrollsByExactlyTheOverflowAtASpeedThatRisesWithTheQueue()
		{
			using (var form = new Form { Width = 440, Height = 140 })
			{
				var ticker = new AceTicker { Dock = DockStyle.Fill };
				form.Controls.Add(ticker);
				form.Show();
				var queue = new TickerList();
				var scroller = new Scroller(ticker, queue) { MaxScrollSpeed = 7 };
				scroller.ScrollerOrientation = ScrollerOrientation.Horizontal;
				scroller.ScrollerDirection = ScrollerDirection.Left;
				scroller.Redraw();
				var items = Enumerable.Range(0, 6).Select(i => Quote("S" + i)).ToList();
				items.ForEach(queue.AddTickerItem);

				// Laid side by side until one passes the edge: it starts a scroll of exactly the overflow, which
				// brings its far edge to the edge before the next one is drawn there.
				scroller.OnRenderingTimer();
				TickerItem last = items.Last(i => i.Size.Width > 0);
				Assert.True(last.Location.X + last.Size.Width > ticker.Width);
				TickerItem next = items[items.IndexOf(last) + 1];
				var steps = new List<int>();
				for (int n = 0; n < 1000 && next.Size.Width == 0; n++)
				{
					int x = items[0].Location.X;
					scroller.OnRenderingTimer();
					if (items[0].Location.X != x) steps.Add(x - items[0].Location.X);
				}
				Assert.Equal(ticker.Width, last.Location.X + last.Size.Width);
				Assert.Equal(ticker.Width, next.Location.X);
				Assert.True(steps.All(s => s == 1));   // a short queue: one pixel a step

				// SlowBufSize (8) waiting: half the top speed; FastBufSize (16): the top speed.
				foreach (var expected in new[] { new { Add = 8, Step = 4 }, new { Add = 16, Step = 7 } })
				{
					for (int i = 0; i < expected.Add; i++) queue.AddTickerItem(Quote("Q" + i));
					TickerItem shown = items[0];
					int x = shown.Location.X;
					scroller.OnRenderingTimer();
					while (shown.Location.X == x) scroller.OnRenderingTimer();
					Assert.Equal(expected.Step, x - shown.Location.X);
				}
			}
		}
	}
}
