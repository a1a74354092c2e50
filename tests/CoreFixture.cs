using Aoc.CoreClient;
using Stubs.CoreServer;
using Xunit;

namespace Ace.Tests
{
	/// <summary>Starts the core stand-in on a port of its own and connects the program's core client to it, once.</summary>
	public class CoreFixture
	{
		public const int Port = 7791;
		static CoreStandIn s_Server;

		public CoreFixture()
		{
			lock (typeof(CoreFixture))
			{
				if (s_Server != null) return;
				s_Server = CoreStandIn.Start(Port);
				Assert.True(CoreClient.Instance.Connect("127.0.0.1", Port));
			}
		}
	}

	[CollectionDefinition("core")]
	public class CoreCollection : ICollectionFixture<CoreFixture> { }
}
