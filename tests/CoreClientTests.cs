/*
 * Drives the core client's clusters and history requests against the shared "core" collection's
 * connection. A RecordingUser registers a cluster for a query and queues each update and error in
 * blocking collections, so a test can block on TryTake with a timeout instead of polling.
 * HistListener turns the first history update into a signal the test waits on. Each test
 * unregisters what it registered, so later tests in the collection do not receive updates from
 * earlier clusters. The one UI-thread test sets a WinForms context and pumps with Ui.WaitFor,
 * because blocking waits there would stop delivery.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aoc.Core;
using Aoc.CoreClient;
using Xunit;

namespace Ace.Tests
{
	/// <summary>Records what a cluster tells its user.</summary>
	class RecordingUser : IClusterUser
	{
		/// <summary>
		/// Unbounded queues filled in arrival order, so the first TryTake gets the first update the
		/// cluster sent.
		/// </summary>
		public readonly BlockingCollection<ClusterUpdates> Updates = new BlockingCollection<ClusterUpdates>();
		public readonly BlockingCollection<string> Errors = new BlockingCollection<string>();
		public ClientCluster Cluster { get; set; }
		public void OnClusterUpdate(ClusterUpdates updates) { Updates.Add(updates); }
		public void OnClusterItemsChanged() { }
		public void OnClusterError(string err) { Errors.Add(err); }
		public void OnClusterId(string clusterId) { }
		public void OnAccountName(string context) { }
		public void OnHierarchyChanged() { }
		public void Dispose() { }

		/// <summary>
		/// The user is handed to CreateCluster so its callbacks reach this object; the cluster is
		/// registered before it is enabled.
		/// </summary>
		public static RecordingUser Open(string cql)
		{
			var user = new RecordingUser();
			user.Cluster = CoreClient.Instance.CreateCluster(cql, user);
			CoreClient.Instance.RegisterCluster(user.Cluster, false);
			user.Cluster.Enabled = true;
			return user;
		}
	}

	class HistListener : IAocHistUpdatee
	{
		/// <summary>
		/// Set by the first update and never reset; a timeout leaves it unset, so the test's
		/// 10-second Wait fails.
		/// </summary>
		public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
		public void OnDataUpdate(IAocHistUser user, bool all) { Done.Set(); }
		public void OnDataTimeOut(IAocHistUser user) { }
	}

	[Collection("core")]
	public class CoreClientTests
	{
		// The users here wait on their own: the client calls them on its reader thread.
		public CoreClientTests() { SynchronizationContext.SetSynchronizationContext(null); }

		/// <summary>
		/// Invariant culture, so a cell value such as "1234.5" parses the same on any machine.
		/// </summary>
		static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

		[Fact]
		public void ClusterOnAListGetsItsRowsThenUpdates()
		{
			RecordingUser user = RecordingUser.Open("select last, PercentChange from ta25");
			ClusterUpdates first;
			// The first update must arrive within 10 s and carry one row per catalogue item whose
			// Lists include ta25.
			Assert.True(user.Updates.TryTake(out first, 10000));
			int members = CoreClient.Instance.CatalogueItems.Count(i => i.Lists != null && i.Lists.Contains("ta25"));
			Assert.Equal(members, first.RowsCount);
			Assert.Contains(first.Cells, c => c.RowIndex > 0 && c.ColumnIndex == 1 && c.Value != "");
			ClusterUpdates next;
			Assert.True(user.Updates.TryTake(out next, 10000), "no update pushed");
			// A pushed update must hold only cells whose value differs from their previous one.
			Assert.All(next.Cells, c => Assert.NotEqual(c.Value, c.PrevValue));
			CoreClient.Instance.UnRegisterCluster(user.Cluster);
		}

		[Fact]
		public void WhereAndSortbySelectAndOrderRows()
		{
			RecordingUser all = RecordingUser.Open("select last from ta25");
			RecordingUser some = RecordingUser.Open("select last from ta25 where last > 1000 sortby last desc");
			ClusterUpdates a, s;
			Assert.True(all.Updates.TryTake(out a, 10000));
			Assert.True(some.Updates.TryTake(out s, 10000));
			// Column 1 of the data rows, in row order, e.g. 1500, 1200, 1010, which must already
			// be descending and all above 1000.
			double[] got = s.Cells.Where(c => c.RowIndex > 0 && c.ColumnIndex == 1).OrderBy(c => c.RowIndex).Select(c => Num(c.Value)).ToArray();
			Assert.Equal(got.OrderByDescending(x => x), got);
			Assert.All(got, v => Assert.True(v > 1000));
			// Without this check, a filter that kept every row, or none, would still pass the
			// ordering checks.
			Assert.True(got.Length < a.RowsCount && got.Length > 0, "the filter should keep some rows and drop others");
			CoreClient.Instance.UnRegisterCluster(all.Cluster);
			CoreClient.Instance.UnRegisterCluster(some.Cluster);
		}

		[Fact]
		public void ChangedFieldsAreQueriedAgain()
		{
			// on the UI thread, as a control's cluster
			SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
			RecordingUser user = RecordingUser.Open("select market_value from ta25");
			Assert.True(Ui.WaitFor(() => user.Updates.Count > 0));
			// as the fields graph changes an axis: the columns rebuilt through AddFields, nothing else asked
			user.Cluster.Columns.Clear();
			user.Cluster.AddFields(new FieldInfoList { CoreClient.Instance.GetFieldInfo("Volume") });
			Assert.True(Ui.WaitFor(() => user.Updates.Any(u => u.Cells.Any(c => c.RowIndex > 0 && c.Field != null && c.Field.Symbol == "Volume" && c.Value != ""))));
			CoreClient.Instance.UnRegisterCluster(user.Cluster);
		}

		[Fact]
		public void HistoryRequestReturnsTheBarsOfItsRange()
		{
			DateTime from = DateTime.Today.AddMonths(-3), to = DateTime.Today.AddMonths(-1);
			IAocHistUser user = CoreClient.Instance.CreateAocHistUser(CoreClient.Instance.GetItem("1101011"), HistSqlDataKind.Close, "", TradeStage.ALL, from, to);
			var listener = new HistListener();
			user.m_Listener = listener;
			CoreClient.Instance.RegisterAocHistUser(user);
			Assert.True(listener.Done.Wait(10000));
			Assert.NotEmpty(user.List);
			for (int i = 0; i < user.List.Count; i++)
			{
				// The upper bound is a day past to, so a bar at any hour of the last day passes;
				// times must also strictly increase, so there are no duplicate bars.
				Assert.InRange(user.List[i].Time, from, to.AddDays(1));
				if (i > 0) Assert.True(user.List[i].Time > user.List[i - 1].Time);
			}
			CoreClient.Instance.UnRegisterAocHistUser(user);
		}

		[Fact]
		public void ClusterValuesArriveInTheirColumnsFormat()
		{
			// base and last_rate_date in the catalogue's formats (N2, dd/MM/yyyy), listed_capital in the one the query gives it
			RecordingUser user = RecordingUser.Open("select base, listed_capital{fmt:0.0}, last_rate_date from 1101011");
			ClusterUpdates u;
			Assert.True(user.Updates.TryTake(out u, 10000));
			// Single fails if row 1 has no cell in column c, or more than one.
			Func<int, string> cell = c => u.Cells.Single(x => x.RowIndex == 1 && x.ColumnIndex == c).Value;
			CoreClient core = CoreClient.Instance;
			Assert.Equal(((double)core.GetData("1101011", "base")).ToString("N2"), cell(1));
			Assert.Equal(((double)core.GetData("1101011", "listed_capital")).ToString("0.0"), cell(2));
			Assert.Equal(((DateTime)core.GetData("1101011", "last_rate_date")).ToString("dd/MM/yyyy"), cell(3));
			CoreClient.Instance.UnRegisterCluster(user.Cluster);
		}

		[Fact]
		public void UnknownFieldOrSymbolIsReportedAsAnError()
		{
			RecordingUser user = RecordingUser.Open("select no_such_field from 1101011");
			string err;
			Assert.True(user.Errors.TryTake(out err, 10000));
			// The error comes through OnClusterError, not as an update; an unknown symbol instead
			// gives a null item info.
			Assert.StartsWith("!error!unknown field", err);
			Assert.Null(CoreClient.Instance.GetItemInfo("99999999"));
			CoreClient.Instance.UnRegisterCluster(user.Cluster);
		}
	}
}
