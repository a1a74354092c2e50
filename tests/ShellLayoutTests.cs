/*
 * Drives a real ShellForm through saving and reloading its layout: a test opens controls by type
 * name and symbol, changes their state, saves to ShellForm.LayoutFile, loads it back in the same
 * shell, and checks that new instances carry the same item and state. The last test checks that
 * user file writes into the program folder are refused and leave no file behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aoc;
using Solvelin.Ace.UI;
using Xunit;
using static Ace.Tests.Ui;

namespace Ace.Tests
{
	/// <summary>The shell hosts a control on a security, saves the layout with the control's [Saveable] state, and
	/// restores it; user files never go into the program folder.</summary>
	[Collection("core")]
	public class ShellLayoutTests
	{
		[Fact]
		public void ShellRestoresTheSavedLayoutWithTheControlsState()
		{
			// A unique app data root per test, so nothing written there by other tests or runs is
			// seen.
			AceFile.Instance.AceAppData = Path.Combine(Path.GetTempPath(), "ace-tests-" + Guid.NewGuid().ToString("N"));
			using (var shell = new ShellForm())
			{
				shell.Show();
				var details = (LTRTDetails)shell.OpenControl("LTRTDetails", "1101011");
				// The inner LTRTDetailsBase appears later, so its view mode can only be set after
				// this wait.
				Assert.True(WaitFor(() => details.Controls.OfType<LTRTDetailsBase>().Any()));
				details.Filter = FilterDirection.Minimal;
				details.Controls.OfType<LTRTDetailsBase>().Single().SelectedViewMode = ViewMode.Percent;
				Assert.True(shell.SaveLayout(ShellForm.LayoutFile));

				shell.LoadLayout(ShellForm.LayoutFile);
				// Exactly one control must remain after loading, and it must be a new instance,
				// not the one saved.
				var restored = (LTRTDetails)shell.OpenControls.Single();
				Assert.NotSame(details, restored);
				Assert.True(WaitFor(() => restored.Controls.OfType<LTRTDetailsBase>().Any()));
				Assert.Equal("1101011", restored.GetActiveItem().Symbol);
				Assert.Equal(FilterDirection.Minimal, restored.Filter);
				Assert.Equal(ViewMode.Percent, restored.SelectedViewMode);
			}
		}

		[Fact]
		public void AChartOnAnUnselectedTabComesBackWithItsShareAndPeriod()
		{
			AceFile.Instance.AceAppData = Path.Combine(Path.GetTempPath(), "ace-tests-" + Guid.NewGuid().ToString("N"));
			using (var shell = new ShellForm())
			{
				shell.Show();
				var chart = (Chart)shell.OpenControl("Chart", "1106010");
				// The year period command sets the chart's period, which must survive the round
				// trip.
				chart.MenuClick("", "YearPeriodCommandClick", null);
				shell.OpenControl("LTRTDetails", "1135557"); // its tab is selected, the chart's is not
				Assert.True(shell.SaveLayout(ShellForm.LayoutFile));

				shell.LoadLayout(ShellForm.LayoutFile);
				var restored = shell.OpenControls.OfType<Chart>().Single();
				Assert.NotSame(chart, restored);
				Assert.Equal("1106010", restored.GetActiveItem().Symbol);
				Assert.Equal(ChartPeriodOption.Year, restored.ChartPeriodOption);
			}
		}

		[Fact]
		public void ClosingAFocusedTabShowsTheNextOne()
		{
			using (var shell = new ShellForm())
			{
				shell.Show();
				Control details = shell.OpenControl("LTRTDetails", "1101011"), ticker = shell.OpenControl("AceTicker", "1101011");
				TabControl tabs = shell.Controls.OfType<TabControl>().Single();
				// The details tab is selected and focused so that the close command acts on it and
				// not on the ticker.
				tabs.SelectedIndex = 0;
				details.Focus();
				Assert.True(WaitFor(() => details.ContainsFocus));
				shell.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "סגירת חלון").PerformClick();
				Assert.Same(ticker, shell.OpenControls.Single());
				Assert.True(ticker.Visible);
			}
		}

		[Fact]
		public void UserFilesAreRefusedInsideTheProgramFolder()
		{
			string inside = Path.Combine(AceFile.Instance.RunDir, "refused.txt");
			Assert.True(AceFile.Instance.IsSysPath(inside));
			Assert.False(AceFile.Instance.TryWriteUserFile(null, inside, "x", null));
			Assert.False(File.Exists(inside));
			// A bare file name outside the program folder is accepted.
			Assert.True(AceFile.Instance.TryWriteUserFile(null, "allowed.txt", "x", null));
		}
	}
}
