/*
 * Holds the chart control's display and persisted settings as properties that forward to the
 * wrapped chart (m_Chart), its statistic window, the data managers and the toolstrip controls.
 * Most setters return early when the value is unchanged, so repeated assignments cause no redraw
 * or OnPropertyChanged. The historical data kind flows from HistDataKind through
 * DisplayToHistSqlDataKind into the historical manager, and from there drives percent display, the
 * Y-axis format and the data-kind toolstrip. The study part fills the study drop-down from the
 * studies manager, tracks the choice in m_SelectedStudy, and sizes and fills up to four parameter
 * boxes for it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using Easychart.Finance;
using Easychart.Finance.DataProvider;
using Easychart.Finance.Objects;
using Easychart.Finance.Win;
using System.Text.RegularExpressions;
using Aoc.Core;
using Aoc.CoreClient;
using Lanralin.Mzi;
using Solvelin.Ace.Commands;
using System.Xml.Serialization;

namespace Solvelin.Ace.UI
{
    public partial class Chart :  AceRTControlBase, ILanralinHistUpdatee
    {
        #region drawtool member
        /// <summary>
        /// Persisted width for drawing tools; an unchanged value skips OnPropertyChanged.
        /// </summary>
        [Saveable]
        public int ToolDrawWidth
        {
            get { return m_ToolDrawWidth; }
            set
            {
                if ( m_ToolDrawWidth == value )
                    return;

                m_ToolDrawWidth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Plain flag with no change check and no OnPropertyChanged, unlike the width and dash
        /// style around it.
        /// </summary>
        [Saveable]
        public bool ToolDrawDashStyleDirty
        {
            get { return m_ToolDrawDashStyleDirty; }
            set { m_ToolDrawDashStyleDirty = value; }
        }

        [Saveable]
        public DashStyle ToolDrawDashStyle
        {
            get { return m_ToolDrawDashStyle; }
            set
            {
                if ( m_ToolDrawDashStyle == value )
                    return;

                m_ToolDrawDashStyle = value;
                OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// The first entry of the item list is the main item. It is null when the list is missing
        /// or empty, so callers such as the study drop-down and the axis format lookup can receive
        /// null.
        /// </summary>
        internal ItemInfo MainItem
        {
            get
            {
                if ( m_ItemList == null || m_ItemList.Count == 0 )
                    return null;
                return m_ItemList[0];
            }
        }

        /// <summary>
        /// The setter goes through SetItemList rather than assigning the field, so whatever that
        /// method does with a new list also runs on every assignment here.
        /// </summary>
        internal ItemInfoList ItemList
        {
            get{ return m_ItemList; }
            set
            {
                SetItemList(value);
            }
        }
        
        #region hist control components



        /// <summary>
        /// Not Saveable itself: true is turned into HistDataKindDisplay.Auto and false into Rates,
        /// and the result is handed to HistDataKind, which stores it and does all the updating.
        /// </summary>
        [GlobalizedCategory("Properties"), GlobalizedDisplayName("הצג נתון נלווה)")]
        public bool AutoDataKind
        {
            get { return m_AutoDataKind; }
            set
            {
                if ( m_AutoDataKind == value )
                    return;
                m_AutoDataKind = value;

                // Turning auto off always falls back to Rates, not to the kind that was chosen
                // before auto was turned on.
                HistDataKindDisplay dk = HistDataKindDisplay.Rates;
                if ( m_AutoDataKind )
                    dk = HistDataKindDisplay.Auto;

                HistDataKind = dk;
            }
        }
     
        /// <summary>
        /// There is no equality check here, so assigning the current kind again still pushes it to
        /// the historical manager, recomputes percent display and the axis format, refreshes the
        /// toolstrip and raises OnPropertyChanged.
        /// </summary>
        [Saveable]
        [GlobalizedCategory("Properties"), GlobalizedDisplayName("סוג נתון היסטורי")]
        public HistDataKindDisplay HistDataKind
        {
            get { return m_HistDataKind; }
            set
            {
                HistDataKindDisplay dk = value;
                m_HistDataKind = dk;

                // The cast gives null when the historical manager is of another type; then the SQL
                // kind is computed but only the local state and UI are updated.
                ChartHistoricalDataManager chm = m_HistManager as ChartHistoricalDataManager;
                HistSqlDataKind sql_dk = DisplayToHistSqlDataKind(dk);
                if ( chm != null )
                    chm.DataKind = sql_dk;

                SetShowAsPercent();

                // The Y-axis format comes from the main item and the SQL kind, with double.NaN
                // passed as the third argument; MainItem is null when no items are loaded.
                string numFmt = BursaTradePeriod.GetRecommendRateFormat(MainItem, sql_dk, double.NaN);
                AxisYFormat = numFmt;

                UpdateDataKindToolStrip();

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Maps the UI choice to the SQL data kind. Auto and any value without a case fall to
        /// HistoryRates; for example Auto gives HistoryRates, while Rates gives DayTradeRates and
        /// OriginalRates gives DayHistoryRates.
        /// </summary>
        private HistSqlDataKind DisplayToHistSqlDataKind(HistDataKindDisplay dk)
        {
            switch (dk)
            {
                case HistDataKindDisplay.Rates:
                    return HistSqlDataKind.DayTradeRates;
                case HistDataKindDisplay.OriginalRates :
                    return HistSqlDataKind.DayHistoryRates;
                case HistDataKindDisplay.Sigma :
                    return HistSqlDataKind.Sigma;
                case HistDataKindDisplay.Yields:
                    return HistSqlDataKind.Yields;
                case HistDataKindDisplay.Duration:
                    return HistSqlDataKind.Duration;
                case HistDataKindDisplay.HistSpread:
                    return HistSqlDataKind.HistSpread;
                case HistDataKindDisplay.MarketValue :
                    return HistSqlDataKind.MarketValue;
                case HistDataKindDisplay.PERatio :
                    return HistSqlDataKind.PERatio;
                case HistDataKindDisplay.PBVRatio :
                    return HistSqlDataKind.PBVRatio;
                case HistDataKindDisplay.NavRate :
                    return HistSqlDataKind.NavRate;
                case HistDataKindDisplay.RedemptionRate :
                    return HistSqlDataKind.RedemptionRate;
                default:
                    return HistSqlDataKind.HistoryRates;
            }
        }

        /// <summary>
        /// Inverse of DisplayToHistSqlDataKind for the listed kinds. HistoryRates and any other
        /// unlisted SQL kind map back to Auto, so Auto survives a round trip: Auto to HistoryRates
        /// to Auto.
        /// </summary>
        HistDataKindDisplay HistSqlDataKindToDisplay(HistSqlDataKind dk)
        {
            switch (dk)
            {
                case HistSqlDataKind.DayTradeRates:
                    return HistDataKindDisplay.Rates;
                case HistSqlDataKind.DayHistoryRates :
                    return HistDataKindDisplay.OriginalRates;
                case HistSqlDataKind.Sigma:
                    return HistDataKindDisplay.Sigma;
                case HistSqlDataKind.Duration :
                    return HistDataKindDisplay.Duration;
                case HistSqlDataKind.Yields:
                    return HistDataKindDisplay.Yields;
                case HistSqlDataKind.HistSpread:
                    return HistDataKindDisplay.HistSpread;
                case HistSqlDataKind.MarketValue :
                    return HistDataKindDisplay.MarketValue;
                case HistSqlDataKind.PERatio :
                    return HistDataKindDisplay.PERatio;
                case HistSqlDataKind.PBVRatio :
                    return HistDataKindDisplay.PBVRatio;
                case HistSqlDataKind.NavRate :
                    return HistDataKindDisplay.NavRate;
                case HistSqlDataKind.RedemptionRate :
                    return HistDataKindDisplay.RedemptionRate;
                default :
                    return HistDataKindDisplay.Auto;
            }
        }
        
        /// <summary>
        /// Outside a historical cycle the getter reports DayTradeRates whatever is stored; the
        /// stored kind only shows while IsHistCycle is true.
        /// </summary>
        public HistSqlDataKind DisplayedDataKind
        {
            get { return IsHistCycle ? m_DisplayedDataKind : HistSqlDataKind.DayTradeRates; }
            private set
            {
                if ( m_DisplayedDataKind == value )
                    return;

                m_DisplayedDataKind = value;
                // Only in Auto mode does a change of the displayed kind recompute percent display;
                // in the other modes the HistDataKind setter already did so. The caption is
                // refreshed on every real change.
                if ( HistDataKind == HistDataKindDisplay.Auto )
                    SetShowAsPercent();

                OnCaptionChanged();
            }
        }

        /// <summary>
        /// Switching on inserts a dividend study for the main item and switching off removes the
        /// dividend studies, keeping the flag and the study list in step. Because of the early
        /// return, a repeated true does not call the insert again.
        /// </summary>
        [GlobalizedCategory("Properties"), GlobalizedDisplayName("הצג דיבידנדים")]
        [Saveable]
        public bool ShowDividends
        {
            get { return m_ShowDividends; }
            set
            {
                if ( m_ShowDividends == value )
                    return;
                m_ShowDividends = value;
                if ( m_ShowDividends )
                    InsertMainItemDividendStudy();
                else
                    RemoveDividendStudies();
                OnPropertyChanged();
            }
        }
  
        [GlobalizedCategory("Properties"), Saveable, GlobalizedDisplayName("חלון נתונים")]
        public ShowStatisticType ShowStatisticWindowType
		{
            get { return m_ShowStatisticWindowType; }
			set
			{
                // Default is normalised to Show before the comparison, so assigning Default while
                // Show is current does nothing. The window is updated through
                // UpdateStatisticWindowShow and no OnPropertyChanged is raised.
                ShowStatisticType show = value == ShowStatisticType.Default ? ShowStatisticType.Show : value;

                if (m_ShowStatisticWindowType == show)
                    return;

                m_ShowStatisticWindowType = show;
                UpdateStatisticWindowShow(m_ShowStatisticWindowType);
			}
		}        

        [GlobalizedCategory("Properties"), Saveable, GlobalizedDisplayName("סוג גרף")]
        public StockRenderType GraphType
		{
			get { return m_GraphType; }
			set
			{
                if (value == m_GraphType)
                    return;

                // Only two render types are kept: CandleFrame stays CandleFrame and every other
                // value becomes Hlc. The early return compares the raw value, so assigning a third
                // type while Hlc is current still reaches SetStockRenderType with Hlc. No
                // OnPropertyChanged is raised.
                m_GraphType = value == StockRenderType.CandleFrame ? StockRenderType.CandleFrame : StockRenderType.Hlc;
                SetStockRenderType(m_GraphType);
			}
		}

        /// <summary>
        /// Stored on the inner chart. After a change, OnSelectedStudyChanged(true) rebuilds the
        /// selection display under the new marking style and resets the saved selection indexes.
        /// </summary>
        [Saveable, GlobalizedCategory("Properties"), GlobalizedDisplayName("סגנון סימון גרף נבחר")]
        public bool SelectDrawEveryPoint
		{
			get { return m_Chart.Chart.SelectDrawEveryPoint; }
			set
			{
                if (m_Chart.Chart.SelectDrawEveryPoint == value)
                    return;

                m_Chart.Chart.SelectDrawEveryPoint = value;
                
                OnSelectedStudyChanged(true);        
                OnPropertyChanged();      
			}
		}

        [Saveable, GlobalizedDisplayName("סקאלה"), GlobalizedCategory("Properties")]
        public ScaleType ScaleType
        {
            // The value lives on the wrapped chart, not in a field of this class.
            get { return m_Chart.ScaleType; }
            set
            {
                // Percent is stored as given.
                if ( value == m_Chart.ScaleType )
                    return;
                m_Chart.ScaleType = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Private property. On a real change both manager slots of the wrapped chart are
        /// refreshed, so m_IntradayManager and m_HistManager must be set before the first such
        /// assignment.
        /// </summary>
        IChartDataManager ChartDataManager
        {
            get { return m_ChartDataManager; }
            set
            {
                if ( m_ChartDataManager == value )
                    return;
                m_ChartDataManager = value;
                // The managers are re-read from the intraday and historical wrappers, not taken
                // from the new value.
                m_Chart.IntraDataManager = m_IntradayManager.DataManager;
                m_Chart.HistoryDataManager = m_HistManager.DataManager;
            }
        }
        #endregion

        #region mze Params

        /// <summary>
        /// Stored only on the wrapped chart; OnPropertyChanged follows a real change.
        /// </summary>
        [GlobalizedCategory("Properties"), GlobalizedDisplayName("הצג צלב")]
        [Saveable]
        public bool ShowCrossCursor
        {
			get{ return m_Chart.ShowCrossCursor; }
			set
			{
                if (m_Chart.ShowCrossCursor == value)
                    return;

                m_Chart.ShowCrossCursor = value;

                OnPropertyChanged();
			}
        }

        /// <summary>
        /// Transparency is read from and written to the statistic window itself, so it stays in
        /// step with that window.
        /// </summary>
        [GlobalizedDisplayName("חלון מידע שקוף"), Saveable, GlobalizedCategory("Properties")]
        public bool StaticTransparent
		{
			get{ return m_Chart.StatisticWindow.Transparent; }
			set
			{
                if (m_Chart.StatisticWindow.Transparent == value)
                    return;

                m_Chart.StatisticWindow.Transparent = value;

                OnPropertyChanged();
			}
        }

        [Saveable, GlobalizedCategory( "Properties" ), GlobalizedDisplayName( "הצג סקאלה באחוזים" )]
        public bool ShowAsPercent
        {
			// The getter also reports true when area 0 holds a compare study, so it can read true
			// even after false was assigned. The setter compares against the raw field, not
			// against this getter.
			get{ return m_ShowAsPercent || m_StudiesManager.HasCompareStudy(0); }
			set
			{
                if (m_ShowAsPercent == value)
                    return;

                // The flag is applied first and the compare transform recomputed afterwards, so
                // the transform sees the new value. No OnPropertyChanged is raised directly here.
                SetShowAsPercent(value);      
                SetComparedDataTransform();
			}
        }

        /// <summary>
        /// No equality check: every assignment syncs the studies toolbar visibility and the menu
        /// check mark with the flag and raises OnPropertyChanged.
        /// </summary>
        [GlobalizedCategory("Properties"), Saveable, GlobalizedDisplayName("הצג סרגל נתוחים טכניים")]
        public bool ShowStidiesTools
        {
            get { return m_ShowStidiesTools; }
            set
            {
                m_ShowStidiesTools = value;
                m_StudiesToolBar.ToolBarVisible = m_ShowStidiesTools;
                m_ShowStudiesToolBar.Checked = m_ShowStidiesTools;
                OnPropertyChanged();
            }
        }

        [Saveable, GlobalizedCategory("Properties"), GlobalizedDisplayName("זמן קבוע")]
        public bool ShowFixedTime
        {
            get { return m_ShowFixedTime; }
            set
            {
                if (m_ShowFixedTime == value)
                    return;

                // The fixed-time mode is set on the wrapped chart before the period manager forces
                // a view reset, so the reset runs under the new mode.
                m_ShowFixedTime = value;
                m_Chart.FixedTime = m_ShowFixedTime;
                m_ChartPeriodManager.ForceResetCurrentChartView();
                OnPropertyChanged();		
            }
        }

        [GlobalizedDisplayName("הצג שער בסיס"), Saveable, GlobalizedCategory("Properties")]
        public bool ShowBaseRateLine
        {
            get { return m_ShowBaseRateLine; }
            set
            {
                if (m_ShowBaseRateLine == value)
                    return;

                m_ShowBaseRateLine = value;

                // Only a ChartIntradayDataManager receives the base-bar flag; with another manager
                // type the flag is just stored and the chart redrawn.
                ChartIntradayDataManager intradayManager = m_IntradayManager as ChartIntradayDataManager;
                if ( intradayManager != null )
                    intradayManager.ShowBaseBar = value;

                m_Chart.NeedRedraw();
                OnPropertyChanged();
            }
        }

        [GlobalizedDisplayName("נר ראשון כשער בסיס"), Saveable, GlobalizedCategory("Properties")]
        public bool BaseRateIsFirstBar
        {
            get { return m_BaseRateIsFirstBar; }
            set
            {
                if (m_BaseRateIsFirstBar == value)
                    return;

                m_BaseRateIsFirstBar = value;
                // A change asks for the base rate view to be set again from the new choice.
                NeedSetBaseRateView();
                OnPropertyChanged();
            }
        }

        [GlobalizedDisplayName("סוג גרף עמודות"), Saveable, GlobalizedCategory("Properties")]
        public StickRenderType StickRenderType
        {
			get{ return m_Chart.StickRenderType; }
			set
			{
                // Hollow is folded into Candle before the comparison, so Hollow is never stored,
                // and assigning Hollow while Candle is current does nothing.
                StickRenderType rt = value;
                if ( rt == StickRenderType.Hollow )
                    rt = StickRenderType.Candle;
                if ( rt == m_Chart.StickRenderType )
                    return;

                m_Chart.StickRenderType = rt;
                OnPropertyChanged();
			}
        }

		[ Saveable, GlobalizedCategory("Properties"), GlobalizedDisplayName("ציר X בודד"),] 
		public bool ShowOneAxisX
		{
			get{ return m_ShowOneAxisX; }
			set
			{
				if (m_ShowOneAxisX == value)
					return;

				m_ShowOneAxisX = value;
				// Reads back through the property, which already holds the new value, so the last
				// chart area gets the only X axis when true.
				m_Chart.Chart.ShowXAxisInLastArea = ShowOneAxisX;
				m_Chart.NeedRedraw();
                
				OnPropertyChanged();
			}
		}




        #endregion

        /// <summary>
        /// A new transform recomputes the compare transform and asks the chart to rebind its data;
        /// no OnPropertyChanged is raised here.
        /// </summary>
        [GlobalizedCategory("Properties"), GlobalizedDisplayName("סוג גרף השוואתי")]
        [Saveable]
        public MainTransformType MainAreaNormalTransform 
		{
			get
			{
                return m_MainAreaNormalTransform;
			}
			set
			{
                if (m_MainAreaNormalTransform == value)
                    return;

                m_MainAreaNormalTransform = value;

                SetComparedDataTransform();
                m_Chart.NeedRebind();
			}
        }

        [Saveable]
        public string AreaPercent
        {
            get { return m_Chart.AreaPercent; }
            set
            {
                if ( m_Chart.AreaPercent == value )
                {
                    return;
                }

                string s = value;
                // The pattern is one character class repeated, so it accepts any non-empty run of
                // digits, '+', '|' and ';'. For example "60;20;20" passes, while "60,40" or an
                // empty string is rejected with no change and no notification.
                Regex rx = new Regex(@"^[\d+|;]+$");

                if ( !rx.Match(s).Success )
                    return;

               // The accepted string is stored on the wrapper and also applied to the inner chart
               // through SetAreaPercent.
               m_Chart.AreaPercent = s;
               m_Chart.Chart.SetAreaPercent(s);

                OnPropertyChanged();
            }
        }

        #region window statistic
        /// <summary>
        /// These three settings pass straight through to the statistic window with no change check
        /// and no OnPropertyChanged.
        /// </summary>
        [Saveable]
        public Point StatisticWindowLocation
        {
            get { return m_Chart.StatisticWindow.Location; }
            set { m_Chart.StatisticWindow.Location = value; }
        }

        [Saveable]
        public bool StatisticShowTitle
        {
            get { return m_Chart.StatisticWindow.ShowTitle; }
            set { m_Chart.StatisticWindow.ShowTitle = value; }
        }

        [Saveable]
        public int StatisticTransparentColorAlpha
        {
            get { return m_Chart.StatisticWindow.TransparentColorAlpha; }
            set { m_Chart.StatisticWindow.TransparentColorAlpha = value; }
        }
        #endregion

        #region xml properties Hist DataKind
        /// <summary>
        /// Read-only flags derived from HistDataKind, each true for one display kind, so at most
        /// one of them is true at a time; they expose the current kind as separate booleans.
        /// </summary>
        [Saveable]
        public bool IsHistDataKindAuto
        {
            get { return HistDataKind == HistDataKindDisplay.Auto; }
        }

        [Saveable]
        public bool IsHistDataKindYields
        {
            get { return HistDataKind == HistDataKindDisplay.Yields; }
        }

        [Saveable]
        public bool IsHistDataKindRates
        {
            get { return HistDataKind == HistDataKindDisplay.Rates; }
        }

        [Saveable]
        public bool IsHistDataKindSigma
        {
            get { return HistDataKind == HistDataKindDisplay.Sigma; }
        }

        [Saveable]
        public bool IsHistDataKindOriginalRates
        {
            get { return HistDataKind == HistDataKindDisplay.OriginalRates; }
        }

        [Saveable]
        public bool IsHistDataKindDuration
        {
            get { return HistDataKind == HistDataKindDisplay.Duration; }
        }

        [Saveable]
        public bool IsHistDataKindHistSpread
        {
            get { return HistDataKind == HistDataKindDisplay.HistSpread; }
        }
        [Saveable]
        public bool IsHistDataKindMarketValue
        {
            get { return HistDataKind == HistDataKindDisplay.MarketValue; }
        }

        [Saveable]
        public bool IsHistDataKindPERatio
        {
            get { return HistDataKind == HistDataKindDisplay.PERatio; }
        }

        [Saveable]
        public bool IsHistDataKindPBVRatio
        {
            get { return HistDataKind == HistDataKindDisplay.PBVRatio; }
        }

        [Saveable]
        public bool IsHistDataKindNavRate
        {
            get { return HistDataKind == HistDataKindDisplay.NavRate; }
        }

        [Saveable]
        public bool IsHistDataKindRedemptionRate
        {
            get { return HistDataKind == HistDataKindDisplay.RedemptionRate; }
        }
        #endregion

        #region control framework

        /// <summary>
        /// ErrorHistData is the wrapped chart's background-text flag under another name; setting it
        /// shows or hides that text.
        /// </summary>
        private bool ErrorHistData { get { return m_Chart.DisplayBackgroundText; } set { m_Chart.DisplayBackgroundText = value; } }

        /// <summary>
        /// The fallback skin name is this instance's hash code written as text.
        /// </summary>
        private string GetPrivSkinName()
        {
            return GetHashCode().ToString();
        }
        public string SkinName
        {
            // On first read with no name set, the private name is assigned, so the getter never
            // returns null or an empty string.
            get
            {
                if ( string.IsNullOrEmpty( m_SkinName ) )
                    m_SkinName = GetPrivSkinName();
                return m_SkinName;
            }
            internal set
            {
                // The internal setter reapplies the skin only on a real change. Setting null or
                // empty makes the next read fall back to the private name.
                if ( m_SkinName == value )
                    return;
                m_SkinName = value;
                ApplaySkin();
            }
        }

        /// <summary>
        /// Trims invalid file-name characters and then invalid path characters from both ends only;
        /// characters inside the name are kept, so "&lt;a:b&gt;" becomes "a:b".
        /// </summary>
        public string GetFixedFileName(string fname)
        {
            fname = fname.Trim(Path.GetInvalidFileNameChars());
            fname = fname.Trim(Path.GetInvalidPathChars());
         
            return fname;
        }
        #endregion

        public ObjectManager ObjectManager { get { return m_Manager; } }
        public ObjectToolPanel ObjectToolPanel { get { return m_ToolPanel; } }
        public PropertyGrid ObjectPropGrid { get { return m_PropGrid; } }
        public ObjectTree ObjectTree { get { return m_ObjectTree; } }

        /// <summary>
        /// Besides the control itself, the no-chart label and the background of every area of the
        /// wrapped chart take the new color. When m_Chart is null, only the control and the label
        /// change.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                m_NoChartLabel.BackColor = value;
            
                if ( m_Chart != null )
                {
                    for (int i = 0; i < m_Chart.Chart.Areas.Count; i++ )
                        m_Chart.Chart.Areas[i].Back.BackGround = new BrushMapper(value);
                }
            }
        }

        /// <summary>
        /// The color also becomes the name brush of every chart area, built freshly through a
        /// BrushMapper for each area.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                m_NoChartLabel.ForeColor = value;

                if ( m_Chart != null )
                {
                    for (int i = 0; i < m_Chart.Chart.Areas.Count; i++)
                        m_Chart.Chart.Areas[i].NameBrush = new BrushMapper(value).GetBrush();
                }
            }
        }


        /// <summary>
        /// Without a cluster the assignment is ignored. The change is also skipped when both
        /// contexts are null, or when both exist with the same Symbol, so a new context object for
        /// the same symbol triggers nothing.
        /// </summary>
        public override Context Context
        {
            get
            {
                return base.Context;
            }
            set
            {
                if ( Cluster == null )
                    return;

                Context c = value;
        
                if ( (c == null && Cluster.Context == null) || 
                     (c != null && Cluster.Context != null && Cluster.Context.Symbol == c.Symbol))
                    return;

                // Order: the cluster gets the context, listeners are told, a new cluster id is
                // taken, then cluster and property change events fire. Account sync runs last and
                // only when accounts are linked.
                Cluster.Context = c;
                OnContextChanged( c );

                Cluster.GetNewClusterId( true );
                OnClusterChanged();
                OnPropertyChanged();
                if ( LinkAccount != LinkAccountsOptions.None ) Sync( AceBase.AccountSyncName );
            }
        }
        /// <summary>
        /// Reports true for every chart instance.
        /// </summary>
        public override bool IsSyncable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Builds the four toolbars in order; the study toolbar step only prepares the delete-study
        /// button.
        /// </summary>
        private void InitToolBars()
        {
            InitSelectStudyToolbar();
            InitGraphDataToolBar();
            InitIntervalToolBar();
            InitPeriodToolBar();
        }

        /// <summary>
        /// Starting visibility: only the period toolbar shows, and the dates and studies toolbars
        /// are hidden.
        /// </summary>
        private void InitToolBarsVisibility()
        {
            m_DatesToolBar.ToolBarVisible = false;
            m_PeriodToolBar.ToolBarVisible = true;
            m_StudiesToolBar.ToolBarVisible = false;
        }

        private void InitSelectStudyToolbar()
        {
            InitDelStudyToolStrip();
        }

        /// <summary>
        /// Interval and period buttons are mutually exclusive. With FixedBarsNumber true the
        /// interval buttons, month down to tick, show and the period buttons hide; with false it is
        /// the reverse.
        /// </summary>
        private void SetPeriodToolbarButtons()
        {
            m_MonthIntervalToolStrip.Visible = m_WeekIntervalToolStrip.Visible = m_DayIntervalToolStrip.Visible
                = m_HourIntervalToolStrip.Visible = m_5MinIntervalToolStrip.Visible = m_TickIntervalToolStrip.Visible = FixedBarsNumber;

            m_YearPeriodToolStrip.Visible = m_YearStartPeriodToolStrip.Visible = m_Month6PeriodToolStrip.Visible = m_Day5PeriodToolStrip.Visible 
                = m_DayPeriodToolStrip.Visible = m_DayStartPeriodToolStrip.Visible = ChartPeriodOptionToolStrip.Visible = !FixedBarsNumber;
        }

        /// <summary>
        /// Clears the formula and data selection on the selected area, if any, resets the details
        /// and redraws. m_SelectedStudy itself is left as it is.
        /// </summary>
        private void UnSelectControlStudy()
        {
            if ( m_Chart.Chart.SelectedArea != null )
            { 
                m_Chart.Chart.SelectedArea.SelectedFormula = null;
                m_Chart.Chart.SelectedArea.SelectedData = null;
            }
            ResetSelectedStudyDetails();
            m_Chart.NeedRedraw();
        }

        /// <summary>
        /// Rebuilds the study drop-down from scratch, one entry per listed study with the study
        /// kept in Tag, then clears the selection.
        /// </summary>
        private void UpdateSelectStudyToolControls()
        {
            StudyListControl.DropDownItems.Clear();
            Image img = GetImage( "Analize.png" );
            Color c = StudyListControl.ForeColor;
            for ( int a = 0; a < m_StudiesManager.Count; a++ )
            {
                // A splitter goes before every area except the first, giving the drop-down one
                // group per area.
                if ( a != 0 )
                {
                    StudyListControl.DropDownItems.Add( m_StudySplitter );
                    StudyListControl.DropDownItems[StudyListControl.DropDownItems.Count - 1].ForeColor = c;
                }
                BaseStudyArea area = m_StudiesManager[a];
                for ( int i = 0; i < area.Count; i++ )
                {
                    BaseStudy b = area[i];
                    string sws = b.StudyWithParamString();
                    string name = b.Name.ToUpper();
                    // The main study is labelled with the main item's name plus a fixed suffix.
                    // This overwrites the study's own Text, not only the menu label, and is
                    // skipped when there is no main item.
                    if ( b.IsMain )
                    {
                        if ( MainItem != null )
                        {
                            b.Text = MainItem.Name + "- ראשי";
                            sws = b.Text;
                        }
                    }
                    else if ( b.IsAceStudy )
                    {
                        // Internal Ace studies are left out of the list; other Ace studies are
                        // listed under their Text.
                        if ( b.IsInternal )
                        {
                            continue;
                        }
                        else
                        {
                            sws = b.Text;
                        }
                    }
                    else if ( name.Contains( StudiesManager.DividendStudyName ) )
                        continue;
                    // Falls back to the parameter string when the chosen label is empty, for
                    // example for a non-internal Ace study with no Text.
                    if ( string.IsNullOrEmpty( sws ) ) 
                        sws = b.StudyWithParamString();
                    StudyListControl.DropDownItems.Add( sws, img );
                    int ind = StudyListControl.DropDownItems.Count - 1;
                    StudyListControl.DropDownItems[ind].Tag = b;
                    StudyListControl.DropDownItems[ind].ForeColor = c;
                }
            }
            // The selection is cleared and announced because the old study may no longer be in the
            // rebuilt list; this resets the label and parameter boxes.
            m_SelectedStudy = null;
            OnSelectedStudyChanged(true);
        }

        /// <summary>
        /// Sizes the parameter boxes by the selected study's parameter count. Four parameters give
        /// four boxes of 25 px, three give 34 px each, two give 52 px each, and zero, one or more
        /// than four give a single 104 px box. The total width stays at 100 to 104 px, and with
        /// zero parameters the single box is shown disabled.
        /// </summary>
        private void SetStudyParamsControlsVisibility()
        {
            int n = m_SelectedStudy == null ? 0 : m_SelectedStudy.Params.Count; 
            int height = TxtParam1.Height;
            if ( n == 4 ) 
            { 
                TxtParam1.Size = new Size(25, height);
                TxtParam2.Size = new Size(25, height);
                TxtParam3.Size = new Size(25, height);
                TxtParam4.Size = new Size(25, height);
                TxtParam1.Visible = TxtParam2.Visible = TxtParam3.Visible = TxtParam4.Visible = true;
                TxtParam1.Enabled = TxtParam2.Enabled = TxtParam3.Enabled = TxtParam4.Enabled = true;
            }
            else if ( n == 3 )
            {
                TxtParam1.Size = new Size(34, height);
                TxtParam2.Size = new Size(34, height);
                TxtParam3.Size = new Size(34, height);
                TxtParam1.Visible = TxtParam2.Visible = TxtParam3.Visible = true;
                TxtParam4.Visible = false;
                TxtParam1.Enabled = TxtParam2.Enabled = TxtParam3.Enabled = true;
                TxtParam4.Enabled = false;
            }
            else if ( n == 2 )
            {
                TxtParam1.Size = new Size(52, height);
                TxtParam2.Size = new Size(52, height);
                TxtParam1.Visible = TxtParam2.Visible = true;
                TxtParam3.Visible = TxtParam4.Visible = false;
                TxtParam1.Enabled = TxtParam2.Enabled = true;
                TxtParam3.Enabled = TxtParam4.Enabled = false;
            }
            else
            {
                TxtParam1.Size = new Size(104, height);
                TxtParam1.Visible = true;
                TxtParam1.Enabled = n > 0;
                TxtParam2.Visible = TxtParam3.Visible = TxtParam4.Visible = false;
                TxtParam2.Enabled = TxtParam3.Enabled = TxtParam4.Enabled = false;
            }
            // The placeholder text is written on every call; ShowSelectedStudyValues overwrites it
            // right after when the study has parameters.
            TxtParam1.Text = "ללא פרמטרים";                   
        }

        private void ShowSelectedStudyValues()
        {
            SetStudyParamsControlsVisibility();

            if ( m_SelectedStudy == null )
                return;
       
            // onParamsFirstSet is true only while the boxes are being filled from the study.
            onParamsFirstSet = true;
            if (m_SelectedStudy.Params.Count == 0)
            {
                TxtParam1.Text = "ללא פרמטרים";
            }
            else if (m_SelectedStudy.Params.Count >= 1)
            {
                TxtParam1.Text = m_SelectedStudy.Params[0].Value;
            }
            // Boxes two to four are filled only for non-Ace studies, so an Ace study shows just
            // its first parameter even when it has more.
            if ( m_SelectedStudy.Params.Count >= 2 && !m_SelectedStudy.IsAceStudy )
            {
                TxtParam2.Text = m_SelectedStudy.Params[1].Value;
            }
            if ( m_SelectedStudy.Params.Count >= 3 && !m_SelectedStudy.IsAceStudy ) 
            {
                TxtParam3.Text = m_SelectedStudy.Params[2].Value;
            }
            if ( m_SelectedStudy.Params.Count >= 4 && !m_SelectedStudy.IsAceStudy ) 
            {
                TxtParam4.Text = m_SelectedStudy.Params[3].Value;
            }
            onParamsFirstSet = false;
        }

        #region controls event handlers
        /// <summary>
        /// Each item's Tag holds the study set by UpdateSelectStudyToolControls; an item without a
        /// Tag clears the selection.
        /// </summary>
        private void StudyListControl_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if ( e.ClickedItem.Tag != null )
                m_SelectedStudy = (BaseStudy)e.ClickedItem.Tag;
            else
                m_SelectedStudy = null;
            OnSelectedStudyChanged(true);
        }

        private void StudyListControl_ButtonClick(object sender, EventArgs e)
        {
            StudyListControl.ShowDropDown();
        }

        /// <summary>
        /// With resetIndexes true, the study's area index and formula string become the saved
        /// selection and the formula index restarts at 0; with false the saved ones are kept.
        /// </summary>
        private void OnSelectedStudyChanged(bool resetIndexes)
        {
            if (m_SelectedStudy == null)
            {
                StudyListControl.Text = m_NonSelectStudyString;
                UnSelectControlStudy();
                SetStudyParamsControlsVisibility();
            }
            else
            {
                string name = m_SelectedStudy.Text;
                Graphics g = CreateGraphics();
                // Text wider than the button is cut by the ratio of the widths, less 3 characters,
                // and ends with "..". For example, 40 characters measuring 200 px on a 100 px
                // button keep 40*0.5-3 = 17 characters. When the result is 0 or less, the full
                // text is kept.
                Size s = g.MeasureString(name, StudyListControl.Font).ToSize();
                if ( s.Width > StudyListControl.Size.Width )
                {
                    int i = (int)((double)name.Length * ((double)StudyListControl.Size.Width / (double)s.Width) - 3d);
                    if ( i > 0 )
                        name = name.Remove(i, name.Length - i) + "..";
                }

                StudyListControl.Text = name;
                StudyListControl.Image = GetImage("Analize.png");

                if ( resetIndexes )
                {
                    m_SavedAreaIndex = m_StudiesManager.GetStudyAreaIndex(m_SelectedStudy);
                    m_SavedSelectedFormulaName = m_SelectedStudy.StudyString();
                    m_SavedSelectedFormulaIndex = 0;
                }
                ShowControlSelectedStudy();
                ((Control)m_Chart).Select();
                ShowSelectedStudyValues();
            }
            // The delete button follows the new selection in both branches.
            DelStudyToolStrip.Enabled = AllowDelSelectedStudy();
        }

        private void TxtParam_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Leaving a box commits the edit and then reloads every box from the study, so the boxes
        /// show what the study holds after the update.
        /// </summary>
        private void TxtParam_Leave(object sender, EventArgs e)
        {
            DoUpdateSelectedStudyValues(sender);
            ShowSelectedStudyValues();
        }

        /// <summary>
        /// Enter commits without reloading the boxes; the reload happens when focus leaves.
        /// </summary>
        private void TxtParam_KeyDown(object sender, KeyEventArgs e)
        {
            if ( e.KeyCode == Keys.Return )
            {
                DoUpdateSelectedStudyValues(sender);
            }
        }
        #endregion
    }
}
