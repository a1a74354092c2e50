// Stands in for Microsoft's chart control (System.Windows.Forms.DataVisualization.Charting): Mono's implementation of
// that assembly is unimplemented (Chart.BeginInit, ChartAreas.Add, Series.Add, HitTest … throw). Written from the
// program's callers (fields graph, yield curve): only the types and members they use. This file: the chart's elements.
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
	/// <summary>
	/// Declares the chart's areas, legends, titles, series and points as holders of settings, whose
	/// collections ask an attached chart to repaint after every change; each enum holds only some
	/// of the library's members.
	/// </summary>
	public enum SeriesChartType { Point, FastLine, Line, Spline }
	public enum MarkerStyle { None, Circle }
	public enum ChartElementType { Nothing, PlottingArea, Axis, AxisLabels, AxisTitle, DataPoint, DataPointLabel }
	public enum ChartImageFormat { Bmp }
	public enum ChartColorPalette { None, Pastel }
	public enum ChartValueType { Auto, Double }
	public enum ChartDashStyle { NotSet, Solid, Dot }
	public enum LightStyle { None, Realistic }
	public enum Docking { Top, Bottom }
	public enum LegendStyle { Row, Table }
	public enum LabelCalloutStyle { None, Box }

	/// <summary>Base of the elements found by name in the chart's collections.</summary>
	public abstract class ChartNamedElement { public string Name { get; set; } = ""; public override string ToString() => Name; }

	/// <summary>The chart's lists (areas, series, legends, titles): by index, or by name for named elements.</summary>
	public class ChartElementCollection<T> : Collection<T>
	{
		internal Chart Chart;
		public T this[string name] {
			get {
				foreach (T t in this) if (t is ChartNamedElement ne && ne.Name == name) return t;
				throw new ArgumentException("No chart element named '" + name + "'.");
			}
		}
		protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
		protected override void ClearItems() { base.ClearItems(); Changed(); }
		protected override void SetItem(int index, T item) { base.SetItem(index, item); Changed(); }
		void Changed() { Chart?.Invalidate(); }
	}

	/// <summary>An element's place in percent of the chart (x, y, width, height).</summary>
	public class ElementPosition
	{
		/// <summary>
		/// This stub has no Auto property and starts at the origin at 100 by 100 percent, where the
		/// library's new position is laid out automatically.
		/// </summary>
		public ElementPosition() { Width = Height = 100; }
		public ElementPosition(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }
		public float X { get; set; }
		public float Y { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
	}

	public class LabelStyle { public string Format { get; set; } = ""; public Font Font { get; set; } public Color ForeColor { get; set; } }
	public class Grid { public Color LineColor { get; set; } = Color.Gray; public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid; }
	public class TickMark { public Color LineColor { get; set; } = Color.Black; public int LineWidth { get; set; } = 1; }
	public class AxisScrollBar { public Color BackColor { get; set; } public Color LineColor { get; set; } }
	public class ChartArea3DStyle { public LightStyle LightStyle { get; set; } }
	public class SmartLabelStyle { public LabelCalloutStyle CalloutStyle { get; set; } }

	/// <summary>The user's selection along an axis (zooming by dragging over the plot).</summary>
	public class Cursor { public bool IsUserSelectionEnabled { get; set; } }

	/// <summary>The shown part of an axis: the whole scale until the user selects a range; ZoomReset shows it all again.</summary>
	public class AxisScaleView
	{
		internal double ViewMin = double.NaN, ViewMax = double.NaN;
		internal Axis Axis;
		public bool Zoomable { get; set; } = true;
		internal bool IsZoomed => !double.IsNaN(ViewMin);
		/// <summary>
		/// The argument is ignored and the whole zoom is cleared at once, where the library undoes
		/// only that many zoom steps.
		/// </summary>
		public void ZoomReset(int numberOfViews) { ViewMin = ViewMax = double.NaN; Axis?.Area?.Chart?.Invalidate(); }
	}

	public class ChartArea : ChartNamedElement
	{
		internal Chart Chart;
		internal RectangleF PlotRect;        // the plotting rectangle, in pixels, from the last layout
		public ChartArea() { AxisX = new Axis(this, true); AxisY = new Axis(this, false); }
		public Axis AxisX { get; }
		public Axis AxisY { get; }
		public Color BackColor { get; set; } = Color.Empty;
		public ElementPosition Position { get; set; } = new ElementPosition();
		public Cursor CursorX { get; } = new Cursor();
		public ChartArea3DStyle Area3DStyle { get; } = new ChartArea3DStyle();
	}

	public class Legend : ChartNamedElement
	{
		public bool Enabled { get; set; } = true;
		public LegendStyle LegendStyle { get; set; }
		public bool IsEquallySpacedItems { get; set; }
		public StringAlignment Alignment { get; set; } = StringAlignment.Near;
		public bool IsDockedInsideChartArea { get; set; }
		public string DockedToChartArea { get; set; } = "";
		/// <summary>
		/// Top by default in this stub, where the library's legend docks to the right by default.
		/// </summary>
		public Docking Docking { get; set; }
		public bool IsTextAutoFit { get; set; } = true;
		public Color BackColor { get; set; } = Color.Empty;
		public Color ForeColor { get; set; } = Color.Empty;
		public Font Font { get; set; }
	}

	public class Title
	{
		public string Text { get; set; } = "";
		public bool Visible { get; set; } = true;
		public Font Font { get; set; }
		public Color ForeColor { get; set; } = Color.Black;
		public Color ShadowColor { get; set; }
		public bool IsDockedInsideChartArea { get; set; }
	}

	public class DataPoint
	{
		public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new[] { yValue }; }
		public double XValue { get; set; }
		public double[] YValues { get; set; }
		public string Label { get; set; } = "";
		public Color LabelBackColor { get; set; } = Color.Empty;
		public Color LabelForeColor { get; set; } = Color.Empty;
		public Color LabelBorderColor { get; set; } = Color.Empty;
		public Font Font { get; set; }
		public object Tag { get; set; }
		internal RectangleF LabelRect;       // where its label was last drawn
	}

	public class DataPointCollection : Collection<DataPoint>
	{
		public int AddXY(double xValue, double yValue) { Add(new DataPoint(xValue, yValue)); return Count - 1; }
	}

	public class Series : ChartNamedElement
	{
		public Series() { Points = new DataPointCollection(); }
		public Series(string name) : this() { Name = name; }
		public DataPointCollection Points { get; }
		/// <summary>
		/// Line by default here, where the library's series starts as Column.
		/// </summary>
		public SeriesChartType ChartType { get; set; } = SeriesChartType.Line;
		public string ChartArea { get; set; } = "";
		public string Legend { get; set; } = "";
		public Color Color { get; set; } = Color.Empty;
		public Color BorderColor { get; set; } = Color.Empty;
		public int BorderWidth { get; set; } = 1;
		public MarkerStyle MarkerStyle { get; set; }
		public int MarkerSize { get; set; } = 5;
		public Color MarkerBorderColor { get; set; } = Color.Empty;
		public string LabelFormat { get; set; } = "";
		public int ShadowOffset { get; set; }
		public ChartValueType XValueType { get; set; }
		public ChartValueType YValueType { get; set; }
		public int YValuesPerPoint { get; set; } = 1;
		public bool IsValueShownAsLabel { get; set; }
		public SmartLabelStyle SmartLabelStyle { get; } = new SmartLabelStyle();
		public string LegendText { get; set; } = "";
		public bool IsVisibleInLegend { get; set; } = true;
		public object Tag { get; set; }
	}

	public class HitTestResult
	{
		public ChartElementType ChartElementType { get; internal set; }
		public ChartArea ChartArea { get; internal set; }
		public Axis Axis { get; internal set; }
		public Series Series { get; internal set; }
		public int PointIndex { get; internal set; } = -1;
		public object Object { get; internal set; }
	}

	public class ToolTipEventArgs : EventArgs
	{
		public ToolTipEventArgs(HitTestResult result) { HitTestResult = result; }
		public HitTestResult HitTestResult { get; }
		public string Text { get; set; } = "";
	}

	public class ChartGraphics { internal ChartGraphics(Graphics g) { Graphics = g; } public Graphics Graphics { get; } }

	public class ChartPaintEventArgs : EventArgs
	{
		internal ChartPaintEventArgs(object element, ChartGraphics g) { ChartElement = element; ChartGraphics = g; }
		public object ChartElement { get; }
		public ChartGraphics ChartGraphics { get; }
	}
}
