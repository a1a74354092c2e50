// Stand-in for the Infragistics WinForms controls (Infragistics.Win.*): the progress bar of AceProgressBarToolStrip,
// the tab selector FastGrid looks for, and the namespaces the files import. Built on plain WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public enum UIElementBorderStyle { Default, None, Solid, Inset, Raised, Rounded1 }
}

namespace Infragistics.Win.UltraWinProgressBar
{
	/// <summary>A bar filled in proportion to Value between Minimum and Maximum, with Text drawn over it.</summary>
	public class UltraProgressBar : Control
	{
		int m_Min, m_Max = 100, m_Value;
		public UltraProgressBar() { SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true); }
		public UIElementBorderStyle BorderStyle { get; set; }
		public int Minimum { get { return m_Min; } set { m_Min = value; Value = m_Value; } }
		public int Maximum { get { return m_Max; } set { m_Max = value; Value = m_Value; } }
		public int Value
		{
			get { return m_Value; }
			set { m_Value = Math.Max(m_Min, Math.Min(m_Max, value)); Invalidate(); }
		}
		protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
		protected override void OnPaint(PaintEventArgs e)
		{
			var r = ClientRectangle;
			e.Graphics.Clear(BackColor);
			int range = m_Max - m_Min;
			int w = range <= 0 ? 0 : (int)((long)(r.Width - 2) * (m_Value - m_Min) / range);
			e.Graphics.FillRectangle(SystemBrushes.Highlight, 1, 1, w, r.Height - 2);
			if (BorderStyle != UIElementBorderStyle.None)
				e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, r.Width - 1, r.Height - 1);
			// "[Completed]" style text shows the value the way the toolbar sets it.
			string s = (Text ?? "").Replace("[Completed]", m_Value.ToString());
			TextRenderer.DrawText(e.Graphics, s, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}

namespace Infragistics.Win.UltraWinTabControl
{
	/// <summary>Tab strip of a multi-tab host; FastGrid selects its newly added tab through SelectedIndex.</summary>
	public class UltraTabSelectionControl : TabControl { }
}

namespace Infragistics.Win.Misc { internal class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinEditors { internal class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinGrid { internal class NamespaceMarker { } }
namespace Infragistics.Win.UltraWinToolbars { internal class NamespaceMarker { } }
