/*
 * Declares the nested delegate and enum types used by the partial class LTRTDetailsOptions.
 */
using Solvelin.Ace.Commands;
using Solvelin.Ace.DataSource;
using Aoc;
using Aoc.Core;
using Infragistics.Win.UltraWinEditors;
using Janus.Windows.Common;
using Janus.Windows.CurrencyUpDown;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using Solvelin.UI;
using Solvelin.Ace.UI;
using System.Windows.Forms;
using Aoc.Misc;
using Easychart.Finance.Objects;
using AceObjects.SliderBar;
using Aoc.CoreClient;
using Easychart.Finance;
using Aoc.CoreClient.Ftt;
using System.Drawing.Drawing2D;

namespace Solvelin.Ace.UI
{
	public partial class LTRTDetailsOptions : LTRTDetailsBase
	{
		/// <summary>
		/// Signature for handlers that receive LTRTDetailsEventArgs when minimize is clicked.
		/// </summary>
		public delegate void MinimizeClickHandler(object sender, LTRTDetailsEventArgs e);
		/// <summary>
		/// Values are set explicitly, so the ints 1 to 3 cast directly to Call, Put and Future; 0
		/// has no named member.
		/// </summary>
		private enum OptionType { Call = 1, Put = 2, Future = 3 }
	}
}
