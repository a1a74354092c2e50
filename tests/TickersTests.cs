/*
 * Tests the bar ticker in a shell and, separately, the TickerList queue it scrolls from. The shell
 * test reads the ticker's shown items by reflection, waits until each one's name and last_known
 * text match the core, then saves the control to an XML element and loads that into a fresh
 * BarTicker that must reconnect and show the same values. The queue tests build quotes by hand
 * with SetValue and use no core data.
 */
using System;
using System.Collections.Generic;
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
	/// <summary>The bar ticker's job: securities and their updates in, the items it shows out, kept in the layout.</summary>
	[Collection("core")]
	public class TickersTests
	{
		const string Share = "1101011", Share2 = "1102019";

		static List<TickerItem> Shown(BarTicker bar)
		{
			return (List<TickerItem>)typeof(BarTicker).GetField("m_TickerList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bar);
		}

		static bool ShowsCoreValues(BarTicker bar, string symbol)
		{
			TickerItem ti = Shown(bar).FirstOrDefault(t => t.Item.Symbol == symbol);
			// The value is compared as text formatted with N2 in the current culture, so a core
			// value of 12.5 must show as 12.50.
			return ti != null && ti.Name == Convert.ToString(CoreClient.Instance.GetItemName(ti.Item))
				&& ti.Value("last_known") == ((double)CoreClient.Instance.GetData(symbol, "last_known")).ToString("N2");   // in the field's format
		}

		[Fact]
		public void BarTickerShowsItsSecuritiesWithTheirLiveValuesAndKeepsThemInTheLayout()
		{
			// Gives this thread a Windows Forms context, so updates posted to it run when WaitFor
			// pumps messages.
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			var shell = new ShellForm();
			shell.Show();
			var bar = (BarTicker)shell.OpenControl("BarTicker", Share);
			bar.ChooserResult(null, CoreClient.Instance.GetItem(Share2));
			Assert.Equal(new[] { "last_known", "last_known_pcg" }, bar.FieldInfoList.Select(f => f.Symbol).ToArray());   // the name is the title
			// Values tick: each item catches up with the core's current value.
			Assert.True(WaitFor(() => ShowsCoreValues(bar, Share) && ShowsCoreValues(bar, Share2)));
			Assert.Equal(new[] { Share, Share2 }, Shown(bar).Select(t => t.Item.Symbol).ToArray());

			bar.ScrollerDirection = ScrollerDirection.Left;
			XmlElement layout = bar.GetXmlElement(new XmlDocument());
			var form = new Form();
			var again = new BarTicker { Dock = DockStyle.Fill };
			form.Controls.Add(again);
			form.Show();
			// The fresh control is only loaded from the element; it is connected and activated by
			// hand before values can arrive.
			again.LoadFromXmlElement(layout);
			again.ConnectToCore();
			again.ActiveStatus = true;
			Assert.Equal(ScrollerDirection.Left, again.ScrollerDirection);
			Assert.True(WaitFor(() => ShowsCoreValues(again, Share) && ShowsCoreValues(again, Share2)));
			form.Close();
			shell.Close();
		}
	}

	/// <summary>The rules of the tickers' queue (TickerList), which the scroller takes its items from.</summary>
	public class TickerQueueTests
	{
		static TickerItem Quote(string symbol, string last)
		{
			var ti = new TickerItem(new Item(symbol));
			ti.SetValue("name", symbol);
			ti.SetValue("last_known", last);
			return ti;
		}

		[Fact]
		public void AFullQueueMergesAnItemsQuotesIntoItsLatestAndOtherwiseDropsTheOldestQuote()
		{
			int max = TickerList.MaxItems;
			// A queue of three makes four quotes enough to reach the full case; the old limit is
			// put back in finally.
			TickerList.MaxItems = 3;
			try
			{
				var list = new TickerList();
				list.AddTickerItem(Quote("A", "1"));
				list.AddTickerItem(Quote("B", "2"));
				list.AddTickerItem(Quote("A", "3"));
				list.AddTickerItem(Quote("C", "4"));   // full: A's two quotes become one, with A's latest value
				Assert.Equal(new[] { "A", "B", "C" }, list.Cast<TickerItem>().Select(t => t.Item.Symbol).ToArray());
				Assert.Equal("3", ((TickerItem)list[0]).Value("last_known"));

				list.AddTickerItem(Quote("D", "5"));   // full, no duplicates: the oldest quote goes
				Assert.Equal(new[] { "B", "C", "D" }, list.Cast<TickerItem>().Select(t => t.Item.Symbol).ToArray());
				// Ids follow the order of adding from 0, so A 0, B 1, A 2, C 3; the new D gets 4
				// rather than a freed id, and B, C and D keep 1, 3 and 4.
				Assert.Equal(new[] { 1, 3, 4 }, list.Select(t => t.Id).ToArray());
			}
			finally { TickerList.MaxItems = max; }
		}

		[Fact]
		public void InReplaceModeANewQuoteTakesThePlaceAndIdOfTheItemsQueuedOne()
		{
			var list = new TickerList { ReplaceExistingItems = true };
			list.AddTickerItem(Quote("A", "1"));
			list.AddTickerItem(Quote("B", "2"));
			list.AddTickerItem(Quote("A", "3"));
			Assert.Equal(2, list.Count);
			Assert.Equal("3", ((TickerItem)list[0]).Value("last_known"));
			// The replacing quote keeps A's place and its first id, 0, instead of taking the next
			// one.
			Assert.Equal(0, list[0].Id);
		}

		[Fact]
		public void TheScrollerTakesTheQueueFromAnIdOnAndEmptiesIt()
		{
			var list = new TickerList();
			for (int i = 0; i < 4; i++)
				list.AddTickerItem(Quote("S" + i, i.ToString()));
			Assert.Equal(3, list.LastItemId);
			Assert.Equal(2, list.GetCountFrom(2));
			List<TickerItemBase> taken = list.GetListFrom(2);
			Assert.Equal(new[] { "S2", "S3" }, taken.Cast<TickerItem>().Select(t => t.Item.Symbol).ToArray());
			// Taking from id 2 returns only S2 and S3 yet leaves the queue empty, S0 and S1
			// included.
			Assert.Empty(list);
		}

		[Fact]
		public void OnlyQuotesOlderThanTheDelayExpireAndAMissingValueShowsAsNA()
		{
			var list = new TickerList();
			TickerItem old = Quote("A", "1"), fresh = Quote("B", "2");
			list.AddTickerItem(old);
			list.AddTickerItem(fresh);
			// Backdating A by 20 s puts it past the 10 s delay, while B, just added, stays within
			// it.
			old.UpdTime = DateTime.Now.AddSeconds(-20);
			list.DeleteDelayedItems(10);
			Assert.Equal(new TickerItemBase[] { fresh }, list.ToArray());

			fresh.SetValue("last_known_pcg", null);
			Assert.Equal("N/A", fresh.Value("last_known_pcg"));
			// A value set to null reads as N/A, but a field never set reads as null.
			Assert.Null(fresh.Value("Volume"));
			Assert.Equal("None", fresh.Stance("last_known"));
		}
	}
}
