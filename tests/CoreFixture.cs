using System;
using System.Threading;
using System.Windows.Forms;
using Aoc.CoreClient;
using Stubs.CoreServer;
using Xunit;

namespace Ace.Tests
{
	/// <summary>Starts the core stand-in on a free port of its own, its clock at 11:00 of a trading day whatever the
	/// hour and day, and connects the program's core client to it, once.</summary>
	public class CoreFixture
	{
		public static int Port;
		static CoreStandIn s_Server;

		public CoreFixture()
		{
			lock (typeof(CoreFixture))
			{
				if (s_Server != null) return;
				var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
				probe.Start();
				Port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				CoreStandIn.Clock = "11:00";
				s_Server = CoreStandIn.Start(Port);
				Assert.True(CoreClient.Instance.Connect("127.0.0.1", Port));
			}
		}
	}

	[CollectionDefinition("core")]
	public class CoreCollection : ICollectionFixture<CoreFixture> { }

	/// <summary>Pumps the UI thread (where the controls get their updates) until done holds, or the seconds pass.</summary>
	public static class Ui
	{
		public static bool WaitFor(Func<bool> done, int seconds = 30)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(20); }
			return done();
		}
	}
}
