// Stands in for Microsoft's chart control (System.Windows.Forms.DataVisualization.Charting): Mono's implementation of
// that assembly is unimplemented. This file: an axis — its scale (set, or worked out from the data) and pixel mapping.
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
	public class Axis
	{
		internal readonly ChartArea Area;
		internal readonly bool IsX;
		double m_Min = double.NaN, m_Max = double.NaN, m_Interval = double.NaN;
		internal RectangleF TitleRect, LabelsRect, LineRect;   // from the last paint, for hit testing

		internal Axis(ChartArea area, bool isX) { Area = area; IsX = isX; ScaleView = new AxisScaleView { Axis = this }; }

		public string Title { get; set; } = "";
		public Font TitleFont { get; set; }
		public Color TitleForeColor { get; set; } = Color.Black;
		public Color LineColor { get; set; } = Color.Black;
		public int LineWidth { get; set; } = 1;
		public bool IsLogarithmic { get; set; }
		public TickMark MajorTickMark { get; } = new TickMark();
		public Grid MajorGrid { get; } = new Grid();
		public LabelStyle LabelStyle { get; } = new LabelStyle();
		public AxisScaleView ScaleView { get; }
		public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();

		/// <summary>The set lower end, or (when unset) the data's lower end rounded down to the interval; NaN without data.</summary>
		public double Minimum { get { return double.IsNaN(m_Min) ? Auto().min : m_Min; } set { m_Min = value; Changed(); } }
		public double Maximum { get { return double.IsNaN(m_Max) ? Auto().max : m_Max; } set { m_Max = value; Changed(); } }
		public double Interval { get { return double.IsNaN(m_Interval) || m_Interval <= 0 ? Auto().interval : m_Interval; } set { m_Interval = value; Changed(); } }

		void Changed() { Area.Chart?.Invalidate(); }

		/// <summary>The data range of the area's series on this axis, widened to a round step (about five steps).</summary>
		(double min, double max, double interval) Auto()
		{
			double lo = double.NaN, hi = double.NaN;
			if (Area.Chart != null)
				foreach (Series s in Area.Chart.Series)
					if (Area.Chart.AreaOf(s) == Area)
						foreach (DataPoint p in s.Points)
						{
							double v = IsX ? p.XValue : p.YValues[0];
							if (double.IsNaN(v) || double.IsInfinity(v)) continue;
							if (double.IsNaN(lo) || v < lo) lo = v;
							if (double.IsNaN(hi) || v > hi) hi = v;
						}
			if (!double.IsNaN(m_Min)) lo = m_Min;
			if (!double.IsNaN(m_Max)) hi = m_Max;
			if (double.IsNaN(lo) || double.IsNaN(hi)) return (double.NaN, double.NaN, double.NaN);
			double step = NiceStep(hi - lo);
			if (double.IsNaN(m_Min)) lo = Math.Floor(lo / step) * step;
			if (double.IsNaN(m_Max)) hi = Math.Ceiling(hi / step) * step;
			if (hi <= lo) { if (double.IsNaN(m_Min)) lo -= step; if (double.IsNaN(m_Max)) hi += step; }
			return (lo, hi, step);
		}

		static double NiceStep(double range)
		{
			if (!(range > 0)) return 1;
			double raw = range / 5, mag = Math.Pow(10, Math.Floor(Math.Log10(raw))), f = raw / mag;
			return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * mag;
		}

		/// <summary>The shown range: the user's zoom, else the scale; an empty range is widened by one each side.</summary>
		internal void View(out double min, out double max)
		{
			min = ScaleView.IsZoomed ? ScaleView.ViewMin : Minimum;
			max = ScaleView.IsZoomed ? ScaleView.ViewMax : Maximum;
			if (double.IsNaN(min) || double.IsNaN(max)) { min = 0; max = 1; }
			if (max <= min) { min -= 1; max += 1; }
		}

		RectangleF Plot { get { if (Area.Chart != null && Area.PlotRect.IsEmpty) Area.Chart.Arrange(null); return Area.PlotRect; } }

		/// <summary>The pixel (x for the X axis, y for the Y axis) of a value, in the chart's client coordinates.</summary>
		public double ValueToPixelPosition(double value)
		{
			View(out double min, out double max);
			RectangleF r = Plot;
			double f = (value - min) / (max - min);
			return IsX ? r.Left + f * r.Width : r.Bottom - f * r.Height;
		}

		public double PixelPositionToValue(double position)
		{
			View(out double min, out double max);
			RectangleF r = Plot;
			double f = IsX ? (position - r.Left) / r.Width : (r.Bottom - position) / r.Height;
			return min + f * (max - min);
		}
	}
}
