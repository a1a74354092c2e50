// Stand-in for the Easychart .NET charting library (Easychart.Finance.Win.ChartWinControl): the WinForms chart
// control. It gets its data from a data manager by Symbol (history or intraday manager by the data cycle), runs
// the formulas of DefaultFormulas ("MAIN#ITEMC(1234);VOL": areas split by ';', formulas by '#', '!' = own
// scale), and shows them through FormulaChart. Mouse: cursor, selection of a line, dragging the bars, drawing
// objects, the data window. Written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Easychart.Finance.DataProvider;
using Easychart.Finance.Objects;

namespace Easychart.Finance.Win
{
	/// <summary>The data window: the values of the bar under the cursor.</summary>
	public class StatisticWindow
	{
		public Point Location { get; set; } = new Point(5, 20);
		public int Width { get; internal set; } = 160;
		public int Height { get; internal set; } = 150;
		public RightToLeft RightToLeft { get; set; }
		public bool ShowTitle { get; set; } = true;
		public bool Transparent { get; set; }
		public int TransparentColorAlpha { get; set; } = 160;
		internal Rectangle Bounds { get { return new Rectangle(Location, new Size(Width, Height)); } }
		internal Rectangle CloseBox;
	}

	public class ChartWinControl : Control
	{
		string m_Symbol = "", m_DefaultFormulas = "MAIN", m_Skin;
		DataCycle m_Cycle = new DataCycle();
		DateTime m_Start, m_End;
		DataManagerBase m_Hist, m_Intra;
		bool m_NeedRebind = true, m_ShowStatistic, m_InBind;
		int m_Cursor = -1, m_MouseX, m_MouseY, m_DragX = -1, m_DragStart, m_DragEnd;
		bool m_Dragged;
		Point m_StatDrag = Point.Empty;
		FormulaSkin m_SkinObj;
		readonly Dictionary<string, string> m_StatFormats = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public ChartWinControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);
			Chart = new FormulaChart(this);
		}

		#region properties
		public FormulaChart Chart { get; private set; }
		public StatisticWindow StatisticWindow { get; } = new StatisticWindow();
		internal ObjectManager ObjectManager { get; set; }
		internal FormulaSkin CurrentSkin { get { return m_SkinObj; } }

		public string Symbol { get { return m_Symbol; } set { if (m_Symbol == value) return; m_Symbol = value ?? ""; NeedRebind(); } }
		public string DefaultFormulas { get { return m_DefaultFormulas; } set { if (m_DefaultFormulas == value) return; m_DefaultFormulas = value ?? ""; NeedRebind(); } }
		public string FavoriteFormulas { get; set; }
		public DataCycle CurrentDataCycle { get { return m_Cycle; } set { m_Cycle = value ?? new DataCycle(); NeedRebind(); } }
		public DataManagerBase HistoryDataManager { get { return m_Hist; } set { m_Hist = value; NeedRebind(); } }
		public DataManagerBase IntraDataManager { get { return m_Intra; } set { m_Intra = value; NeedRebind(); } }
		public ExchangeIntraday IntradayInfo { get; set; } = new ExchangeIntraday();
		public IExchangeHoliday ExchangeHoliday { get; set; }
		/// <summary>First shown time (MinValue: from the first bar).</summary>
		public DateTime StartTime { get { return m_Start; } set { m_Start = value; Chart.UpdateView(m_Start, m_End, AfterBars); NeedRedraw(); } }
		/// <summary>Last shown time (MinValue: to the last bar and AfterBars empty ones).</summary>
		public DateTime EndTime { get { return m_End; } set { m_End = value; Chart.UpdateView(m_Start, m_End, AfterBars); NeedRedraw(); } }
		public int AfterBars { get; set; } = 2;
		public int StockBars { get; set; } = int.MaxValue;
		public StockRenderType StockRenderType { get { return m_Srt; } set { m_Srt = value; NeedRedraw(); } }
		StockRenderType m_Srt = StockRenderType.candlestick;
		public StickRenderType StickRenderType { get { return m_Stick; } set { m_Stick = value; NeedRedraw(); } }
		StickRenderType m_Stick = StickRenderType.Column;
		public ScaleType ScaleType { get { return m_Scale; } set { m_Scale = value; NeedRedraw(); } }
		ScaleType m_Scale;
		public MainTransformType MainAreaNormalTransformType { get { return m_Mtt; } set { m_Mtt = value; NeedRedraw(); } }
		MainTransformType m_Mtt;
		public FormulaPenMapperCollection AreasPens { get { return m_Pens; } set { m_Pens = value; NeedRedraw(); } }
		FormulaPenMapperCollection m_Pens;
		public string AreaPercent { get; set; }
		public string AxisYFormat { get; set; }
		public string AxisYPFormat { get; set; }
		public string PriceLabelFormat { get; set; }
		public string BackgroundText { get { return m_BgText; } set { m_BgText = value; NeedRedraw(); } }
		string m_BgText;
		public bool DisplayBackgroundText { get { return m_ShowBg; } set { m_ShowBg = value; NeedRedraw(); } }
		bool m_ShowBg;
		public bool ShowAsPercent { get { return m_Percent; } set { m_Percent = value; NeedRedraw(); } }
		bool m_Percent;
		public bool ShowAsPercent2 { get; set; }
		public bool IsMainAxisY2 { get; set; }
		public bool ShowCrossCursor { get { return m_Cross; } set { m_Cross = value; NeedRedraw(); } }
		bool m_Cross = true;
		public bool ShowIndicatorValueTextInMain { get; set; } = true;
		public bool ShowStatistic { get { return m_ShowStatistic; } set { m_ShowStatistic = value; NeedRedraw(); } }
		public int MaxPrice { get; set; }
		public int MinPrice { get; set; }
		public int MouseWheelCandels { get; set; } = 10;
		public MouseWheelMode MouseWheelMode { get; set; }
		public MouseZoomMode MouseZoomMode { get; set; }
		public bool FixedTime { get; set; }
		public bool NativeContextMenu { get; set; }
		public bool Designing { get; set; }
		public bool ResetYAfterXChanged { get; set; }
		public string StatisticWindowItems { get; set; }
		public string StatisticWindowChangeCaption { get; set; } = "Change";
		public string StatisticWindowCloseCaption { get; set; } = "Close";
		public string StatisticWindowCurrentCaption { get; set; } = "Current";
		public string StatisticWindowDateCaption { get; set; } = "Date";
		public string StatisticWindowHighCaption { get; set; } = "High";
		public string StatisticWindowLastCaption { get; set; } = "Last";
		public string StatisticWindowLowCaption { get; set; } = "Low";
		public string StatisticWindowNoValueCaption { get; set; } = "";
		public string StatisticWindowOpenCaption { get; set; } = "Open";
		public string StatisticWindowPercentCaption { get; set; } = "Percent";
		public string StatisticWindowSymbolCaption { get; set; } = "Symbol";
		public string StatisticWindowVolumeCaption { get; set; } = "Volume";

		/// <summary>Name of a skin added with FormulaSkin.AddSkin; setting it applies that skin.</summary>
		public string Skin
		{
			get { return m_Skin; }
			set { m_Skin = value; var s = FormulaSkin.GetSkinByName(value); if (s != null) ApplySkin(s); }
		}
		#endregion

		#region events
		public event NativePaintHandler NativePaint;
		public event ViewChangedHandler ViewChanged;
		public event HitInfoMouseEventHandler AfterMouseMove;
		public event EventHandler AfterMoveChartXBars;
		public event EventHandler StatisticClosed;
		/// <summary>Raised when chart properties are saved from the chart's own dialog (this stand-in has none).</summary>
		public event EventHandler OnSaveChartProperties;
		#endregion

		#region methods
		public void ApplySkin(FormulaSkin skin)
		{
			m_SkinObj = skin;
			if (skin != null)
				foreach (var a in Chart.Areas) a.Back = skin.Back.Copy();
			NeedRedraw();
		}

		public void NeedRedraw() { Invalidate(); }

		public void NeedRebind() { m_NeedRebind = true; Invalidate(); }

		public void TryImmediateBindData() { if (m_NeedRebind) Bind(); }

		public void SetStatisticFormulaFormat(string name, string format) { m_StatFormats[name] = format; }

		public void ResetStatisticWindow() { StatisticWindow.Location = new Point(5, 20); NeedRedraw(); }

		public void ResetChartDragMode() { m_DragX = -1; m_Dragged = false; m_StatDrag = Point.Empty; Capture = false; }

		public void ShowLastCursor() { TryImmediateBindData(); m_Cursor = Chart.Count - 1; NeedRedraw(); }

		public void ForceChangeCursorPos() { TryImmediateBindData(); if (m_Cursor < 0 || m_Cursor >= Chart.Count) m_Cursor = Chart.Count - 1; NeedRedraw(); }

		/// <summary>Moves the cursor by dx bars, scrolling the view to keep it visible.</summary>
		public void AdjustCursorByPos(int dx, int dy)
		{
			TryImmediateBindData();
			int n = Chart.Count;
			if (n == 0) return;
			if (m_Cursor < 0) m_Cursor = n - 1;
			m_Cursor = Math.Max(0, Math.Min(n - 1, m_Cursor + dx));
			if (m_Cursor < Chart.StartIndex) SetViewIndexes(m_Cursor, Chart.EndIndex - (Chart.StartIndex - m_Cursor), true);
			else if (m_Cursor > Chart.EndIndex) SetViewIndexes(Chart.StartIndex + (m_Cursor - Chart.EndIndex), m_Cursor, true);
			NeedRedraw();
		}

		/// <summary>Scrolls (mode 1: both ends), or moves the left (0) or right (2) end by -bars bars.</summary>
		public void ChangeChartBarsView(int mode, int bars)
		{
			TryImmediateBindData();
			int s = Chart.StartIndex, e = Chart.EndIndex, max = Math.Max(0, Chart.Count - 1 + AfterBars);
			if (mode == 1) { s -= bars; e -= bars; } else if (mode == 0) s -= bars; else e -= bars;
			if (s < 0) { if (mode == 1) e -= s; s = 0; }
			if (e > max) { if (mode == 1) s = Math.Max(0, s - (e - max)); e = max; }
			if (e <= s) e = s + 1;
			SetViewIndexes(s, e, true);
		}

		/// <summary>Zooms by moving the first visible bar (positive: fewer bars).</summary>
		public void MoveChartLeftXBars(int bars)
		{
			TryImmediateBindData();
			int s = Math.Max(0, Math.Min(Chart.EndIndex - 1, Chart.StartIndex + bars));
			SetViewIndexes(s, Chart.EndIndex, true);
		}

		void SetViewIndexes(int s, int e, bool raise)
		{
			Chart.SetView(s, e);
			m_Start = Chart.StartTime;
			m_End = Chart.EndTime;
			NeedRedraw();
			if (raise) RaiseViewChanged();
		}

		void RaiseViewChanged() { ViewChanged?.Invoke(this, new ViewChangedArgs(m_Start, m_End)); }
		#endregion

		#region binding
		void Bind()
		{
			if (m_InBind) return;
			m_InBind = true;
			try
			{
				m_NeedRebind = false;
				var cyc = m_Cycle;
				var dm = cyc.IsHist ? m_Hist : m_Intra;
				IDataProvider dp = null;
				if (dm != null && !string.IsNullOrEmpty(m_Symbol))
				{
					try { dp = dm.GetData(m_Symbol, StockBars); } catch (Exception) { dp = null; }
				}
				if (dp != null) dp.DataCycle = cyc;
				int oldS = Chart.StartIndex, oldE = Chart.EndIndex, oldN = Chart.Count;
				Chart.DataProvider = dp;

				var selArea = Chart.SelectedArea;
				int selAreaIdx = Chart.Areas.IndexOf(selArea);
				string selName = selArea?.SelectedFormula?.FormulaName;
				int selData = selArea == null || selArea.SelectedData is null ? -1 : selArea.FormulaDataArray.Where(d => d.ParentFormula?.FormulaName == selName).ToList().IndexOf(selArea.SelectedData);

				string[] areas = (m_DefaultFormulas ?? "").Split(';');
				while (Chart.Areas.Count > areas.Length) Chart.Areas.RemoveAt(Chart.Areas.Count - 1);
				while (Chart.Areas.Count < areas.Length) Chart.Areas.Add(new FormulaArea(m_SkinObj?.Back.Copy()));
				for (int i = 0; i < areas.Length; i++)
				{
					var a = Chart.Areas[i];
					a.Formulas.Clear(); a.FormulaDataArray.Clear(); a.SelectedData = null; a.SelectedFormula = null;
					foreach (string tok in areas[i].Split('#'))
					{
						string t = tok.Trim();
						if (t.Length == 0) continue;
						FormulaBase fb = FormulaBase.GetFormulaByName(t);
						if (fb is ErrorFormula) continue;
						fb.SecondAxis = t.EndsWith("!");
						fb.ApplyParams();
						FormulaPackage pkg;
						try { pkg = fb.Run(dp); } catch (Exception) { continue; }
						a.Formulas.Add(fb);
						for (int k = 0; k < pkg.Count; k++)
						{
							if (pkg[k] is null) continue;
							pkg[k].ParentFormula = fb;
							a.FormulaDataArray.Add(pkg[k]);
						}
					}
				}
				if (selAreaIdx >= 0 && selAreaIdx < Chart.Areas.Count)
				{
					var a = Chart.Areas[selAreaIdx];
					Chart.SelectedArea = a;
					var same = a.FormulaDataArray.Where(d => d.ParentFormula?.FormulaName == selName).ToList();
					if (selData >= 0 && selData < same.Count) { a.SelectedData = same[selData]; a.SelectedFormula = same[selData].ParentFormula; }
				}
				else Chart.SelectedArea = null;
				Chart.UpdateView(m_Start, m_End, AfterBars);
				if (m_Cursor >= Chart.Count) m_Cursor = Chart.Count - 1;
				if (oldS != Chart.StartIndex || oldE != Chart.EndIndex || oldN != Chart.Count) RaiseViewChanged();
			}
			finally { m_InBind = false; }
			Invalidate();
		}
		#endregion

		#region painting
		protected override void OnPaint(PaintEventArgs e)
		{
			Render(e.Graphics, ClientRectangle, true);
			base.OnPaint(e);
		}

		internal void Render(Graphics g, Rectangle r, bool overlay)
		{
			if (m_NeedRebind) Bind();
			g.Clear(m_SkinObj?.Back.BackGround?.Color ?? (BackColor.A == 255 ? BackColor : Color.White));
			Chart.Render(g, r, overlay ? m_Cursor : -1, m_MouseY);
			if (m_ShowBg && !string.IsNullOrEmpty(m_BgText))
			{
				var f = m_SkinObj?.BackgroundTextFont ?? new Font(Font.FontFamily, 14f);
				using (var b = new SolidBrush(m_SkinObj?.BackgroundTextColor?.Color ?? Color.Gray))
				using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
					g.DrawString(m_BgText, f, b, r, sf);
			}
			if (overlay && m_ShowStatistic) DrawStatistic(g);
			NativePaint?.Invoke(this, new NativePaintArgs(g, r));
		}

		List<KeyValuePair<string, string>> StatisticRows()
		{
			var rows = new List<KeyValuePair<string, string>>();
			var dp = Chart.DataProvider;
			int i = m_Cursor >= 0 && dp != null && m_Cursor < dp.Count ? m_Cursor : (dp == null ? -1 : dp.Count - 1);
			string items = StatisticWindowItems ?? string.Format("CODE:{0};DATE:{1};OPEN:{2};HIGH:{3};LOW:{4};CLOSE:{5};VOLUME:{6}",
				StatisticWindowSymbolCaption, StatisticWindowDateCaption, StatisticWindowOpenCaption, StatisticWindowHighCaption,
				StatisticWindowLowCaption, StatisticWindowCloseCaption, StatisticWindowVolumeCaption);
			Func<string, double, string> num = (key, v) => double.IsNaN(v) ? StatisticWindowNoValueCaption : FormulaChart.Fmt(v, m_StatFormats.ContainsKey(key) ? m_StatFormats[key] : null);
			foreach (string it in items.Split(';'))
			{
				int c = it.IndexOf(':');
				if (c <= 0) continue;
				string key = it.Substring(0, c).Trim().ToUpperInvariant(), cap = it.Substring(c + 1), val = "";
				if (i >= 0)
				{
					DateTime d = DateTime.FromOADate(dp["DATE"][i]);
					switch (key)
					{
						case "CODE": val = dp.GetStringData("Code") ?? m_Symbol; break;
						case "DATE": val = d.ToString("dd/MM/yyyy"); break;
						case "TIME": val = d.ToString("HH:mm:ss"); break;
						case "OPEN": case "HIGH": case "LOW": case "CLOSE": case "VOLUME": val = num(key, dp[key][i]); break;
						case "PERCENT": case "CHANGE":
							double prev = i > 0 ? dp["CLOSE"][i - 1] : double.NaN, cl = dp["CLOSE"][i];
							val = num(key, key == "PERCENT" ? (cl / prev - 1) * 100 : cl - prev);
							if (key == "PERCENT" && val.Length > 0 && val != StatisticWindowNoValueCaption) val += "%";
							break;
					}
				}
				rows.Add(new KeyValuePair<string, string>(cap, val));
			}
			foreach (var a in Chart.Areas)
				foreach (var fd in a.FormulaDataArray)
				{
					if (fd.Kind == RenderKind.Stock || fd.Kind == RenderKind.Image) continue;
					string name = fd.Name ?? fd.ParentFormula?.DisplayName ?? fd.ParentFormula?.FormulaName ?? "";
					string fmt;
					m_StatFormats.TryGetValue(name, out fmt);
					double v = i >= 0 && i < fd.Length ? fd[i] : double.NaN;
					rows.Add(new KeyValuePair<string, string>(name, double.IsNaN(v) ? StatisticWindowNoValueCaption : FormulaChart.Fmt(v, fmt ?? fd.Format)));
				}
			return rows;
		}

		void DrawStatistic(Graphics g)
		{
			var sw = StatisticWindow;
			var rows = StatisticRows();
			var f = Font;
			int rh = f.Height + 2, capW = 0, valW = 0;
			foreach (var r in rows) { capW = Math.Max(capW, (int)g.MeasureString(r.Key, f).Width); valW = Math.Max(valW, (int)g.MeasureString(r.Value, f).Width); }
			int th = sw.ShowTitle ? rh : 0;
			sw.Width = capW + valW + 16;
			sw.Height = th + rows.Count * rh + 2;
			int x = Math.Max(0, Math.Min(sw.Location.X, Width - sw.Width)), y = Math.Max(0, Math.Min(sw.Location.Y, Height - sw.Height));
			sw.Location = new Point(x, y);
			int alpha = sw.Transparent ? Math.Max(0, Math.Min(255, sw.TransparentColorAlpha)) : 255;
			var skin = m_SkinObj;
			Color fore = skin?.StatisticForeColor?.Color ?? Color.Black, frame = skin?.StatisticFrameColor?.Color ?? Color.Gray;
			bool rtl = sw.RightToLeft == RightToLeft.Yes;
			if (sw.ShowTitle)
			{
				using (var b = new SolidBrush(Color.FromArgb(alpha, skin?.StatisticTitleBrush?.Color ?? Color.LightSteelBlue))) g.FillRectangle(b, x, y, sw.Width, th);
				sw.CloseBox = new Rectangle(rtl ? x + 2 : x + sw.Width - rh, y + 1, rh - 3, rh - 3);
				using (var p = new Pen(fore)) { var cb = sw.CloseBox; g.DrawLine(p, cb.Left, cb.Top, cb.Right, cb.Bottom); g.DrawLine(p, cb.Left, cb.Bottom, cb.Right, cb.Top); }
			}
			else sw.CloseBox = Rectangle.Empty;
			using (var tb = new SolidBrush(fore))
				for (int i = 0; i < rows.Count; i++)
				{
					int ry = y + th + i * rh;
					var brs = skin?.StatisticRowBrushes;
					Color back = brs != null && brs.Length > 0 && brs[i % brs.Length] != null ? brs[i % brs.Length].Color : (i % 2 == 0 ? Color.White : Color.WhiteSmoke);
					using (var b = new SolidBrush(Color.FromArgb(alpha, back))) g.FillRectangle(b, x, ry, sw.Width, rh);
					float vw = g.MeasureString(rows[i].Value, f).Width;
					if (rtl)
					{
						g.DrawString(rows[i].Key, f, tb, x + sw.Width - 4 - g.MeasureString(rows[i].Key, f).Width, ry + 1);
						g.DrawString(rows[i].Value, f, tb, x + 4, ry + 1);
					}
					else
					{
						g.DrawString(rows[i].Key, f, tb, x + 4, ry + 1);
						g.DrawString(rows[i].Value, f, tb, x + sw.Width - 4 - vw, ry + 1);
					}
				}
			using (var p = new Pen(frame)) g.DrawRectangle(p, x, y, sw.Width - 1, sw.Height - 1);
		}
		#endregion

		#region mouse
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			m_MouseX = e.X; m_MouseY = e.Y;
			var sw = StatisticWindow;
			if (m_ShowStatistic && sw.Bounds.Contains(e.Location) && e.Button == MouseButtons.Left)
			{
				if (sw.CloseBox.Contains(e.Location)) { ShowStatistic = false; StatisticClosed?.Invoke(this, EventArgs.Empty); }
				else m_StatDrag = new Point(e.X - sw.Location.X + 1, e.Y - sw.Location.Y + 1);
			}
			else if (ObjectManager == null || !ObjectManager.MouseDown(this, e))
			{
				var hit = Chart.GetHitInfo(e.X, e.Y);
				foreach (var a in Chart.Areas) { a.Selected = false; a.SelectedData = null; a.SelectedFormula = null; }
				Chart.SelectedArea = hit.Area;
				if (hit.Area != null) { hit.Area.SelectedData = hit.Data; hit.Area.SelectedFormula = hit.Formula; }
				if (e.Button == MouseButtons.Left && hit.Area != null && hit.AxisY == null)
				{
					m_DragX = e.X; m_DragStart = Chart.StartIndex; m_DragEnd = Chart.EndIndex; m_Dragged = false;
				}
				NeedRedraw();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			m_MouseX = e.X; m_MouseY = e.Y;
			if (m_StatDrag != Point.Empty)
				StatisticWindow.Location = new Point(e.X - m_StatDrag.X + 1, e.Y - m_StatDrag.Y + 1);
			else if (ObjectManager != null && ObjectManager.MouseMove(this, e)) { }
			else if (m_DragX >= 0 && e.Button == MouseButtons.Left)
			{
				int bars = (int)Math.Round((e.X - m_DragX) / Math.Max(0.01, Chart.ColumnWidth));
				if (bars != 0 || m_Dragged)
				{
					int max = Math.Max(0, Chart.Count - 1 + AfterBars), s = m_DragStart - bars, en = m_DragEnd - bars;
					if (s < 0) { en -= s; s = 0; }
					if (en > max) { s = Math.Max(0, s - (en - max)); en = max; }
					Chart.SetView(s, en);
					m_Start = Chart.StartTime; m_End = Chart.EndTime;
					m_Dragged = true;
				}
			}
			int idx = Chart.IndexAt(e.X);
			int last = Math.Min(Chart.Count - 1, Chart.EndIndex);
			m_Cursor = Math.Max(Math.Min(Chart.StartIndex, last), Math.Min(last, idx));
			NeedRedraw();
			base.OnMouseMove(e);
			AfterMouseMove?.Invoke(this, e, Chart.GetHitInfo(e.X, e.Y));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			m_StatDrag = Point.Empty;
			if (ObjectManager != null) ObjectManager.MouseUp(this, e);
			if (m_DragX >= 0)
			{
				m_DragX = -1;
				if (m_Dragged)
				{
					m_Dragged = false;
					AfterMoveChartXBars?.Invoke(this, EventArgs.Empty);
					RaiseViewChanged();
				}
			}
			base.OnMouseUp(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (ObjectManager != null && e.KeyCode == Keys.Delete && ObjectManager.DeleteSelected()) { e.Handled = true; NeedRedraw(); }
			base.OnKeyDown(e);
		}
		#endregion
	}
}
