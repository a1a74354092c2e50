// Stand-in for the Easychart .NET charting library: the chart model behind ChartWinControl (areas of formulas,
// the visible bar range, pixel/value mapping, hit tests) and its plain renderer: price bars, candles or a close
// line for MAIN, formula lines, volume sticks and images, Y axes with values, an X axis with dates, titles with
// the values at the cursor, the cursor, drawing objects and the data window. Written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using Easychart.Finance.DataProvider;
using Easychart.Finance.Objects;
using Easychart.Finance.Win;

namespace Easychart.Finance
{
	public class FormulaHitInfo
	{
		public FormulaArea Area { get; internal set; }
		public FormulaAxis AxisX { get; internal set; }
		public FormulaAxis AxisY { get; internal set; }
		public FormulaBase Formula { get; internal set; }
		public FormulaData Data { get; internal set; }
		/// <summary>Bar index under the point.</summary>
		public int CursorPos { get; internal set; }
	}

	/// <summary>One pane of the chart: its formulas, their lines and a Y axis.</summary>
	public class FormulaArea
	{
		internal FormulaArea(FormulaBack back) { Back = back ?? new FormulaBack(); }
		public FormulaAxis AxisY { get; set; } = new FormulaAxis();
		public FormulaBack Back { get; set; }
		public List<FormulaBase> Formulas { get; } = new List<FormulaBase>();
		public List<FormulaData> FormulaDataArray { get; } = new List<FormulaData>();
		public Brush NameBrush { get; set; }
		public bool Selected { get; set; }
		public FormulaData SelectedData { get; set; }
		public FormulaBase SelectedFormula { get; set; }

		internal Rectangle Plot, AxisYRect, AxisXRect;
		internal double Lo, Hi, Lo2, Hi2;
		internal bool Scaled;
		/// <summary>The format of the Y axis labels, which the crosshair's label takes too.</summary>
		internal string AxisFormat;

		internal double T(double v) { return !Scaled ? v : Scale == ScaleType.Log ? (v > 0 ? Math.Log10(v) : double.NaN) : Scale == ScaleType.SquareRoot ? (v >= 0 ? Math.Sqrt(v) : double.NaN) : v; }
		internal double InvT(double t) { return !Scaled ? t : Scale == ScaleType.Log ? Math.Pow(10, t) : Scale == ScaleType.SquareRoot ? t * t : t; }
		internal ScaleType Scale;

		internal float ToY(double v, bool second = false)
		{
			double lo = second ? Lo2 : Lo, hi = second ? Hi2 : Hi, t = second ? v : T(v);
			if (double.IsNaN(t) || hi <= lo) return float.NaN;
			return (float)(Plot.Bottom - (t - lo) / (hi - lo) * Plot.Height);
		}

		internal double FromY(float y)
		{
			if (Hi <= Lo || Plot.Height <= 0) return double.NaN;
			return InvT(Lo + (Plot.Bottom - y) * (Hi - Lo) / Plot.Height);
		}
	}

	/// <summary>The chart of a ChartWinControl (its Chart property).</summary>
	public class FormulaChart
	{
		readonly ChartWinControl m_Owner;
		readonly Dictionary<FormulaData, double[]> m_Tx = new Dictionary<FormulaData, double[]>(); // value*mul+add
		string m_AreaPercent;

		internal FormulaChart(ChartWinControl owner) { m_Owner = owner; }

		public IDataProvider DataProvider { get; internal set; }
		public List<FormulaArea> Areas { get; } = new List<FormulaArea>();
		public FormulaArea MainArea { get { return Areas.Count > 0 ? Areas[0] : null; } }
		public FormulaArea SelectedArea { get; set; }
		/// <summary>Width of a candle as a part of the column a bar gets.</summary>
		public double ColumnPercent { get; set; } = 0.7;
		/// <summary>Pixels per bar.</summary>
		public double ColumnWidth { get; private set; } = 8;
		public double CandleWidth { get { return ColumnWidth * ColumnPercent; } }
		public bool ThickBars { get; set; }
		public bool SelectDrawEveryPoint { get; set; }
		public bool ShowXAxisInLastArea { get; set; } = true;
		public bool FixedTimeDataCycleColumn { get; set; }
		public Image FollowBarsImag { get; set; }
		/// <summary>Base of the main series in percent view (NaN: first visible close).</summary>
		public double RefValue { get; set; } = double.NaN;

		internal int StartIndex, EndIndex = -1;
		internal int Count { get { return DataProvider == null ? 0 : DataProvider.Count; } }
		double[] Dates { get { return DataProvider == null ? new double[0] : DataProvider["DATE"]; } }

		public DateTime StartTime { get { return IndexToDate(StartIndex); } }
		public DateTime EndTime { get { return IndexToDate(EndIndex); } }
		public int GetTotalBars() { return Math.Max(0, EndIndex - StartIndex + 1); }

		/// <summary>Area heights as relative weights, e.g. "3;1;1".</summary>
		public void SetAreaPercent(string s) { m_AreaPercent = s; m_Owner.NeedRedraw(); }

		#region dates and indexes
		DataCycle Cycle { get { return DataProvider?.DataCycle ?? m_Owner.CurrentDataCycle; } }

		/// <summary>The bar after t, skipping non-trading days and time outside the first session.</summary>
		internal DateTime NextBar(DateTime t, DataCycle c)
		{
			DateTime n = c.Next(t);
			if (c.CycleBase == DataCycleBase.TICK && Dates.Length > 1)
			{
				// an empty tick after the data comes as long after the one before as the last day's trades did, on average
				var d = Dates;
				int l = d.Length - 1, f = CeilIndex(DateTime.FromOADate(Math.Floor(d[l])));
				if (f < l) n = t.AddDays(Math.Max((d[l] - d[f]) / (l - f), 1 / 86400.0));
			}
			var intra = m_Owner.IntradayInfo;
			var hol = m_Owner.ExchangeHoliday ?? intra?.ExchangeHoliday;
			if (!c.IsHist && intra != null && intra.Count > 0)
			{
				TimeSpan t1 = DateTime.FromOADate(intra[0].Time1).TimeOfDay, t2 = DateTime.FromOADate(intra[0].Time2).TimeOfDay;
				if (t2 > t1 && n.TimeOfDay > t2)
				{
					DateTime d = n.Date.AddDays(1);
					for (int k = 0; k < 10 && hol != null && !hol.IsWorkingDay(d); k++) d = d.AddDays(1);
					n = d + t1;
				}
			}
			else if (c.CycleBase == DataCycleBase.DAY && hol != null)
				for (int k = 0; k < 10 && !hol.IsWorkingDay(n); k++) n = n.AddDays(1);
			return n;
		}

		public DateTime AddBarsToDate(DateTime date, int bars, DataCycle cycle)
		{
			if (bars >= 0) { for (int i = 0; i < bars; i++) date = NextBar(date, cycle); return date; }
			int idx = DateToIndex(date) + bars;
			return IndexToDate(Math.Max(0, idx));
		}

		public double IndexToDoubleDate(int index)
		{
			var d = Dates;
			if (d.Length == 0) return DateTime.Today.ToOADate();
			if (index < 0) index = 0;
			if (index < d.Length) return d[index];
			DateTime t = DateTime.FromOADate(d[d.Length - 1]);
			var c = Cycle;
			for (int i = d.Length - 1; i < index && i < d.Length + 100000; i++) t = NextBar(t, c);
			return t.ToOADate();
		}

		public DateTime IndexToDate(int index) { return DateTime.FromOADate(IndexToDoubleDate(index)); }

		public int DateToIndex(DateTime date) { return DateToIndex(date.ToOADate()); }

		/// <summary>The last bar at or before date (0 before the first); past the data, the empty bars count on.</summary>
		public int DateToIndex(double date)
		{
			var d = Dates;
			if (d.Length == 0 || date < d[0]) return 0;
			int last = d.Length - 1;
			if (date <= d[last])
			{
				int lo = 0, hi = last;
				while (lo < hi) { int mid = (lo + hi + 1) / 2; if (d[mid] <= date + 1e-9) lo = mid; else hi = mid - 1; }
				return lo;
			}
			DateTime t = DateTime.FromOADate(d[last]), target = DateTime.FromOADate(date);
			var c = Cycle;
			int i = last;
			for (; i < last + 100000; i++) { t = NextBar(t, c); if (t > target) break; }
			return i;
		}

		/// <summary>First bar at or after date.</summary>
		internal int CeilIndex(DateTime date)
		{
			var d = Dates;
			int i = DateToIndex(date);
			if (i < d.Length && d.Length > 0 && d[Math.Min(i, d.Length - 1)] < date.ToOADate() - 1e-9) i++;
			return i;
		}
		#endregion

		#region view
		/// <summary>Sets the visible bars from the control's StartTime/EndTime (MinValue = open end).</summary>
		internal void UpdateView(DateTime start, DateTime end, int afterBars)
		{
			int n = Count;
			int s = start == DateTime.MinValue ? 0 : CeilIndex(start);
			int e = end == DateTime.MinValue ? n - 1 + afterBars : DateToIndex(end);
			if (e >= n - 1 && end == DateTime.MinValue) e = Math.Max(e, n - 1 + afterBars);
			SetView(s, e);
		}

		internal void SetView(int s, int e)
		{
			int n = Count;
			if (s > n - 1) s = Math.Max(0, n - 1);
			if (s < 0) s = 0;
			if (e < s) e = s;
			StartIndex = s; EndIndex = e;
		}
		#endregion

		#region layout
		FormulaSkin Skin { get { return m_Owner.CurrentSkin; } }

		static readonly Font DefaultFont = new Font("Tahoma", 8f);

		internal void Layout(Rectangle b)
		{
			int n = Areas.Count;
			if (n == 0) return;
			Font xf = Skin?.AxisX.LabelFont ?? DefaultFont;
			int xh = xf.Height + 6, yw = Areas[0].AxisY.Width;
			var w = new List<int>();
			foreach (string p in (m_AreaPercent ?? m_Owner.AreaPercent ?? "").Split(';', '|', '+'))
			{
				int v;
				if (int.TryParse(p, out v) && v > 0) w.Add(v);
			}
			int[] weights = Enumerable.Range(0, n).Select(i => i < w.Count ? w[i] : (i == 0 && n > 1 ? 3 : 1)).ToArray();
			int total = b.Height - (ShowXAxisInLastArea ? xh : xh * n), sum = weights.Sum(), y = b.Top;
			for (int i = 0; i < n; i++)
			{
				var a = Areas[i];
				int h = i == n - 1 ? b.Top + b.Height - (ShowXAxisInLastArea || i == n - 1 ? xh : 0) - y : Math.Max(10, total * weights[i] / sum);
				a.Plot = new Rectangle(b.Left, y, Math.Max(10, b.Width - yw), Math.Max(10, h));
				a.AxisYRect = new Rectangle(a.Plot.Right, y, yw, a.Plot.Height);
				y += a.Plot.Height;
				if (!ShowXAxisInLastArea || i == n - 1) { a.AxisXRect = new Rectangle(b.Left, y, a.Plot.Width, xh); y += xh; }
				else a.AxisXRect = Rectangle.Empty;
			}
			ColumnWidth = Areas[0].Plot.Width / (double)Math.Max(1, GetTotalBars());
			ComputeTransforms();
			foreach (var a in Areas) ComputeRange(a);
		}

		internal float X(int index) { var p = Areas.Count > 0 ? Areas[0].Plot : Rectangle.Empty; return (float)(p.Left + (index - StartIndex + 0.5) * ColumnWidth); }
		internal int IndexAt(int x) { var p = Areas.Count > 0 ? Areas[0].Plot : Rectangle.Empty; return StartIndex + (int)Math.Floor((x - p.Left) / Math.Max(0.001, ColumnWidth)); }
		int VisLast { get { return Math.Min(Count - 1, EndIndex); } }

		bool PercentMode
		{
			get
			{
				var m = m_Owner.MainAreaNormalTransformType;
				// the compared share's percent, or the user's (ShowAsPercent2 with the main series on the percent axis)
				return (m_Owner.ShowAsPercent || m_Owner.ShowAsPercent2 && m_Owner.IsMainAxisY2) && (m == MainTransformType.Default || m == MainTransformType.PercentChange || m == MainTransformType.PercentView);
			}
		}

		double FirstVisible(double[] d)
		{
			for (int i = Math.Max(0, StartIndex); i <= VisLast && i < d.Length; i++) if (!double.IsNaN(d[i])) return d[i];
			return double.NaN;
		}

		/// <summary>How main-area lines are shown: change from a base in percent view (a fraction: 0.01 is 1%, as the
		/// percent format "0.0#%" shows it), else a line with a base of its own (PercentView) moved as far from the main
		/// series' base as it is from its own, or scaled to meet the
		/// main close at the first visible bar (FirstDataOfView).</summary>
		void ComputeTransforms()
		{
			m_Tx.Clear();
			var main = MainArea;
			if (main == null || DataProvider == null) return;
			double mainFirst = FirstVisible(DataProvider["CLOSE"]);
			bool percent = PercentMode;
			double[] mainTx = null;
			foreach (var fd in main.FormulaDataArray)
			{
				bool isMain = fd.Kind == RenderKind.Stock;
				if (percent && !isMain && !fd.Has("MainTransform") && fd.ParentFormula != null && !fd.ParentFormula.SecondAxis && !fd.ParentFormula.IgnoreOnAxisYScale)
				{
					// a study of the main price (MA, BB…) follows the main series
					if (mainTx == null)
					{
						var m = MainData;
						double bas = double.IsNaN(RefValue) || RefValue == 0 ? mainFirst : RefValue;
						if (m is null || double.IsNaN(bas) || bas == 0) continue;
						mainTx = new[] { 1 / bas, -1 };
					}
					m_Tx[fd] = mainTx;
				}
				else if (percent && (isMain || fd.Has("MainTransform")))
				{
					double bas = isMain ? (double.IsNaN(RefValue) || RefValue == 0 ? mainFirst : RefValue)
						: fd.Has("PercentView") && !double.IsNaN(fd.PercentView) && fd.PercentView != 0 ? fd.PercentView : FirstVisible(fd.Data);
					if (!double.IsNaN(bas) && bas != 0) m_Tx[fd] = new[] { 1 / bas, -1 };
				}
				else if (!isMain && !percent && fd.Has("PercentView"))
				{
					// its change from its base (ITEMCP's base rate) drawn as the same change of the main series from its base
					double bas = !double.IsNaN(fd.PercentView) && fd.PercentView != 0 ? fd.PercentView : FirstVisible(fd.Data);
					double mainBas = double.IsNaN(RefValue) || RefValue == 0 ? mainFirst : RefValue;
					if (!double.IsNaN(bas) && bas != 0 && !double.IsNaN(mainBas)) m_Tx[fd] = new[] { mainBas / bas, 0 };
				}
				else if (!isMain && !percent && (fd.Has("FirstDataOfView") || (fd.Has("MainTransform") && m_Owner.MainAreaNormalTransformType == MainTransformType.FirstDataOfView)))
				{
					double f = FirstVisible(fd.Data);
					if (!double.IsNaN(f) && f != 0 && !double.IsNaN(mainFirst)) m_Tx[fd] = new[] { mainFirst / f, 0 };
				}
			}
		}

		internal double Tx(FormulaData fd, double v) { double[] t; return m_Tx.TryGetValue(fd, out t) ? v * t[0] + t[1] : v; }

		FormulaData MainData { get { return MainArea?.FormulaDataArray.FirstOrDefault(f => f.Kind == RenderKind.Stock); } }

		/// <summary>A main-series price as shown in the main area (percent view applied).</summary>
		internal double MainTx(double v) { var m = MainData; return m is null ? v : Tx(m, v); }
		internal double MainUntx(double v) { var m = MainData; double[] t; return !(m is null) && m_Tx.TryGetValue(m, out t) ? (v - t[1]) / t[0] : v; }

		void ComputeRange(FormulaArea a)
		{
			a.Scale = m_Owner.ScaleType;
			a.Scaled = a == MainArea && !PercentMode && (a.Scale == ScaleType.Log || a.Scale == ScaleType.SquareRoot);
			double lo = double.MaxValue, hi = double.MinValue, lo2 = double.MaxValue, hi2 = double.MinValue;
			foreach (var fd in a.FormulaDataArray)
			{
				var pf = fd.ParentFormula;
				if (pf != null && pf.IgnoreOnAxisYScale) continue;
				bool second = pf != null && pf.SecondAxis;
				Action<double> add = v =>
				{
					if (double.IsNaN(v) || double.IsInfinity(v)) return;
					if (second) { lo2 = Math.Min(lo2, v); hi2 = Math.Max(hi2, v); }
					else { lo = Math.Min(lo, v); hi = Math.Max(hi, v); }
				};
				double[] hiD = fd.Data, loD = fd.Data;
				if (fd.Kind == RenderKind.Stock && DataProvider != null) { hiD = DataProvider["HIGH"]; loD = DataProvider["LOW"]; }
				for (int i = Math.Max(0, StartIndex); i <= VisLast; i++)
				{
					if (i < hiD.Length) add(Tx(fd, hiD[i]));
					if (i < loD.Length) add(Tx(fd, loD[i]));
				}
				if (fd.Kind == RenderKind.VolStick || fd.Kind == RenderKind.Stick) add(0);
			}
			if (a == MainArea && m_Owner.MaxPrice > m_Owner.MinPrice && !PercentMode) { lo = m_Owner.MinPrice; hi = m_Owner.MaxPrice; }
			Fit(a, lo, hi, false);
			Fit(a, lo2, hi2, true);
		}

		static void Fit(FormulaArea a, double lo, double hi, bool second)
		{
			if (lo > hi) { lo = 0; hi = 1; }
			if (!second) { lo = a.T(lo); hi = a.T(hi); if (double.IsNaN(lo)) lo = hi - 1; }
			if (hi - lo < 1e-9) { double d = Math.Abs(hi) * 0.01 + 1e-6; lo -= d; hi += d; }
			double pad = (hi - lo) * 0.05;
			if (second) { a.Lo2 = lo - pad; a.Hi2 = hi + pad; } else { a.Lo = lo - pad; a.Hi = hi + pad; }
		}
		#endregion

		#region queries
		internal void EnsureLayout() { Layout(m_Owner.ClientRectangle); }

		public FormulaHitInfo GetHitInfo(int x, int y)
		{
			EnsureLayout();
			var info = new FormulaHitInfo { CursorPos = IndexAt(x) };
			foreach (var a in Areas)
			{
				if (a.AxisYRect.Contains(x, y)) { info.Area = a; info.AxisY = a.AxisY; }
				else if (a.AxisXRect.Contains(x, y)) { info.Area = a; info.AxisX = Skin?.AxisX ?? new FormulaAxis(); }
				else if (a.Plot.Contains(x, y))
				{
					info.Area = a;
					int i = info.CursorPos;
					double best = 5;
					foreach (var fd in a.FormulaDataArray)
					{
						if (i < 0 || i >= fd.Length) continue;
						bool sec = fd.ParentFormula != null && fd.ParentFormula.SecondAxis;
						double dist;
						if (fd.Kind == RenderKind.Stock && DataProvider != null)
						{
							float yh = a.ToY(Tx(fd, DataProvider["HIGH"][i])), yl = a.ToY(Tx(fd, DataProvider["LOW"][i]));
							dist = y >= yh - 3 && y <= yl + 3 ? 0 : double.MaxValue;
						}
						else dist = Math.Abs(a.ToY(Tx(fd, fd[i]), sec) - y);
						if (dist <= best) { best = dist; info.Data = fd; info.Formula = fd.ParentFormula; }
					}
				}
				else continue;
				break;
			}
			return info;
		}

		/// <summary>Pixel of a main-series price at a bar.</summary>
		public PointF GetPointAt(int index, double price)
		{
			EnsureLayout();
			var a = MainArea;
			return a == null ? PointF.Empty : new PointF(X(index), a.ToY(MainTx(price)));
		}

		public PointF GetPointAt(DateTime date, double price) { return GetPointAt(DateToIndex(date), price); }

		/// <summary>Date (X, OLE) and value (Y; a main-series price in the main area) at a pixel.</summary>
		public ObjectPoint GetValueFromPos(int x, int y)
		{
			EnsureLayout();
			var a = Areas.FirstOrDefault(r => y >= r.Plot.Top && y < r.Plot.Bottom) ?? MainArea;
			double v = a == null ? double.NaN : a.FromY(y);
			if (a != null && a == MainArea) v = MainUntx(v);
			return new ObjectPoint(IndexToDoubleDate(IndexAt(x)), v);
		}

		/// <summary>A data field (OPEN, HIGH, LOW, CLOSE, VOLUME) of the bar at date.</summary>
		public double GetPriceAt(DateTime date, string field)
		{
			if (DataProvider == null) return double.NaN;
			int i = DateToIndex(date);
			double[] d = DataProvider[field];
			return i >= 0 && i < d.Length ? d[i] : double.NaN;
		}

		public Bitmap GetMemBitmap()
		{
			var size = m_Owner.ClientSize;
			var bmp = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
			using (var g = Graphics.FromImage(bmp)) m_Owner.Render(g, new Rectangle(Point.Empty, bmp.Size), false);
			return bmp;
		}
		#endregion

		#region drawing
		internal static string Fmt(double v, string format)
		{
			if (double.IsNaN(v)) return "";
			if (!string.IsNullOrEmpty(format)) return v.ToString(format);
			double a = Math.Abs(v);
			return v.ToString(a >= 1000 ? "#,##0" : a >= 10 ? "0.##" : "0.####");
		}

		Color LineColor(FormulaArea a, int formulaIndex, int line, int counter, FormulaBase f)
		{
			var pens = m_Owner.AreasPens;
			int ai = Areas.IndexOf(a);
			if (pens != null && ai < pens.Count && pens[ai] != null && formulaIndex < pens[ai].Count && pens[ai][formulaIndex] != null
				&& line < pens[ai][formulaIndex].Count && pens[ai][formulaIndex][line] != null)
				return pens[ai][formulaIndex][line].Color;
			var fc = Skin?.FormulaColors?.GetPen(f?.Name, line);
			if (fc != null) return fc.Color;
			var colors = Skin?.Colors;
			if (colors != null && colors.Length > 0) return colors[counter % colors.Length];
			Color[] def = { Color.Blue, Color.Red, Color.Fuchsia, Color.DarkGray, Color.Maroon, Color.DarkGreen };
			return def[counter % def.Length];
		}

		static void Fill(Graphics g, BrushMapper b, Rectangle r, Color fallback)
		{
			using (var br = new SolidBrush(b?.Color ?? fallback)) g.FillRectangle(br, r);
		}

		static void Frame(Graphics g, FormulaBack back, Rectangle r)
		{
			if (back == null || back.FrameWidth <= 0) return;
			Action<PenMapper, int, int, int, int> line = (pm, x1, y1, x2, y2) => { if (pm != null) using (var p = pm.GetPen()) g.DrawLine(p, x1, y1, x2, y2); };
			line(back.TopPen, r.Left, r.Top, r.Right - 1, r.Top);
			line(back.BottomPen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
			line(back.LeftPen, r.Left, r.Top, r.Left, r.Bottom - 1);
			line(back.RightPen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
		}

		static double NiceStep(double range, int count)
		{
			double raw = range / Math.Max(1, count), mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			double f = raw / mag;
			return mag * (f < 1.5 ? 1 : f < 3 ? 2 : f < 7 ? 5 : 10);
		}

		internal void Render(Graphics g, Rectangle bounds, int cursor, int mouseY)
		{
			var skin = Skin;
			Layout(bounds);
			if (Areas.Count == 0) return;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			int last = VisLast, cur = cursor >= StartIndex && cursor <= last ? cursor : last;
			Font yFont = skin?.AxisY.LabelFont ?? DefaultFont, xFont = skin?.AxisX.LabelFont ?? DefaultFont, nameFont = skin?.NameFont ?? DefaultFont;

			// X labels: every k-th bar
			var xLabels = new List<KeyValuePair<int, string>>();
			int k = Math.Max(1, (int)Math.Ceiling(70 / Math.Max(0.01, ColumnWidth)));
			var cyc = Cycle;
			DateTime prev = DateTime.MinValue;
			for (int i = StartIndex - StartIndex % k; i <= EndIndex; i += k)
			{
				if (i < StartIndex || i >= Count) continue;
				DateTime d = IndexToDate(i);
				string s = !cyc.IsHist ? (d.Date != prev.Date ? d.ToString("dd/MM HH:mm") : d.ToString("HH:mm"))
					: cyc.CycleBase >= DataCycleBase.MONTH ? d.ToString("MM/yyyy") : d.ToString("dd/MM/yy");
				prev = d;
				xLabels.Add(new KeyValuePair<int, string>(i, s));
			}

			for (int ai = 0; ai < Areas.Count; ai++)
			{
				var a = Areas[ai];
				Fill(g, a.Back?.BackGround ?? skin?.Back.BackGround, a.Plot, Color.White);
				Fill(g, skin?.AxisY.Back.BackGround, a.AxisYRect, Color.WhiteSmoke);
				var state = g.Save();
				g.SetClip(a.Plot);

				// grid
				using (var gp = (skin?.AxisY.MajorTick.LinePen ?? new PenMapper(Color.Gainsboro) { DashStyle = DashStyle.Dot }).GetPen())
				using (var gx = (skin?.AxisX.MajorTick.LinePen ?? new PenMapper(Color.Gainsboro) { DashStyle = DashStyle.Dot }).GetPen())
				{
					foreach (var kv in xLabels) g.DrawLine(gx, X(kv.Key), a.Plot.Top, X(kv.Key), a.Plot.Bottom);
					foreach (double v in Ticks(a)) { float y = a.ToY(v); g.DrawLine(gp, a.Plot.Left, y, a.Plot.Right, y); }
				}

				// lines
				int counter = 0;
				for (int fi = 0; fi < a.Formulas.Count; fi++)
				{
					var f = a.Formulas[fi];
					int line = 0;
					foreach (var fd in a.FormulaDataArray.Where(d => d.ParentFormula == f))
					{
						Color c = LineColor(a, fi, line, counter, f);
						DrawData(g, a, fd, c, ReferenceEquals(fd, a.SelectedData));
						line++; counter++;
					}
				}
				if (ai == 0) m_Owner.ObjectManager?.Draw(g, this, a);
				g.Restore(state);

				// Y axis labels
				using (var lb = new SolidBrush(skin?.AxisY.LabelBrush?.Color ?? Color.Black))
				{
					var ticks = Ticks(a).ToList();
					double step = ticks.Count > 1 ? Math.Abs(ticks[1] - ticks[0]) : 1;
					bool pct = a == MainArea && PercentMode;
					int dec = Math.Max(0, Math.Min(8, (int)Math.Ceiling(-Math.Log10(pct ? step * 100 : step) - 1e-9)));
					string stepFmt = "#,##0" + (dec > 0 ? "." + new string('0', dec) : "") + (pct ? "%" : "");
					string fmt = pct ? (string.IsNullOrEmpty(m_Owner.AxisYPFormat) ? stepFmt : m_Owner.AxisYPFormat)
						: !string.IsNullOrEmpty(m_Owner.AxisYFormat) && a == MainArea ? m_Owner.AxisYFormat : stepFmt;
					// the item's format where it tells the ticks apart, else as many decimals as the tick step needs
					if (ticks.Select(v => v.ToString(fmt)).Distinct().Count() < ticks.Count) fmt = stepFmt;
					a.AxisFormat = fmt;
					foreach (double v in ticks)
					{
						float y = a.ToY(v);
						if (y < a.Plot.Top + 4 || y > a.Plot.Bottom - 4) continue;
						g.DrawString(v.ToString(fmt), yFont, lb, a.AxisYRect.Left + 3, y - yFont.Height / 2f);
					}
				}
				Frame(g, skin?.AxisY.Back, a.AxisYRect);

				// X axis
				if (!a.AxisXRect.IsEmpty)
				{
					Fill(g, skin?.AxisX.Back.BackGround, a.AxisXRect, Color.WhiteSmoke);
					using (var lb = new SolidBrush(skin?.AxisX.LabelBrush?.Color ?? Color.Black))
						foreach (var kv in xLabels) g.DrawString(kv.Value, xFont, lb, X(kv.Key) + 2, a.AxisXRect.Top + 3);
					Frame(g, skin?.AxisX.Back, a.AxisXRect);
				}

				// title with the values at the cursor
				float tx = a.Plot.Left + 3;
				int cnt = 0;
				for (int fi = 0; fi < a.Formulas.Count; fi++)
				{
					var f = a.Formulas[fi];
					int line = 0;
					foreach (var fd in a.FormulaDataArray.Where(d => d.ParentFormula == f))
					{
						string text = Title(f, fd, line, cur);
						Color c = fd.Kind == RenderKind.Stock ? (a.NameBrush as SolidBrush)?.Color ?? skin?.NameBrush?.Color ?? Color.Black : LineColor(a, fi, line, cnt, f);
						line++; cnt++;
						if (string.IsNullOrEmpty(text)) continue;
						using (var b = new SolidBrush(c)) g.DrawString(text, nameFont, b, tx, a.Plot.Top + 2);
						tx += g.MeasureString(text, nameFont).Width + 6;
					}
				}
				Frame(g, a.Back ?? skin?.Back, a.Plot);
				if (a == SelectedArea || a.Selected)
					using (var p = (skin?.AreaSelectedPen ?? new PenMapper(Color.Blue, 2)).GetPen()) g.DrawRectangle(p, a.Plot.Left + 1, a.Plot.Top + 1, a.Plot.Width - 3, a.Plot.Height - 3);
			}

			// cursor
			if (cursor >= StartIndex && cursor <= EndIndex && m_Owner.ShowCrossCursor)
			{
				var top = Areas[0].Plot.Top;
				var bottom = Areas[Areas.Count - 1].Plot.Bottom;
				using (var p = (skin?.CursorPen ?? new PenMapper(Color.Gray)).GetPen())
				{
					g.DrawLine(p, X(cursor), top, X(cursor), bottom);
					var ma = Areas.FirstOrDefault(r => mouseY >= r.Plot.Top && mouseY < r.Plot.Bottom);
					if (ma != null)
					{
						g.DrawLine(p, ma.Plot.Left, mouseY, ma.Plot.Right, mouseY);
						double v = ma.FromY(mouseY);
						CursorLabel(g, skin?.AxisY.CursorLabel, yFont, Fmt(v, ma.AxisFormat), new PointF(ma.AxisYRect.Left + 1, mouseY - yFont.Height / 2f));
					}
				}
				var xa = Areas.LastOrDefault(r => !r.AxisXRect.IsEmpty);
				if (xa != null && cursor < Count)
					CursorLabel(g, skin?.AxisX.CursorLabel, xFont, IndexToDate(cursor).ToString(Cycle.IsHist ? "dd/MM/yyyy" : "dd/MM HH:mm"), new PointF(X(cursor), xa.AxisXRect.Top + 1));
			}
		}

		static void CursorLabel(Graphics g, FormulaLabel l, Font f, string s, PointF p)
		{
			l = l ?? new FormulaLabel();
			var sz = g.MeasureString(s, f);
			var r = new RectangleF(p.X, p.Y, sz.Width + 2, sz.Height);
			using (var b = new SolidBrush(l.BackColor)) g.FillRectangle(b, r);
			using (var pen = new Pen(l.FrameColor)) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
			using (var b = new SolidBrush(l.TextColor)) g.DrawString(s, f, b, r.X + 1, r.Y);
		}

		IEnumerable<double> Ticks(FormulaArea a)
		{
			double vlo = a.InvT(a.Lo), vhi = a.InvT(a.Hi);
			if (double.IsNaN(vlo) || double.IsNaN(vhi) || vhi <= vlo) yield break;
			double step = NiceStep(vhi - vlo, Math.Max(2, a.Plot.Height / 30));
			for (double v = Math.Ceiling(vlo / step) * step; v <= vhi; v += step) yield return Math.Abs(v) < step * 1e-9 ? 0 : v;
		}

		string Title(FormulaBase f, FormulaData fd, int line, int cur)
		{
			if (fd.Kind == RenderKind.Stock)
			{
				string fmt = m_Owner.PriceLabelFormat;
				if (string.IsNullOrEmpty(fmt) || DataProvider == null || cur < 0 || cur >= Count) return fd.Name;
				var dp = DataProvider;
				string s = fmt.Replace("{OPEN}", Fmt(dp["OPEN"][cur], null)).Replace("{HIGH}", Fmt(dp["HIGH"][cur], null))
					.Replace("{LOW}", Fmt(dp["LOW"][cur], null)).Replace("{CLOSE}", Fmt(dp["CLOSE"][cur], null))
					.Replace("{VOLUME}", Fmt(dp["VOLUME"][cur], "#,##0"));
				int d = s.IndexOf("{D:");
				if (d >= 0)
				{
					int e = s.IndexOf('}', d);
					if (e > d) s = s.Substring(0, d) + DateTime.FromOADate(dp["DATE"][cur]).ToString(s.Substring(d + 3, e - d - 3)) + s.Substring(e + 1);
				}
				return s;
			}
			string name = line == 0 && !string.IsNullOrEmpty(f?.DisplayName) ? f.DisplayName : fd.Name ?? f?.FormulaName;
			if (fd.Kind == RenderKind.Image) return null;
			string val = cur >= 0 && cur < fd.Length ? Fmt(fd[cur], fd.Format) : "";
			return (name ?? "").Trim() + (val.Length > 0 ? ": " + val : "");
		}

		void DrawData(Graphics g, FormulaArea a, FormulaData fd, Color color, bool selected)
		{
			int first = Math.Max(0, StartIndex), last = Math.Min(VisLast, fd.Length - 1);
			bool second = fd.ParentFormula != null && fd.ParentFormula.SecondAxis;
			var skin = Skin;
			float cw = (float)Math.Max(1, CandleWidth);
			switch (fd.Kind)
			{
				case RenderKind.Stock:
					DrawStock(g, a, fd, first, last, color);
					break;
				case RenderKind.VolStick:
				case RenderKind.Stick:
					{
						var srt = m_Owner.StickRenderType;
						float w = srt == StickRenderType.SingleLine ? 1 : srt == StickRenderType.ThickStickLine ? 3 : cw;
						float y0 = a.ToY(0, second);
						double[] o = DataProvider?["OPEN"], c = DataProvider?["CLOSE"];
						for (int i = first; i <= last; i++)
						{
							float y = a.ToY(Tx(fd, fd[i]), second);
							if (float.IsNaN(y)) continue;
							Color col = color;
							if (fd.Kind == RenderKind.VolStick && o != null && i < o.Length)
								col = BarColor(c[i] > o[i] ? 0 : c[i] < o[i] ? 2 : 1, true);
							else if (fd.Kind == RenderKind.Stick) col = fd[i] >= 0 ? BarColor(0, true) : BarColor(2, true);
							using (var b = new SolidBrush(col)) g.FillRectangle(b, X(i) - w / 2, Math.Min(y, y0), w, Math.Max(1, Math.Abs(y0 - y)));
						}
						break;
					}
				case RenderKind.Image:
					if (fd.Image == null) break;
					for (int i = first; i <= last; i++)
					{
						float y = a.ToY(Tx(fd, fd[i]), second);
						if (float.IsNaN(y)) continue;
						var img = fd.Image;
						float x = X(i) - (fd.Align == FormulaAlign.Center ? img.Width / 2f : fd.Align == FormulaAlign.Right ? img.Width : 0);
						float yy = y - (fd.VAlign == VerticalAlign.Center ? img.Height / 2f : fd.VAlign == VerticalAlign.Bottom ? img.Height : 0);
						g.DrawImage(img, x, yy, img.Width, img.Height);
					}
					break;
				default:
					using (var p = new Pen(color, selected ? 2 : 1))
					{
						var pts = new List<PointF>();
						Action flush = () => { if (pts.Count > 1) g.DrawLines(p, pts.ToArray()); else if (pts.Count == 1) g.FillRectangle(Brushes.Black, pts[0].X, pts[0].Y, 1, 1); pts.Clear(); };
						for (int i = first; i <= last; i++)
						{
							float y = a.ToY(Tx(fd, fd[i]), second);
							if (float.IsNaN(y)) { flush(); continue; }
							pts.Add(new PointF(X(i), y));
						}
						flush();
					}
					break;
			}
			if (selected)
			{
				int every = SelectDrawEveryPoint ? 1 : 10;
				using (var b = new SolidBrush(color))
					for (int i = first; i <= last; i += every)
					{
						double v = fd.Kind == RenderKind.Stock ? DataProvider["CLOSE"][i] : fd[i];
						float y = a.ToY(Tx(fd, v), second);
						if (!float.IsNaN(y)) g.FillRectangle(b, X(i) - 2, y - 2, 5, 5);
					}
			}
		}

		Color BarColor(int kind, bool fill)
		{
			var skin = Skin;
			if (fill && skin?.BarBrushes != null && kind < skin.BarBrushes.Length && skin.BarBrushes[kind] != null) return skin.BarBrushes[kind].Color;
			if (skin?.BarPens != null && kind < skin.BarPens.Length && skin.BarPens[kind] != null) return skin.BarPens[kind].Color;
			return kind == 0 ? Color.Green : kind == 2 ? Color.Red : Color.Gray;
		}

		void DrawStock(Graphics g, FormulaArea a, FormulaData fd, int first, int last, Color lineColor)
		{
			var dp = DataProvider;
			if (dp == null) return;
			double[] o = dp["OPEN"], h = dp["HIGH"], l = dp["LOW"], c = dp["CLOSE"];
			var srt = m_Owner.StockRenderType;
			if (srt == StockRenderType.line)
			{
				var pts = new List<PointF>();
				using (var p = new Pen(lineColor, ThickBars ? 2 : 1))
				{
					for (int i = first; i <= last; i++)
					{
						float y = a.ToY(Tx(fd, c[i]));
						if (float.IsNaN(y)) { if (pts.Count > 1) g.DrawLines(p, pts.ToArray()); pts.Clear(); continue; }
						pts.Add(new PointF(X(i), y));
					}
					if (pts.Count > 1) g.DrawLines(p, pts.ToArray());
				}
				return;
			}
			float cw = (float)Math.Max(1, CandleWidth);
			var old = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.None;
			for (int i = first; i <= last; i++)
			{
				double oi = double.IsNaN(o[i]) ? c[i] : o[i];
				float yo = a.ToY(Tx(fd, oi)), yh = a.ToY(Tx(fd, h[i])), yl = a.ToY(Tx(fd, l[i])), yc = a.ToY(Tx(fd, c[i]));
				if (float.IsNaN(yc)) continue;
				if (float.IsNaN(yh)) yh = Math.Min(yo, yc);
				if (float.IsNaN(yl)) yl = Math.Max(yo, yc);
				int kind = c[i] > oi ? 0 : c[i] < oi ? 2 : 1;
				float x = X(i);
				using (var p = new Pen(BarColor(kind, false), srt == StockRenderType.Bar && ThickBars ? 2 : 1))
				{
					g.DrawLine(p, x, yh, x, yl);
					if (srt == StockRenderType.Bar)
					{
						g.DrawLine(p, x - cw / 2, yo, x, yo);
						g.DrawLine(p, x, yc, x + cw / 2, yc);
					}
					else
					{
						float top = Math.Min(yo, yc), hgt = Math.Max(1, Math.Abs(yo - yc));
						using (var b = new SolidBrush(BarColor(kind, true))) g.FillRectangle(b, x - cw / 2, top, cw, hgt);
						g.DrawRectangle(p, x - cw / 2, top, cw, hgt);
					}
				}
			}
			g.SmoothingMode = old;
		}
		#endregion
	}
}
