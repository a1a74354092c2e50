using System.Linq;
using Solvelin.Ace.UI;
using Xunit;

namespace Ace.Tests
{
	public class ShellTests
	{
		[Fact]
		public void CatalogueListsEachHostedControlOnceWithCaptionAndCategory()
		{
			var entries = ControlCatalogue.Find(typeof(ShellForm).Assembly);
			Assert.NotEmpty(entries);
			Assert.Equal(entries.Count, entries.Select(e => e.Type).Distinct().Count());
			foreach (var e in entries)
			{
				Assert.False(string.IsNullOrEmpty(e.Caption));
				Assert.NotNull(e.Category);
				Assert.False(e.Attribute.IsInternal);
			}
		}
	}
}
