/*
 * Keeps the view-mode radio buttons matched to the selected view mode and redraws the view panel
 * whenever the mode is set.
 */
using System.Windows.Forms;
using Solvelin.Ace.UI;
using Janus.Windows.GridEX;
using Mzi.AceBase;
using Mzi.Forms;
using Solvelin.Ace.API.MziDataAccess;
using Solvelin.Ace.API.CoreClient;
using Solvelin.Ace.API.Objects;
using Solvelin.Ace.API.CoreObjects;
using Solvelin.Ace.API.Common;
using WebErrorHandler;

namespace Solvelin.Ace.UI
{
	public partial class LTRTDetailsContinuous : LTRTDetailsBase
	{
		public override ViewMode SelectedViewMode
		{
			get
			{
				return base.SelectedViewMode;
			}
			set
			{
				base.SelectedViewMode = value;
				// Reads the mode back from the base property, not from value; any mode outside
				// these four cases leaves the radio buttons unchanged.
				switch (base.SelectedViewMode)
				{
					case ViewMode.Recent:
						{
							recentRadioButton.Checked = true;
							break;
						}
					case ViewMode.Percent:
						{
							percentRadioButton.Checked = true;
							break;
						}
					case ViewMode.Yield:
						{
							yieldRadioButton.Checked = true;
							break;
						}
					case ViewMode.Calc:
						{
							calcRadioButton.Checked = true;
							break;
						}
				}
				// Runs for every assigned mode, even when no case matched.
				DisplayViewPanel();
			}
		}
	}
}
