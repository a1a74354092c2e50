/*
 * Shows the trades of one item in three virtual-mode grids: a top grid with the latest few trades,
 * a main grid with every trade, and a one-row total grid. The trade client calls OnDataUpdate,
 * possibly off the UI thread, and that call only sets flags. Every 500 ms HandleGuiTimer runs
 * HandleDataUpdate, which hops to the AceBar's thread with BeginInvoke and reads
 * TradeClient.Values. It then filters to real trades if needed and passes the list through
 * DoDataUpdate to BindData. BindData rebuilds or extends the sorted TradeRowList, then the top and
 * total grids. The grids pull their cells through HandleCellValueNeeded and draw them in
 * HandleCellPainting. All lists, flags and grid row counts are shared under TimedLock on
 * m_DataGridView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Solvelin.Ace;
using Solvelin.Ace.UI;
using Solvelin.Ace.Util;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Aoc.Misc;

namespace Solvelin.Ace.UI
{
	/// <summary>
	/// Every read or write of the trade lists, the update flags or the grid row counts goes through
	/// TimedLock.Lock(m_DataGridView), so that object acts as the control's single data lock.
	/// </summary>
	[AceBridge(AceBridgeType.Side)]
	[MziControl("עסקאות", "טבלת עסקאות", "__trade.png", MziControlUsage.All, "מידע לנייר בודד")]
	[NeededTool("Solvelin.Ace.UI.ItemChooser")]
	[TypeConverter(typeof(MziControlTypeConverter))]
	public class TradesControl : AceRTControlBase, ILanralinTradeUser
	{
		/// <summary>
		/// Labels for each TradeStage, put into m_TradeStageToString on first use by
		/// TradeStageToString.
		/// </summary>
		private static string m_theoreticStr = "תאורטי";
		private static string m_openStr = "פתיחה";
		private static string m_tradeStr = "מסחר";
		private static string m_volcloseStr = "נעילה";
		private static string m_closeStr = "סגירה";
		private static string m_endStr = "סיום";
		private static string m_baseStr = "בסיס";
    /// <summary>
    /// All shows the top and main grids, TopAreal shows only the top grid, and BottomArea shows
    /// only the main grid; SetGridAreaAppearance applies the choice to m_AreaSplitContainer.
    /// </summary>
    public enum AreaAppearance { All, TopAreal, BottomArea };
		/// <summary>
		/// How many rows the top grid shows; the TopTradesNumber setter raises anything below 1 to
		/// 1.
		/// </summary>
		private int m_TopTradesNumber = 5;
		/// <summary>
		/// The constructor and OnSkinChanged replace this default with the measured height of "8"
		/// in the current font plus 2 pixels.
		/// </summary>
		private int m_RowHeight = 16;
		private bool m_TotalRow = true;
		private bool m_RealTradesOnly = true;
		private AreaAppearance m_GridAreaAppearance = AreaAppearance.BottomArea;
		private SortOrder m_SortOrder = SortOrder.Descending;
		private TradeRowSortType m_TradeRowSortType = TradeRowSortType.TradeTime;
		/// <summary>
		/// The list last passed to DoDataUpdate, already filtered to real trades when
		/// RealTradesOnly is on; BindData builds m_TradeRowList from it.
		/// </summary>
		private TradeInfoExList m_TradesList = new TradeInfoExList(); // only real trades
		/// <summary>
		/// Set by OnDataUpdate and read then cleared by HandleDataUpdate, both under the data lock;
		/// m_TotalRefresh asks BindData for a full rebuild instead of an append.
		/// </summary>
		private bool m_TradesChanged = false;
		private bool m_TotalRefresh = false;
		/// <summary>
		/// Column indexes in the order InitTable adds the columns; -1 is the row header column,
		/// which shows the LastTrade value.
		/// </summary>
		private const int m_LastTradeIndex = -1;  
		private const int m_TradeTimeIndex = 0;   
		private const int m_RateIndex = 1;        
		private const int m_TradeVolumeIndex = 2;   
		private const int m_TradeExVolumeIndex = 3; 
		private const int m_RateChangeIndex = 4; 
		private const int m_RateChangePointsIndex = 5;  
		private const int m_PrevRateChangeIndex = 6;    
		private const int m_PrevRateChangePointsIndex = 7; 
		private const int m_TradesIndex = 8;      
		private const int m_TradeStageIndex = 9;  
		private const int m_JumboIndex = 10;      
		/// <summary>
		/// Filled by InitFormatters from the core field definitions, with fixed-pattern fallbacks,
		/// so none is null after construction.
		/// </summary>
		private Formatter m_PercentFormatter;
		Formatter m_NumberFormatter;
		Formatter m_IntegerFormatter;
		Formatter m_DateTimeFormatter;
		/// <summary>
		/// Set when Item changes so the first OnDataUpdate for the new item binds data at once
		/// instead of waiting for the next timer tick.
		/// </summary>
		private bool m_MainItemFirstChanged;
		private Dictionary<TradeStage, string> m_TradeStageToString;
		/// <summary>
		/// m_TradeRowList backs the main grid and m_TopTradeRowList backs the top grid; GetRowData
		/// chooses between them by grid.
		/// </summary>
		private TradeRowList m_TradeRowList;
		private TradeRowList m_TopTradeRowList;
		private Item m_Item;
		/// <summary>
		/// Set to the first unfiltered update when its stage is Base; used as the reference rate
		/// for the points-change column.
		/// </summary>
		private TradeInfoEx base_ti;
		/// <summary>
		/// The selected trade is kept as an object, not an index, so BindData can find it again
		/// after a re-sort and reselect it.
		/// </summary>
		private TradeRow m_SelectedTradeRow = null;  
		private LanralinTradeClient m_TradeClient;
		/// <summary>
		/// Copied onto every trade client this control creates, so a client follows the control's
		/// activation state.
		/// </summary>
		private bool m_Active;
		private IContainer components = null;

		/// <summary>
		/// InitializeComponent must run first because it creates the grids the later steps use.
		/// Font is taken from the main grid before the row height is measured from it. The
		/// formatters must exist before the tables are built. Only the main grid gets the
		/// header-click sort and Ctrl-click reset handlers. TimerInterval 500 sets how often
		/// HandleGuiTimer polls for new trades.
		/// </summary>
		public TradesControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			DefaultDragDropEffect = DragDropEffects.Scroll;
			Font = m_DataGridView.Font;
			Size size = TextRenderer.MeasureText("8", Font);
			m_RowHeight = size.Height + 2;
			m_TradeRowList = new TradeRowList();
			m_TopTradeRowList = new TradeRowList();
			InitFormatters();
			InitTable(m_DataGridView);
			m_DataGridView.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(m_DataGridView_ColumnHeaderMouseClick);
			m_DataGridView.MouseClick += new MouseEventHandler(m_DataGridView_MouseClick);

			InitTable(m_TopDataGridView);
			
			InitTable(m_TotalGrid);
			InitDefaultData();

			IsSingleItem = true;
			TimerInterval = 500;
		}

		/// <summary>
		/// Adds the "none" and "nototal" header options to the cluster.
		/// </summary>
		private void InitDefaultData()
		{
			Cluster.HeadersOption.Add("none");
			Cluster.HeadersOption.Add("nototal");
		}

		/// <summary>
		/// A Ctrl+click on the top-left header cell of the main grid resets sorting to the natural
		/// order. It does nothing when the sort is already None.
		/// </summary>
		private void m_DataGridView_MouseClick(object sender, MouseEventArgs e)
		{
			DataGridView dgv = sender as DataGridView;
			bool isCntrl = (Control.ModifierKeys & Keys.Control) == Keys.Control;
			if (!isCntrl || dgv == null || m_SortOrder == SortOrder.None)
				return;

			DataGridView.HitTestInfo info = dgv.HitTest(e.X, e.Y);
			if (info == null || info.Type != DataGridViewHitTestType.TopLeftHeader)
				return;

			ResetSort();
		}

		#region Attributes
		
		/// <summary>
		/// גובה שורה
		/// </summary>
		public int RowHeight 
		{ 
			get{ return m_RowHeight; } 
			set
			{
				if (m_RowHeight == value)
					return;
				m_RowHeight = value;
				m_TopDataGridView.RowTemplate.Height = m_RowHeight;
				m_DataGridView.RowTemplate.Height = m_RowHeight;
				RebuildRows();
			}
		}

		/// <summary>
		/// מה יקרא הקובץ
		/// </summary>
		public string ExcelFileName
		{
			get
			{
				string symbol = null;
				if (Item != null)
				{
					symbol = Item.Symbol;
				}

				return FieldGraphHelper.GetDefaultFileName("trades", symbol, ".csv");
			}
		}

		#region Properties
		/// <summary>
		/// מספר עיסקות להצגה
		/// </summary>
		[MziProperty(typeof(AceToolStripIntegerUpDown), "כללי")]
		[Saveable]
		[GlobalizedCategory("מאפיינים")]
		[DisplayName("מספר עסקאות אחרונות להצגה")]
		[AutoCopy]
		public int TopTradesNumber
		{
			get { return m_TopTradesNumber; }
			set
			{
				if (m_TopTradesNumber == value)
					return;
				m_TopTradesNumber = value;
				if (m_TopTradesNumber < 1)
				{
					m_TopTradesNumber = 1;
				}
				BindTopGridData();
				SetTopGridAreaSize();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// האם להציג שורת סה"כ
		/// </summary>
		[DefaultValue(true)]
		[GlobalizedCategory("Properties")]
		[MziProperty(null, "כללי", "total.png", "FalseImage=nototal.png")]
		[Saveable]
		[DisplayName("שורת סיכום")]
		[AutoCopy]
		public bool TotalRow
		{
			get { return m_TotalRow; }
			set
			{
				if (m_TotalRow == value)
					return;
				m_TotalRow = value;
				SetTotalGridAreaSize();
				m_MainSplitContainer.Panel2Collapsed = !m_TotalRow;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// האם להציג עיסקות אמיתיות בלבד
		/// </summary>
		[DefaultValue(true)]
		[GlobalizedCategory("Properties")]
		[MziProperty(null, "כללי", "kdealsreal.png", "FalseImage=kdealsall.png")]
		[Saveable]
		[DisplayName("עסקאות אמיתיות בלבד")]
		[AutoCopy]
		public bool RealTradesOnly
		{
			get { return m_RealTradesOnly; }
			set
			{
				if (m_RealTradesOnly == value)
					return;
				m_RealTradesOnly = value;
				DoDataFilter(m_RealTradesOnly);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// סוג תצוגת האזורים
		/// </summary>
		[Saveable]
		public AreaAppearance GridAreaAppearance
		{
			get { return m_GridAreaAppearance; }
			set
			{
				if (m_GridAreaAppearance == value)
					return;
				m_GridAreaAppearance = value;
				SetGridAreaAppearance(m_GridAreaAppearance);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// סוג מיון
		/// </summary>
		[Saveable]
		public SortOrder SortOrder
		{
			get 
			{
				return m_SortOrder; 
			}
			set
			{
				if (m_SortOrder == value)
					return;
				m_SortOrder = value;
				SortTrades();
				ScroolToFirstRow();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// שדה למיון
		/// </summary>
		[Saveable]
		public TradeRowSortType TradeRowSortType
		{
			get { return m_TradeRowSortType; }
			set
			{
				if (m_TradeRowSortType == value)
					return;
				m_TradeRowSortType = value;
				SortTrades();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// רוחב עמודות
		/// </summary>
		[Saveable]
		public string ColumnsWidths
		{
			get
			{
				return GetColumnsWidthsString();				
			}
			set
			{
				bool changed = SetColumnsWidthsString(value);
				if (changed)
					OnPropertyChanged();
			}
		}

		#endregion Properties

		#endregion Attributes

		#region Private Methods
		/// <summary>
		/// הפונקציה מוסיפה ו/או מורידה את האזורים בהתאם לבחירת המשתמש
		/// </summary>
		private void SetGridAreaAppearance(AreaAppearance appearance)
		{
			// The top panel also collapses when the top grid has no rows. While the main grid is
			// shown the top grid only scrolls vertically, because horizontal position comes from
			// the main grid through m_DataGridView_Scroll.
			m_AreaSplitContainer.Panel1Collapsed = appearance == AreaAppearance.BottomArea || m_TopDataGridView.RowCount == 0;
			m_AreaSplitContainer.Panel2Collapsed = appearance == AreaAppearance.TopAreal;
			if (m_AreaSplitContainer.Panel2Collapsed == false)
			{
				m_TopDataGridView.ScrollBars = ScrollBars.Vertical;
			}
			else
			{
				m_TopDataGridView.ScrollBars = ScrollBars.Both;
			}
		}

		/// <summary>
		/// Returns false for an empty string or one equal to the current widths. Parsing stops at
		/// the first non-numeric entry and returns false, but widths set before it stay applied.
		/// Empty entries are skipped and entries beyond the column count are ignored. For "40,,60"
		/// the row header becomes 40, column 0 keeps its width and column 1 becomes 60.
		/// </summary>
		private bool SetColumnsWidthsString(string widths)
		{
			if (string.IsNullOrEmpty(widths))
				return false;
			if (widths == GetColumnsWidthsString())
				return false;

			string[] arr = widths.Split(',');
			if (arr.Length == 0)
				return false;

			for (int i = 0; i < arr.Length; i++)
			{
				string str = arr[i];
				if (string.IsNullOrEmpty(str))
					continue;
				int r;
				if (!int.TryParse(str, out r))
					return false;

				if (i == 0)
					m_DataGridView.RowHeadersWidth = r;
				else
				{
					int j = i - 1;
					if (j >= m_DataGridView.Columns.Count)
						break;

					m_DataGridView.Columns[j].Width = r;
				}
			}

			return true;
		}

		/// <summary>
		/// Builds the same comma format that SetColumnsWidthsString reads, so saving and restoring
		/// widths round-trips.
		/// </summary>
		private string GetColumnsWidthsString()
		{
			string sep = ",";
			StringBuilder sb = new StringBuilder();

			sb.Append(m_DataGridView.RowHeadersWidth.ToString());
			for (int i = 0; i < m_DataGridView.Columns.Count; i++)
			{
				sb.Append(sep);
				sb.Append(m_DataGridView.Columns[i].Width);
			}

			return sb.ToString();
		}
		
		/// <summary>
		/// Repaints only when the base class accepts the option; the painting handlers read
		/// ShowGridLines on each paint, so a GridLines change needs a redraw of all three grids.
		/// </summary>
		protected override bool HandleOptionPropertyChanged(string name, object value)
		{
			if (!base.HandleOptionPropertyChanged(name, value))
				return false;

			if (name == "GridLines")
			{
				m_DataGridView.Invalidate();
				m_TopDataGridView.Invalidate();
				m_TotalGrid.Invalidate();
			}
			return true;
		}

		/// <summary>
		/// After each property change, the TopTradesNumber tool strip item is disabled while only
		/// the main area is shown, since that count has no visible effect then.
		/// </summary>
		protected override void OnPropertyChanged()
		{
			base.OnPropertyChanged();

			//חסימת מאפיין מספר עסקאות תצוגה כאשר התצוגה הוא רק ברשימת הראשיים
			ToolStripItem ts = MziControlHelper.GetToolStripItem(this, this.GetType().GetProperty("TopTradesNumber"));
			if (ts != null)
				ts.Enabled = this.GridAreaAppearance != AreaAppearance.BottomArea;
		}

		/// <summary>
		/// With a sort order the newest rows are at one end and the view starts at the first row.
		/// With SortOrder None the natural ascending order puts the newest trade last, so the view
		/// starts at the end.
		/// </summary>
		public override bool Initialize()
		{
			bool init = base.Initialize();
			if (init)
			{
				SetAriaAppearanceToolStrip();

				if (m_SortOrder != SortOrder.None)
				{
					ScroolToFirstRow();
				}
				else
				{
					ScrollToLastRow();
				}
				SetAreaSize();
			}
			return init;
		}

		/// <summary>
		/// RowHeight is set through its property, so RebuildRows runs only if the new font changes
		/// the measured height. The total grid takes its font from the separate "TotalRow" style
		/// before SetAreaSize measures it.
		/// </summary>
		protected override void OnSkinChanged()
		{
			base.OnSkinChanged();

			DrawStyle drawStyle = GetDrawStyle();
			this.BackColor = drawStyle.BackColor;
			m_DataGridView.BackColor = this.BackColor;
			m_TopDataGridView.BackColor = this.BackColor;
			m_DataGridView.BackgroundColor = this.BackColor;
			m_TopDataGridView.BackgroundColor = this.BackColor;
			this.ForeColor = drawStyle.ForeColor;
			m_DataGridView.ForeColor = this.ForeColor;
			m_TopDataGridView.ForeColor = this.ForeColor;

			this.Font = drawStyle.Font;
			m_DataGridView.Font = this.Font;
			m_TopDataGridView.Font = this.Font;
			this.RowHeight = 2 + TextRenderer.MeasureText("8", Font).Height;

			DrawStyle totalDS = GetDrawStyle("TotalRow");
			m_TotalGrid.BackgroundColor = this.BackColor;
			m_TotalGrid.Font = totalDS.Font;

			SetAreaSize();

			m_AreaSplitContainer.BackColor = ForeColor;
			m_MainSplitContainer.BackColor = ForeColor;

			m_ExportToExcelToolStrip.Image = ImageLoader.Load("excel.png");

			this.Refresh();
		}

		/// <summary>
		/// When called off the AceBar's thread it re-queues itself there with BeginInvoke and
		/// returns. Any exception while reaching the bar ends the call silently. The active item is
		/// then applied under the data lock.
		/// </summary>
		public override void OnClusterItemsChanged()
		{
			base.OnClusterItemsChanged();

			if (IsDisposed)
				return;
				
			XMziBar barCopy;
			try
			{
				barCopy = MziGui.Application.AceBar;
				if (null != barCopy && barCopy.InvokeRequired)
				{
					barCopy.BeginInvoke(
						(Action)(() => {
							this.OnClusterItemsChanged();
						})
					);
					return;
				}
			}
			catch 
			{
				return;
			}

			using(TimedLock.Lock(m_DataGridView))
			{
				this.Item = GetActiveItem();
			}
		}

		/// <summary>
		/// Marks the control active, which the Active setter passes on to the current trade client.
		/// </summary>
		protected override void OnControlActivate(bool firstTime)
		{
			base.OnControlActivate(firstTime);
			this.Active = true;
		}

		/// <summary>
		/// The client is marked inactive before the base class handles deactivation.
		/// </summary>
		protected override void OnControlDeactivated()
		{
			this.Active = false;
			base.OnControlDeactivated();
		}

		/// <summary>
		/// Returns null when the core has no field of that symbol or its symbol is empty, so
		/// callers can fall back to a fixed pattern.
		/// </summary>
		private Formatter GetFieldFormatter(string symbol)
		{
			FieldInfo fi = CoreClient.GetFieldInfo(symbol, "");
			if(null == fi || fi.Symbol == "")
				return null;

			return fi.Formatter;
		}

		/// <summary>
		/// Each formatter comes from a core field definition when one exists, and otherwise from a
		/// fixed pattern or the int default.
		/// </summary>
		private void InitFormatters()
		{
			m_DateTimeFormatter = GetFieldFormatter("UpdateTime");
			if(null == m_DateTimeFormatter)
				m_DateTimeFormatter = new Aoc.Core.Formatter("HH:mm:ss");

			m_IntegerFormatter = GetFieldFormatter("TradesCount");
			if(null == m_IntegerFormatter)
				m_IntegerFormatter = Aoc.Core.Formatter.GetDefault(typeof(int));

			m_NumberFormatter = GetFieldFormatter("Last");
			if(null == m_NumberFormatter)
				m_NumberFormatter = new Aoc.Core.Formatter("0.####");

			m_PercentFormatter = GetFieldFormatter("PercentChange");
			if(null == m_PercentFormatter)
				m_PercentFormatter = new Aoc.Core.Formatter("+0.00%;-0.00%;");
		}

		/// <summary>
		/// Uses a default Formatter when none is given; val must not be null because its runtime
		/// type is passed to the formatter.
		/// </summary>
		string GetFormattedValue(Formatter formatter, object val, int width)
		{
			if (null == formatter)
				formatter = new Aoc.Core.Formatter();
			return formatter.ToString(val, val.GetType(), width);
		}

		/// <summary>
		/// Returns the formatter's output when the column chose one, else the plain string. A zero
		/// percentage shows as blank. A row-header value of 0 shows a label in the top grid and is
		/// blank in the main grid. For the time column the date-time formatter is always set after
		/// InitFormatters, so its output replaces the short-time string.
		/// </summary>
		string GetFormattedValue(object value, int ColumnIndex, int width, bool isTopGrid)
		{
			if (value == null || value.ToString() == string.Empty)
				return string.Empty;

			string strVal = string.Empty;
			Formatter formatter = null;
			switch (ColumnIndex)
			{
				case m_LastTradeIndex:
					strVal = value.ToString();
					if (System.Convert.ToInt32(value) == 0)
						if (isTopGrid)
							strVal = "אחרונה";
						else
							strVal = string.Empty;
					break;
				case m_RateChangeIndex:
					strVal = value.ToString();
					if (System.Convert.ToDouble(value) == 0.0)
					{
						strVal = string.Empty;
					}
					else
					{
						formatter = m_PercentFormatter;
					}
					break;
				case m_RateChangePointsIndex:
					strVal = value.ToString();
					formatter = m_NumberFormatter;
					break;
				case m_PrevRateChangeIndex:
					strVal = value.ToString();
					if (System.Convert.ToDouble(value) == 0.0)
					{
						strVal = string.Empty;
					}
					else
					{
						formatter = m_PercentFormatter;
					}
					break;
				case m_PrevRateChangePointsIndex:
					strVal = value.ToString();
					formatter = m_NumberFormatter;
					break;
				case m_RateIndex:
					strVal = value.ToString();
					formatter = m_NumberFormatter;
					break;
				case m_TradeVolumeIndex:
					strVal = value.ToString();
					formatter = m_IntegerFormatter;
					break;
				case m_TradeExVolumeIndex:
					strVal = value.ToString();
					formatter = m_IntegerFormatter;
					break;
				case m_TradeTimeIndex:
					strVal = DateTimeParser.ToDateTime(value).ToShortTimeString();
					formatter = m_DateTimeFormatter;
					break;
				case m_TradesIndex:
					strVal = value.ToString();
					formatter = m_IntegerFormatter;
					break;
				case m_TradeStageIndex:
					// The boxed value must be a TradeStage, which HandleCellValueNeeded supplies
					// for this column.
					strVal = TradeStageToString((TradeStage) value);
					break;
				case m_JumboIndex:
          if (System.Convert.ToBoolean(value))
          {
            strVal = "ג'מבו";
					}
          else
					{
						strVal = "";
					}
					break;
				default:
					break;
			}
			if (formatter != null)
				return GetFormattedValue(formatter, value, width);
			return strVal;
		}

		/// <summary>
		/// Builds the stage-to-label map on first call; a stage not in the map gives an empty
		/// string.
		/// </summary>
		private string TradeStageToString(TradeStage ts)
		{
			if (null == m_TradeStageToString)
			{
				m_TradeStageToString = new Dictionary<TradeStage, string>();
				m_TradeStageToString.Add(TradeStage.Theoretic, TradesControl.m_theoreticStr);
				m_TradeStageToString.Add(TradeStage.Open, TradesControl.m_openStr);
				m_TradeStageToString.Add(TradeStage.Trade, TradesControl.m_tradeStr);
				m_TradeStageToString.Add(TradeStage.VolumeClose, TradesControl.m_volcloseStr);
				m_TradeStageToString.Add(TradeStage.Close, TradesControl.m_closeStr);
				m_TradeStageToString.Add(TradeStage.End, TradesControl.m_endStr);
				m_TradeStageToString.Add(TradeStage.Base, TradesControl.m_baseStr);
			}

			string result;
			if(m_TradeStageToString.TryGetValue(ts, out result))
				return result;

			return string.Empty;
		}

		/// <summary>
		/// Setting the current item again does nothing. A new item swaps the trade client, which
		/// unregisters the old client through the TradeClient setter, asks the core for trade
		/// updates at once, and clears the grids. A null item leaves no client.
		/// </summary>
		public Item Item
		{
			get { return m_Item; }
			set
			{
				using(TimedLock.Lock(m_DataGridView))
				{
					if(m_Item == value)
						return;

					m_Item = value;
					if(m_Item == null)
						TradeClient = null;
					else
						TradeClient = new LanralinTradeClient(m_Item, this);

					CoreClient.ForceTradeUpdatesNow();

					m_MainItemFirstChanged = true;
					ResetData();
				}
			}
		}

		/// <summary>
		/// אחראית רק על הצגת הדאטא הקיים ברשימת העיסקות מבלי לטעון מחדש ערכים
		/// </summary>
		private void DoDataUpdate(TradeInfoExList list, bool reset)
		{
			if (list == null)
			{
				ResetData();
				return;
			}

			using (TimedLock.Lock(m_DataGridView))
			{
				m_TradesList = list;
			}

			BindData(reset);

			SetAreaSize();
			SetGridAreaAppearance(m_GridAreaAppearance);
		}

		/// <summary>
		/// Runs on each GUI timer tick, TimerInterval apart, and pulls in any pending trade
		/// updates.
		/// </summary>
		protected override void HandleGuiTimer(object sender, EventArgs e)
		{
			base.HandleGuiTimer(sender, e);
			HandleDataUpdate();
		}

		/// <summary>
		/// Marshals to the AceBar's thread like ResetData does. The flags are read and cleared in
		/// one locked step, so updates that arrive while binding set them again for the next tick.
		/// base_ti is taken from the unfiltered values before the real-trade filter runs. It is
		/// null when there are no values or the first value is not a Base stage.
		/// </summary>
		private void HandleDataUpdate()
		{
			XMziBar barCopy;
			try
			{
				barCopy = MziGui.Application.AceBar;
				if (null != barCopy && barCopy.InvokeRequired)
				{
					barCopy.BeginInvoke(
						(Action)(() => {
							this.HandleDataUpdate();
						})
					);
					return;
				}
			}
			catch 
			{
				return;
			}

      TradeInfoExList updates = null;

			bool changed = false;
			bool refresh = false;
			using (TimedLock.Lock(m_DataGridView))
      {
				changed = m_TradesChanged || m_TotalRefresh;
        refresh = m_TotalRefresh;
        m_TradesChanged = m_TotalRefresh = false;

        if (TradeClient != null)
        	updates = TradeClient.Values;
      }

      if (changed)
      {
      	if (updates != null && updates.Count > 0 && updates[0].TradeStage == TradeStage.Base)
	        	base_ti = updates[0];
				else
				{
	        	base_ti = null;
	      }

      	if (m_RealTradesOnly)
			  	updates = GetRealTradesList(updates);
        DoDataUpdate(updates, refresh);
      }
		}
		
		/// <summary>
		/// Re-queues itself on the AceBar's thread when needed, then empties the trade list, both
		/// row lists and all three grids under the lock before resizing the areas.
		/// </summary>
		private void ResetData()
		{
			XMziBar barCopy;
			try
			{
				barCopy = MziGui.Application.AceBar;
				if (null != barCopy && barCopy.InvokeRequired)
				{
					barCopy.BeginInvoke(
						(Action)(() => {
							this.ResetData();
						})
					);
					return;
				}
			}
			catch 
			{
				return;
			}
			
			using (TimedLock.Lock(m_DataGridView))
			{
				if (m_TradesList != null)
					m_TradesList.Clear();

				//מנקה את הרשימות
				m_DataGridView.Rows.Clear();
				m_DataGridView.RowCount = 0;
				if (m_TradeRowList != null)
				{
					m_TradeRowList.Clear();
				}
				m_TopDataGridView.Rows.Clear();
				m_TopDataGridView.RowCount = 0;
				m_TopTradeRowList.Clear();
				m_TotalGrid.Rows.Clear();
				m_TotalGrid.RowCount = 0;
			}

			SetAreaSize();
			SetGridAreaAppearance(m_GridAreaAppearance);
		}

		/// <summary>
		/// Does nothing without a trade client; otherwise re-reads all values, filters them if
		/// asked, and forces a full rebuild.
		/// </summary>
		private void DoDataFilter(bool realOnly)
		{
      TradeInfoExList list = null;

			using (TimedLock.Lock(m_DataGridView))
			{
				if (TradeClient == null)
					return;
				list = TradeClient.Values;
			}

			if (realOnly)
			  list = GetRealTradesList(list);

			DoDataUpdate(list, true);
		}

		/// <summary>
		/// Returns a new list keeping only entries whose IsRealTrade is true, in their original
		/// order; null in gives null out.
		/// </summary>
		private TradeInfoExList GetRealTradesList(TradeInfoExList list)
		{
			if (list == null)
        return null;
      TradeInfoExList arr = new TradeInfoExList();
      for (int i = 0; i < list.Count; i++)
      {
        if (list[i].IsRealTrade() == false)
          continue;
        arr.Add(list[i]);
      }
      return arr;
		}

		private void BindData()
		{
			BindData(false);
		}

		/// <summary>
		/// Auto-scroll is only considered when no row is selected and rows are in time or natural
		/// order. In Descending order it scrolls only if the view is already at row 0. Otherwise it
		/// scrolls only if the view reaches the last row: with 100 rows, first shown row 80 and 20
		/// rows displayed, 80 + 20 = 100 &gt;= 100, so it scrolls.
		/// </summary>
		private void BindData(bool reset)
		{
			using (TimedLock.Lock(m_DataGridView))
			{
				if (m_Item == null || m_TradesList == null)
					return;
	
				int displayedCount = m_DataGridView.DisplayedRowCount(true);
				int lastRowIndex = m_DataGridView.FirstDisplayedScrollingRowIndex + displayedCount;
				bool scrool = false;
				
				if (m_SelectedTradeRow == null)
				{
					if (TradeRowSortType == TradeRowSortType.TradeTime || SortOrder == SortOrder.None)
					{
						if (m_SortOrder == SortOrder.Descending)
						{
							scrool = m_DataGridView.FirstDisplayedScrollingRowIndex == 0;
						}
						else
						{
							if (lastRowIndex >= m_DataGridView.RowCount)
								scrool = true;
						}
					}
				}

				// A full rebuild happens on reset or when the new list is shorter than the rows
				// held, as after a filter change. Otherwise new trades are assumed appended at the
				// end: with 10 rows held and 13 trades, trades 10 to 12 are added.
				bool update = reset || m_TradesList.Count < m_TradeRowList.Count;
	
				if (update == true)
				{
					//ניקוי הרשימה והבנייה מחדש שלה במקרה שהיה שינוי בין העדכונים בלבד שנלמדו לבין כל העדכונים שהגיעו
					m_DataGridView.RowCount = 0;
					m_TradeRowList	= TradesToTradesRowList(m_TradesList);
					m_DataGridView.Rows.Clear();
					m_SelectedTradeRow = null;
					scrool = true;
				}
				else
				{
					//הוספת עדכונים חדשים שהתקבלו לרשימה הקיימת
					TradeInfoExList tradesList = m_TradesList;
					for (int i = m_TradeRowList.Count; i < tradesList.Count; i++)
					{
						m_TradeRowList.AddTrade(tradesList[i]);
					}
				}

				//עדכון כמות השורות שצריך להציג בגריד. חשוב לבצע את זה לפני המיון כמו שעושים הגרידים של דוטנט
				m_DataGridView.RowCount = this.GetRowsCount();
				//מיון
				SortTrades();
				if (update == true)
				{
					DeselectRow(m_DataGridView);
				}

				// A kept selection is reselected at its new sorted index only if that index is on
				// screen; otherwise the selection is dropped.
				if(m_SelectedTradeRow != null)
				{
					int idx = this.GetTradeRowIndex(m_SelectedTradeRow);
					if(IsDisplayedRow(m_DataGridView, idx))
						SelectRow(m_DataGridView, idx);
					else
						DeselectRow(m_DataGridView);
				}
				else
				{
					//רק אם זה הגעה ראשונה של העדכון, עושה גלילה למיקום של העדכון
					if (scrool)
					{
						ScrollToLastUpdate(m_DataGridView);
					}
				}
			}

			// The top and total grids are built after the lock is released, from the freshly
			// sorted main list.
			BindTopGridData();
			BindTotalGridData();
		}

		/// <summary>
		/// In Descending order the newest rows are first, so the first TopTradesNumber rows are
		/// taken. In any other order the walk starts from the end. With N = 5 and only 3 rows, 3
		/// rows are shown. Each copy gets 0, -1, -2 and so on as its second constructor argument.
		/// </summary>
		private void BindTopGridData()
		{
			using (TimedLock.Lock(m_DataGridView))
			{
				int counter = 0;
				m_TopTradeRowList.Clear();
				if (m_SortOrder == SortOrder.Descending)
				{
					//מוסיף לרשימה עיסקות עד שתגיע לכמות שהמשתמש ביקש
					for (int i = 0; i < m_TradeRowList.Count; i++)
					{
						if (m_TopTradeRowList.Count >= this.TopTradesNumber)
							break;

						int s = counter * -1;
						m_TopTradeRowList.Add(new TradeRow(m_TradeRowList[i].TradeInfo, s));
						counter++;
					}
				}
				else
				{
					//מוסיף לרשימה עיסקות עד שתגיע לכמות שהמשתמש ביקש
					for (int i = (m_TradeRowList.Count - 1); i >= 0; i--)
					{
						if (m_TopTradeRowList.Count >= this.TopTradesNumber)
							break;

						int s = counter * -1;
						m_TopTradeRowList.Add(new TradeRow(m_TradeRowList[i].TradeInfo, s));
						counter++;
					}
				}
				m_TopDataGridView.RowCount = m_TopTradeRowList.Count;
				m_TopDataGridView.Refresh();
			}
		}

		/// <summary>
		/// Sets one row once trades exist; it never lowers the count, which only ResetData does.
		/// </summary>
		private void BindTotalGridData()
		{
			using (TimedLock.Lock(m_DataGridView))
			{
				if (m_TradeRowList.Count > 0)
				{
					m_TotalGrid.RowCount = 1;
				}
				m_TotalGrid.Refresh();
			}
		}

		/// <summary>
		/// Re-creates the virtual rows with the same counts so new row template settings apply. The
		/// selection is found by object before clearing and reselected after re-sorting.
		/// </summary>
		private void RebuildRows()
		{
			using(TimedLock.Lock(m_DataGridView))
			{
				int allRows = m_DataGridView.Rows.Count;
				int topRows = m_TopDataGridView.Rows.Count;
				int idx = GetTradeRowIndex(m_SelectedTradeRow);

				m_DataGridView.Rows.Clear();
				m_TopDataGridView.Rows.Clear();

				m_DataGridView.RowCount = allRows;
				m_TopDataGridView.RowCount = topRows;

				SortTrades();
				SelectRow(m_DataGridView, idx);
				m_TopDataGridView.Refresh();
			}
		}

		/// <summary>
		/// Number of virtual rows for the main grid; 0 when there are no rows.
		/// </summary>
		private int GetRowsCount()
		{
			int result = 0;
			using (TimedLock.Lock(m_DataGridView))
			{
				if (m_TradeRowList.Count > 0)
				{
					result = m_TradeRowList.Count;
				}
			}
			return result;
		}

		/// <summary>
		/// Scrolls to where new trades appear: row 0 in Descending order, else the last row.
		/// Exceptions from setting the first displayed row are swallowed and give false.
		/// </summary>
		private bool ScrollToLastUpdate(DataGridView grid)
		{
			if(grid == null)
				return false;
			if(grid.RowCount > 0)
			{
				try
				{
					int idx = grid.RowCount - 1;
					if (m_SortOrder == SortOrder.Descending)
					{
						idx = 0;
					}
					grid.FirstDisplayedScrollingRowIndex = idx;
					return true;
				}
				catch
				{}
			}
			return false;
		}

		/// <summary>
		/// Returns false for an empty grid or an index past the end. An exception from setting
		/// FirstDisplayedScrollingRowIndex, such as for a negative index, is caught and also gives
		/// false.
		/// </summary>
		private bool ScrollToRow(int rowIndex)
		{
			using (TimedLock.Lock(m_DataGridView))
			{
				if (m_DataGridView.RowCount > 0 && m_DataGridView.RowCount > rowIndex)
				{
					try
					{
						m_DataGridView.FirstDisplayedScrollingRowIndex = rowIndex;
						return true;
					}
					catch
					{ }
				}
				return false;
			}
		}

		private bool ScrollToLastRow()
		{
			return ScrollToRow(m_DataGridView.RowCount - 1);
		}

		/// <summary>
		/// Scrolls the main grid to row 0; false when it has no rows.
		/// </summary>
		private bool ScroolToFirstRow()
		{
			return ScrollToRow(0);
		}
		
		/// <summary>
		/// Wraps each trade with AddTrade in list order; the caller sorts afterwards.
		/// </summary>
		private TradeRowList TradesToTradesRowList(TradeInfoExList tradeList)
		{
			TradeRowList newList = new TradeRowList();

			for (int i = 0; i < tradeList.Count; i++)
			{
				newList.AddTrade(tradeList[i]);
			}
			return newList;
		}
		
		/// <summary>
		/// Output is an item line, a header line with embedded newlines turned into "|", one line
		/// per main-grid row, then a blank line and the total row. Reading Value on a virtual-mode
		/// cell raises CellValueNeeded, so raw values are written, not formatted text. Commas are
		/// removed from values so they cannot split CSV fields. The row header column is not
		/// exported.
		/// </summary>
		private string DataToCSV()
		{
			StringBuilder sb= new StringBuilder();

			if (m_Item == null)
			{
				sb.Append("לא נבחר נייר");
			}
			else
			{
				sb.Append(string.Format("נתונים עבור {0}", m_Item));
			}
			sb.Append("\r\n");

			using (TimedLock.Lock(m_DataGridView))
			{
				DataGridViewColumnCollection columns = m_DataGridView.Columns;
				foreach(DataGridViewColumn c in columns)
				{
					string header = c.HeaderText.Replace("\n", "|");
					sb.Append(header);
					sb.Append(",");
				}
				sb.Append("\r\n");

				DataGridViewRowCollection rows = m_DataGridView.Rows;
				for (int i = 0; i < rows.Count;i++)
				{
					DataGridViewCellCollection cells = rows[i].Cells;
					for (int j = 0; j < cells.Count; j++)
					{
						string val = (cells[j].Value).ToString();
						if (val != string.Empty)
						{
							// Stage values are written as their labels and Jumbo flags as a label
							// or empty, instead of the enum and bool text.
							if (j == m_TradeStageIndex)
								val = TradeStageToString((TradeStage)cells[j].Value);
							if (j == m_JumboIndex)
							{
                if ((bool)cells[j].Value)
                {
                  val = "ג'מבו";
								}
                else
								{
									val = string.Empty;
								}
							}
							else
							{
							  val = val.Replace("\r\n", "|");
							  val = val.Replace("\n", "|");
							  val = val.Replace(",", "");
							}
						}
						sb.Append(val);
						sb.Append(",");
					}
					sb.Append("\r\n");
				}

				// The total row is written only when it is shown and has a row; its first column
				// becomes a label.
				if (m_TotalRow && m_TotalGrid.RowCount > 0)
				{
					sb.Append("\r\n");
					DataGridViewCellCollection totalcells = m_TotalGrid.Rows[0].Cells;
					for (int i = 0; i < totalcells.Count; i++)
					{
						string val = string.Empty;
						if (i == 0)
						{
							val = "סה\"כ";
						}
						else if(totalcells[i].Value != null)
						{
							val = (totalcells[i].Value).ToString();
						}
						val = val.Replace("\r\n", "|");
						val = val.Replace("\n", "|");
						val = val.Replace(",", "");
						sb.Append(val);
						sb.Append(",");
					}
					sb.Append("\r\n");
				}
			}
			return sb.ToString();
		}

		#region ICloneable Members

		/// <summary>
		/// Copies the display settings, then Item last, so the clone creates and registers its own
		/// trade client.
		/// </summary>
		public override object Clone()
		{
			TradesControl clone = base.Clone() as TradesControl;
			clone.TopTradesNumber = TopTradesNumber;
			clone.TotalRow = TotalRow;
			clone.GridAreaAppearance = GridAreaAppearance;
			clone.SortOrder = SortOrder;
			clone.TradeRowSortType = TradeRowSortType;
			clone.ColumnsWidths = ColumnsWidths;
			clone.Item = Item;
			return clone;
		}

		#endregion ICloneable Members

		#endregion Private Methods

		#region Event handlers

		/// <summary>
		/// אירוע המופעל כאשר המשתמש משנה את גודל הקונטיינר
		/// </summary>
		private void HandleSizeChanged(object sender, EventArgs e)
		{
			// Wired to the SizeChanged, FontChanged and VisibleChanged events, so the area heights
			// follow any layout change.
			SetAreaSize();
		}

		/// <summary>
		/// הפונקציה מתקנת את גודל אזור העליון במידה וצריך
		/// </summary>
		private void SetAreaSize()
		{
			// Sizes the top area first, then the total row at the bottom.
			SetTopGridAreaSize();
			SetTotalGridAreaSize();
		}

		/// <summary>
		/// Skipped while hidden or zero-sized. Height is the header height plus the tallest row
		/// times (RowCount + 2), with 22 used if no row height is measured. For a 20 px header, 18
		/// px rows and 5 rows: 20 + 18 * 7 = 146. The result is kept below the container height.
		/// Dock is released while measuring and restored to Fill before the splitter moves.
		/// </summary>
		private void SetTopGridAreaSize()
		{
			if (!Visible || Width == 0 || Height == 0)
				return;

			using (TimedLock.Lock(m_DataGridView))
			{
				int height = 0;
				if (m_TopDataGridView.RowCount <= 0)
				{
					m_AreaSplitContainer.Panel1Collapsed = true;
				}
				else
				{
					Rectangle rect = m_TopDataGridView.GetCellDisplayRectangle(-1, 0, false);
					int topGridHeadHeight = rect.Height;
					height = topGridHeadHeight;

					int rowsHeight = 0;

					//מחשב את גובה הכניסה הכי גבוהה
					m_TopDataGridView.Dock = DockStyle.None;
					for (int i = 0; i < m_TopDataGridView.RowCount; i++)
					{
						int h = m_TopDataGridView.GetRowDisplayRectangle(i, false).Height;
						if (h > rowsHeight)
						{
							rowsHeight = h;
						}
					}
					if (rowsHeight == 0)
					{
						rowsHeight = 22;
					}

					//לגובה של הגריד הוספה את מספר השורות כפול גובה השורה הגבוהה ביותר  
					if (rowsHeight > 0)
					{
						height += (rowsHeight * (m_TopDataGridView.RowCount + 2));
					}
				}

				//מוודא שגובה הגריד לא עולה על גובה האונטיינר
				if (height >= m_AreaSplitContainer.Height)
				{
					height = m_AreaSplitContainer.Height - 1;
				}
				if (height < 0)
				{
					height = 0;
				}

				//מבצע את שינוי הגובה לאזור
				m_TopDataGridView.Dock = DockStyle.Fill;
				// Setting SplitterDistance below Panel1MinSize of 40 or past the container throws,
				// for example when there are no rows and height is 0; the exception is ignored and
				// the splitter stays where it was.
				try
				{
					m_AreaSplitContainer.SplitterDistance = height;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Only when the total row is shown and has a row. The row height is the font height of "8"
		/// (factor 1), and the main splitter leaves exactly that height at the bottom; layout
		/// exceptions are ignored.
		/// </summary>
		private void SetTotalGridAreaSize()
		{
			if (TotalRow && m_TotalGrid.RowCount > 0)
			{
				try
				{
					Size textSize = TextRenderer.MeasureText("8", m_TotalGrid.Font);
					double factor = 1;
					int rowHeight = (int)(textSize.Height * factor);
					m_TotalGrid.Rows[0].Height = rowHeight;
					m_MainSplitContainer.SplitterDistance = m_MainSplitContainer.Height - rowHeight;
					m_TotalGrid.FirstDisplayedScrollingRowIndex = m_TotalGrid.RowCount - 1;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Makes the drop-down button's text and image match the saved appearance; any value other
		/// than All and TopAreal shows the main-only choice.
		/// </summary>
		private void SetAriaAppearanceToolStrip()
		{
			switch (GridAreaAppearance)
			{
				case AreaAppearance.All:
					AriaAppearanceToolStrip.Text = ShowAllToolStrip.Text;
					AriaAppearanceToolStrip.Image = ShowAllToolStrip.Image;
					break;
				case AreaAppearance.TopAreal:
					AriaAppearanceToolStrip.Text = ShowLastToolStrip.Text;
					AriaAppearanceToolStrip.Image = ShowLastToolStrip.Image;
					break;
				default:
					AriaAppearanceToolStrip.Text = ShowMainToolStrip.Text;
					AriaAppearanceToolStrip.Image = ShowMainToolStrip.Image;
					break;
			}
		}

		/// <summary>
		/// Any clicked item other than the first two is treated as the main-only choice.
		/// </summary>
		private void AriaAppearanceToolStrip_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == ShowAllToolStrip)
			{
				this.GridAreaAppearance = AreaAppearance.All;
				AriaAppearanceToolStrip.Text = ShowAllToolStrip.Text;
				AriaAppearanceToolStrip.Image = ShowAllToolStrip.Image;
			}
			else if (e.ClickedItem == ShowLastToolStrip)
			{
				this.GridAreaAppearance = AreaAppearance.TopAreal;
				AriaAppearanceToolStrip.Text = ShowLastToolStrip.Text;
				AriaAppearanceToolStrip.Image = ShowLastToolStrip.Image;
			}
			else
			{
				this.GridAreaAppearance = AreaAppearance.BottomArea;
				AriaAppearanceToolStrip.Text = ShowMainToolStrip.Text;
				AriaAppearanceToolStrip.Image = ShowMainToolStrip.Image;
			}
		}
		
		private void Handlem_ExportToExcelToolStripClick(object sender, EventArgs e)
		{
			ExportToExcel();
		}

		/// <summary>
		/// Cancelling the dialog does nothing. Saving into the application's own directory is
		/// refused with a message. The CSV is written with Encoding.Default, and on success
		/// Process.Start opens the file with its associated program.
		/// </summary>
		public void ExportToExcel()
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.DefaultExt = "csv";
			sfd.Filter = "Object File(*.csv)|*.csv";
			sfd.FileName = this.ExcelFileName;

			if (sfd.ShowDialog() != DialogResult.OK)
				return;

			string name = sfd.FileName;

			if (AceFile.Instance.IsSysPath(name))
			{
				string msg = "לא ניתן לשמור קבצים למחיצת " + AceFile.Instance.RunDir;
				AceMessageBox.Show(MziGui.Application.Caption, msg);
				return;
			}

			string csv = this.DataToCSV();
			if (AceFile.Instance.TryWriteUserFile(null, name, csv, Encoding.Default) == false)
			{
				AceMessageBox.Show("עסקאות", "לא ניתן לכתוב לקובץ " + name);
				Logger.WriteError("Trades: fail to write file {0}", name);
				return;
			}

			Process.Start(name);
		}
		
		/// <summary>
		/// Columns are added in the same order as the index constants above, with widths in
		/// multiples of the width of "8". The first two columns are frozen so time and rate stay
		/// visible while scrolling sideways. The same handlers serve all three grids and tell them
		/// apart by sender.
		/// </summary>
		private void InitTable(DataGridView grid)
		{
			Size textSize = TextRenderer.MeasureText("8", grid.Font);
			int toStrLen = textSize.Width;

			grid.Columns.Clear();

			DataGridViewTextBoxColumn TradeTime = new DataGridViewTextBoxColumn();
			TradeTime.Name = "TradeTime";
			TradeTime.HeaderText = "זמן";
			TradeTime.Width = 5 * toStrLen;
		  TradeTime.Frozen = true;
			grid.Columns.Add(TradeTime);

		  DataGridViewTextBoxColumn Rate = new DataGridViewTextBoxColumn();
		  Rate.Name = "Rate";
		  Rate.HeaderText = "שער";
		  Rate.Width = 5 * toStrLen;
		  Rate.Frozen = true;
		  grid.Columns.Add(Rate);

			DataGridViewTextBoxColumn col4 = new DataGridViewTextBoxColumn();
			col4.HeaderText = "כמות";
			col4.Name = "TradeVolume";
			col4.Width = 5 * toStrLen;
			grid.Columns.Add(col4);

			DataGridViewTextBoxColumn col5 = new DataGridViewTextBoxColumn();
			col5.HeaderText = "תמורה";
			col5.Name = "TradeExVolume";
			col5.Width = 5 * toStrLen;
			grid.Columns.Add(col5);

			DataGridViewTextBoxColumn col7 = new DataGridViewTextBoxColumn();
			col7.HeaderText = "שינוי\nמבסיס";
			col7.Name = "RateChange";
			col7.Width = 5 * toStrLen;
			grid.Columns.Add(col7);
			
			DataGridViewTextBoxColumn col6 = new DataGridViewTextBoxColumn();
			col6.HeaderText = "שינוי\nבנקודות";
			col6.Name = "RateChangePoints";
			col6.Width = 5 * toStrLen;
			grid.Columns.Add(col6);
			
			DataGridViewTextBoxColumn col9 = new DataGridViewTextBoxColumn();
			col9.HeaderText = "שינוי\nמקודם";
			col9.Name = "PrevRateChange";
			col9.Width = 5 * toStrLen;
			grid.Columns.Add(col9);
			
			DataGridViewTextBoxColumn col8 = new DataGridViewTextBoxColumn();
			col8.HeaderText = "שינוי נק\nמקודם";
			col8.Name = "PrevRateChangePoints";
			col8.Width = 6 * toStrLen;
			grid.Columns.Add(col8);
			
		  DataGridViewTextBoxColumn col10 = new DataGridViewTextBoxColumn();
		  col10.HeaderText = "עיסקות";
		  col10.Name = "Trades";
		  col10.Width = 5 * toStrLen;
		  grid.Columns.Add(col10);

			DataGridViewTextBoxColumn col11 = new DataGridViewTextBoxColumn();
			col11.HeaderText = "שלב\nמסחר";
			col11.Name = "TradeStage";
			col11.Width = 5 * toStrLen;
			grid.Columns.Add(col11);

			DataGridViewTextBoxColumn col12 = new DataGridViewTextBoxColumn();
			col12.HeaderText = "מתואמת";
			col12.Name = "Jumbo";
			col12.Width = 5 * toStrLen;
			grid.Columns.Add(col12);

			grid.RowCount = 0;
			grid.RowTemplate.Height = m_RowHeight;
			grid.CellValueNeeded += new DataGridViewCellValueEventHandler(HandleCellValueNeeded);
			grid.CellPainting += new DataGridViewCellPaintingEventHandler(HandleCellPainting);
			grid.SelectionChanged += new EventHandler(HandleSelectionChanged);

			grid.Scroll += new ScrollEventHandler(grid_Scroll);
		}

		/// <summary>
		/// Clears the selection once no selected row is on screen; the for header tests each
		/// selected row and stops at the first visible one.
		/// </summary>
		void grid_Scroll(object sender, ScrollEventArgs e)
		{
			DataGridView grid = sender as DataGridView;
			if(grid == null || grid.RowCount == 0 || grid.SelectedRows.Count == 0)
				return;

			bool displayed = false;
			for(int i = 0; i < grid.SelectedRows.Count && !displayed; displayed = IsDisplayedRow(grid, grid.SelectedRows[i].Index), i++) ;

			if(!displayed)
				DeselectRow(grid);
		}

		/// <summary>
		/// Uses the first displayed row of the given grid and the displayed row count of the main
		/// grid to set the visible range.
		/// </summary>
		private bool IsDisplayedRow(DataGridView grid, int rowidx)
		{
			if(grid == null || grid.RowCount == 0)
				return false;

			int first = grid.FirstDisplayedScrollingRowIndex;
			int last = first + m_DataGridView.DisplayedRowCount(true) - 1;

			return (rowidx >= first && rowidx <= last);
		}
		
		/// <summary>
		/// Also forgets the stored selected trade, so BindData stops trying to reselect it.
		/// </summary>
		private void DeselectRow(DataGridView grid)
		{
			foreach(DataGridViewCell c in grid.SelectedCells)
			  c.Selected = false;

			m_SelectedTradeRow = null;
		}

		/// <summary>
		/// Out-of-range indexes, including the -1 from GetTradeRowIndex for no selection, are
		/// ignored.
		/// </summary>
		private void SelectRow(DataGridView grid, int idx)
		{
			if(0 <= idx && idx < grid.Rows.Count)
				grid.Rows[idx].Selected = true;
		}
		
		/// <summary>
		/// Ignores the total grid. Otherwise it makes the whole row selected and stores the
		/// TradeRow found at that index in the main row list.
		/// </summary>
		private void HandleSelectionChanged(object sender, EventArgs e)
		{
			DataGridView grid = sender as DataGridView;
			if(grid == null || grid.SelectedCells.Count == 0)
				return;
			
			if(grid == m_TotalGrid)
				return;

			int idx = grid.SelectedCells[0].RowIndex;
			if(!(0 <= idx && idx < grid.Rows.Count))
				return;

			grid.Rows[idx].Selected = true;
			m_SelectedTradeRow = this.GetRowData(idx, false);
		}
		
		/// <summary>
		/// Cycles None to Ascending to Descending to None.
		/// </summary>
		private SortOrder GetNextSortOrder(SortOrder order)
		{
			SortOrder sortOrder = SortOrder.None;

			if (order == SortOrder.Ascending)
			{
				sortOrder = SortOrder.Descending;
			}
			else if (order == SortOrder.None)
			{
				sortOrder = SortOrder.Ascending;
			}
			return sortOrder;
		}

		/// <summary>
		/// Maps a column index to its sort field; any unknown index, like the time column, gives
		/// TradeTime.
		/// </summary>
		private TradeRowSortType GetSortType(int columnIndex)
		{
			TradeRowSortType result = TradeRowSortType.TradeTime;
			switch (columnIndex)
			{
				case m_LastTradeIndex:
					result = TradeRowSortType.LastTrade;
					break;
				case m_RateIndex:
					result = TradeRowSortType.Rate;
					break;
				case m_TradeVolumeIndex:
					result = TradeRowSortType.TradeVolume;
					break;
				case m_TradeExVolumeIndex:
					result = TradeRowSortType.TradeExVolume;
					break;
				case m_RateChangeIndex:
					result = TradeRowSortType.RateChange;
					break;
				case m_RateChangePointsIndex:
					result = TradeRowSortType.RateChangePoints;
					break;
				case m_PrevRateChangeIndex:
					result = TradeRowSortType.PrevRateChange;
					break;
				case m_PrevRateChangePointsIndex:
					result = TradeRowSortType.PrevRateChangePoints;
					break;
				case m_TradesIndex:
					result = TradeRowSortType.Trades;
					break;
				case m_TradeStageIndex:
					result = TradeRowSortType.TradeStage;
					break;
				case m_JumboIndex:
					result = TradeRowSortType.Jumbo;
					break;
			}
			return result;
		}

		/// <summary>
		/// A click on a new column starts from None, so the first click sorts Ascending; clicks on
		/// the same column keep cycling. Fields are set directly, bypassing the property setters
		/// and their OnPropertyChanged call. The view then returns to the top.
		/// </summary>
		private void m_DataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if(e.Button != MouseButtons.Left)
				return;

			TradeRowSortType tmpSortType = GetSortType(e.ColumnIndex);
			if (tmpSortType != m_TradeRowSortType)
			{
				m_SortOrder = SortOrder.None;
			}
			m_TradeRowSortType = tmpSortType;

			m_SortOrder = GetNextSortOrder(m_SortOrder);
			this.SortTrades();

			if (m_DataGridView.RowCount > 0)
			{
				m_DataGridView.FirstDisplayedScrollingRowIndex = 0;
			}
		}

		/// <summary>
		/// SortOrder None means natural order, which is Ascending by LastTrade.
		/// </summary>
		private void SortTrades()
		{
			using (TimedLock.Lock(m_DataGridView))
			{
				if (m_SortOrder == SortOrder.None)
				{
					m_TradeRowList.Sort(SortOrder.Ascending, TradeRowSortType.LastTrade);
				}
				else
				{
					m_TradeRowList.Sort(m_SortOrder, m_TradeRowSortType);
				}
				m_DataGridView.Refresh();
			}
		}

		/// <summary>
		/// "v" for Descending, "^" for Ascending and empty otherwise, the same marks
		/// HandleColumnHeaderCellPainting puts in front of the sorted header.
		/// </summary>
		private string GetSortOrderChar()
		{
			string c = string.Empty;
			if (m_SortOrder == SortOrder.Descending)
			{
				c = "v";
			}
			else if (m_SortOrder == SortOrder.Ascending)
			{
				c = "^";
			}
			return c;
		}

		/// <summary>
		/// Returns to natural order and time as the sort field without notifying OnPropertyChanged.
		/// </summary>
		public void ResetSort()
		{
			m_SortOrder = SortOrder.None;
			m_TradeRowSortType = TradeRowSortType.TradeTime;
			SortTrades();
		}

		/// <summary>
		/// Reads from the top or main row list and returns null for an index outside it.
		/// </summary>
		private TradeRow GetRowData(int rowIndex, bool isTopGrid)
		{
			TradeRow result = null;
			using (TimedLock.Lock(m_DataGridView))
			{
				TradeRowList tradeRowList = m_TradeRowList;
				if (isTopGrid)
				{
					tradeRowList = m_TopTradeRowList;
				}
				if (tradeRowList == null || rowIndex < 0 || rowIndex >= tradeRowList.Count)
					return null;
				result = tradeRowList[rowIndex];
			}
			return result;
		}

		/// <summary>
		/// Returns -1 for a null row or one no longer in the main list.
		/// </summary>
		private int GetTradeRowIndex(TradeRow tradeRow)
		{
			using (TimedLock.Lock(m_DataGridView))
			{
				if (tradeRow == null)
					return -1;
				return m_TradeRowList.IndexOf(tradeRow);
			}
		}
		#endregion // Event handlers

		#region TradeClient
		/// <summary>
		/// Starts with an empty value, fills it from TradeClient.TotalTrade when present, and
		/// leaves columns not listed here blank. The trades column shows TotalTrade.Trades minus
		/// one.
		/// </summary>
		void HandleCellTotalValueNeeded(DataGridView grid, DataGridViewCellValueEventArgs e)
		{
			e.Value = "";

			TradeInfo ti = null;
			using(TimedLock.Lock(m_DataGridView))
			{
				if(TradeClient == null || TradeClient.TotalTrade == null)
					return;

				ti = TradeClient.TotalTrade;
			}

			switch (e.ColumnIndex)
			{
				case m_TradeVolumeIndex:
					e.Value = ti.Volume;
					break;
				case m_TradeExVolumeIndex:
					e.Value = ti.ExVolume;
					break;
				case m_TradesIndex:
					e.Value = (ti.Trades - 1);
					break;
				case m_JumboIndex:
					e.Value = ti.RateChange;
					break;
				case m_TradeStageIndex:
				default:
					break;
			}
		}

		/// <summary>
		/// Total-grid requests go to HandleCellTotalValueNeeded. A missing row or an empty trade
		/// list gives an empty cell. With base_ti set, points change is Rate - base_ti.Rate.
		/// Without it, the base is derived from the fractional change: Rate 110 and RateChange 0.10
		/// give 110 - 110 / 1.10 = 10. The previous-points column uses PrevRateChange the same way.
		/// </summary>
		void HandleCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			DataGridView grid = sender as DataGridView;
			if(grid == null)
				return;

			TradeRow row = null;
			using (TimedLock.Lock(m_DataGridView))
			{
				bool isTopGrid = grid == m_TopDataGridView;
				bool isTotalGrid = grid == m_TotalGrid;

				if(isTotalGrid)
				{
					HandleCellTotalValueNeeded(grid, e);
					return;
				}
				
				row = GetRowData(e.RowIndex, isTopGrid);
				if (m_TradesList == null)
					return;
				if (row == null || m_TradesList.Count == 0)
				{
					e.Value = string.Empty;
					return;
				}
			}

			switch (e.ColumnIndex)
			{
				case m_LastTradeIndex:
					e.Value = row.LastTrade;
					break;
				case m_TradeTimeIndex:
					e.Value = row.TradeTime;
					break;
				case m_RateIndex:
					e.Value = row.Rate;
					break;
				case m_TradeVolumeIndex:
					e.Value = row.TradeVolume;
					break;
				case m_TradeExVolumeIndex:
					e.Value = row.TradeExVolume;
					break;
				case m_RateChangeIndex:
					e.Value = row.RateChange;
					break;
				case m_RateChangePointsIndex:
					if(null != base_ti)
					  e.Value = row.Rate - base_ti.Rate;
					else
					  e.Value = row.Rate - (row.Rate/(1 + row.RateChange));
					break;
				case m_PrevRateChangeIndex:
					e.Value = row.PrevRateChange;
					break;
				case m_PrevRateChangePointsIndex:
					e.Value = row.Rate - (row.Rate/(1 + row.PrevRateChange));
					break;
				case m_TradesIndex:
					e.Value = row.Trades;
					break;
				case m_TradeStageIndex:
					e.Value = row.TradeStage;
					break;
				case m_JumboIndex:
					e.Value = row.Jumbo;
					break;
				default:
					e.Value = string.Empty;
					break;
			}
		}
		#endregion

		#region HandleCellPainting
		/// <summary>
		/// הפונקציה מחפשת את הסגנון הגרפי של התא
		/// </summary>
		private DrawStyle getCellDrawStyle(DataGridViewCellPaintingEventArgs e, bool isTopGrid)
		{
			// Unselected overload, used for header cells.
			return getCellDrawStyle(e, false, isTopGrid); 
		}

		/// <summary>
		/// הפונקציה מחפשת את הסגנון הגרפי של התא
		/// </summary>
		private DrawStyle getCellDrawStyle(DataGridViewCellPaintingEventArgs e, bool selected, bool isTopGrid)
		{
			if (e.RowIndex < 0)
			{
				string key = "ColumnHeader";
				key += e.ColumnIndex % 2 != 0 ? "2" : "";
				string hornKey = "";
				if (isTopGrid == false && this.m_TradeRowSortType == this.GetSortType(e.ColumnIndex))
				{
					if (this.m_SortOrder == SortOrder.Descending)
					{
						hornKey = "SortDesc";
					}
					else if (this.m_SortOrder == SortOrder.Ascending)
					{
						hornKey = "SortAsc";
					}
				}
				return GetDrawStyle(key, hornKey);
			}
			string rowKey = e.RowIndex % 2 != 0 ? "2" : "";
			if (e.ColumnIndex < 0 && selected == false)
			{
				return GetDrawStyle("RowHeader" + rowKey);
			}

			bool total = isTopGrid == false && m_TradeRowList.Count == e.RowIndex;
			string k = "Data" + rowKey;
			if (selected)
				k = "Selected";
			else if (total)
				k = "Total";
			string hornKey2 = "";
			TradeRow row = GetRowData(e.RowIndex, isTopGrid);
			if (row != null)
			{
				switch (e.ColumnIndex)
				{
					case m_RateIndex:
					case m_RateChangeIndex:
					case m_RateChangePointsIndex:
					case m_PrevRateChangeIndex:
					case m_PrevRateChangePointsIndex:
						{
							double v = row.RateChange;
							if (e.ColumnIndex == m_PrevRateChangeIndex || e.ColumnIndex == m_PrevRateChangePointsIndex)
							{
								v = row.PrevRateChange;
							}

							if (v < 0.0)
							{
								hornKey2 = "Down";
							}
							else if (v > 0.0)
							{
								hornKey2 = "Up";
							}
							break;
						}
					default:
						break;
				}
			}
			return GetDrawStyle(k, hornKey2);
		}

		/// <summary>
		/// Turns a pixel width into a count of "8"-wide characters, rounded up: 50 px with 7 px
		/// characters gives ceil(7.14) = 8.
		/// </summary>
		private int PixelsToStringLen(Graphics g, int w)
		{
			SizeF size = g.MeasureString("8", this.Font);
			return Convert.ToInt32(Math.Ceiling(w/size.Width));
		}

		/// <summary>
		/// Paints with the "TotalRow" style; the row header shows a label and every other value
		/// goes through the number formatter. Setting Handled stops the grid drawing the cell
		/// again.
		/// </summary>
		private void HandleTotalRowCellPainting(DataGridView grid, DataGridViewCellPaintingEventArgs e, bool selected)
		{
			DrawStyle totalStyle = GetDrawStyle("TotalRow");
			e.CellStyle.BackColor = totalStyle.BackColor;
			e.CellStyle.ForeColor = totalStyle.ForeColor;
			e.CellStyle.Font = totalStyle.Font;

			string str = string.Empty;

			DrawStyle gridStyle = GetDrawStyle("GridLines");
			using (Brush gridLinesBrush = new SolidBrush(gridStyle.BackColor))
			using (Brush bgBrush = new SolidBrush(e.CellStyle.BackColor))
			using (Brush forBrush = new SolidBrush(e.CellStyle.ForeColor))
			using (Pen pen = new Pen(gridLinesBrush, 2))
			{
				e.Graphics.FillRectangle(bgBrush, e.CellBounds);
				if (AceBase.ApplicationOptions.ShowGridLines())
				{
					e.Graphics.DrawRectangle(pen, e.CellBounds);
				}

				StringFormat sf = new StringFormat(StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				if (e.ColumnIndex == m_LastTradeIndex)
				{
					str = "סה\"כ";
				}
				else
				{
					if (e.Value == null)
					{
						str = string.Empty;
					}
					else
					{
						str = GetFormattedValue(m_NumberFormatter, e.Value, PixelsToStringLen(e.Graphics, e.CellBounds.Width));
					}
				}

				AceSkinManager.DrawTextWithStyle(e.Graphics, str, e.CellBounds, null, totalStyle, RightToLeft.No, ContentAlignment.MiddleRight);

				e.Handled = true;
			}
		}

		/// <summary>
		/// Header cells and the total grid are delegated. The row header cell shows the row's
		/// LastTrade value. Colors start from the control and are overridden by the skin style. The
		/// last column gets a left border line. Grid lines are drawn when the application option is
		/// on, and Handled stops the default painting.
		/// </summary>
		private void HandleCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			DataGridView grid = sender as DataGridView;
			if(grid == null)
				return;

			bool isTopGrid = grid == m_TopDataGridView;
			bool isTotalGrid = grid == m_TotalGrid;

			bool selected = (e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected;
			if (e.RowIndex < 0)
			{
				HandleColumnHeaderCellPainting(sender, e, isTopGrid);
				return;
			}

			if(isTotalGrid)
			{
				HandleTotalRowCellPainting(grid, e, selected);
				return;
			}

			object value = e.Value;
			if (e.ColumnIndex < 0)
			{
				TradeRow row = GetRowData(e.RowIndex, isTopGrid);
				if(row != null)
					value = row.LastTrade;
			}

			//defaults
			e.CellStyle.BackColor = this.BackColor;
			e.CellStyle.ForeColor = this.ForeColor;
			e.CellStyle.Font = this.Font;

			DrawStyle drawStyle = getCellDrawStyle(e, selected, isTopGrid);
			DrawStyle gridStyle = GetDrawStyle("GridLines");

			if (drawStyle != null)
			{
			  e.CellStyle.ForeColor = drawStyle.ForeColor;
			  e.CellStyle.BackColor = drawStyle.BackColor;
			  e.CellStyle.Font = drawStyle.Font;
			}

			string str = GetFormattedValue(value, e.ColumnIndex, PixelsToStringLen(e.Graphics, e.CellBounds.Width), isTopGrid);

			using (Brush gridLinesBrush = new SolidBrush(gridStyle.ForeColor))
			using (Brush bgBrush = new SolidBrush(e.CellStyle.BackColor))
			using (Brush forBrush = new SolidBrush(e.CellStyle.ForeColor))
			using (Pen pen = new Pen(gridLinesBrush))
			{
				e.Graphics.FillRectangle(bgBrush, e.CellBounds);
				if (e.ColumnIndex == grid.ColumnCount - 1)
				{
					pen.Width = 1.0f;
					e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Left, e.CellBounds.Bottom);
				}

				StringFormat sf = new StringFormat(StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoWrap |  StringFormatFlags.NoClip);
				sf.Alignment = StringAlignment.Near;
				if (e.ColumnIndex < 0)
				{
					sf.Alignment = StringAlignment.Center;
				}
				sf.LineAlignment = StringAlignment.Center;

				AceSkinManager.DrawTextWithStyle(e.Graphics, str, e.CellBounds, null, drawStyle, RightToLeft.No, ContentAlignment.MiddleRight);
				
				if (AceBase.ApplicationOptions.ShowGridLines())
				{
					e.Graphics.DrawRectangle(pen, e.CellBounds);
				}
				
				e.Handled = true;
			}
		}

		/// <summary>
		/// Styles and draws a header cell; in the main grid the sorted column's text gets "v " or
		/// "^ " in front. Without grid lines only a bottom line is drawn under the header.
		/// </summary>
		private void HandleColumnHeaderCellPainting(object sender, DataGridViewCellPaintingEventArgs e, bool isTopGrid)
		{
			DrawStyle drawStyle = getCellDrawStyle(e, isTopGrid);
			e.CellStyle.BackColor = drawStyle.BackColor;
			e.CellStyle.ForeColor = drawStyle.ForeColor;
			e.CellStyle.Font = drawStyle.Font;
			
			DataGridView grid = sender as DataGridView;
			if(grid == null)
				return;
			string strVal = string.Empty;
			if (e.ColumnIndex >= 0)
			{
				strVal = grid.Columns[e.ColumnIndex].HeaderText;
			}
			if ( isTopGrid == false && this.m_TradeRowSortType == this.GetSortType(e.ColumnIndex))
			{
				if (m_SortOrder == SortOrder.Descending)
				{
					strVal = "v " + strVal;
				}
				else if (m_SortOrder == SortOrder.Ascending)
				{
					strVal = "^ " + strVal;
				}
			}

			DrawStyle gridStyle = GetDrawStyle("GridLines");
			using (Brush gridLinesBrush = new SolidBrush(gridStyle.ForeColor))
			using (Brush bgBrush = new SolidBrush(e.CellStyle.BackColor))
			using (Brush forBrush = new SolidBrush(e.CellStyle.ForeColor))
			using (Pen pen = new Pen(gridLinesBrush))
			{
				e.Graphics.FillRectangle(bgBrush, e.CellBounds);
				StringFormat sf = new StringFormat(StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(strVal, e.CellStyle.Font, forBrush, e.CellBounds, sf);
				if (AceBase.ApplicationOptions.ShowGridLines())
				{
					e.Graphics.DrawRectangle(pen, e.CellBounds);
				}
				else
				{
					e.Graphics.DrawLine(pen, e.CellBounds.X, e.CellBounds.Y + e.CellBounds.Height - 1,
						e.CellBounds.X + e.CellBounds.Width, e.CellBounds.Y + e.CellBounds.Height - 1);
				}
				e.Handled = true;
			}
		}
		#endregion HandleCellPainting

		#region GridColumnWidthChanged

		#region Menu handling - system-like commands

		/// <summary>
		/// Maps menu command names to handlers; unknown commands go to the base class.
		/// </summary>
		public override void MenuClick(string component, string cmd, string parm)
		{
			switch (cmd)
			{
				case "TotalRowCommandClick": TotalRowCommandClick(); break;
				case "AreaAppearanceAllCommandClick": AreaAppearanceAllCommandClick(); break;
				case "AreaAppearanceTopArealCommandClick": AreaAppearanceTopArealCommandClick(); break;
				case "AreaAppearanceBottomAreaCommandClick": AreaAppearanceBottomAreaCommandClick(); break;
				case "ExcelExportCommandClick": ExcelExportCommandClick(); break;
				case "RealTradesCommand": RealTradesCommandClick(); break;
				default: base.MenuClick(component, cmd, parm); break;
			}
		}

		bool IsAreaAll { get { return this.GridAreaAppearance == AreaAppearance.All; } }
		bool IsAreaTop { get { return this.GridAreaAppearance == AreaAppearance.TopAreal; } }
		bool IsAreaButtom { get { return this.GridAreaAppearance == AreaAppearance.BottomArea; } }

		private void TotalRowCommandClick()
		{
			this.TotalRow = !this.TotalRow;
		}

		private void RealTradesCommandClick()
		{
			this.RealTradesOnly = !this.RealTradesOnly;
		}

		private void AreaAppearanceAllCommandClick()
		{
			this.GridAreaAppearance = AreaAppearance.All;
			AriaAppearanceToolStrip.Text = ShowAllToolStrip.Text;
		}

		private void AreaAppearanceTopArealCommandClick()
		{
			this.GridAreaAppearance = AreaAppearance.TopAreal;
			AriaAppearanceToolStrip.Text = ShowLastToolStrip.Text;
		}

		private void AreaAppearanceBottomAreaCommandClick()
		{
			this.GridAreaAppearance = AreaAppearance.BottomArea;
			AriaAppearanceToolStrip.Text = ShowMainToolStrip.Text;
		}

		private void ExcelExportCommandClick()
		{
			ExportToExcel();
		}
		#endregion

		/// <summary>
		/// Copies a column width change to all three grids. SetGridColWidth only assigns when the
		/// width differs, which stops the ColumnWidthChanged events they raise from bouncing back
		/// forever.
		/// </summary>
		private void GridColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			SetGridColWidth(m_DataGridView, e.Column.Index, e.Column.Width);
			SetGridColWidth(m_TopDataGridView, e.Column.Index, e.Column.Width);
			SetGridColWidth(m_TotalGrid, e.Column.Index, e.Column.Width);
		}

		private void SetGridColWidth(DataGridView grid, int colIdx, int w)
		{
			if(grid == null || colIdx < 0 || colIdx >= grid.ColumnCount)
				return;
			
			if(grid.Columns[colIdx].Width != w)
				grid.Columns[colIdx].Width = w;
		}

		#endregion

		#region GridRowHeadersWidthChanged
		/// <summary>
		/// Keeps the row header width equal in all three grids; each assignment is skipped when
		/// already equal, for the same loop-stopping reason.
		/// </summary>
		private void GridRowHeadersWidthChanged(object sender, EventArgs e)
		{
			DataGridView grid = sender as DataGridView;
			if(grid == null)
				return;

			if (m_TopDataGridView.RowHeadersWidth != grid.RowHeadersWidth)
				m_TopDataGridView.RowHeadersWidth = grid.RowHeadersWidth;

			if (m_DataGridView.RowHeadersWidth != grid.RowHeadersWidth)
				m_DataGridView.RowHeadersWidth = grid.RowHeadersWidth;
			
			if (m_TotalGrid.RowHeadersWidth != grid.RowHeadersWidth)
				m_TotalGrid.RowHeadersWidth = grid.RowHeadersWidth;
		}
		#endregion

		#region Set scrollbars
		/// <summary>
		/// Frozen columns cannot be the first scrolling column, so they are skipped; indexes past
		/// the end return early and other exceptions are ignored.
		/// </summary>
		private void SetGridScrollingColumnIndex(DataGridView grid, int idx)
		{
			try
			{
				if(grid == null || grid.ColumnCount <= idx)
					return;
				
				if(!grid.Columns[idx].Frozen)
					grid.FirstDisplayedScrollingColumnIndex = idx;
			}
			catch { }
		}
		
		/// <summary>
		/// Mirrors the main grid's horizontal position onto the total and top grids.
		/// </summary>
		private void m_DataGridView_Scroll(object sender, ScrollEventArgs e)
		{
			int idx = m_DataGridView.FirstDisplayedScrollingColumnIndex;
			SetGridScrollingColumnIndex(m_TotalGrid, idx);
			SetGridScrollingColumnIndex(m_TopDataGridView, idx);
		}

		/// <summary>
		/// Mirrors the top grid's horizontal position onto the total and main grids.
		/// </summary>
		private void m_TopDataGridView_Scroll(object sender, ScrollEventArgs e)
		{
			int idx = m_TopDataGridView.FirstDisplayedScrollingColumnIndex;
			SetGridScrollingColumnIndex(m_TotalGrid, idx);
			SetGridScrollingColumnIndex(m_DataGridView, idx);
		}
		#endregion
		#region ILanralinTradeUser Members

		/// <summary>
		/// Swapping clients unregisters the old one from the core before the new one is registered.
		/// The new client first gets the control's current activation state.
		/// </summary>
		public LanralinTradeClient TradeClient
		{
			get { return m_TradeClient; }
			private set
			{
				if(m_TradeClient == value)
					return;
				
				if(m_TradeClient != null)
					CoreClient.UnRegisterLanralinTradeClient(m_TradeClient);

				m_TradeClient = value;

				if(m_TradeClient != null)
				{
					m_TradeClient.Active = m_Active;
					CoreClient.RegisterLanralinTradeClient(m_TradeClient);
				}
			}
		}

		/// <summary>
		/// Stores the state and passes it to the current client, if any.
		/// </summary>
		private bool Active
		{
			get{ return m_Active; }
			set
			{
				m_Active = value;
				if(m_TradeClient != null)
					m_TradeClient.Active = m_Active;
			}
		}
		/// <summary>
		/// Called by the trade client; it only sets flags under the lock, and HandleGuiTimer does
		/// the binding. TotalRefresh is ORed in so a later partial update cannot cancel a pending
		/// full rebuild. Only the first update after an item change is bound at once.
		/// </summary>
		public void OnDataUpdate(TradeInfoExList updates, bool TotalRefresh)
		{
			using (TimedLock.Lock(m_DataGridView))
			{
				m_TradesChanged = true;
				m_TotalRefresh = m_TotalRefresh || TotalRefresh;
				if (m_MainItemFirstChanged)
				{
					m_MainItemFirstChanged = false;
					HandleDataUpdate();
				}
			}
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TradesControl));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
      this.m_DataGridView = new AceDataGridView();
      this.m_AreaSplitContainer = new System.Windows.Forms.SplitContainer();
      this.m_TopDataGridView = new AceDataGridView();
      this.m_AppearanceToolBar = new AceToolBar();
      this.AriaAppearanceToolStrip = new System.Windows.Forms.ToolStripDropDownButton();
      this.ShowAllToolStrip = new System.Windows.Forms.ToolStripMenuItem();
      this.ShowLastToolStrip = new System.Windows.Forms.ToolStripMenuItem();
      this.ShowMainToolStrip = new System.Windows.Forms.ToolStripMenuItem();
      this.m_ExportToExcelToolStrip = new System.Windows.Forms.ToolStripButton();
      this.m_MainSplitContainer = new System.Windows.Forms.SplitContainer();
      this.m_TotalGrid = new AceDataGridView();
      ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_AreaSplitContainer)).BeginInit();
      this.m_AreaSplitContainer.Panel1.SuspendLayout();
      this.m_AreaSplitContainer.Panel2.SuspendLayout();
      this.m_AreaSplitContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_TopDataGridView)).BeginInit();
      this.m_AppearanceToolBar.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_MainSplitContainer)).BeginInit();
      this.m_MainSplitContainer.Panel1.SuspendLayout();
      this.m_MainSplitContainer.Panel2.SuspendLayout();
      this.m_MainSplitContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_TotalGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // m_DataGridView
      // 
      this.m_DataGridView.AllowUserToAddRows = false;
      this.m_DataGridView.AllowUserToDeleteRows = false;
      this.m_DataGridView.AllowUserToResizeRows = false;
      this.m_DataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_DataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
      this.m_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.m_DataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_DataGridView.Location = new System.Drawing.Point(0, 0);
      this.m_DataGridView.MultiSelect = false;
      this.m_DataGridView.Name = "m_DataGridView";
      this.m_DataGridView.ReadOnly = true;
      this.m_DataGridView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.m_DataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
      this.m_DataGridView.ShowEditingIcon = false;
      this.m_DataGridView.Size = new System.Drawing.Size(682, 367);
      this.m_DataGridView.TabIndex = 0;
      this.m_DataGridView.VirtualMode = true;
      this.m_DataGridView.RowHeadersWidthChanged += new System.EventHandler(this.GridRowHeadersWidthChanged);
      this.m_DataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.GridColumnWidthChanged);
      this.m_DataGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.m_DataGridView_Scroll);
      // 
      // m_AreaSplitContainer
      // 
      this.m_AreaSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_AreaSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.m_AreaSplitContainer.IsSplitterFixed = true;
      this.m_AreaSplitContainer.Location = new System.Drawing.Point(0, 0);
      this.m_AreaSplitContainer.Name = "m_AreaSplitContainer";
      this.m_AreaSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // m_AreaSplitContainer.Panel1
      // 
      this.m_AreaSplitContainer.Panel1.Controls.Add(this.m_TopDataGridView);
      this.m_AreaSplitContainer.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.m_AreaSplitContainer.Panel1MinSize = 40;
      // 
      // m_AreaSplitContainer.Panel2
      // 
      this.m_AreaSplitContainer.Panel2.Controls.Add(this.m_DataGridView);
      this.m_AreaSplitContainer.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.m_AreaSplitContainer.Size = new System.Drawing.Size(682, 478);
      this.m_AreaSplitContainer.SplitterDistance = 110;
      this.m_AreaSplitContainer.SplitterWidth = 1;
      this.m_AreaSplitContainer.TabIndex = 1;
      // 
      // m_TopDataGridView
      // 
      this.m_TopDataGridView.AllowUserToAddRows = false;
      this.m_TopDataGridView.AllowUserToDeleteRows = false;
      this.m_TopDataGridView.AllowUserToResizeRows = false;
      this.m_TopDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_TopDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.m_TopDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.m_TopDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.m_TopDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
      this.m_TopDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_TopDataGridView.EnableHeadersVisualStyles = false;
      this.m_TopDataGridView.Location = new System.Drawing.Point(0, 0);
      this.m_TopDataGridView.MultiSelect = false;
      this.m_TopDataGridView.Name = "m_TopDataGridView";
      this.m_TopDataGridView.ReadOnly = true;
      this.m_TopDataGridView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.m_TopDataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
      dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
      dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.m_TopDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
      this.m_TopDataGridView.ShowEditingIcon = false;
      this.m_TopDataGridView.Size = new System.Drawing.Size(682, 110);
      this.m_TopDataGridView.TabIndex = 2;
      this.m_TopDataGridView.VirtualMode = true;
      this.m_TopDataGridView.RowHeadersWidthChanged += new System.EventHandler(this.GridRowHeadersWidthChanged);
      this.m_TopDataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.GridColumnWidthChanged);
      this.m_TopDataGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.m_TopDataGridView_Scroll);
      // 
      // m_AppearanceToolBar
      // 
      this.m_AppearanceToolBar.Caption = "סרגל כלים לא ידוע";
      this.m_AppearanceToolBar.Dock = System.Windows.Forms.DockStyle.None;
      this.m_AppearanceToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.m_AppearanceToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AriaAppearanceToolStrip,
            this.m_ExportToExcelToolStrip});
      this.m_AppearanceToolBar.LayoutLocation = new System.Drawing.Point(0, 0);
      this.m_AppearanceToolBar.Location = new System.Drawing.Point(3, 0);
      this.m_AppearanceToolBar.Name = "m_AppearanceToolBar";
      this.m_AppearanceToolBar.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.m_AppearanceToolBar.Size = new System.Drawing.Size(130, 25);
      this.m_AppearanceToolBar.TabIndex = 2;
      this.m_AppearanceToolBar.Text = "תצוגה";
      this.m_AppearanceToolBar.ToolBarLocation = new System.Drawing.Point(3, 0);
      // 
      // AriaAppearanceToolStrip
      // 
      this.AriaAppearanceToolStrip.AutoSize = false;
      this.AriaAppearanceToolStrip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ShowAllToolStrip,
            this.ShowLastToolStrip,
            this.ShowMainToolStrip});
      this.AriaAppearanceToolStrip.Name = "AriaAppearanceToolStrip";
      this.AriaAppearanceToolStrip.Size = new System.Drawing.Size(104, 22);
      this.AriaAppearanceToolStrip.Text = "כל העסקאות";
      this.AriaAppearanceToolStrip.ToolTipText = "סוג הצגה";
      this.AriaAppearanceToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.AriaAppearanceToolStrip_DropDownItemClicked);
      // 
      // ShowAllToolStrip
      // 
      this.ShowAllToolStrip.Name = "ShowAllToolStrip";
      this.ShowAllToolStrip.Size = new System.Drawing.Size(146, 22);
      this.ShowAllToolStrip.Text = "כל העסקאות";
      // 
      // ShowLastToolStrip
      // 
      this.ShowLastToolStrip.Name = "ShowLastToolStrip";
      this.ShowLastToolStrip.Size = new System.Drawing.Size(146, 22);
      this.ShowLastToolStrip.Text = "אחרונות";
      // 
      // ShowMainToolStrip
      // 
      this.ShowMainToolStrip.Name = "ShowMainToolStrip";
      this.ShowMainToolStrip.Size = new System.Drawing.Size(146, 22);
      this.ShowMainToolStrip.Text = "ראשונות";
      // 
      // m_ExportToExcelToolStrip
      // 
      this.m_ExportToExcelToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_ExportToExcelToolStrip.Image")));
      this.m_ExportToExcelToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.m_ExportToExcelToolStrip.Name = "m_ExportToExcelToolStrip";
      this.m_ExportToExcelToolStrip.Size = new System.Drawing.Size(23, 22);
      this.m_ExportToExcelToolStrip.ToolTipText = "Excel יצוא ל";
      this.m_ExportToExcelToolStrip.Click += new System.EventHandler(this.Handlem_ExportToExcelToolStripClick);
      // 
      // m_MainSplitContainer
      // 
      this.m_MainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_MainSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.m_MainSplitContainer.IsSplitterFixed = true;
      this.m_MainSplitContainer.Location = new System.Drawing.Point(0, 0);
      this.m_MainSplitContainer.Name = "m_MainSplitContainer";
      this.m_MainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // m_MainSplitContainer.Panel1
      // 
      this.m_MainSplitContainer.Panel1.Controls.Add(this.m_AreaSplitContainer);
      this.m_MainSplitContainer.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      // 
      // m_MainSplitContainer.Panel2
      // 
      this.m_MainSplitContainer.Panel2.Controls.Add(this.m_TotalGrid);
      this.m_MainSplitContainer.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.m_MainSplitContainer.Size = new System.Drawing.Size(682, 504);
      this.m_MainSplitContainer.SplitterDistance = 478;
      this.m_MainSplitContainer.SplitterWidth = 1;
      this.m_MainSplitContainer.TabIndex = 1;
      // 
      // m_TotalGrid
      // 
      this.m_TotalGrid.AllowUserToAddRows = false;
      this.m_TotalGrid.AllowUserToDeleteRows = false;
      this.m_TotalGrid.AllowUserToResizeRows = false;
      dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
      dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.m_TotalGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
      this.m_TotalGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.m_TotalGrid.ColumnHeadersVisible = false;
      dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
      dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.m_TotalGrid.DefaultCellStyle = dataGridViewCellStyle5;
      this.m_TotalGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_TotalGrid.Location = new System.Drawing.Point(0, 0);
      this.m_TotalGrid.MultiSelect = false;
      this.m_TotalGrid.Name = "m_TotalGrid";
      this.m_TotalGrid.ReadOnly = true;
      this.m_TotalGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
      dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.m_TotalGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
      this.m_TotalGrid.ScrollBars = System.Windows.Forms.ScrollBars.None;
      this.m_TotalGrid.ShowEditingIcon = false;
      this.m_TotalGrid.Size = new System.Drawing.Size(682, 25);
      this.m_TotalGrid.TabIndex = 3;
      this.m_TotalGrid.VirtualMode = true;
      this.m_TotalGrid.RowHeadersWidthChanged += new System.EventHandler(this.GridRowHeadersWidthChanged);
      this.m_TotalGrid.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.GridColumnWidthChanged);
      // 
      // TradesControl
      // 
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(this.m_MainSplitContainer);
      this.Controls.Add(this.m_AppearanceToolBar);
      this.Name = "TradesControl";
      this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.Size = new System.Drawing.Size(682, 504);
      this.FontChanged += new System.EventHandler(this.HandleSizeChanged);
      this.SizeChanged += new System.EventHandler(this.HandleSizeChanged);
      this.VisibleChanged += new System.EventHandler(this.HandleSizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView)).EndInit();
      this.m_AreaSplitContainer.Panel1.ResumeLayout(false);
      this.m_AreaSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_AreaSplitContainer)).EndInit();
      this.m_AreaSplitContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_TopDataGridView)).EndInit();
      this.m_AppearanceToolBar.ResumeLayout(false);
      this.m_AppearanceToolBar.PerformLayout();
      this.m_MainSplitContainer.Panel1.ResumeLayout(false);
      this.m_MainSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_MainSplitContainer)).EndInit();
      this.m_MainSplitContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_TotalGrid)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

		}

		/// <summary>
		/// The main split container holds the area split (top grid over main grid) above and the
		/// total grid below; both splitters are fixed and moved only by the area sizing code.
		/// </summary>
		private System.Windows.Forms.SplitContainer m_AreaSplitContainer;
		private AceToolBar m_AppearanceToolBar;
		private System.Windows.Forms.ToolStripDropDownButton AriaAppearanceToolStrip;
		private System.Windows.Forms.ToolStripMenuItem ShowAllToolStrip;
		private System.Windows.Forms.ToolStripMenuItem ShowLastToolStrip;
		private System.Windows.Forms.ToolStripMenuItem ShowMainToolStrip;
		private System.Windows.Forms.ToolStripButton m_ExportToExcelToolStrip;
		private AceDataGridView m_DataGridView;
		private AceDataGridView m_TopDataGridView;
		private System.Windows.Forms.SplitContainer m_MainSplitContainer;
		private AceDataGridView m_TotalGrid;

		#endregion
	}
}
