/*
 * A tool strip text box that sets its inner TextBox to left-to-right layout.
 */
using System.Windows.Forms;
using System.Reflection;

using Aoc.Core;


namespace Solvelin.Ace.UI
{
	public class ToolStripRangeTextBox:AceToolStripTextBox
	{
		public ToolStripRangeTextBox(IMziControl c, PropertyInfo pi)
			: base(c, pi)
		{
			TextBox.RightToLeft = RightToLeft.No;
		}
	}
}
