namespace CardTypes.UI
{
	/// <summary>The study chooser's search box (StudyChooser uses only RichTextBox's own members).</summary>
	public class MyRichTextBox : System.Windows.Forms.RichTextBox { }
}
