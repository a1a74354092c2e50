using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Aoc.CoreClient;
using System.Windows.Forms;
using Solvelin.Ace.UI.Dialogs;
using Easychart.Finance;
using Easychart.Finance.Win;
using System.Web;
using Easychart.Finance.DataProvider;

namespace Solvelin.Ace.UI
{
    public partial class Chart : AceRTControlBase, IAocHistUpdatee
    {
        /// <summary>
        /// Builds the chart and its three toolbars; layout stays suspended until every item is
        /// added, so each toolbar lays out once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Easychart.Finance.ExchangeHoliday exchangeHoliday1 = new Easychart.Finance.ExchangeHoliday();
            Easychart.Finance.ExchangeIntraday exchangeIntraday1 = new Easychart.Finance.ExchangeIntraday();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Chart));
            this.m_NoChartLabel = new System.Windows.Forms.Label();
            this.m_Chart = new Easychart.Finance.Win.ChartWinControl();
            this.StatisticWindowShowToolStrip = new System.Windows.Forms.ToolStripButton();
            this.ShowAsPercentToolStrip = new System.Windows.Forms.ToolStripButton();
            this.GraphTypeToolStrip = new System.Windows.Forms.ToolStripSplitButton();
            this.DataKindToolStrip = new System.Windows.Forms.ToolStripSplitButton();
            this.m_TemplateAutoSaveToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_TemplateAutoLoadToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_TemplateAutoDelToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_CompareToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_ViewLeftButton = new System.Windows.Forms.ToolStripButton();
            this.m_ViewrightButton = new System.Windows.Forms.ToolStripButton();
            this.ChartPeriodOptionToolStrip = new System.Windows.Forms.ToolStripSplitButton();
            this.DataCycleToolStrip = new System.Windows.Forms.ToolStripSplitButton();
            this.m_FixedBarsToolStrip = new System.Windows.Forms.ToolStripButton();
            this.AddStudyToolStrip = new System.Windows.Forms.ToolStripButton();
            this.StudyListControl = new System.Windows.Forms.ToolStripSplitButton();
            this.DelStudyToolStrip = new System.Windows.Forms.ToolStripButton();
            this.TxtParam1 = new System.Windows.Forms.ToolStripTextBox();
            this.TxtParam2 = new System.Windows.Forms.ToolStripTextBox();
            this.TxtParam3 = new System.Windows.Forms.ToolStripTextBox();
            this.TxtParam4 = new System.Windows.Forms.ToolStripTextBox();
            this.m_SelectGraphColorToolStrip = new System.Windows.Forms.ToolStripButton();
            this.TxtNoParam = new System.Windows.Forms.ToolStripLabel();
            this.m_StartTimeToolStrip = new Solvelin.Ace.UI.ToolStripDateTime();
            this.m_EndTimeToolStrip = new Solvelin.Ace.UI.ToolStripDateTime();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_MonthIntervalToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_WeekIntervalToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_DayIntervalToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_HourIntervalToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_5MinIntervalToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_TickIntervalToolStrip = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.m_PeriodToolBar = new Solvelin.Ace.UI.AceToolBar();
            this.m_AddGraphTool = new System.Windows.Forms.ToolStripButton();
            this.m_ReplaceGraphTool = new System.Windows.Forms.ToolStripButton();
            this.m_YearPeriodToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_YearStartPeriodToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_Month6PeriodToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_Day5PeriodToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_DayPeriodToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_DayStartPeriodToolStrip = new System.Windows.Forms.ToolStripButton();
            this.m_ZoomInTool = new System.Windows.Forms.ToolStripButton();
            this.m_ZoomOutTool = new System.Windows.Forms.ToolStripButton();
            this.m_DatesToolBar = new Solvelin.Ace.UI.AceToolBar();
            this.m_ShowStudiesToolBar = new System.Windows.Forms.ToolStripButton();
            this.m_StudiesToolBar = new Solvelin.Ace.UI.AceToolBar();
            this.m_PeriodToolBar.SuspendLayout();
            this.m_DatesToolBar.SuspendLayout();
            this.m_StudiesToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_NoChartLabel
            // 
            this.m_NoChartLabel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_NoChartLabel.Location = new System.Drawing.Point(0, 0);
            this.m_NoChartLabel.Name = "m_NoChartLabel";
            this.m_NoChartLabel.Size = new System.Drawing.Size(100, 23);
            this.m_NoChartLabel.TabIndex = 5;
            // 
            // m_Chart
            // 
            this.m_Chart.AxisYFormat = "";
            this.m_Chart.AxisYPFormat = "";
            this.m_Chart.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_Chart.BackgroundText = "";
            this.m_Chart.CausesValidation = false;
            this.m_Chart.CurrentDataCycle.CycleBase = Easychart.Finance.DataCycleBase.dcbDay;
            this.m_Chart.DefaultFormulas = "MAIN;VOL";
            this.m_Chart.Designing = false;
            this.m_Chart.DisplayBackgroundText = false;
            this.m_Chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Chart.EndTime = new System.DateTime(((long)(0)));
            this.m_Chart.ExchangeHoliday = exchangeHoliday1;
            this.m_Chart.FavoriteFormulas = "VOLMA;EXTEND.RSI;CCI;OBV;ATR;FastSTO;SlowSTO;ROC;TRIX;WR;AD;CMF;PPO;StochRSI;ULT;" +
                "BBWidth;PVO";
            exchangeIntraday1.ExchangeHoliday = null;
            exchangeIntraday1.TimePeriods = new Easychart.Finance.TimePeriod[0];
            exchangeIntraday1.TimeZone = -4D;
            this.m_Chart.IntradayInfo = exchangeIntraday1;
            this.m_Chart.Location = new System.Drawing.Point(0, 0);
            this.m_Chart.MaxPrice = 0;
            this.m_Chart.MinPrice = 0;
            this.m_Chart.MouseWheelCandels = 10;
            this.m_Chart.MouseWheelMode = Easychart.Finance.Win.MouseWheelMode.mwm_Scroll;
            this.m_Chart.Name = "m_Chart";
            this.m_Chart.NativeContextMenu = false;
            this.m_Chart.PriceLabelFormat = "{OPEN}:פתיחה {HIGH}:גבוה {LOW}:נמוך {CLOSE}:סגירה {D:yyyy-MM-dd HH:mm dddd}";
            this.m_Chart.ResetYAfterXChanged = false;
            this.m_Chart.ScaleType = Easychart.Finance.ScaleType.NormalScale;
            this.m_Chart.ShowAsPercent = false;
            this.m_Chart.ShowIndicatorValueTextInMain = true;
            this.m_Chart.ShowStatistic = false;
            this.m_Chart.Size = new System.Drawing.Size(970, 447);
            this.m_Chart.StartTime = new System.DateTime(((long)(0)));
            this.m_Chart.StatisticWindowChangeCaption = "Change";
            this.m_Chart.StatisticWindowCloseCaption = "Close";
            this.m_Chart.StatisticWindowCurrentCaption = "Current";
            this.m_Chart.StatisticWindowDateCaption = "Date";
            this.m_Chart.StatisticWindowHighCaption = "High";
            this.m_Chart.StatisticWindowItems = null;
            this.m_Chart.StatisticWindowLastCaption = "Last";
            this.m_Chart.StatisticWindowLowCaption = "Low";
            this.m_Chart.StatisticWindowNoValueCaption = "No value";
            this.m_Chart.StatisticWindowOpenCaption = "Open";
            this.m_Chart.StatisticWindowPercentCaption = "Percent";
            this.m_Chart.StatisticWindowSymbolCaption = "Symbol";
            this.m_Chart.StatisticWindowVolumeCaption = "Volume";
            this.m_Chart.StickRenderType = Easychart.Finance.StickRenderType.HollowRenderType;
            this.m_Chart.StockBars = 2147483647;
            this.m_Chart.StockRenderType = Easychart.Finance.StockRenderType.BarRenderType;
            this.m_Chart.Symbol = "";
            this.m_Chart.TabIndex = 6;
            // 
            // StatisticWindowShowToolStrip
            // 
            this.StatisticWindowShowToolStrip.CheckOnClick = true;
            this.StatisticWindowShowToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.StatisticWindowShowToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.StatisticWindowShowToolStrip.Name = "StatisticWindowShowToolStrip";
            this.StatisticWindowShowToolStrip.Size = new System.Drawing.Size(23, 23);
            this.StatisticWindowShowToolStrip.Text = "הצג חלון נתונים";
            this.StatisticWindowShowToolStrip.Click += new System.EventHandler(this.StatisticWindowShowToolStrip_Click);
            // 
            // ShowAsPercentToolStrip
            // 
            this.ShowAsPercentToolStrip.CheckOnClick = true;
            this.ShowAsPercentToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowAsPercentToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ShowAsPercentToolStrip.Name = "ShowAsPercentToolStrip";
            this.ShowAsPercentToolStrip.Size = new System.Drawing.Size(23, 23);
            this.ShowAsPercentToolStrip.Text = "הצג באחוזים";
            this.ShowAsPercentToolStrip.CheckedChanged += new System.EventHandler(this.ShowAsPercentToolStrip_CheckedChanged);
            // 
            // GraphTypeToolStrip
            // 
            this.GraphTypeToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.GraphTypeToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("GraphTypeToolStrip.Image")));
            this.GraphTypeToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.GraphTypeToolStrip.Name = "GraphTypeToolStrip";
            this.GraphTypeToolStrip.Size = new System.Drawing.Size(32, 23);
            this.GraphTypeToolStrip.Text = "סוג דרף";
            this.GraphTypeToolStrip.ButtonClick += new System.EventHandler(this.GraphTypeToolStrip_ButtonClick);
            this.GraphTypeToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.GraphTypeToolStrip_DropDownItemClicked);
            // 
            // DataKindToolStrip
            // 
            this.DataKindToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DataKindToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DataKindToolStrip.Name = "DataKindToolStrip";
            this.DataKindToolStrip.Size = new System.Drawing.Size(32, 23);
            this.DataKindToolStrip.Text = "סוג דרף";
            this.DataKindToolStrip.ButtonClick += new System.EventHandler(this.DataKindToolStrip_ButtonClick);
            this.DataKindToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.DataKindToolStrip_DropDownItemClicked);
            // 
            // m_TemplateAutoSaveToolStrip
            // 
            this.m_TemplateAutoSaveToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_TemplateAutoSaveToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_TemplateAutoSaveToolStrip.Image")));
            this.m_TemplateAutoSaveToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_TemplateAutoSaveToolStrip.Name = "m_TemplateAutoSaveToolStrip";
            this.m_TemplateAutoSaveToolStrip.Size = new System.Drawing.Size(23, 23);
            this.m_TemplateAutoSaveToolStrip.Text = "שמור כלי ציור לנייר";
            this.m_TemplateAutoSaveToolStrip.Click += new System.EventHandler(this.m_TemplateAutoSaveToolStrip_Click);
            // 
            // m_TemplateAutoLoadToolStrip
            // 
            this.m_TemplateAutoLoadToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_TemplateAutoLoadToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_TemplateAutoLoadToolStrip.Image")));
            this.m_TemplateAutoLoadToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_TemplateAutoLoadToolStrip.Name = "m_TemplateAutoLoadToolStrip";
            this.m_TemplateAutoLoadToolStrip.Size = new System.Drawing.Size(23, 23);
            this.m_TemplateAutoLoadToolStrip.Text = "טען כלי ציור לנייר";
            this.m_TemplateAutoLoadToolStrip.Click += new System.EventHandler(this.m_TemplateAutoLoadToolStrip_Click);
            // 
            // m_TemplateAutoDelToolStrip
            // 
            this.m_TemplateAutoDelToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_TemplateAutoDelToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_TemplateAutoLoadToolStrip.Image")));
            this.m_TemplateAutoDelToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_TemplateAutoDelToolStrip.Name = "m_TemplateAutoLoadToolStrip";
            this.m_TemplateAutoDelToolStrip.Size = new System.Drawing.Size(23, 23);
            this.m_TemplateAutoDelToolStrip.Text = "מחק כלי ציור לנייר";
            this.m_TemplateAutoDelToolStrip.Click += new System.EventHandler(this.m_TemplateAutoDelToolStrip_Click);
            // 
            // m_CompareToolStrip
            // 
            this.m_CompareToolStrip.CheckOnClick = true;
            this.m_CompareToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_CompareToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_CompareToolStrip.Image")));
            this.m_CompareToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_CompareToolStrip.Name = "m_CompareToolStrip";
            this.m_CompareToolStrip.Size = new System.Drawing.Size(23, 22);
            this.m_CompareToolStrip.Text = "תמוך בהשוואת ניירות";
            this.m_CompareToolStrip.Click += new System.EventHandler(this.m_CompareToolStrip_Click);
            // 
            // m_ViewLeftButton
            // 
            this.m_ViewLeftButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_ViewLeftButton.Name = "m_ViewLeftButton";
            this.m_ViewLeftButton.Size = new System.Drawing.Size(23, 22);
            this.m_ViewLeftButton.Click += new System.EventHandler(this.m_ViewLeftButton_Click);
            // 
            // m_ViewrightButton
            // 
            this.m_ViewrightButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ViewrightButton.Image = ((System.Drawing.Image)(resources.GetObject("m_ViewrightButton.Image")));
            this.m_ViewrightButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_ViewrightButton.Name = "m_ViewrightButton";
            this.m_ViewrightButton.Size = new System.Drawing.Size(23, 22);
            this.m_ViewrightButton.Click += new System.EventHandler(this.m_ViewrightButton_Click);
            // 
            // ChartPeriodOptionToolStrip
            // 
            this.ChartPeriodOptionToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ChartPeriodOptionToolStrip.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ChartPeriodOptionToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ChartPeriodOptionToolStrip.Name = "ChartPeriodOptionToolStrip";
            this.ChartPeriodOptionToolStrip.Size = new System.Drawing.Size(16, 22);
            this.ChartPeriodOptionToolStrip.Text = "הכל";
            this.ChartPeriodOptionToolStrip.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ChartPeriodOptionToolStrip.ButtonClick += new System.EventHandler(this.ChartPeriodOptionToolStrip_ButtonClick);
            this.ChartPeriodOptionToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ChartPeriodOptionToolStrip_DropDownItemClicked);
            // 
            // DataCycleToolStrip
            // 
            this.DataCycleToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DataCycleToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("DataCycleToolStrip.Image")));
            this.DataCycleToolStrip.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DataCycleToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DataCycleToolStrip.Name = "DataCycleToolStrip";
            this.DataCycleToolStrip.Size = new System.Drawing.Size(32, 22);
            this.DataCycleToolStrip.Text = "אינטרוול";
            this.DataCycleToolStrip.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.DataCycleToolStrip.ButtonClick += new System.EventHandler(this.DataCycleToolStrip_ButtonClick);
            this.DataCycleToolStrip.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.DataCycleToolStrip_DropDownItemClicked);
            // 
            // m_FixedBarsToolStrip
            // 
            this.m_FixedBarsToolStrip.CheckOnClick = true;
            this.m_FixedBarsToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_FixedBarsToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_FixedBarsToolStrip.Image")));
            this.m_FixedBarsToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_FixedBarsToolStrip.Name = "m_FixedBarsToolStrip";
            this.m_FixedBarsToolStrip.Size = new System.Drawing.Size(23, 22);
            this.m_FixedBarsToolStrip.Text = "מספר ברים קבוע";
            this.m_FixedBarsToolStrip.CheckedChanged += new System.EventHandler(this.m_FixedBarsToolStrip_CheckedChanged);
            // 
            // AddStudyToolStrip
            // 
            this.AddStudyToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.AddStudyToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.AddStudyToolStrip.Name = "AddStudyToolStrip";
            this.AddStudyToolStrip.Size = new System.Drawing.Size(23, 22);
            this.AddStudyToolStrip.Text = "+";
            this.AddStudyToolStrip.ToolTipText = "הוסף ניתוח טכני";
            this.AddStudyToolStrip.Click += new System.EventHandler(this.AddStudyToolStrip_Click);
            // 
            // StudyListControl
            // 
            this.StudyListControl.AutoSize = false;
            this.StudyListControl.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.StudyListControl.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.StudyListControl.Name = "StudyListControl";
            this.StudyListControl.Size = new System.Drawing.Size(150, 22);
            this.StudyListControl.Text = "גרף נבחר";
            this.StudyListControl.ButtonClick += new System.EventHandler(this.StudyListControl_ButtonClick);
            this.StudyListControl.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.StudyListControl_DropDownItemClicked);
            // 
            // DelStudyToolStrip
            // 
            this.DelStudyToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DelStudyToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DelStudyToolStrip.Name = "DelStudyToolStrip";
            this.DelStudyToolStrip.Size = new System.Drawing.Size(23, 22);
            this.DelStudyToolStrip.Click += new System.EventHandler(this.DelStudyToolStrip_Click);
            // 
            // TxtParam1
            // 
            this.TxtParam1.AutoToolTip = true;
            this.TxtParam1.Name = "TxtParam1";
            this.TxtParam1.Size = new System.Drawing.Size(25, 25);
            this.TxtParam1.Leave += new System.EventHandler(this.TxtParam_Leave);
            this.TxtParam1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtParam_KeyDown);
            // 
            // TxtParam2
            // 
            this.TxtParam2.AutoToolTip = true;
            this.TxtParam2.Name = "TxtParam2";
            this.TxtParam2.Size = new System.Drawing.Size(25, 25);
            this.TxtParam2.Leave += new System.EventHandler(this.TxtParam_Leave);
            this.TxtParam2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtParam_KeyDown);
            // 
            // TxtParam3
            // 
            this.TxtParam3.AutoToolTip = true;
            this.TxtParam3.Name = "TxtParam3";
            this.TxtParam3.Size = new System.Drawing.Size(25, 25);
            this.TxtParam3.Leave += new System.EventHandler(this.TxtParam_Leave);
            this.TxtParam3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtParam_KeyDown);
            // 
            // TxtParam4
            // 
            this.TxtParam4.AutoToolTip = true;
            this.TxtParam4.Name = "TxtParam4";
            this.TxtParam4.Size = new System.Drawing.Size(25, 25);
            this.TxtParam4.Leave += new System.EventHandler(this.TxtParam_Leave);
            this.TxtParam4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtParam_KeyDown);
            // 
            // m_SelectGraphColorToolStrip
            // 
            this.m_SelectGraphColorToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_SelectGraphColorToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_SelectGraphColorToolStrip.Image")));
            this.m_SelectGraphColorToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_SelectGraphColorToolStrip.Name = "m_SelectGraphColorToolStrip";
            this.m_SelectGraphColorToolStrip.Size = new System.Drawing.Size(23, 22);
            this.m_SelectGraphColorToolStrip.Text = "בחר צבע גרף";
            this.m_SelectGraphColorToolStrip.Click += new System.EventHandler(this.m_SelectGraphColorToolStrip_Click);
            // 
            // TxtNoParam
            // 
            this.TxtNoParam.AutoSize = false;
            this.TxtNoParam.AutoToolTip = true;
            this.TxtNoParam.Name = "TxtNoParam";
            this.TxtNoParam.Size = new System.Drawing.Size(25, 145);
            this.TxtNoParam.Text = "ללא פרמטרים";
            this.TxtNoParam.Visible = false;
            // 
            // m_StartTimeToolStrip
            // 
            this.m_StartTimeToolStrip.AutoSize = false;
            this.m_StartTimeToolStrip.BorderColor = System.Drawing.Color.Empty;
            this.m_StartTimeToolStrip.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_StartTimeToolStrip.Name = "m_StartTimeToolStrip";
            this.m_StartTimeToolStrip.Size = new System.Drawing.Size(97, 23);
            this.m_StartTimeToolStrip.ToolTipText = "תאריך התחלה";
            this.m_StartTimeToolStrip.Value = new System.DateTime(2009, 5, 6, 0, 0, 0, 0);
            // 
            // m_EndTimeToolStrip
            // 
            this.m_EndTimeToolStrip.AutoToolTip = true;
            this.m_EndTimeToolStrip.BorderColor = System.Drawing.Color.Empty;
            this.m_EndTimeToolStrip.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_EndTimeToolStrip.Name = "m_EndTimeToolStrip";
            this.m_EndTimeToolStrip.Size = new System.Drawing.Size(97, 23);
            this.m_EndTimeToolStrip.ToolTipText = "תאריך סוף";
            this.m_EndTimeToolStrip.Value = new System.DateTime(2009, 5, 6, 0, 0, 0, 0);
            // 
            // m_MonthIntervalToolStrip
            // 
            this.m_MonthIntervalToolStrip.AutoSize = false;
            this.m_MonthIntervalToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_MonthIntervalToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_MonthIntervalToolStrip.Image")));
            this.m_MonthIntervalToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_MonthIntervalToolStrip.Name = "m_MonthIntervalToolStrip";
            this.m_MonthIntervalToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_MonthIntervalToolStrip.Text = "אינטרוול חודש";
            this.m_MonthIntervalToolStrip.Click += new System.EventHandler(this.m_MonthIntervalToolStrip_Click);
            // 
            // m_WeekIntervalToolStrip
            // 
            this.m_WeekIntervalToolStrip.AutoSize = false;
            this.m_WeekIntervalToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_WeekIntervalToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_WeekIntervalToolStrip.Name = "m_WeekIntervalToolStrip";
            this.m_WeekIntervalToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_WeekIntervalToolStrip.Text = "אינטרוול שבוע";
            this.m_WeekIntervalToolStrip.Click += new System.EventHandler(this.m_WeekIntervalToolStrip_Click);
            // 
            // m_DayIntervalToolStrip
            // 
            this.m_DayIntervalToolStrip.AutoSize = false;
            this.m_DayIntervalToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_DayIntervalToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_DayIntervalToolStrip.Image")));
            this.m_DayIntervalToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_DayIntervalToolStrip.Name = "m_DayIntervalToolStrip";
            this.m_DayIntervalToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_DayIntervalToolStrip.Text = "אינטרוול יום";
            this.m_DayIntervalToolStrip.Click += new System.EventHandler(this.m_DayIntervalToolStrip_Click);
            // 
            // m_HourIntervalToolStrip
            // 
            this.m_HourIntervalToolStrip.AutoSize = false;
            this.m_HourIntervalToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_HourIntervalToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_HourIntervalToolStrip.Image")));
            this.m_HourIntervalToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_HourIntervalToolStrip.Name = "m_HourIntervalToolStrip";
            this.m_HourIntervalToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_HourIntervalToolStrip.Text = "אינטרוול שעה";
            this.m_HourIntervalToolStrip.Click += new System.EventHandler(this.m_HourIntervalToolStrip_Click);
            // 
            // m_5MinIntervalToolStrip
            // 
            this.m_5MinIntervalToolStrip.AutoSize = false;
            this.m_5MinIntervalToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_5MinIntervalToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_5MinIntervalToolStrip.Image")));
            this.m_5MinIntervalToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_5MinIntervalToolStrip.Name = "m_5MinIntervalToolStrip";
            this.m_5MinIntervalToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_5MinIntervalToolStrip.Text = "אינטרוול 5 דקות";
            this.m_5MinIntervalToolStrip.Click += new System.EventHandler(this.m_5MinIntervalToolStrip_Click);
            // 
            // m_TickIntervalToolStrip
            // 
            this.m_TickIntervalToolStrip.AutoSize = false;
            this.m_TickIntervalToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_TickIntervalToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_TickIntervalToolStrip.Image")));
            this.m_TickIntervalToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_TickIntervalToolStrip.Name = "m_TickIntervalToolStrip";
            this.m_TickIntervalToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_TickIntervalToolStrip.Text = "אינטרוול טיק";
            this.m_TickIntervalToolStrip.Click += new System.EventHandler(this.m_TickIntervalToolStrip_Click);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(19, 23);
            this.toolStripLabel2.Text = "➡";
            // 
            // m_PeriodToolBar
            // 
            this.m_PeriodToolBar.Caption = "סרגל כלים לא ידוע";
            this.m_PeriodToolBar.Dock = System.Windows.Forms.DockStyle.None;
            this.m_PeriodToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_PeriodToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_AddGraphTool,
            this.m_ReplaceGraphTool,
            this.m_ZoomOutTool,
            this.m_ZoomInTool,
            this.m_YearPeriodToolStrip,
            this.m_YearStartPeriodToolStrip,
            this.m_Month6PeriodToolStrip,
            this.m_Day5PeriodToolStrip,
            this.m_DayPeriodToolStrip,
            this.m_DayStartPeriodToolStrip,
            this.ChartPeriodOptionToolStrip,
            this.m_MonthIntervalToolStrip,
            this.m_WeekIntervalToolStrip,
            this.m_DayIntervalToolStrip,
            this.m_HourIntervalToolStrip,
            this.m_5MinIntervalToolStrip,
            this.m_TickIntervalToolStrip,
            this.DataCycleToolStrip});
            this.m_PeriodToolBar.LayoutLocation = new System.Drawing.Point(0, 0);
            this.m_PeriodToolBar.Location = new System.Drawing.Point(0, 1);
            this.m_PeriodToolBar.Name = "m_PeriodToolBar";
            this.m_PeriodToolBar.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_PeriodToolBar.Size = new System.Drawing.Size(654, 25);
            this.m_PeriodToolBar.TabIndex = 7;
            this.m_PeriodToolBar.Text = "תקופה";
            this.m_PeriodToolBar.ToolBarLocation = new System.Drawing.Point(0, 1);
            // 
            // m_AddGraphTool
            // 
            this.m_AddGraphTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_AddGraphTool.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_AddGraphTool.Name = "m_AddGraphTool";
            this.m_AddGraphTool.Size = new System.Drawing.Size(23, 22);
            this.m_AddGraphTool.Text = "הוסף גרף";
            this.m_AddGraphTool.Click += new System.EventHandler(this.m_AddGraphTool_Click);
            // 
            // m_ReplaceGraphTool
            // 
            this.m_ReplaceGraphTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ReplaceGraphTool.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_ReplaceGraphTool.Name = "m_ReplaceGraphTool";
            this.m_ReplaceGraphTool.Size = new System.Drawing.Size(23, 22);
            this.m_ReplaceGraphTool.Text = "החלף גרף";
            this.m_ReplaceGraphTool.Click += new System.EventHandler(this.m_ReplaceGraphTool_Click);
            // 
            // m_YearPeriodToolStrip
            // 
            this.m_YearPeriodToolStrip.AutoSize = false;
            this.m_YearPeriodToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_YearPeriodToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_YearPeriodToolStrip.Image")));
            this.m_YearPeriodToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_YearPeriodToolStrip.Name = "m_YearPeriodToolStrip";
            this.m_YearPeriodToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_YearPeriodToolStrip.Text = "תקופת שנה";
            this.m_YearPeriodToolStrip.Click += new System.EventHandler(this.m_YearPeriodToolStrip_Click);
            // 
            // m_YearStartPeriodToolStrip
            // 
            this.m_YearStartPeriodToolStrip.AutoSize = false;
            this.m_YearStartPeriodToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_YearStartPeriodToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_YearStartPeriodToolStrip.Image")));
            this.m_YearStartPeriodToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_YearStartPeriodToolStrip.Name = "m_YearStartPeriodToolStrip";
            this.m_YearStartPeriodToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_YearStartPeriodToolStrip.Text = "מתחילת שנה";
            this.m_YearStartPeriodToolStrip.Click += new System.EventHandler(this.m_YearStartPeriodToolStrip_Click);
            // 
            // m_Month6PeriodToolStrip
            // 
            this.m_Month6PeriodToolStrip.AutoSize = false;
            this.m_Month6PeriodToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_Month6PeriodToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_Month6PeriodToolStrip.Image")));
            this.m_Month6PeriodToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_Month6PeriodToolStrip.Name = "m_Month6PeriodToolStrip";
            this.m_Month6PeriodToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_Month6PeriodToolStrip.Text = "תקופה חצי שנה";
            this.m_Month6PeriodToolStrip.Click += new System.EventHandler(this.m_Month6PeriodToolStrip_Click);
            // 
            // m_Day5PeriodToolStrip
            // 
            this.m_Day5PeriodToolStrip.AutoSize = false;
            this.m_Day5PeriodToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_Day5PeriodToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_Day5PeriodToolStrip.Image")));
            this.m_Day5PeriodToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_Day5PeriodToolStrip.Name = "m_Day5PeriodToolStrip";
            this.m_Day5PeriodToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_Day5PeriodToolStrip.Text = "תקופה 5 ימים";
            this.m_Day5PeriodToolStrip.Click += new System.EventHandler(this.m_Day5PeriodToolStrip_Click);
            // 
            // m_DayPeriodToolStrip
            // 
            this.m_DayPeriodToolStrip.AutoSize = false;
            this.m_DayPeriodToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_DayPeriodToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_DayPeriodToolStrip.Image")));
            this.m_DayPeriodToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_DayPeriodToolStrip.Name = "m_DayPeriodToolStrip";
            this.m_DayPeriodToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_DayPeriodToolStrip.Text = "תקופה יום";
            this.m_DayPeriodToolStrip.Click += new System.EventHandler(this.m_DayPeriodToolStrip_Click);
            // 
            // m_DayStartPeriodToolStrip
            // 
            this.m_DayStartPeriodToolStrip.AutoSize = false;
            this.m_DayStartPeriodToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_DayStartPeriodToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("m_DayStartPeriodToolStrip.Image")));
            this.m_DayStartPeriodToolStrip.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_DayStartPeriodToolStrip.Name = "m_DayStartPeriodToolStrip";
            this.m_DayStartPeriodToolStrip.Size = new System.Drawing.Size(40, 22);
            this.m_DayStartPeriodToolStrip.Text = "תקופה מתחילת יום";
            this.m_DayStartPeriodToolStrip.Click += new System.EventHandler(this.m_DayStartPeriodToolStrip_Click);
            // 
            // m_ZoomInTool
            // 
            this.m_ZoomInTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ZoomInTool.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_ZoomInTool.Name = "m_ZoomInTool";
            this.m_ZoomInTool.Size = new System.Drawing.Size(23, 22);
            this.m_ZoomInTool.Text = "zoom in";
            this.m_ZoomInTool.Click += new System.EventHandler(this.m_ZoomInTool_Click);
            // 
            // m_ZoomOutTool
            // 
            this.m_ZoomOutTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ZoomOutTool.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_ZoomOutTool.Name = "m_ZoomOutTool";
            this.m_ZoomOutTool.Size = new System.Drawing.Size(23, 22);
            this.m_ZoomOutTool.Text = "zoom out";
            this.m_ZoomOutTool.Click += new System.EventHandler(this.m_ZoomOutTool_Click);
            // 
            // m_DatesToolBar
            // 
            this.m_DatesToolBar.Caption = "סרגל כלים לא ידוע";
            this.m_DatesToolBar.Dock = System.Windows.Forms.DockStyle.None;
            this.m_DatesToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_DatesToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatisticWindowShowToolStrip,
            this.m_ShowStudiesToolBar,
            this.DataKindToolStrip,
            this.ShowAsPercentToolStrip,
            this.GraphTypeToolStrip,
            this.m_StartTimeToolStrip,
            this.toolStripLabel2,
            this.m_EndTimeToolStrip,
            this.m_TemplateAutoSaveToolStrip,
            this.m_TemplateAutoLoadToolStrip,
            this.m_TemplateAutoDelToolStrip});
            this.m_DatesToolBar.LayoutLocation = new System.Drawing.Point(0, 0);
            this.m_DatesToolBar.Location = new System.Drawing.Point(0, 26);
            this.m_DatesToolBar.Name = "m_DatesToolBar";
            this.m_DatesToolBar.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_DatesToolBar.Size = new System.Drawing.Size(363, 26);
            this.m_DatesToolBar.TabIndex = 7;
            this.m_DatesToolBar.Text = "תאריכים";
            this.m_DatesToolBar.ToolBarLocation = new System.Drawing.Point(0, 26);
            // 
            // m_ShowStudiesToolBar
            // 
            this.m_ShowStudiesToolBar.CheckOnClick = true;
            this.m_ShowStudiesToolBar.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ShowStudiesToolBar.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.m_ShowStudiesToolBar.Name = "m_ShowStudiesToolBar";
            this.m_ShowStudiesToolBar.Size = new System.Drawing.Size(23, 23);
            this.m_ShowStudiesToolBar.Text = "הצג סרגל נתוחים טכניים";
            this.m_ShowStudiesToolBar.Click += new System.EventHandler(this.m_ShowStudiesToolBar_Click);
            // 
            // m_StudiesToolBar
            // 
            this.m_StudiesToolBar.Caption = "סרגל כלים לא ידוע";
            this.m_StudiesToolBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_StudiesToolBar.Edge = Solvelin.Ace.UI.Edge.Bottom;
            this.m_StudiesToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_StudiesToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddStudyToolStrip,
            this.StudyListControl,
            this.DelStudyToolStrip,
            this.TxtParam1,
            this.TxtParam2,
            this.TxtParam3,
            this.TxtParam4,
            this.m_SelectGraphColorToolStrip});
            this.m_StudiesToolBar.LayoutLocation = new System.Drawing.Point(0, 0);
            this.m_StudiesToolBar.Location = new System.Drawing.Point(0, 422);
            this.m_StudiesToolBar.Name = "m_StudiesToolBar";
            this.m_StudiesToolBar.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_StudiesToolBar.Size = new System.Drawing.Size(970, 25);
            this.m_StudiesToolBar.TabIndex = 7;
            this.m_StudiesToolBar.Text = "נתוחים טכנים";
            this.m_StudiesToolBar.ToolBarLocation = new System.Drawing.Point(0, 422);
            // 
            // Chart
            // 
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.m_PeriodToolBar);
            this.Controls.Add(this.m_DatesToolBar);
            this.Controls.Add(this.m_StudiesToolBar);
            this.Controls.Add(this.m_NoChartLabel);
            this.Controls.Add(this.m_Chart);
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.Name = "Chart";
            this.Size = new System.Drawing.Size(970, 447);
            this.m_PeriodToolBar.ResumeLayout(false);
            this.m_PeriodToolBar.PerformLayout();
            this.m_DatesToolBar.ResumeLayout(false);
            this.m_DatesToolBar.PerformLayout();
            this.m_StudiesToolBar.ResumeLayout(false);
            this.m_StudiesToolBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
