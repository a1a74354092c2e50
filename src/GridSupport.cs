// Small types only the grid files use (FastGrid*, GridFilterControl, OptMaofGrid), and the namespaces they import
// and take no type from.
namespace aiefarm { }
namespace Solvelin.Ace.Ref { }
namespace Solvelin.Ace.CoreObjects { }
namespace Solvelin.Ace.AceDockManager { }
namespace Solvelin.Ace.UI.Resources { }
namespace Solvelin.Ace.UI.FastGridHelp { }
namespace Solvelin.Ace.UI.Misc
{
	/// <summary>How far back the messages of a security are shown.</summary>
	public enum LastDays { LastDay, LastWeek, LastMonth }
}

namespace Solvelin.Ace.UI.Internal
{
	/// <summary>A tool-strip separator (GridFilterControl's strips).</summary>
	public class StyledToolStripSeparator : System.Windows.Forms.ToolStripSeparator { }
}

namespace Solvelin.Ace.UI.FastGridControls
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>Asks for one line of text (a column or branch caption): Header is the title, Text the edited text.</summary>
	public class InputForm : Form
	{
		TextBox m_Box = new TextBox { Dock = DockStyle.Top };

		public InputForm()
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.Manual;
			RightToLeft = RightToLeft.Yes;
			ClientSize = new Size(240, 52);
			var ok = new Button { Text = "אישור", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(ok);
			Controls.Add(m_Box);
			AcceptButton = ok;
		}

		public string Header { get { return base.Text; } set { base.Text = value; } }

		public override string Text { get { return m_Box == null ? base.Text : m_Box.Text; } set { if (m_Box == null) base.Text = value; else m_Box.Text = value; } }
	}

	/// <summary>Shows the properties of a grid (the property set named by the caller) for editing.</summary>
	public class PropertyControlDialog : Form
	{
		public PropertyControlDialog(Control ctrl, string name)
		{
			Name = name;
			Text = ctrl.Text;
			ClientSize = new Size(360, 480);
			StartPosition = FormStartPosition.CenterParent;
			Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = ctrl });
		}
	}
}

namespace Solvelin.Ace.UI
{
	/// <summary>Draws tool strips in the current skin's menu colors.</summary>
	public class MziToolStripRenderer : System.Windows.Forms.ToolStripProfessionalRenderer
	{
		protected override void OnRenderToolStripBackground(System.Windows.Forms.ToolStripRenderEventArgs e)
		{
			using (var b = new System.Drawing.SolidBrush(Solvelin.Ace.UI.Internal.Custom.AocMenuManager.Instance.DrawStyle.BackColor))
				e.Graphics.FillRectangle(b, e.AffectedBounds);
		}
	}
}

namespace Solvelin.Ace.UI.Internal.Custom
{
	/// <summary>The menus' look: the skin's "Menu" style.</summary>
	public class AocMenuManager
	{
		public static AocMenuManager Instance { get; } = new AocMenuManager();
		public Solvelin.Ace.UI.DrawStyle DrawStyle { get { return Solvelin.Ace.UI.AceSkinManager.Instance.CurrentSkin.GetDrawStyle("Menu", ""); } }
	}
}
