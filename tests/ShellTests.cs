/*
 * Checks the FastGrid context menu on a grid opened in the shell, and which controls the catalogue
 * offers from the shell's assembly.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aoc.Core;
using Solvelin.Ace.UI;
using Xunit;
using static Ace.Tests.Ui;

namespace Ace.Tests
{
	[Collection("core")]
	public class ShellTests
	{
		[Fact]
		public void GridsRightClickMenuHoldsItsCommandsAndAddsOneHeader()
		{
			using (var shell = new ShellForm())
			{
				shell.Show();
				var grid = (FastGrid)shell.OpenControl("FastGrid", "ta25");
				// The menu is built directly for a point inside the grid, with no mouse click.
				ContextMenuStrip menu = grid.BuildMenu("", new Point(5, 5));
				var entries = menu.Items.OfType<ToolStripMenuItem>().ToList();
				Assert.Contains(entries, i => i.Text == "הוסף נייר");
				Assert.Contains(entries, i => i.Text == "מחק נייר");
				entries.Single(i => i.Text == "הוסף כותרת").PerformClick();
				Assert.True(WaitFor(() => grid.Cluster.Elements.Any(e => e.Kind == ClusterElementKind.Header)));
				// One more message pump after the header appears, so a second header added late
				// would still be counted.
				Application.DoEvents();
				Assert.Equal(1, grid.Cluster.Elements.Count(e => e.Kind == ClusterElementKind.Header));
			}
		}

		[Fact]
		public void CatalogueOffersTheHostedControlsButNotSubControlsServicesOrChartTools()
		{
			var entries = ControlCatalogue.Find(typeof(ShellForm).Assembly);
			Assert.Contains(entries, e => e.Type == typeof(LTRTDetails));
			Assert.Contains(entries, e => e.Type == typeof(FastGrid));
			// Every type named here must be absent, the base class AceRTControlBase included.
			Assert.DoesNotContain(entries, e => e.Type == typeof(LTRTDetailsContinuous) || e.Type == typeof(LTRTDealsControl)
				|| e.Type == typeof(FastOrder) || e.Type == typeof(EmailDummyDetailsControl) || e.Type == typeof(StudyChooser)
				|| e.Type == typeof(DrawToolChooser) || e.Type == typeof(AceRTControlBase));
		}
	}
}
