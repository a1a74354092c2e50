using System.Drawing;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
	/// <summary>Shows a security's note (NoteDialog): the text, read-only, wrapped and scrolled.</summary>
	public class NoteControl : TextBox
	{
		public NoteControl(string noteText)
		{
			Multiline = true;
			ReadOnly = true;
			WordWrap = true;
			ScrollBars = ScrollBars.Vertical;
			RightToLeft = RightToLeft.Yes;
			Text = noteText ?? "";
			Size = new Size(320, 160);
		}

		// Read-only text: focus leaves it unselected.
		protected override void OnGotFocus(System.EventArgs e) { base.OnGotFocus(e); Select(0, 0); }
	}
}
