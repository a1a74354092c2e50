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
			Assert.Equal(entries.Count, entries.Select(e => e.Type).Distinct().Count());
			Assert.All(entries, e => Assert.False(string.IsNullOrEmpty(e.Caption)));
			CatalogueEntry details = entries.Single(e => e.Type == typeof(LTRTDetails));
			Assert.Equal("פרטים לנייר", details.Caption);
			Assert.Equal("מידע לנייר בודד", details.Category);
			Assert.Contains("Solvelin.Ace.UI.ItemChooser", details.NeededTools);
			// sub-controls, the details panels, services and the chart's tools are not offered
			Assert.DoesNotContain(entries, e => e.Type == typeof(LTRTDetailsContinuous) || e.Type == typeof(FastOrder)
				|| e.Type == typeof(EmailDummyDetailsControl));
		}
	}
}
