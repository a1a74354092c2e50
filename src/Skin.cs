using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Solvelin.Ace.UI
{
	/// <summary>Colors and font of one element of a control.</summary>
	public class DrawStyle
	{
		public DrawStyle(Color foreColor, Color backColor, Font font)
		{
			ForeColor = foreColor;
			BackColor = backColor;
			Font = font;
		}

		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
		public Font Font { get; set; }

		public DrawStyle Clone() { return new DrawStyle(ForeColor, BackColor, Font); }

		/// <summary>Gives the control and its children (recursively) the style's colors and font.</summary>
		public static void ApplyDrawStyle(Control control, DrawStyle ds)
		{
			if (control == null || ds == null) return;
			control.ForeColor = ds.ForeColor;
			control.BackColor = ds.BackColor;
			control.Font = ds.Font;
			foreach (Control c in control.Controls)
				if (!(c is Button) && !(c is TextBoxBase))
					ApplyDrawStyle(c, ds);
		}
	}

	public class SkinEventArgs : EventArgs
	{
		public SkinEventArgs(AceSkin skin) { Skin = skin; }
		public AceSkin Skin { get; private set; }
	}

	public delegate void SkinEventHandler(object sender, SkinEventArgs e);

	/// <summary>A skin: draw styles by "owner/element" (owner = a control's type name, element e.g.
	/// "ColumnHeader", "Up"; "owner/element/stance" for a value's up/down/same look). A missing style
	/// falls back to the element of any owner, then the owner's default, then the skin's default.
	/// Read from Skins\&lt;Name&gt;.xml: &lt;Skin Css=".."&gt;&lt;Style Name="owner/element" Fore="#rrggbb"
	/// Back="#rrggbb" Font="Arial, 9pt"/&gt;...&lt;/Skin&gt;.</summary>
	public class AceSkin
	{
		readonly Dictionary<string, DrawStyle> m_Styles = new Dictionary<string, DrawStyle>(StringComparer.OrdinalIgnoreCase);

		public AceSkin(string name)
		{
			Name = name;
			Font f = new Font("Arial", 9f);
			Default = new DrawStyle(Color.Black, Color.White, f);
			Set("/ColumnHeader", Color.Black, SystemColors.Control, new Font(f, FontStyle.Bold));
			Set("/RowHeader", Color.Black, SystemColors.Control, f);
			Set("/Title", Color.Navy, Color.White, new Font(f, FontStyle.Bold));
			Set("/TotalRow", Color.Black, Color.Gainsboro, new Font(f, FontStyle.Bold));
			Set("/SelectedCell", Color.White, SystemColors.Highlight, f);
			Set("/GridLines", Color.LightGray, Color.White, f);
			Set("/Up", Color.Green, Color.White, f);
			Set("/Down", Color.Red, Color.White, f);
			Set("//up", Color.Green, Color.White, f);
			Set("//down", Color.Red, Color.White, f);
			Set("/ArticleTitleLink", Color.Blue, Color.White, new Font(f, FontStyle.Underline));
		}

		public string Name { get; private set; }
		public string Css { get; set; }
		public DrawStyle Default { get; set; }

		public void Set(string key, Color fore, Color back, Font font) { m_Styles[key] = new DrawStyle(fore, back, font); }
		public void Set(string key, DrawStyle ds) { m_Styles[key] = ds; }

		/// <summary>The style of element of owner (a type name; "" for any owner).</summary>
		public DrawStyle GetDrawStyle(string owner, string element)
		{
			owner = owner ?? "";
			element = element ?? "";
			DrawStyle ds;
			if (m_Styles.TryGetValue(owner + "/" + element, out ds) || m_Styles.TryGetValue("/" + element, out ds))
				return ds;
			int slash = element.LastIndexOf('/');
			if (slash >= 0)
				return GetDrawStyle(owner, element, GetDrawStyle(owner, element.Substring(0, slash)));
			return m_Styles.TryGetValue(owner + "/", out ds) ? ds : Default;
		}

		/// <summary>"element/stance": baseStyle in the fore color of the stance ("//up" ...) when the skin
		/// has one, else baseStyle.</summary>
		public DrawStyle GetDrawStyle(string owner, string element, DrawStyle baseStyle)
		{
			DrawStyle ds;
			if (m_Styles.TryGetValue((owner ?? "") + "/" + element, out ds))
				return ds;
			string stance = element.Substring(element.LastIndexOf('/') + 1);
			if (m_Styles.TryGetValue((owner ?? "") + "//" + stance, out ds) || m_Styles.TryGetValue("//" + stance, out ds))
				return new DrawStyle(ds.ForeColor, baseStyle.BackColor, baseStyle.Font);
			return baseStyle;
		}

		public DrawStyle GetDrawStyle(Control control) { return GetDrawStyle(control == null ? "" : control.GetType().Name, ""); }
		public DrawStyle TypeGetDrawStyle(Type owner, string element) { return GetDrawStyle(owner.Name, element); }

		/// <summary>The CSS file the skin gives embedded pages (colorRef names a variant, e.g. "dark").</summary>
		public string GetCssFname(object colorRef)
		{
			string css = string.IsNullOrEmpty(Css) ? Name + ".css" : Css;
			return colorRef == null || colorRef.ToString() == "" ? css : Path.GetFileNameWithoutExtension(css) + "_" + colorRef + ".css";
		}

		/// <summary>Reads Skins\name.xml over the defaults (a missing file leaves the defaults).</summary>
		public static AceSkin Load(string name)
		{
			var skin = new AceSkin(name);
			var doc = new XmlDocument();
			if (!Aoc.AceFile.Instance.TryReadUserXmlFile(null, doc, "Skins", name + ".xml"))
				return skin;
			skin.Css = doc.DocumentElement.GetAttribute("Css");
			var fc = new FontConverter();
			foreach (XmlElement e in doc.DocumentElement.SelectNodes("Style"))
			{
				DrawStyle ds = skin.GetDrawStyle("", "").Clone();
				if (e.HasAttribute("Fore")) ds.ForeColor = ColorTranslator.FromHtml(e.GetAttribute("Fore"));
				if (e.HasAttribute("Back")) ds.BackColor = ColorTranslator.FromHtml(e.GetAttribute("Back"));
				if (e.HasAttribute("Font")) ds.Font = (Font)fc.ConvertFromInvariantString(e.GetAttribute("Font"));
				if (e.GetAttribute("Name") == "/") skin.Default = ds; else skin.Set(e.GetAttribute("Name"), ds);
			}
			return skin;
		}
	}

	/// <summary>The current skin, its change event, and drawing with a style.</summary>
	public class AceSkinManager
	{
		static AceSkinManager s_Instance;
		AceSkin m_Skin;

		public static AceSkinManager Instance { get { return s_Instance ?? (s_Instance = new AceSkinManager()); } }

		public event SkinEventHandler CurrentSkinChanged;

		public AceSkin CurrentSkin
		{
			get { return m_Skin ?? (m_Skin = AceSkin.Load("Default")); }
			set
			{
				m_Skin = value;
				OnSkinChanged();
			}
		}

		/// <summary>Tells every control the skin changed (after a style was edited).</summary>
		public void OnSkinChanged()
		{
			if (CurrentSkinChanged != null)
				CurrentSkinChanged(this, new SkinEventArgs(CurrentSkin));
		}

		/// <summary>Lets the user edit the style of a control (of one of its fields when given).</summary>
		public void ShowStyleDialog(object owner, Aoc.Core.FieldInfo field)
		{
			string ownerName = owner == null ? "" : owner.GetType().Name;
			string element = field == null ? "" : field.FullSymbol;
			DrawStyle ds = CurrentSkin.GetDrawStyle(ownerName, element).Clone();
			using (var f = new Form { Text = "סגנון", Size = new Size(360, 420), StartPosition = FormStartPosition.CenterParent, RightToLeft = RightToLeft.Yes })
			{
				var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = ds, ToolbarVisible = false };
				var ok = new Button { Text = "אישור", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				f.Controls.Add(grid);
				f.Controls.Add(ok);
				f.AcceptButton = ok;
				if (f.ShowDialog(owner as IWin32Window) != DialogResult.OK)
					return;
			}
			CurrentSkin.Set(ownerName + "/" + element, ds);
			OnSkinChanged();
		}

		/// <summary>Gives a control the style's colors and font (its children keep theirs).</summary>
		public static void SimpleApplyDrawStyle(Control control, DrawStyle ds)
		{
			if (control == null || ds == null) return;
			control.BackColor = ds.BackColor;
			control.ForeColor = ds.ForeColor;
			control.Font = ds.Font;
		}

		static int Draw(Graphics g, string text, RectangleF r, DrawStyle ds, StringFormat fmt, bool fill)
		{
			if (ds == null) ds = Instance.CurrentSkin.Default;
			text = text ?? "";
			if (fill)
				using (var b = new SolidBrush(ds.BackColor)) g.FillRectangle(b, r);
			using (var b = new SolidBrush(ds.ForeColor))
				g.DrawString(text, ds.Font, b, r, fmt);
			return (int)Math.Ceiling(g.MeasureString(text, ds.Font, PointF.Empty, fmt).Width);
		}

		/// <summary>Draws text from a point in the style's fore color; returns the text's width.</summary>
		public static int DrawTextWithStyle(Graphics g, string text, PointF at, DrawStyle ds, StringFormat fmt)
		{
			if (ds == null) ds = Instance.CurrentSkin.Default;
			using (var b = new SolidBrush(ds.ForeColor))
				g.DrawString(text ?? "", ds.Font, b, at, fmt);
			return (int)Math.Ceiling(g.MeasureString(text ?? "", ds.Font, PointF.Empty, fmt).Width);
		}

		public static int DrawTextWithStyle(Graphics g, string text, RectangleF r, DrawStyle ds, StringFormat fmt)
		{
			return Draw(g, text, r, ds, fmt, false);
		}

		/// <summary>Fills the cell with the style's back color, draws the image (if any) at its start and the
		/// value aligned in it; returns the text's width.</summary>
		public static int DrawTextWithStyle(Graphics g, string text, Rectangle r, Image image, DrawStyle ds, RightToLeft rtl, StringAlignment align, StringAlignment lineAlign)
		{
			var fmt = new StringFormat { Alignment = align, LineAlignment = lineAlign, Trimming = StringTrimming.EllipsisCharacter };
			if (rtl == RightToLeft.Yes) fmt.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			fmt.FormatFlags |= StringFormatFlags.NoWrap;
			int w = Draw(g, text, r, ds, fmt, true);
			if (image != null)
				g.DrawImage(image, rtl == RightToLeft.Yes ? r.Right - image.Width : r.Left, r.Top + (r.Height - image.Height) / 2);
			return w;
		}

		public static int DrawTextWithStyle(Graphics g, object value, Rectangle r, Image image, DrawStyle ds, RightToLeft rtl, StringAlignment align)
		{
			return DrawTextWithStyle(g, Convert.ToString(value), r, image, ds, rtl, align, StringAlignment.Center);
		}

		public static int DrawTextWithStyle(Graphics g, object value, Rectangle r, Image image, DrawStyle ds, RightToLeft rtl, ContentAlignment align)
		{
			int a = (int)align;
			// ContentAlignment: Top* 0x00F, Middle* 0x0F0, Bottom* 0xF00; Left 0x111, Center 0x222, Right 0x444.
			StringAlignment h = (a & 0x111) != 0 ? StringAlignment.Near : (a & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far;
			StringAlignment v = (a & 0x00F) != 0 ? StringAlignment.Near : (a & 0x0F0) != 0 ? StringAlignment.Center : StringAlignment.Far;
			return DrawTextWithStyle(g, Convert.ToString(value), r, image, ds, rtl, h, v);
		}
	}
}
