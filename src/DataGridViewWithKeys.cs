using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
	/// <summary>A grid that hands Escape and Enter to KeyDown instead of swallowing them as dialog keys.</summary>
	public class DataGridViewWithKeys : DataGridView
	{
		protected override bool IsInputKey(Keys keyData)
		{
			Keys k = keyData & Keys.KeyCode;
			return k == Keys.Escape || k == Keys.Enter || base.IsInputKey(keyData);
		}
	}
}
