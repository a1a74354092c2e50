/*
 * Hosts a stock chart control that shows intraday and historical data for the items in the
 * control's cluster, together with studies, drawing tools and a statistics window. Toolbar and
 * menu command handlers each either assign one value to a display property (data cycle, period,
 * graph type, scale, bar style, historical data kind) or flip a boolean option, and those property
 * setters do the real work. The item at index 0 of ItemList is treated as the main item.
 * SetActiveItem, SetSelectedAsMainItem and the dividend-study helpers all depend on that, and item
 * changes reach the chart through ReplaceItemCluster. The static constructor runs plugin loading
 * and skin setup once per AppDomain, while Initialize wires chart events and then calls the Init*
 * helpers in a fixed order. A saved layout is applied by InternalLoadFromElement after the base
 * load succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Aoc.AceFin._Common.UI;
using Aoc.AeFinUI.UIUtils;
using Aoc.CoreClient;
using Aoc.Core;
using Easychart.Finance;
using Easychart.Finance.Objects;
using Easychart.Finance.UI.Indicators;
using Easychart.Finance.Win;
using Infragistics.Win.UltraWinToolbars;
using Aoc.Misc;
using Aoc.AocBaseFin.Studies;

namespace Solvelin.Ace.UI
{
	/// <summary>
	/// Represents the GUI for a Chart.<br/><br/>
	/// 
	/// Enables the user to define and view the charts presented for the selected stocks in the Stock Cluster.<br/><br/>
	/// 
    /// The Chart grid enables the user do the following:
    /// 
	/// <ul>
	/// <li>Define the data cycle, for example, daily, weekly, hourly, etc.</li>
	/// <li>Add or remove studies.</li>
	/// <li>Choose the price unit.</li>
	/// <li>Specify the graphical display properties.</li>
	/// <li>Zoom.</li>
	/// <li>Provide data statistics.</li>
	/// </ul>
	/// 
	/// Data for the Chart Control is requested using the RealTime Gate and the Historical Gate.<br/><br/>
	/// </summary>
	[MziControl("גרף", "גרף תוך-יומי והיסטורי כולל ניתוחים טכניים", "__chart.png", MziControlUsage.All, "כלים", true)]
    [TypeConverter(typeof(MziControlTypeConverter))]
    [NeededTool("Solvelin.Ace.UI.ParamChooser")]
    [NeededTool("Solvelin.Ace.UI.StudyChooser")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [NeededTool("Solvelin.Ace.UI.DrawToolChooser")]
    [AceBridge(AceBridgeType.Local | AceBridgeType.Network)]
    public partial class Chart : AceRTControlBase, IAocHistUpdatee
    {
        #region "instance fields"
        private static readonly string AppPath;
        private ChartDataCycle m_DefaultDataCycle = ChartDataCycle.MINUTE5;
        private ChartPeriodOption m_DefaultChartPeriodOption = ChartPeriodOption.Days5;
        private string m_ErrorBackGroundString = "אין גישה לנתונים היסטוריים";
        private  string m_GetDataBackGroundString = "... מביא נתונים";
        private string m_TimeOutMsg = "גישה איטית לנתונים היסטוריים";
        private string m_LastTimeoutBackGroundText="גישה איטית לנתונים היסטוריים";
        private string m_CustomIntradayDataCycle = "MINUTE1";
        private string m_CustomHistDataCycle = "DAY";
        private int m_MouseWheelCandels = 10;
        private int m_ChartMinWidth = 60;
        private int m_ChartMinHeight = 60;

        /// <summary>
        /// Special per-formula pens; InternalLoadFromElement passes this dictionary to
        /// SetSpecialFormulaColors before the saved area pens are applied.
        /// </summary>
        private FormulaPenDictionary m_SpecialFormulaColors = new FormulaPenDictionary();

		private StudiesManager m_StudiesManager;
		private ChartPeriodManager m_ChartPeriodManager;
		private MouseEventsDispatcher m_dispatcher;
		private MouseZoomMode m_DefaultZoomMode;
		public static string DefaultSkinName = "AceSkin";
        public static string SkinPath;
        private bool IsInitialized;
        private Aoc.Core.FieldInfo m_BaseField;
        private EventHandler bn;
        private Color m_ToolDrawColor = Color.Empty;
        private int m_ToolDrawWidth = 1;
        #endregion
        
        #region Studies
        /// <summary>
        /// Makes the selected item the main item by moving it to index 0 of a copy of ItemList,
        /// keeping the others in order, then pushes the copy into the cluster. Example: [A, B, C]
        /// with C selected becomes [C, A, B]. When nothing is selected nothing changes.
        /// </summary>
        private void SetSelectedAsMainItem()
        {
            ItemInfo selected = GetSelectedItem();
            if (selected == null)
                return;
            ItemInfoList itemList = new ItemInfoList();
            itemList.AddRange(ItemList);
            itemList.Remove(selected);
            itemList.Insert(0,selected);
            ReplaceItemCluster(itemList);
        }
        #endregion

        #region "theoretic points"
        /// <summary>
        /// The three theoretic-point handlers only assign a TheoreticPointDisplay value; the
        /// ShowTheoreticPoints setter applies it.
        /// </summary>
        private void ShowTheoreticAutoCommandClick()
        {
            ShowTheoreticPoints = TheoreticPointDisplay.Auto;
        }

        private void ShowTheoreticAllCommandClick()
        {
            ShowTheoreticPoints = TheoreticPointDisplay.All;
        }

        private void ShowTheoreticNoCommandClick()
        {
            ShowTheoreticPoints = TheoreticPointDisplay.NoTheoretic;
        }

        #endregion

        #region "graph type"
        /// <summary>
        /// Candle view maps to StockRenderType.URCandle and line view maps to StockRenderType.Real.
        /// </summary>
        private void CandleGraphTypeCommandClick()
        {
            GraphType = StockRenderType.URCandle;
        }

        private void LineGraphTypeCommandClick()
        {
            GraphType = StockRenderType.Real;
        }

        #endregion

        #region "graph option"
        /// <summary>
        /// Each graph-option handler inverts its boolean property, so running a command twice
        /// returns the option to its earlier state.
        /// </summary>
        private void AutoDataKindCommandClick()
        {
            AutoDataKind = !AutoDataKind;
        }

        private void AShowOneAxisXCommandClick()
        {
            ShowOneAxisX = !ShowOneAxisX;
        }

        private void FixedTimeCommandClick()
        {
            ShowFixedTime = !ShowFixedTime;
        }
        private void FixedBarsNumberCommandClick()
        {
            FixedBarsNumber = !FixedBarsNumber;
        }
        private void ShowBaseRateLineCommandClick()
        {
            ShowBaseRateLine = !ShowBaseRateLine;
        }

        private void BaseRateIsFirstBarCommandClick()
        {
            BaseRateIsFirstBar = !BaseRateIsFirstBar;
        }
        private void ShowDividendCommandClick()
        {
            ShowDividends = !ShowDividends;
        }

        private void ShowCrossCursorCommandClick()
        {
            ShowCrossCursor = !ShowCrossCursor;
        }
        #endregion

        #region "price format"
        /// <summary>
        /// Price scale handlers choose between normal, logarithmic and square-root scaling of the
        /// price axis.
        /// </summary>
        private void ScaleTypeNormalCommandClick()
        {
            ScaleType = ScaleType.Normal;
        }

        private void ScaleTypeLogCommandClick()
        {
            ScaleType = ScaleType.Log;
        }

        private void ScaleTypeSquareRootCommandClick()
        {
            ScaleType = ScaleType.SquareRoot;
        }
        #endregion

        #region "bar quality"
        /// <summary>
        /// Bar-quality commands map to StickRenderType as follows: column to Line, thick column to
        /// ThickLine, single line to Best, thick line to Perfect.
        /// </summary>
        private void StickRenderTypeColumnCommandClick()
        {
            StickRenderType = StickRenderType.Line;
        }

        private void StickRenderTypeThickColumnCommandClick()
        {
            StickRenderType = StickRenderType.ThickLine;
        }

        private void StickRenderTypeSingleLineCommandClick()
        {
            StickRenderType = StickRenderType.Best;
        }

        private void StickRenderTypeThickLineCommandClick()
        {
            StickRenderType = StickRenderType.Perfect;
        }
        #endregion

        #region Color
        /// <summary>
        /// Opens the pen editor for the study area that matches the chart's selected area. The
        /// chart area index is used directly as an index into m_StudiesManager, so the two lists
        /// are expected to line up by position.
        /// </summary>
        private void GraphColorEditorCommandClick()
        {
            int selAreaIndex = m_Chart.Chart.Areas.IndexOf(m_Chart.Chart.SelectedArea);

            // IndexOf returns -1 when no area is selected, and the editor then falls back to the
            // first area.
            if (selAreaIndex < 0)
            {
                selAreaIndex = 0;
            }

            BaseStudyArea basearea = null;

            // The upper bound keeps the lookup inside the studies manager when the chart has more
            // areas than the manager has entries; in that case no editor opens.
            if (selAreaIndex >= 0 && selAreaIndex < m_StudiesManager.Count)
                basearea = m_StudiesManager[selAreaIndex];

            if (basearea != null)
            {
                ChartPenEditor penEditor = new ChartPenEditor(basearea, m_FormulaSkin);
                penEditor.ShowDialog(this);
                // Runs after the modal dialog closes, re-reading the pens from the manager so the
                // chart draws with any edits made in the editor.
                m_Chart.AreasPens = m_StudiesManager.GetPens();
            }
        }
        #endregion

        #region "timeframe options"
        /// <summary>
        /// Period handlers each assign one ChartPeriodOption; the ChartPeriodOption setter applies
        /// the new time window.
        /// </summary>
        private void HourPeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.Hour;
        }

        private void Hour2PeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.Hour2;
        }

        private void Hour4PeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.Hour4;
        }

        private void StartDayToNowPeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.StartDayToNow;
        }

        private void StartDayToTradeEndPeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.StartDayToTradeEnd;
        }

        private void Days3PeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.Days3;
        }

        private void Days5PeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.Days5;
        }

        private void MonthPeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.Month;
        }

        private void Month3PeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.Month3;
        }

        private void Month6PeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.Month6;
        }

        private void YearStartPeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.YearStart;
        }

        private void YearPeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.Year;
        }

        private void AllYearPeriodCommandClick()
        {
            ChartPeriodOption = ChartPeriodOption.AllYear;
        }
        #endregion

        #region "data cycles"
        /// <summary>
        /// Data-cycle handlers each assign one ChartDataCycle, from single ticks up to a year, plus
        /// Custom.
        /// </summary>
        private void TickIntervalCommand()
        {
            DataCycle = ChartDataCycle.TICK;
        }

        private void MinuteIntervalCommand()
        {
            DataCycle = ChartDataCycle.MINUTE;
        }

        private void Minute5IntervalCommand()
        {
            DataCycle = ChartDataCycle.MINUTE5;
        }

        private void Minute10IntervalCommand()
        {
            DataCycle = ChartDataCycle.MINUTE10;
        }

        private void Minute15IntervalCommand()
        {
            DataCycle = ChartDataCycle.MINUTE15;
        }

        private void Minute30IntervalCommand()
        {
            DataCycle = ChartDataCycle.MINUTE30;
        }

        private void HourIntervalCommand()
        {
            DataCycle = ChartDataCycle.HOUR;
        }

        private void DayIntervalCommand()
        {
            DataCycle = ChartDataCycle.DAY;
        }

        private void WeekIntervalCommand()
        {
            DataCycle = ChartDataCycle.WEEK;
        }

        private void Week2IntervalCommand()
        {
            DataCycle = ChartDataCycle.WEEK2;
        }

        private void MonthIntervalCommand()
        {
            DataCycle = ChartDataCycle.MONTH;
        }

        private void Month3IntervalCommand()
        {
            DataCycle = ChartDataCycle.MONTH3;
        }

        private void Month6IntervalCommand()
        {
            DataCycle = ChartDataCycle.MONTH6;
        }

        private void YearIntervalCommand()
        {
            DataCycle = ChartDataCycle.YEAR;
        }

        /// <summary>
        /// Custom selects the user-defined cycle; the defaults for it are held in
        /// m_CustomIntradayDataCycle and m_CustomHistDataCycle.
        /// </summary>
        private void CustomIntervalCommand()
        {
            DataCycle = ChartDataCycle.Custom;
        }

        /// <summary>
        /// A cycle counts as available only if it was registered in DataCycleToIndex, so a cycle
        /// missing from that map is reported unavailable.
        /// </summary>
        private bool IsIntervalAvailable(ChartDataCycle cycle)
        {
            return DataCycleToIndex.ContainsKey(cycle);
        }
        #endregion

        #region statistic

        /// <summary>
        /// Toggles the statistics window. Hide becomes Show, and any other current value becomes
        /// Hide.
        /// </summary>
        private void StatisticWindowCommandClick()
        {
            ShowStatisticType type = ShowStatisticWindowType;
            if (type == ShowStatisticType.Hide)
                type = ShowStatisticType.Show;
            else
                type = ShowStatisticType.Hide;
            
            ShowStatisticWindowType = type;
        }
        #endregion

        #region bitmap

        /// <summary>
        /// Export handlers delegate to the export helpers for Excel output, an image file, and an
        /// image copied to the clipboard.
        /// </summary>
        private void ExcelExportCommandClick()
        {
            ExportToExcel();
        }

        private void ImageExportCommandClick()
        {
            ExportToBitmap();
        }

        private void CopyImageExportCommandClick()
        {
            CopyBitmapToClipboard();
        }

        #endregion

        //פתיחת כלי שרטטנות
        private void OpenDrawToolsPanel()
        {
            // Opens the drawing-tool chooser through the registered description of DrawToolChooser
            // and binds it to this chart through ActiveChart. The assert reports the case where
            // the opened tool is of another type.
            IMziControl pc = MziControlHelper.OpenTool(this,MziGui.Application.AceControlsManager.GetMziControlDescription(typeof (DrawToolChooser)));
            var toolChooser = pc as DrawToolChooser;
            Trace.Assert(toolChooser != null, "Chart.Commands: toolChooser != null");
            toolChooser.ActiveChart = this;
        } 

        /* ניתוחים
        */
        private void OpenStudyChooserPanel()
        {
            // Same pattern as the drawing tools, but for the study chooser: open the tool from its
            // registered description, then point ActiveChart at this chart.
            IMziControl pc = MziControlHelper.OpenTool(this, MziGui.Application.AceControlsManager.GetMziControlDescription(typeof (StudyChooser)));
            var toolChooser = pc as StudyChooser;
            Trace.Assert(toolChooser != null, "Chart.Commands: toolChooser != null");
            toolChooser.ActiveChart = this;
        } 
        /// <summary>
        /// Sets the shared skin folder once. The static constructor and every Initialize call both
        /// come here, and once SkinPath is non-empty the method returns at once.
        /// FormulaHelper.SkinRoot is updated only when a folder path came back; otherwise SkinPath
        /// stays empty and the next call tries again.
        /// </summary>
        private static void SetSkinPath()
        {
            if (!string.IsNullOrEmpty(SkinPath))
                return;
            // Creates or locates the per-user folder Skins\Chart; Path.Combine supplies the
            // platform path separator.
            SkinPath = Aoc.AceFile.Instance.CreateUserFolder(null, Path.Combine("Skins", "Chart"));
            if (!string.IsNullOrEmpty(SkinPath))
                FormulaHelper.SkinRoot = SkinPath;
        }

        #region "histdata cycles"

        /// <summary>
        /// Historical data-kind handlers each assign one HistDataKindDisplay value, for example
        /// yields, rates, sigma, duration, P/E or NAV; the HistDataKind setter applies it.
        /// </summary>
        private void HistDataKindAutoCommand()
        {
            HistDataKind = HistDataKindDisplay.Auto;
        }

        private void HistDataKindYieldsCommand()
        {
            HistDataKind = HistDataKindDisplay.Yields;
        }

        private void HistDataKindRatesCommand()
        {
            HistDataKind = HistDataKindDisplay.Rates;
        }

        private void HistDataKindSigmaCommand()
        {
            HistDataKind = HistDataKindDisplay.Sigma;
        }

        private void HistDataKindOriginalRatesCommand()
        {
            HistDataKind = HistDataKindDisplay.OriginalRates;
        }

        private void HistDataKindDurationCommand()
        {
            HistDataKind = HistDataKindDisplay.Duration;
        }

        private void HistDataKindHistSpreadCommand()
        {
            HistDataKind = HistDataKindDisplay.HistSpread;
        }

        private void HistDataKindMarketValueCommand()
        {
            HistDataKind = HistDataKindDisplay.MarketValue;
        }

        private void HistDataKindPERatioCommand()
        {
            HistDataKind = HistDataKindDisplay.PERatio;
        }

        private void HistDataKindPBVRatioCommand()
        {
            HistDataKind = HistDataKindDisplay.PBVRatio;
        }

        private void HistDataKindNavCommand()
        {
            HistDataKind = HistDataKindDisplay.NavRate;
        }

        private void HistDataKindRedemptionRateCommand()
        {
            HistDataKind = HistDataKindDisplay.RedemptionRate;
        }
        #endregion

        private bool m_FullPriceLabelFormat;
        /// <summary>
        /// The cycle currently shown. Initialize resets it to m_DefaultDataCycle before passing it
        /// to the chart.
        /// </summary>
        private ChartDataCycle m_ChartDataCycle;
        private TheoreticPointDisplay m_ShowTheoreticPoints;

        private HistDataKindDisplay m_HistDataKind;

        private string m_SkinName = string.Empty;

        private string m_NonSelectStudyString = "בחר ניתוח";
        private string m_StudySplitter = "-";

        /// <summary>
        /// Enum-to-index lookups. DataCycleToIndex also serves as the set of supported cycles
        /// checked by IsIntervalAvailable.
        /// </summary>
        private Dictionary<StockRenderType, int> m_StockRenderTypeToIndex = new Dictionary<StockRenderType, int>();
        private Dictionary<ChartDataCycle, int> DataCycleToIndex = new Dictionary<ChartDataCycle,int>();
        private Dictionary<ShowStatisticType, int> m_ShowStatisticToIndex = new Dictionary<ShowStatisticType,int>();
        /// <summary>
        /// Maps each fixed period option to its toolbar button.
        /// </summary>
        private Dictionary<ChartPeriodOption, ToolStripButton> m_FixedPeriodToolStrips = new Dictionary<ChartPeriodOption, ToolStripButton>();

        #region "create and init"

        /// <summary>
        /// Runs once per AppDomain before the first Chart is used. AppPath is set first, then
        /// plugins are loaded, the dividend image is set and the skin folder is prepared.
        /// </summary>
        static Chart()
        {
            AppPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            LoadPlugins();
            SetDividendImage();
            SetSkinPath();
        }

        /// <summary>
        /// Instantiates an instance of this control.
        /// </summary>
        public Chart()
        {
            // Must run first, because it creates m_Chart, and the mouse dispatcher below is bound
            // to that instance.
            InitializeComponent();
            InitToolBarsVisibility();
            // Routes all mouse events of the inner chart control through a dispatcher that also
            // references this control.
            m_dispatcher = new MouseEventsDispatcher(m_Chart, this, MouseEventsDispatcher.Events.All);
            m_SupportAccount = false;
        }
        #endregion

        #region "overrides"
        /// <summary>
        /// An inactive control loads nothing and reports false. After a successful base load, the
        /// saved pens string is parsed into the studies manager before GetPens reads it back, the
        /// pens are pushed to the chart, the theoretic-point setting is applied, and
        /// OnAfterInitialize runs last.
        /// </summary>
        protected override bool InternalLoadFromElement()
        {
            if (ActiveStatus == false)
                return false;

            if (!base.InternalLoadFromElement())
                return false;

            SetSpecialFormulaColors(m_SpecialFormulaColors);
            m_StudiesManager.StringToAreasPens(m_LayoutStudiesPens);
            m_Chart.AreasPens = m_StudiesManager.GetPens();

            SetManagerTheoreticPointsProperty(m_ShowTheoreticPoints);
            OnAfterInitialize();

            return true;
        }

        /// <summary>
        /// For an inactive control that already holds a loaded element, returns a copy of that
        /// element imported into doc, so saving keeps its layout as it was loaded. Otherwise the
        /// base class serialises the current state.
        /// </summary>
        public override XmlElement GetXmlElement(XmlDocument doc, SaveableOption saveableOption)
        {
            if (ActiveStatus == false && XmlElement != null)
                return Aoc.Misc.Misc.CopyXmlElement(XmlElement, doc);
            return base.GetXmlElement(doc, saveableOption);
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        public override bool Initialize()
        {
            if (IsInitialized)
                return true;
            IsInitialized = base.Initialize();
            m_Chart.BackgroundText = "אין גישה לנתונים היסטוריים";
            DefaultDragDropEffect = DragDropEffects.Scroll;
            m_ChartDataCycle = m_DefaultDataCycle;
            m_Chart.FixedTime = m_ShowFixedTime;
            TimerInterval = 500;
            SetSkinPath();
            m_Chart.MouseWheelMode = MouseWheelMode.ViewTrip;
            m_Chart.MouseZoomMode = MouseZoomMode.ViewRatio;
            // Records the zoom mode just assigned as this control's default zoom mode.
            m_DefaultZoomMode = m_Chart.MouseZoomMode;
            m_Chart.IntradayInfo = ChartPeriodManager.GetExchangeIntraday(null);
            // Converts the enum name into the chart library's DataCycle, so every ChartDataCycle
            // name used here must be one that DataCycle.Parse accepts.
            m_Chart.CurrentDataCycle = Easychart.Finance.DataCycle.Parse(m_ChartDataCycle.ToString());
            m_Chart.NativePaint += HandleChartNativePaint;
            m_Chart.ViewChanged += m_Chart_ViewChanged;
            m_Chart.StatisticClosed += m_Chart_StatisticClosed;
            m_Chart.OnSaveChartProperties += m_Chart_OnSaveChartProperties;
            m_Chart.MouseDown += m_Chart_MouseDown;
            m_Chart.AfterMoveChartXBars += m_Chart_AfterMoveChartXBars;
            m_Chart.MouseWheel += m_Chart_MouseWheel;
            m_Chart.AfterMouseMove += m_Chart_AfterMouseMove;
            m_Chart.Chart.ThickBars = true;
            
            // A fresh item list is created before the data managers are initialised below.
            m_ItemList = new ItemInfoList();
            m_DatesToolBar.VisibleChanged += HandleToolBarVisibleChanged;
            m_PeriodToolBar.VisibleChanged += HandleToolBarVisibleChanged;
            
            // Chart objects, studies manager, data managers, period manager and toolbars are set
            // up in this order, followed by captions and the dividend image.
            InitChartObjects();
            InitStudiesManager();
            InitChartDataManager();
            InitChartPeriodManager();
            InitToolBars();
            SetCursorWindowHebrewCaptions();
            SetDividendImage();
            return IsInitialized;
        }

        /// <summary>
        /// Adds the dividend study for the main item (ItemList[0]) at position 1 of area 0. The
        /// study name is the dividend study name followed by the symbol in parentheses, so symbol X
        /// gives DividendStudyName + "(X)". With no items nothing is added.
        /// </summary>
        private void InsertMainItemDividendStudy()
        {
            if (ItemList.Count == 0)
                return;

            Aoc.Core.ItemInfo item = ItemList[0];
            m_StudiesManager.InsertStudyAtArea(0, 1, StudiesManager.DividendStudyName + "(" + item.Symbol + ")");
        }

        /// <summary>
        /// Removes from area 0 every study whose name exactly equals DividendStudyName; other areas
        /// are not searched.
        /// </summary>
        private void RemoveDividendStudies()
        {
            if (m_StudiesManager.Count == 0)
                return;
                
            BaseStudyArea area = m_StudiesManager[0];
            for (int i = 0; i < area.Count; ++i)
            {
                string studyName = area[i].Name;
                if (studyName == StudiesManager.DividendStudyName)
                {
                    area.RemoveStudy(i);
                    // After a removal the next study shifts into slot i, so i is stepped back to
                    // check it too. Example: [P, D, D, Q] removes D at 1, leaving [P, D, Q], and
                    // slot 1 is checked again, removing the second D.
                    i--;
                }
            }   
        }
        #endregion

        #region "item operations"
        ///הסרת פריט
        private void RemoveItem(Aoc.Core.ItemInfo item)
        {
            if (ItemList.Contains(item))
                ItemList.Remove(item);
            m_IntradayManager.RemoveItem(item);
            m_HistManager.RemoveItem(item);
        }
        //הוספת פריט אחד
        private bool AddItem(Aoc.Core.ItemInfo item)
        {
            if (ItemList.Contains(item))
                return false;

            ItemList.Add(item);
            m_IntradayManager.AddItem(item);
            m_HistManager.AddItem(item);
            return true;
        }

        //הוספת פריטים מרובים
        private bool AddItems(Aoc.Core.ItemInfoList items ,bool append)
        {
            if (append==false)
            {
                m_HistManager.ClearItems();
                m_IntradayManager.ClearItems();
                ItemList.Clear();
            }
            if (items == null)
                return true;
            bool ret=true;
            for (int i = 0; i < items.Count; ++i)
            {
                ret = AddItem(items[i]) ? ret : false;
            }
            return ret;
        }

        /// <summary>
        /// True only while SetDecreasedItemListToCluster is replacing the cluster contents.
        /// </summary>
        private bool m_OnSetDecreasedItemListToCluster;

        /// <summary>
        /// A null list is replaced by an empty one, so passing null clears the cluster.
        /// </summary>
        private void SetDecreasedItemListToCluster(ItemInfoList list)
        {
            m_OnSetDecreasedItemListToCluster = true;
            if (list == null )
                list = new ItemInfoList();
            ReplaceItemCluster(list);
            m_OnSetDecreasedItemListToCluster = false;
        }

        /// <summary>
        /// הפריט השנוכחי נהיה המוביל
        /// </summary>
        protected override bool SetActiveItem(Aoc.Core.Item item)
        {
            var clusterElements = Cluster.Elements;
            //האם כבר הפריט מוביל? אזי לא טוען ומחזירים שלא בוצע הטעינה
            if (clusterElements != null && clusterElements.Count >= 1 && clusterElements[0].Symbol == item.Symbol)
            {
                return false;
            }
            // The new list starts from ItemList, and the old main item at index 0 is dropped.
            // Example: [A, B, C] with D activated becomes [D, B, C].
            ItemInfoList itemList = new ItemInfoList();
            itemList.AddRange(ItemList);
            //אם יש מניות השוואה אזי
            if (itemList.Count > 0)
            {
                itemList.RemoveAt(0);
            }
            Aoc.Core.ItemInfo fullItemInfo = CoreClient.GetItemInfo(item.Symbol, "");
            if (fullItemInfo == null || string.IsNullOrEmpty(fullItemInfo.Symbol))
            {//פריט לא קיים
                // A symbol that the core client cannot resolve still gets a minimal ItemInfo that
                // uses the symbol for both arguments, so the chart keeps the requested item.
                fullItemInfo = new Aoc.Core.ItemInfo(item.Symbol, item.Symbol); // יצירת פריט בסיסי
            }
            itemList.Insert(0,fullItemInfo);
            AceBase.SetLastActiveItem(item);//שומר את הפריט הזה כמזכיר אחרון
            ReplaceItemCluster(itemList);
            return true;
        }
        #endregion

        #region DgDrop
        /// <summary>
        /// Empty override, so dropping fields onto the chart has no effect.
        /// </summary>
        protected override void DropFields(IDataObject data, bool replace, int columnIndex)
        {
        }
        #endregion
        #region ceintImp

        /// <summary>
        /// The cluster is disabled while it is cleared and refilled, then returned to its earlier
        /// Enabled value. The caption is refreshed afterwards because the main item may have
        /// changed.
        /// </summary>
        private void ReplaceItemCluster(ItemInfoList list0)
        {
            bool oldEnabled = Cluster.Enabled;
            Cluster.Enabled = false;
            Cluster.Clear();
            Cluster.AddRange(list0);
            Cluster.Enabled = oldEnabled;
            OnCaptionChanged();
        }

        /// <summary>
        /// Builds an item list from cluster update cells. It returns null when there are no rows,
        /// skips row 0, reads only column 0, ignores header and footer rows, and drops symbols the
        /// core client cannot resolve.
        /// </summary>
        private ItemInfoList GetItemInfoList(ClusterUpdates updates)
        {
            if (updates.RowsCount == 0 )
                return null;
            ItemInfoList returnItemList = new ItemInfoList();
            foreach (ClusterCellUpdate cellUpdate in updates.Cells)
            {
                if (cellUpdate.RowIndex == 0)
                {
                    continue;
                }
                if (cellUpdate.ColumnIndex == 0 && cellUpdate.Item != null)
                {
                    Aoc.Core.Item item = cellUpdate.Item;
                    if ((item is ItemHeader) == false && (item is ItemFooter) == false)
                    {
                        Aoc.Core.ItemInfo itemInfo = CoreClient.GetItemInfo(item.Symbol, "");
                        if (itemInfo != null && !string.IsNullOrEmpty(itemInfo.Symbol))
                        {
                            returnItemList.Add(itemInfo);
                            // The check comes after the add, so the loop stops once the list
                            // reaches 11 items.
                            if (returnItemList.Count > 10)
                                break;
                        }
                    }
                }
            }
            return returnItemList; 
        }

        protected override void OnClusterChanged()
        {
            base.OnClusterChanged();
        }

        /// <summary>
        /// The base handler runs first; updates arriving after disposal, or with no cells, are
        /// ignored.
        /// </summary>
        public override void OnClusterUpdate(ClusterUpdates updates)
        {
            base.OnClusterUpdate(updates);
            if (IsDisposed)
                return;
            if (updates.RowsCount < 0 || updates.Cells == null || updates.Cells.Count == 0)
            {
                return;
            }
            try
            {
                var mziBar =  MziGui.Application.AceBar;
                // Off the UI thread, the whole call, including the base handler, is posted again
                // to the application bar's thread and this call ends.
                if (mziBar != null && mziBar.InvokeRequired)
                {
                    Action action = () => OnClusterUpdate(updates);
                    mziBar.BeginInvoke(action); 
                    return;
                }
            }
            catch
            {
                // Any exception while reaching the application bar drops this update silently.
                return;
            }
            // Runs only on the bar's thread or when no invoke is needed, and marks the base-rate
            // view for an update.
            NeedSetBaseRateView();
        }

        #endregion

        /// <summary>
        /// Volatile because it is read and written from more than one thread without a lock.
        /// </summary>
        private volatile bool m_NeedSetBaseRate;
        private bool m_OnPeriodManagerDataChanged;

        #region "chart events"
        EventHandler bm;

        private Aoc.Core.Item m_ClickedItem;
		#endregion

        #region AceRtBase
        /// <summary>
        /// Separate data managers for historical and intraday data; AddItem, RemoveItem and
        /// AddItems keep both in step with ItemList.
        /// </summary>
        private IChartDataManager m_HistManager;
        private IChartDataManager m_IntradayManager;
        private bool m_DataChanged;
        private ItemInfoList m_ItemList;
        private bool m_FirstItemListChanged;
        private bool m_FirstDataChanged;
        private bool m_TimeoutData;
        private bool m_SuspendGuiTimer;
        private HistSqlDataKind m_DisplayedDataKind;

        private string m_SavedSelectedFormulaName;
        private int m_SavedSelectedFormulaIndex;

        private int m_SavedAreaIndex;
        private IChartDataManager m_ChartDataManager;

        //תצוגת אחוזים
        private bool m_ShowAsPercent;

        private BaseStudy m_SelectedStudy;

        #endregion
      
        #region Layout
        private string m_LayoutStudiesPens;
        private XmlElement m_LayoutObjectsXmlElements;

        #endregion

        #region Themes
        /// <summary>
        /// Static, so every Chart instance shares one formula skin; it is also handed to
        /// ChartPenEditor.
        /// </summary>
        private static FormulaSkin m_FormulaSkin;
        #endregion

        #region ToolPanel
        /// <summary>
        /// Dirty flags that pair with the tool draw color, width and dash style values.
        /// </summary>
        bool m_ToolDrawColorDirty = false;
        bool m_ToolDrawWidthDirty = false;
        bool m_ToolDrawDashStyleDirty = false;
        DashStyle m_ToolDrawDashStyle;
        #endregion

        #region PublicProperties

        private bool m_ShowStidiesTools;

        private bool m_BaseRateIsFirstBar;

        bool m_ShowOneAxisX;

        private MainTransformType m_MainAreaNormalTransform;

        private bool m_AutoDataKind = true;

        private bool m_ShowDividends = true;

        private ShowStatisticType m_ShowStatisticWindowType = ShowStatisticType.Show;

        private StockRenderType m_GraphType = StockRenderType.URCandle;

        private bool m_ShowFixedTime = true;

        public bool m_ShowBaseRateLine = true;
        #endregion

        private bool onParamsFirstSet=false;

		private static string m_ChartAutoSaveDir = "_Chart";

		/// <summary>
		/// True if plugins loaded
		/// </summary>
		private static bool IsLoadPlugins = false;

        private ContextMenuStrip m_StartTimeToolStripMenu;
        private ContextMenuStrip m_EndTimeToolStripMenu;

        /// <summary>
        /// Volatile, since it is set and read from different threads.
        /// </summary>
        private volatile bool m_NeedUpdateStatisticWindowShow;

        private UserView m_LastUserView;

        #region controls
        private IContainer components;
        private ChartWinControl m_Chart;
        private Label m_NoChartLabel;
        private ObjectManager m_Manager;
        private ObjectToolPanel m_ToolPanel;
        private PropertyGrid m_PropGrid;
        private ObjectTree m_ObjectTree;
        private ToolStripButton AddStudyToolStrip;
        private ToolStripSplitButton StudyListControl;
        private ToolStripTextBox TxtParam1;
        private ToolStripTextBox TxtParam2;
        private ToolStripTextBox TxtParam3;
        private ToolStripTextBox TxtParam4;
        private ToolStripLabel TxtNoParam;
        private ToolStripButton ShowAsPercentToolStrip;
        private ToolStripButton DelStudyToolStrip;
        private ToolStripSplitButton ChartPeriodOptionToolStrip;
        private ToolStripSplitButton GraphTypeToolStrip;
        private ToolStripSplitButton DataKindToolStrip;
        private ToolStripButton StatisticWindowShowToolStrip;
        private ToolStripSplitButton DataCycleToolStrip;
        private ToolStripDateTime m_StartTimeToolStrip;
        private ToolStripDateTime m_EndTimeToolStrip;
        private ToolStripButton m_ViewLeftButton;
        private ToolStripButton m_ViewrightButton;
        private ToolTip m_ToolTip;
        private ToolStripButton m_FixedBarsToolStrip;
        private ToolStripButton m_TemplateAutoSaveToolStrip;
        private ToolStripButton m_TemplateAutoLoadToolStrip;
        private ToolStripButton m_TemplateAutoDelToolStrip;
        private AceToolBar m_PeriodToolBar;
        private AceToolBar m_DatesToolBar;
        private AceToolBar m_StudiesToolBar;
        private ToolStripButton m_WeekIntervalToolStrip;
        private ToolStripButton m_DayIntervalToolStrip;
        private ToolStripButton m_HourIntervalToolStrip;
        private ToolStripButton m_5MinIntervalToolStrip;
        private ToolStripButton m_MonthIntervalToolStrip;
        private ToolStripButton m_SelectGraphColorToolStrip;
        private ToolStripButton m_TickIntervalToolStrip;
        private ToolStripButton m_YearPeriodToolStrip;
        private ToolStripButton m_YearStartPeriodToolStrip;
        private ToolStripButton m_Month6PeriodToolStrip;
        private ToolStripButton m_Day5PeriodToolStrip;
        private ToolStripButton m_DayPeriodToolStrip;
        private ToolStripButton m_DayStartPeriodToolStrip;
        private ToolStripLabel toolStripLabel2;
        private ToolStripButton m_CompareToolStrip;
        private ToolStripButton m_ShowStudiesToolBar;
        private ToolStripButton m_AddGraphTool;
        private ToolStripButton m_ReplaceGraphTool;
        private ToolStripButton m_ZoomInTool;
        private ToolStripButton m_ZoomOutTool;
        #endregion
    }
}
