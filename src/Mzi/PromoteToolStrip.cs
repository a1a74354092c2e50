namespace Mzi
{
	/// <summary>The tool strip a control promotes to its host's bar (OptMaofGridSupport.cs names it).</summary>
	public class PromoteToolStrip : System.Windows.Forms.ToolStrip { }
}
