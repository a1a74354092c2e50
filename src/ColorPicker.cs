/*
 * A colour field control. Setting Value to a different colour updates the shown text, repaints and
 * raises ValueChanged. A click opens the colour dialog preset to the current colour, and OK passes
 * the picked colour back through Value. Painting draws a swatch with the text beside it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
	/// <summary>A colour field: shows the colour and its name; a click opens the colour dialog unless ReadOnly.</summary>
	public class ColorPicker : Control
	{
		private Color m_Value = Color.Black;

		public event EventHandler ValueChanged;

		public object Context { get; set; }

		public bool ReadOnly { get; set; }

		public Color Value
		{
			get { return m_Value; }
			set
			{
				// An equal colour returns early: no repaint and no ValueChanged, even after the
				// dialog's OK.
				if (m_Value == value) return;
				m_Value = value;
				// Unnamed colours show as HTML hex: Color.FromArgb(255, 0, 16) gives "#FF0010".
				Text = value.IsNamedColor ? value.Name : ColorTranslator.ToHtml(value);
				Invalidate();
				if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (ReadOnly) return;
			using (ColorDialog dlg = new ColorDialog())
			{
				dlg.Color = m_Value;
				dlg.FullOpen = true;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					Value = dlg.Color;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The swatch is 1.5 times the height wide; a height of 20 gives 30 by 15.
			Rectangle swatch = new Rectangle(2, 2, Height * 3 / 2, Height - 5);
			using (SolidBrush b = new SolidBrush(m_Value))
				e.Graphics.FillRectangle(b, swatch);
			e.Graphics.DrawRectangle(Pens.Gray, swatch);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
			TextRenderer.DrawText(e.Graphics, Text, Font, new Point(swatch.Right + 4, 2), ForeColor);
		}
	}
}
