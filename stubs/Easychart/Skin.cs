// Stand-in for the Easychart .NET charting library: pens, brushes and skins (colours and fonts of a chart).
// Written from the callers in src/.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Easychart.Finance.Objects;

namespace Easychart.Finance
{
	/// <summary>A pen description (colour, width, dash) that XML serialization and the property grid can handle.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PenMapper : ICloneable
	{
		public PenMapper() : this(Color.Black) { }
		public PenMapper(Color color) : this(color, 1) { }
		public PenMapper(Color color, int width) { Color = color; Width = width; }
		[XmlIgnore] public Color Color { get; set; }
		[Browsable(false), XmlElement("Color")]
		public string ColorText { get { return ColorTranslator.ToHtml(Color); } set { Color = ColorTranslator.FromHtml(value); } }
		public int Width { get; set; }
		public DashStyle DashStyle { get; set; }
		public Pen GetPen() { return new Pen(Color, Math.Max(1, Width)) { DashStyle = DashStyle }; }
		public object Clone() { return MemberwiseClone(); }
		public override string ToString() { return ColorText + "," + Width; }
	}

	/// <summary>One pen per line of a formula; a null entry means "use the default colour".</summary>
	public class PenMapperList : List<PenMapper>, ICloneable
	{
		public void AddNullValues(int count) { for (int i = 0; i < count; i++) Add(null); }
		public object Clone()
		{
			var l = new PenMapperList();
			foreach (var p in this) l.Add(p == null ? null : (PenMapper)p.Clone());
			return l;
		}
	}

	/// <summary>The pens of the formulas of one area, in formula order.</summary>
	public class PenMapperPackage : List<PenMapperList> { }

	/// <summary>The pens of every area, in area order.</summary>
	public class FormulaPenMapperCollection : List<PenMapperPackage> { }

	/// <summary>Pens by formula name, used when an area gives none.</summary>
	public class FormulaColorDictionary : Dictionary<string, PenMapperList>
	{
		public FormulaColorDictionary() : base(StringComparer.OrdinalIgnoreCase) { }
		public PenMapper GetPen(string formulaName, int index)
		{
			PenMapperList l;
			if (formulaName == null || !TryGetValue(formulaName, out l) || l == null || index < 0 || index >= l.Count) return null;
			return l[index];
		}
	}

	/// <summary>Date formats of the X axis labels.</summary>
	public class XFormatCollection
	{
		public static XFormatCollection Default { get { return new XFormatCollection(); } }
		public string IntradayFormat { get; set; } = "HH:mm";
		public string DayFormat { get; set; } = "dd/MM/yy";
		public string MonthFormat { get; set; } = "MM/yyyy";
	}

	/// <summary>A label drawn on an axis at the cursor.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FormulaLabel : ICloneable
	{
		public FormulaLabel() : this(Color.Black, Color.LightYellow, Color.Black) { }
		public FormulaLabel(Color textColor, Color backColor, Color frameColor) { TextColor = textColor; BackColor = backColor; FrameColor = frameColor; }
		public Color TextColor { get; set; }
		public Color BackColor { get; set; }
		public Color FrameColor { get; set; }
		public object Clone() { return MemberwiseClone(); }
	}

	/// <summary>Background and frame of a chart part.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FormulaBack
	{
		public BrushMapper BackGround { get; set; } = new BrushMapper(Color.White);
		public int FrameWidth { get; set; } = 1;
		public Color FrameColor { get; set; } = Color.Gray;
		public PenMapper LeftPen { get; set; } = new PenMapper(Color.Gray);
		public PenMapper RightPen { get; set; } = new PenMapper(Color.Gray);
		public PenMapper TopPen { get; set; } = new PenMapper(Color.Gray);
		public PenMapper BottomPen { get; set; } = new PenMapper(Color.Gray);
		internal FormulaBack Copy()
		{
			var b = (FormulaBack)MemberwiseClone();
			b.BackGround = BackGround?.Copy();
			b.LeftPen = (PenMapper)LeftPen?.Clone(); b.RightPen = (PenMapper)RightPen?.Clone();
			b.TopPen = (PenMapper)TopPen?.Clone(); b.BottomPen = (PenMapper)BottomPen?.Clone();
			return b;
		}
	}

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FormulaTick
	{
		public PenMapper LinePen { get; set; } = new PenMapper(Color.LightGray) { DashStyle = DashStyle.Dot };
	}

	/// <summary>Look of an axis. Width is the pixel width of a Y axis.</summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FormulaAxis
	{
		public FormulaBack Back { get; set; } = new FormulaBack();
		public BrushMapper LabelBrush { get; set; } = new BrushMapper(Color.Black);
		public Font LabelFont { get; set; } = new Font("Tahoma", 8f);
		public FormulaTick MajorTick { get; set; } = new FormulaTick();
		public FormulaLabel CursorLabel { get; set; } = new FormulaLabel();
		public FormulaBack MultiplyBack { get; set; } = new FormulaBack();
		public BrushMapper MultiplylabelBrush { get; set; } = new BrushMapper(Color.Black);
		public Font MultiplylabelFont { get; set; } = new Font("Tahoma", 8f);
		public int Width { get; set; } = 60;
		internal FormulaAxis Copy()
		{
			var a = (FormulaAxis)MemberwiseClone();
			a.Back = Back.Copy(); a.MultiplyBack = MultiplyBack.Copy();
			a.LabelBrush = LabelBrush?.Copy(); a.MultiplylabelBrush = MultiplylabelBrush?.Copy();
			a.MajorTick = new FormulaTick { LinePen = (PenMapper)MajorTick.LinePen?.Clone() };
			a.CursorLabel = (FormulaLabel)CursorLabel?.Clone();
			return a;
		}
	}

	/// <summary>Colours and fonts of a chart, kept by name.</summary>
	public class FormulaSkin
	{
		static readonly Dictionary<string, FormulaSkin> Skins = new Dictionary<string, FormulaSkin>(StringComparer.OrdinalIgnoreCase);

		public FormulaSkin() : this("Default") { }
		public FormulaSkin(string skinName) { SkinName = skinName; }

		public string SkinName { get; private set; }
		public FormulaBack Back { get; set; } = new FormulaBack();
		public FormulaAxis AxisX { get; set; } = new FormulaAxis();
		public FormulaAxis AxisY { get; set; } = new FormulaAxis();
		public BrushMapper NameBrush { get; set; } = new BrushMapper(Color.Black);
		public Font NameFont { get; set; } = new Font("Tahoma", 8f);
		public Color[] Colors { get; set; } = { Color.Blue, Color.Red, Color.Fuchsia, Color.DarkGray, Color.Maroon, Color.DarkGreen, Color.Plum, Color.Orange, Color.Olive, Color.Black };
		/// <summary>Up, unchanged, down.</summary>
		public PenMapper[] BarPens { get; set; } = { new PenMapper(Color.DarkGreen), new PenMapper(Color.Gray), new PenMapper(Color.DarkRed) };
		public BrushMapper[] BarBrushes { get; set; } = { new BrushMapper(Color.LimeGreen), new BrushMapper(Color.Gray), new BrushMapper(Color.Red) };
		public PenMapper AreaSelectedPen { get; set; } = new PenMapper(Color.Blue, 2);
		public PenMapper CursorPen { get; set; } = new PenMapper(Color.Gray);
		public PenMapper Gradient1 { get; set; }
		public PenMapper Gradient2 { get; set; }
		public object AllXFormats { get; set; } = XFormatCollection.Default;
		public FormulaColorDictionary FormulaColors { get; set; }
		public BrushMapper BackgroundTextColor { get; set; } = new BrushMapper(Color.Gray);
		public Font BackgroundTextFont { get; set; } = new Font("Tahoma", 14f);
		public PenMapper StatisticForeColor { get; set; } = new PenMapper(Color.Black);
		public PenMapper StatisticFrameColor { get; set; } = new PenMapper(Color.Gray);
		public BrushMapper[] StatisticRowBrushes { get; set; }
		public BrushMapper StatisticTitleBrush { get; set; } = new BrushMapper(Color.LightSteelBlue);
		public PenMapper StatisticTransparentColor { get; set; }
		public PenMapper StatisticTransparentBackColor { get; set; }

		public FormulaSkin Clone(string newName)
		{
			var s = (FormulaSkin)MemberwiseClone();
			s.SkinName = newName;
			s.Back = Back.Copy(); s.AxisX = AxisX.Copy(); s.AxisY = AxisY.Copy();
			s.Colors = (Color[])Colors?.Clone();
			// the pens and brushes are copied too, so that editing the copy leaves this skin as it is
			Func<PenMapper, PenMapper> pen = p => (PenMapper)p?.Clone();
			s.StatisticRowBrushes = StatisticRowBrushes?.Select(b => b?.Copy()).ToArray();
			s.BarBrushes = BarBrushes?.Select(b => b?.Copy()).ToArray(); s.BarPens = BarPens?.Select(pen).ToArray();
			s.NameBrush = NameBrush?.Copy(); s.BackgroundTextColor = BackgroundTextColor?.Copy(); s.StatisticTitleBrush = StatisticTitleBrush?.Copy();
			s.AreaSelectedPen = pen(AreaSelectedPen); s.CursorPen = pen(CursorPen); s.Gradient1 = pen(Gradient1); s.Gradient2 = pen(Gradient2);
			s.StatisticForeColor = pen(StatisticForeColor); s.StatisticFrameColor = pen(StatisticFrameColor);
			s.StatisticTransparentColor = pen(StatisticTransparentColor); s.StatisticTransparentBackColor = pen(StatisticTransparentBackColor);
			return s;
		}

		public static void AddSkin(FormulaSkin skin) { lock (Skins) Skins[skin.SkinName] = skin; }

		public static FormulaSkin GetSkinByName(object name)
		{
			FormulaSkin s;
			lock (Skins) return name != null && Skins.TryGetValue(name.ToString(), out s) ? s : null;
		}

		public static string GetSkinFile(string skinName)
		{
			return Path.Combine(FormulaHelper.SkinRoot ?? "", skinName + ".xml");
		}

		public static void RemoveSkin(string skinName)
		{
			lock (Skins) Skins.Remove(skinName);
			string f = GetSkinFile(skinName);
			if (File.Exists(f)) File.Delete(f);
		}

		public override string ToString() { return SkinName; }
	}
}

namespace Easychart.Finance.Objects
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class BrushMapper
	{
		public BrushMapper() : this(Color.White) { }
		public BrushMapper(Color color) { Color = color; }
		public Color Color { get; set; }
		public Brush GetBrush() { return new SolidBrush(Color); }
		internal BrushMapper Copy() { return (BrushMapper)MemberwiseClone(); }
		public override string ToString() { return ColorTranslator.ToHtml(Color); }
	}
}
