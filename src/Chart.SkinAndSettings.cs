/*
 * Builds the chart's visual skin and applies settings changes (data cycle, period, item list,
 * percent view, render type and layout) to the wrapped chart control and its helper managers.
 * UpdateChartSkin reads named draw styles into a new FormulaSkin, registers it and calls
 * ApplaySkin to push it to the chart. SetItemList, SetDataCycle and SetPeriodOption are the main
 * entry points; each returns early while Locked and ends by re-running SetShowAsPercent, caption
 * and property-changed notifications. SetPeriodOption calls SetDataCycle, and both bracket their
 * work with the period manager's SuspendViewRefresh flag so the view is refreshed once at the end.
 * m_Manager is used as a lock around the drawing-object list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using Solvelin.Ace.Sql;
using Easychart.Finance;
using Easychart.Finance.Objects;
using Aocs = Solvelin.Ace.Sql.AceSqlManager.Statics;
using Properties = Solvelin.Ace.UI.Properties;
using System.Windows.Forms.DataVisualization.Charting;
using Aoc.Core;
using Aoc.Elements;
using Aoc.CoreClient;
using Easychart.Finance.Win;
using Aoc.Misc;
using Aoc.Facktor;
using CoreObjects;
using Infragistics.Win.UltraWinToolbars;
using AocMisc;

namespace Solvelin.Ace.UI
{
   /// <summary>
   /// Solvelin-Ace Chart.
   /// </summary>
   public partial class Chart : AceRTControlBase, IAocHistUpdatee
   {
       #region functions

       #region UpdateSkinFunc
       /// <summary>
       /// Restyles a toolbar and each of its items from three draw styles: ds for the bar and plain
       /// items, dtds for date-time items, and dtbds only for the date-time border colour.
       /// </summary>
       private void UpdateAceToolSkin(AceToolBar toolbar, DrawStyle ds, DrawStyle dtds, DrawStyle dtbds)
       {
           toolbar.Font = ds.Font;
           toolbar.BackColor = ds.BackColor;
           toolbar.ForeColor = ds.ForeColor;
           for (int j = 0; j < toolbar.Items.Count; j++)
           {
               ToolStripItem tsi = toolbar.Items[j];
               // Date-time items are told apart by a type test; any other ToolStripItem falls to
               // the else branch and takes the toolbar's own style.
               ToolStripDateTime tsidt = tsi as ToolStripDateTime;
               if (tsidt != null)
               {
                   tsidt.Font = dtds.Font;
                   tsidt.ForeColor = dtds.ForeColor;
                   tsidt.BackColor = dtds.BackColor;
                   // The border takes the ForeColor of the third style, not a BackColor as most
                   // other fields here do.
                   tsidt.BorderColor = dtbds.ForeColor;
               }
               else
               {
                   tsi.Font = ds.Font;
                   tsi.BackColor = ds.BackColor;
                   tsi.ForeColor = ds.ForeColor;
               }               
           }
       }
       /// <summary>
       /// Rebuilds m_FormulaSkin from named draw styles and then applies it; dsMain supplies only
       /// the name brush, name font and main background, and every other part comes from a style
       /// looked up by a fixed name.
       /// </summary>
       private void UpdateChartSkin(DrawStyle dsMain)
       {
           DrawStyle ds; // border
           DrawStyle dsCursor;
           DrawStyle dsGridLines;
           DrawStyle dsUp;
           DrawStyle dsDown;
           DrawStyle dsNoChange;
           DrawStyle dsAxisX;
           DrawStyle dsAxisY;
           DrawStyle dsStaticColors;
           DrawStyle dsStaticFrameColor;
           DrawStyle dsCursorLabel;
           DrawStyle dsAxisYMultiplyLabel;
           DrawStyle dsAreaSelectedColor;
           DrawStyle dsBackgroundTextColor;
           DrawStyle dsStaticTransparentColor;
           DrawStyle dsGradient1;
           DrawStyle dsGradient2;

           ///////////////////////////////////////////////////////////////////
           // Pass 1: retrieve information about colors from draw styles
           ds = GetDrawStyle("Border");
           dsCursor = GetDrawStyle("Cursor");
           dsGridLines = GetDrawStyle("GridLines");
           dsUp = GetDrawStyle("Up");
           dsDown = GetDrawStyle("Down");
           dsNoChange = GetDrawStyle("NoChange");
           dsAxisX = GetDrawStyle("AxisX");
           dsAxisY = GetDrawStyle("AxisY");
           dsStaticColors = GetDrawStyle("StaticColors");
           dsStaticFrameColor = GetDrawStyle("StaticFrameColor");
           dsCursorLabel = GetDrawStyle("CursorLabel");
           dsAxisYMultiplyLabel = GetDrawStyle("AxisYMultiplyLabel");
           dsAreaSelectedColor = GetDrawStyle("AreaSelectedColor");
           dsBackgroundTextColor = GetDrawStyle("BackgroundTextColor");
           dsStaticTransparentColor = GetDrawStyle("StaticTransparentColor");
           dsGradient1 = GetDrawStyle("Gradient1");
           dsGradient2 = GetDrawStyle("Gradient2");
           // A new skin object replaces the previous one on every call, so nothing set on the old
           // m_FormulaSkin carries over.
           m_FormulaSkin = new FormulaSkin(SkinName);
           m_FormulaSkin.NameBrush = new BrushMapper(dsMain.ForeColor);
           m_FormulaSkin.Back.BackGround = new BrushMapper(dsMain.BackColor);
           m_FormulaSkin.Back.FrameWidth = 1;
           m_FormulaSkin.Back.BottomPen = new PenMapper(ds.BackColor);
           m_FormulaSkin.Back.TopPen = new PenMapper(ds.BackColor);
           m_FormulaSkin.Back.RightPen = new PenMapper(ds.BackColor);
           m_FormulaSkin.Back.LeftPen = new PenMapper(ds.BackColor);
           m_FormulaSkin.NameFont = dsMain.Font;
           // The literal colours only size the array at ten entries; the loop below overwrites
           // every entry, so the effective colours are those of draw styles graph1 to graph10.
           m_FormulaSkin.Colors = new Color[] {
               Color.Blue, Color.Red, Color.Fuchsia, Color.DarkGray,
               Color.Maroon, Color.DarkGreen, Color.Plum, Color.Orange,
               Color.Olive, Color.Black };
           // Style names are one-based while the array is zero-based: j = 0 reads "graph1" and j =
           // 9 reads "graph10".
           for (int j = 0; j < m_FormulaSkin.Colors.Length; j++)
           {
               string ds_name = string.Format("graph{0}", j + 1);
               DrawStyle ds2 = GetDrawStyle(ds_name);
               m_FormulaSkin.Colors[j] = ds2.BackColor;
           }
           // Pens and brushes are both ordered up, no change, down, so index 1 in each array
           // belongs to the NoChange style.
           m_FormulaSkin.BarPens = new PenMapper[] {
               new PenMapper(dsUp.ForeColor),
               new PenMapper(dsNoChange.ForeColor),
               new PenMapper(dsDown.ForeColor) };
           m_FormulaSkin.BarBrushes = new BrushMapper[] {
               new BrushMapper(dsUp.BackColor),
               new BrushMapper(dsNoChange.BackColor),
               new BrushMapper(dsDown.BackColor) };
           // The selected-area pen is two pixels wide; the other pens here are built from a colour
           // alone.
           m_FormulaSkin.AreaSelectedPen = new PenMapper(dsAreaSelectedColor.ForeColor, 2);
           m_FormulaSkin.Gradient1 = new PenMapper(dsGradient1.BackColor);
           m_FormulaSkin.Gradient2 = new PenMapper(dsGradient2.BackColor);
           m_FormulaSkin.AxisX.Back.BackGround = new BrushMapper(dsAxisX.BackColor);
           m_FormulaSkin.AxisX.LabelBrush = new BrushMapper(dsAxisX.ForeColor);
           m_FormulaSkin.AxisX.Back.LeftPen.Width = 1;
           m_FormulaSkin.AxisX.MajorTick.LinePen = new PenMapper(dsGridLines.BackColor);
           m_FormulaSkin.AxisX.MajorTick.LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
           m_FormulaSkin.AxisX.Back.BottomPen = new PenMapper(ds.BackColor);
           m_FormulaSkin.AxisX.Back.TopPen = new PenMapper(ds.BackColor);            
           m_FormulaSkin.AxisX.Back.RightPen = new PenMapper(ds.BackColor);
           m_FormulaSkin.AxisX.Back.LeftPen = new PenMapper(ds.BackColor);
           m_FormulaSkin.AxisX.LabelFont = dsAxisX.Font;
           m_FormulaSkin.AllXFormats = XFormatCollection.Default;
           // One cursor label is built for the X axis and the Y axis gets a clone, so the two axes
           // hold separate label objects with the same colours.
           FormulaLabel fl = new FormulaLabel(dsCursorLabel.ForeColor, dsCursorLabel.BackColor, dsCursorLabel.ForeColor);
           m_FormulaSkin.AxisX.CursorLabel = fl;
           m_FormulaSkin.AxisY.Back.BackGround = new BrushMapper(dsAxisY.BackColor);
           m_FormulaSkin.AxisY.LabelBrush = new BrushMapper(dsAxisY.ForeColor);
           m_FormulaSkin.AxisY.Back.BottomPen = new PenMapper(ds.BackColor);
           m_FormulaSkin.AxisY.Back.TopPen = new PenMapper(ds.BackColor);           
           m_FormulaSkin.AxisY.Back.RightPen = new PenMapper(ds.BackColor);
           m_FormulaSkin.AxisY.Back.LeftPen = new PenMapper(ds.BackColor);
           m_FormulaSkin.AxisY.MajorTick.LinePen = new PenMapper(dsGridLines.BackColor);
           m_FormulaSkin.AxisY.MajorTick.LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
           m_FormulaSkin.AxisY.MultiplylabelBrush = new BrushMapper(dsAxisYMultiplyLabel.ForeColor);
           m_FormulaSkin.AxisY.MultiplyBack.FrameColor = dsAxisYMultiplyLabel.ForeColor;
           m_FormulaSkin.AxisY.MultiplyBack.BackGround = new BrushMapper(dsAxisYMultiplyLabel.BackColor);
           m_FormulaSkin.AxisY.MultiplylabelFont = dsAxisYMultiplyLabel.Font;
           m_FormulaSkin.AxisY.Back.RightPen.Width = 1;
           m_FormulaSkin.AxisY.Back.TopPen.Width = 1;
           m_FormulaSkin.AxisY.LabelFont = dsAxisY.Font;
           m_FormulaSkin.AxisY.CursorLabel = (FormulaLabel)fl.Clone();
           m_FormulaSkin.CursorPen = new PenMapper(dsCursor.BackColor);
           m_FormulaSkin.StatisticForeColor = new PenMapper(dsStaticColors.ForeColor);
           m_FormulaSkin.StatisticFrameColor = new PenMapper(dsStaticFrameColor.ForeColor);
           // The three-entry array is created only when the skin has none; the loop after it then
           // replaces each entry by index, so the number of StaticRowColorN styles read equals the
           // array length, three when created here.
           if (m_FormulaSkin.StatisticRowBrushes == null)
               m_FormulaSkin.StatisticRowBrushes = new BrushMapper[] { 
               new BrushMapper(dsStaticColors.BackColor),
               new BrushMapper(dsStaticColors.BackColor),
               new BrushMapper(dsStaticColors.BackColor)
           };

           for (int j = 0; j < m_FormulaSkin.StatisticRowBrushes.Length; j++)
           {
               string ds_name = string.Format("StaticRowColor{0}", j + 1);
               DrawStyle dsn = GetDrawStyle(ds_name);
               m_FormulaSkin.StatisticRowBrushes[j] = new BrushMapper(dsn.BackColor);
           }
           m_FormulaSkin.StatisticTransparentColor = new PenMapper(dsStaticTransparentColor.ForeColor);
           m_FormulaSkin.StatisticTransparentBackColor = new PenMapper(dsStaticTransparentColor.BackColor);
           DrawStyle dsStaticTitle = GetDrawStyle("StatisticTitle");
           m_FormulaSkin.StatisticTitleBrush = new BrushMapper(dsStaticTitle.BackColor);
           m_FormulaSkin.BackgroundTextColor = new BrushMapper(dsBackgroundTextColor.ForeColor);
           m_FormulaSkin.BackgroundTextFont = dsBackgroundTextColor.Font;

           // The skin is registered under SkinName before ApplaySkin, which looks it up by that
           // name.
           FormulaSkin.AddSkin(m_FormulaSkin);
           ApplaySkin();
       }

       /// <summary>
       /// Looks up the registered skin by SkinName and passes it to the chart, after setting the
       /// special formula colours on m_FormulaSkin and the single X-axis option from ShowOneAxisX.
       /// </summary>
       private void ApplaySkin()
       {
           // Pass 2: apply skin to chart
           FormulaSkin skin = FormulaSkin.GetSkinByName(SkinName);           
           m_Chart.Skin = SkinName;                      
           m_FormulaSkin.FormulaColors = m_SpecialFormulaColors.ToEasyChartColorDictionary();
           m_Chart.Chart.ShowXAxisInLastArea = this.ShowOneAxisX;
           m_Chart.ApplySkin(skin);
       }


       //handle PrivateSkins	
       private void RemovePrivSkinFile(string skinName)
       {
           // Returns quietly when no skin file exists; a failure in RemoveSkin is logged at info
           // level and not rethrown.
           string skinFile = FormulaSkin.GetSkinFile(skinName);
           if (!File.Exists(skinFile)) return;
           try
           {
               FormulaSkin.RemoveSkin(skinName);
           }
           catch (Exception ex)
           {
               Aoc.Logger.WriteInfo("Can't delete {0} File since {1}", skinFile, ex.Message);    //log error                
           }
       }	
       #endregion //UpdateSkinFunc

       #region UpdateDrawPanelSkin
       /// <summary>
       /// Restyles the drawing tool panel from the "DrawPanel" style, then reapplies the panel's
       /// default pen to every existing drawing object.
       /// </summary>
       private void UpdateDrawPanelSkin()
       {
           DrawStyle ds = GetDrawStyle("DrawPanel");
           SetToolPanelDrawToolFromChart();
           // Each default is reset only while its dirty flag is false, so a width, dash style or
           // colour the user chose survives a skin change.
           if (!ToolDrawWidthDirty)
               m_ToolPanel.DefaultLineWidth = 1;
           if (!ToolDrawDashStyleDirty)
               m_ToolPanel.DefaultLineDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
           if (!ToolDrawColorDirty)
               m_ToolPanel.DefaultLineColor = ds.BackColor;
           m_ToolPanel.ForeColor = ds.ForeColor;
           m_ToolPanel.Font = ds.Font;
           m_ToolPanel.BackColor = ds.BackColor;

           // The pen is read after the defaults above are set, so the objects get the updated
           // width, dash style and colour.
           PenMapper pen = m_ToolPanel.DefaultPen;
           if (m_Manager.Objects != null)
           {
               int i;
               // Locks on m_Manager, the same object SetItemList locks on before clearing the
               // drawing objects, so the list is not cleared while this loop walks it.
               lock (m_Manager)
               {
                   for (i = 0; i < m_Manager.Objects.Count; i++)
                       m_Manager.SetBaseObjecDraw(m_Manager.Objects[i], pen);
               }
           }
       }

       #endregion //UpdateDrawPanelSkin

       #region OnBeforeItemListChanged
       /// <summary>
       /// Clears the historical-data error flag and shows the get-data background text on the chart
       /// while a new item list loads.
       /// </summary>
       private void OnBeforeItemListChanged()
       {
           ErrorHistData = false;
           m_Chart.BackgroundText = m_GetDataBackGroundString;
           m_Chart.DisplayBackgroundText = true;
       }
       #endregion //OnBeforeItemListChanged

       #region HandleOnSizeChanged
       /// <summary>
       /// Chooses between the chart and the placeholder label from MainItem and the control size;
       /// does nothing in design mode or while not active.
       /// </summary>
       private void HandleOnSizeChanged()
       {
           if (DesignMode)
               return;
           if (!ActiveStatus)
               return;
           const string NODATA_TEXT = "גרור נייר הנה כדי להציג גרף";
           const string MINSIZE_TEXT = "הגדל חלון להצגת גרף";

           // Three cases: no main item hides the chart; a control at least ChartMinWidth by
           // ChartMinHeight shows the chart docked to fill; a smaller one hides the chart and
           // fixes it at the minimum size undocked.
           if (MainItem == null)
           {
               this.m_Chart.Visible = false;
               this.m_NoChartLabel.Visible = true;
           }
           else if (this.Width >= ChartMinWidth && this.Height >= ChartMinHeight)
           {
               this.m_Chart.Visible = true;
               this.m_NoChartLabel.Visible = false; ;
               this.m_Chart.Dock = DockStyle.Fill;
           }
           else
           {
               this.m_Chart.Visible = false;
               this.m_NoChartLabel.Visible = true;
               this.m_Chart.Dock = DockStyle.None;
               this.m_Chart.Width = ChartMinWidth;
               this.m_Chart.Height = ChartMinHeight;
           }

           // The label text depends only on size: at or above the minimum it is NODATA_TEXT, below
           // it MINSIZE_TEXT, so with no main item in a large control the label shows NODATA_TEXT.
           if (this.Width >= ChartMinWidth && this.Height >= ChartMinHeight)
           {
               this.m_NoChartLabel.Text = NODATA_TEXT;
           }
           else
           {
               this.m_NoChartLabel.Text = MINSIZE_TEXT;
           }
           this.m_NoChartLabel.TextAlign = ContentAlignment.MiddleCenter;
           this.m_NoChartLabel.Dock = DockStyle.Fill;

           // The statistic window is refreshed only when its display type is Show.
           if (ShowStatisticWindowType == ShowStatisticType.Show)
               NeedUpdateStatisticWindowShow();
           UpdateTopToolbarsLocation();
       }
       #endregion //HandleOnSizeChanged

       // update the location of the toolbars
       private void HandleToolBarVisibleChanged(object sender, EventArgs e)
       {
           UpdateTopToolbarsLocation();
       }

       /// <summary>
       /// Arranges the period and dates toolbars only when both are visible and both sit on the top
       /// edge; otherwise it returns without moving anything.
       /// </summary>
       private void UpdateTopToolbarsLocation()
       {
           if (!m_PeriodToolBar.ToolBarVisible || !m_DatesToolBar.ToolBarVisible)
               return;
           if (m_PeriodToolBar.Edge != Edge.Top || m_DatesToolBar.Edge != Edge.Top)
               return;
           // If either toolbar is narrower than its preferred width, the two are stacked: period
           // at (3, 0) and dates at x = 3 just below it, the period height plus 4 pixels down.
           if (m_PeriodToolBar.Width < m_PeriodToolBar.PreferredSize.Width
               || m_DatesToolBar.Width < m_DatesToolBar.PreferredSize.Width)
           {//Our toolbars can't keep it's size, so we must split the rows. 
               m_PeriodToolBar.Location = new Point(3,0);
               m_DatesToolBar.Location = new Point(3,m_PeriodToolBar.Height + 4);
               return;   
           }
           //Our toolbars can keep their size. 
           Size prefSize = m_PeriodToolBar.PreferredSize;
           // Both fit on one row when the preferred widths sum to no more than the control width:
           // with 200 and 250 in a 500-pixel control they are placed side by side, dates starting
           // at 3 plus the period width.
           if (prefSize.Width + m_DatesToolBar.PreferredSize.Width <= this.Width)
           { //one row - each using it's preffered width
               Point currentLoc = m_PeriodToolBar.Location;
               // Toolbars are moved back to one row only when their Y positions differ, that is,
               // when an earlier call stacked them.
               if (currentLoc.Y != m_DatesToolBar.Location.Y)//did we splited the toolbars to diffrent rows?
               {
                   m_PeriodToolBar.Location = new Point(3,0);
                   m_DatesToolBar.Location = new Point(3+m_PeriodToolBar.Width,0); 
               }

           }
       }


       #region SetDataCycle
       /// <summary>
       /// Changes the cycle without fixed-bars handling.
       /// </summary>
       private void SetDataCycle(ChartDataCycle dataCycle)
       {
           SetDataCycle(dataCycle, false);
       }
       /// <summary>
       /// Reapplies the current ShowAsPercent value, so the chart flags are recomputed after a
       /// cycle or item change.
       /// </summary>
       private void SetShowAsPercent()
       {
           SetShowAsPercent(this.ShowAsPercent);
       }
       /// <summary>
       /// Stores the percent setting and derives the chart's three percent/axis flags from it, from
       /// whether study 0 is a compare study, and for historical cycles from the displayed data
       /// kind.
       /// </summary>
       private void SetShowAsPercent(bool b)
       {
           bool old = this.m_ShowAsPercent;
           this.m_ShowAsPercent = b;
           bool hist = IsHistCycle;
           // A compare study forces the studies manager into percent view even when the user's
           // percent option is off.
           bool compareSumback = m_StudiesManager != null && m_StudiesManager.HasCompareStudy(0);
           if (m_StudiesManager != null)
               m_StudiesManager.SetPercentView(m_ShowAsPercent || compareSumback, hist);
           // For non-historical cycles, turning percent on also requests a base-rate view update.
           if (!hist && m_ShowAsPercent)
               NeedSetBaseRateView();
           bool showAsPercent2 = m_ShowAsPercent;
           // For historical cycles, a data kind of Yields, Sigma, Duration or HistSpread turns off
           // both percent flags sent to the chart.
           if (hist)
           {
               HistDataKindDisplay hk = HistDataKind;
               // When HistDataKind reports NotHistData, the kind is taken from the displayed SQL
               // data kind instead.
               if (hk == HistDataKindDisplay.NotHistData)
                   hk = this.HistSqlDataKindToDisplay(DisplayedDataKind);
               bool notPercentPossible = 
                   hk == HistDataKindDisplay.Yields
                  || hk == HistDataKindDisplay.Sigma
                  || hk == HistDataKindDisplay.Duration
                  || hk == HistDataKindDisplay.HistSpread;
               if (compareSumback && notPercentPossible)
                 switch (hk) {
                   case HistDataKindDisplay.MarketValue:
                   case HistDataKindDisplay.PBVRatio:
                   case HistDataKindDisplay.PERatio:
                   
                   notPercentPossible = false; // 5277
                   break;

                 }
                                           
               if (!showAsPercent2 || notPercentPossible)
                   showAsPercent2 = false;
               if (!compareSumback || notPercentPossible)
                   compareSumback = false;
           }
           
           // Example: percent on with no compare study gives ShowAsPercent false, ShowAsPercent2
           // true and IsMainAxisY2 true; a compare study on a Yields history gives false, false
           // and true.
           m_Chart.ShowAsPercent = compareSumback;
           m_Chart.ShowAsPercent2 = showAsPercent2 || compareSumback;
           m_Chart.IsMainAxisY2 = m_ShowAsPercent || compareSumback;
           m_Chart.NeedRebind();
           // The toolbar check and property-changed event fire only when the stored value actually
           // changed.
           if (old != m_ShowAsPercent)
           {
               ShowAsPercentToolStrip.Checked = m_ShowAsPercent;
               OnPropertyChanged();
           }
       }
       /// <summary>
       /// Turns multi-intraday point support on or off in the intraday manager to match the cycle,
       /// and rebinds chart data only when that setting changes.
       /// </summary>
       private void UpdateDisplayingMultiIntradayPoints(DataCycle dc)
       {
           ChartIntradayDataManager imgr = m_IntradayManager as ChartIntradayDataManager;
           if (imgr != null)
           {
               bool old = imgr.SupportMultiIntradayPoints;
               bool ns = ChartPeriodManager.CycleSupportMultiIntraday(dc);
               if (old != ns)
               {
                   imgr.SupportMultiIntradayPoints = ns;
                   m_Chart.TryImmediateBindData();
               }
           }
       }
       /// <summary>
       /// Sets the new DataCycle option.
       /// </summary>
       /// <param name="dataCycle">Cycle to change data to.</param>
       /// <param name="changeFixedBars">changeFixedBars - bool is true if in FixedBarsMode</param>
       private void SetDataCycle(ChartDataCycle dataCycle, bool changeFixedBars)
       {
           // All cycle changes are ignored while the control is Locked.
           if (Locked)
               return;
           DataCycle lastDataCycle = m_Chart.CurrentDataCycle;
           m_ChartDataCycle = dataCycle;
           string dc_string = m_ChartDataCycle.ToString();
           // A Custom cycle is parsed from the CustomDataCycle string; any other value is parsed
           // from the enum member's name.
           bool custom = (m_ChartDataCycle == ChartDataCycle.Custom);
           if (custom)
           {
               dc_string = CustomDataCycle;
           }
           DataCycle newDataCycle = Easychart.Finance.DataCycle.Parse(dc_string);
           // Fixed-bars handling needs the caller's flag, the FixedBarsNumber option and a bound
           // data provider.
           bool isFixedBars = changeFixedBars && FixedBarsNumber && m_Chart.Chart.DataProvider != null;
           if (isFixedBars)
           {
               // The bar count is captured from the current view before the chart's cycle changes,
               // so the new cycle can keep the same number of bars.
               m_ChartPeriodManager.TotalBars = m_ChartPeriodManager.GetCurrentViewTotalBars();
           }

           m_Chart.CurrentDataCycle = newDataCycle;
           var ich = IsHistCycle;

           // The compared-data transform is set after the chart cycle is assigned and IsHistCycle
           // is read.
           SetComparedDataTransform();

           m_Chart.FixedTime = this.m_ShowFixedTime;

           bool oldBefore1Day = false;
           if (!ich)
           {
               UpdateDisplayingMultiIntradayPoints(m_Chart.CurrentDataCycle);
               DateTime oldest = m_IntradayManager.DataManager.FirstPointTime;
               // For intraday cycles, the flag is set when the first loaded intraday point falls
               // on a later date than the chart's end time.
               oldBefore1Day = oldest.Date > m_Chart.EndTime.Date;
           }

           m_Chart.PriceLabelFormat = GetPriceLabelFormat();
           // The statistic window item list is the same for both kinds of cycle except that the
           // non-historical one adds a Time column after the date.
           if (ich)
           {
               m_Chart.StatisticWindowItems = "CODE:נייר;DATE:תאריך;OPEN:פתיחה;HIGH:גבוה;LOW:נמוך;CLOSE:סגירה;PERCENT:שינוי%";
           }
           else
           {
               m_Chart.StatisticWindowItems = "CODE:נייר;DATE:תאריך;Time:זמן;OPEN:פתיחה;HIGH:גבוה;LOW:נמוך;CLOSE:סגירה;PERCENT:שינוי%";
           }
           // View refreshes are suspended while the fixed-bars view and end time are adjusted,
           // then one RefreshChartPeriod applies them together.
           m_ChartPeriodManager.SuspendViewRefresh = true;
           if (isFixedBars)
           {
               m_ChartPeriodManager.SetCycleFixedBarsView();
           }
           // When the loaded intraday data starts after the chart's end date and the period is not
           // Auto, the view end is moved to the last loaded point.
           if (oldBefore1Day && m_ChartPeriodManager.ChartPeriodOption != ChartPeriodOption.Auto)
           {
               // In case user request to display start date before one year just move the view base to 'Auto' mode to support this.
               // this case can only be happen after switching one day exchange with no open old data
               m_ChartPeriodManager.ViewEndTime = m_IntradayManager.DataManager.LastPointTime;
           }
           m_ChartPeriodManager.SuspendViewRefresh = false;
           m_ChartPeriodManager.RefreshChartPeriod();
           UpdateStockRenderType();
           // A base-rate view update is requested only when the cycle crosses between historical
           // and intraday.
           if (ich != ChartPeriodManager.IsHistCycle(lastDataCycle))
               NeedSetBaseRateView();
           SetShowAsPercent();
           UpdateDataCycleToolStrip();
           // The data-kind menu is enabled only for historical cycles.
           this.DataKindToolStrip.Enabled = ich;
           this.OnCaptionChanged();
           OnPropertyChanged();
       }
       #endregion //SetDataCycle
       #region SetItemList

       /// <summary>
       /// Changes the item list only when the new content differs; see the overload.
       /// </summary>
       private void SetItemList(ItemInfoList newList)
       {
           SetItemList(newList, false);
       }
       /// <summary>
       /// Returns a new list holding the same elements; a null or empty source gives an empty list,
       /// never null.
       /// </summary>
       private ItemInfoList CloneItemInfoList(ItemInfoList src)
       {
           ItemInfoList val = new ItemInfoList();
           if (src == null || src.Count == 0)
               return val;
           val.AddRange(src.ToArray());
           return val;
       }
       /// <summary>
       /// Replaces the chart's items: saves the old template, removes item and dividend studies,
       /// adds the new items, and reconfigures symbol, formats, exchange calendar and drawing
       /// objects when the main item changes.
       /// </summary>
       private void SetItemList(ItemInfoList newList, bool force_set)
       {
           // Without force_set the call stops when Locked, when the content equals the current
           // list, or when the current list is null, only updating the replace-graph tool, which
           // stays enabled for exactly one item.
           if (!force_set)                       
               if (Locked || IsEqualItemListContent(m_ItemList, newList) || m_ItemList == null)
               {
                   m_ReplaceGraphTool.Enabled = ItemList.Count == 1;
                   return;
               }
           // The background get-data text is shown before the old studies are removed.
           OnBeforeItemListChanged();
           m_FirstItemListChanged = true;
           Item lastMainItem = MainItem;
           if (lastMainItem != null)
           
           {             
               // The return value is ignored here; the call saves the current template for the
               // outgoing main item.
               IsAutoSaveFile(); // save current template
           }
           RemoveItemsStudies();
           if (ShowDividends)
               RemoveDividendStudies();
           this.m_Chart.Visible = true;
           this.m_NoChartLabel.Visible = false;

           // In the decreased-list mode the list is copied without AddItems; otherwise a failed
           // AddItems copies the current list, clears it and hands the copy to
           // SetDecreasedItemListToCluster.
           if (m_OnSetDecreasedItemListToCluster)
           {
               m_ItemList = CloneItemInfoList(newList);
           }
           else if (!AddItems(newList, false))
           {
               ItemInfoList be = CloneItemInfoList(this.m_ItemList);
               m_ItemList.Clear();
               SetDecreasedItemListToCluster(be);
           }
           // Historical updates are forced here, after the items are added and before the new main
           // item is read.
           base.CoreClient.ForceHistUpdatesNow(); // force update, could prevent historical update event order and speed
           Item newMainItem = MainItem;
           if (newMainItem != null)
           {
               BursaTradePeriod.ItemExchangeType mainExchangeType = BursaTradePeriod.GetExchangeType(newMainItem);
               if (ShowDividends)
                   InsertMainItemDividendStudy();
               // Drawing objects, view times and the statistic window are reset only when the main
               // item object changes; setting the same main item again only rebuilds its studies.
               if (lastMainItem != newMainItem) // When same data is set again, we only want to refresh the studies
               {
                   bool b = false;
                   try
                   {
                       // Monitor.Enter with the ref flag lets the finally block release the lock
                       // only if it was actually taken.
                       Monitor.Enter(m_Manager, ref b);
                       // Drawing objects are kept while layout XML elements are pending; the
                       // pending elements are cleared in either case.
                       if (m_LayoutObjectsXmlElements == null) // and we are not in loading layout session
                           m_Manager.Objects.Clear(); // Clear Drawing objects.
                       m_LayoutObjectsXmlElements = null;
                   }
                   finally
                   {
                       if (b)
                           Monitor.Exit(m_Manager);
                   }
                   BursaTradePeriod.ItemExchangeType lastExchangeType = BursaTradePeriod.GetExchangeType(lastMainItem);
                   // The previous view range is kept only when the old and new main items have the
                   // same exchange type and the period option is Auto; otherwise a minimum end
                   // time is set on the chart.
                   if (mainExchangeType == lastExchangeType && ChartPeriodOption == ChartPeriodOption.Auto)
                   {
                       m_Chart.StartTime = m_ChartPeriodManager.ViewStartTime;
                       m_Chart.EndTime = m_ChartPeriodManager.ViewEndTime;
                   }
                   else
                   {
                       m_Chart.EndTime = DateTime.MinValue;
                   }
                   m_Chart.ResetStatisticWindow();
        }
               // update ItemList in StudyManager
               for (int i = 1; i < m_ItemList.Count; i++)
                   AddItemToView(m_ItemList[i]);
        // Items after index 0 are added to the view one by one, then the studies manager receives
        // its own copy of the list.
        if (m_StudiesManager != null)
               m_StudiesManager.ItemList = CloneItemInfoList(m_ItemList);

               m_Chart.Symbol = newMainItem.Symbol;
               m_Chart.PriceLabelFormat = GetPriceLabelFormat();
               HistSqlDataKind curDataKind = DisplayedDataKind;
               // When no historical data kind is displayed, the Y-axis format uses the main item's
               // real data kind from the historical manager, if it is a
               // ChartHistoricalDataManager.
               if (curDataKind == HistSqlDataKind.NotHistData)
               {
                   ChartHistoricalDataManager hist_hdm = m_HistManager as ChartHistoricalDataManager;
                   if (hist_hdm != null && newMainItem != null)
                       curDataKind = hist_hdm.GetItemRealDataKind(MainItem);
               }
               AxisYFormat = BursaTradePeriod.GetRecommendRateFormat(newMainItem, curDataKind, double.NaN);
               AxisYPercentFormat = BursaTradePeriod.GetRecommendPercentFormat(newMainItem);
               // Only Israel and US exchange types get a known trading-hours and holiday calendar;
               // any other type keeps the unknown calendars.
               ExchangeIntraday intraday = ChartPeriodManager.UnknownExchangeIntraday;
               IExchangeHoliday holiday = ChartPeriodManager.UnknownExchangeHolidy;
               if (mainExchangeType == BursaTradePeriod.ItemExchangeType.Israel)
               {
                   intraday = ChartPeriodManager.IsraelExchangeIntraday;
                   holiday = ChartPeriodManager.IsraelExchangeHolidy;
               }
               else if (mainExchangeType == BursaTradePeriod.ItemExchangeType.US)
               {
                   intraday = ChartPeriodManager.IntlExchangeIntraday;
                   holiday = ChartPeriodManager.IntlExchangeHolidy;
               }
               // With symmetrical compare the intraday calendar is built from the base calendar
               // and the whole item list.
               if (this.SymmetricalCompare)
                   intraday = ChartPeriodManager.CreateExchangeIntraday(intraday, ItemList);
               m_Chart.IntradayInfo = intraday;
               m_Chart.ExchangeHoliday = holiday;
           }
           UpdateSelectStudyToolControls();
           // Both template menu items are enabled from the result of IsAutoSaveFile.
           m_TemplateAutoLoadToolStrip.Enabled = m_TemplateAutoDelToolStrip.Enabled = IsAutoSaveFile();
           m_ReplaceGraphTool.Enabled = this.ItemList.Count == 1;
           SetShowAsPercent();
           SetComparedDataTransform();
           NeedSetBaseRateView();
           OnCaptionChanged();
           OnPropertyChanged();
       }		
       #endregion //SetItemList

       #region SetPeriodOption
       /// <summary>
       /// Switches the period option, picking the period's recommended cycle when the current one
       /// does not match and a fixed-bars cycle when that option applies, with view refresh
       /// suspended until the end.
       /// </summary>
       private void SetPeriodOption(ChartPeriodOption opt)
       {
           if (Locked)
               return;
           // The current bars view is saved before any cycle or period change alters it.
           m_ChartPeriodManager.SaveCurrentBarsView();
           SetDataCycleToolStripList(opt);
           m_ChartPeriodManager.SuspendViewRefresh = true;
           // This may call SetDataCycle once here and again below; the final cycle is the one
           // passed below.
           if (!ChartPeriodManager.IsCycleMatchPeriod(opt, this.DataCycle))
           {
               SetDataCycle(ChartPeriodManager.GetPeriodRecommendedCycle(opt));
           }
           if (opt != ChartPeriodOption.Auto)
               m_Chart.ResetChartDragMode();
           SetManagerTheoreticPointsProperty(ShowTheoreticPoints);
           UpdateDisplayingMultiIntradayPoints(m_Chart.CurrentDataCycle);
           m_ChartPeriodManager.ChartPeriodOption = opt;
           ChartDataCycle c = this.DataCycle;
           // Custom is kept as-is so the fallback below does not replace a user-defined cycle.
           if (DataCycle == ChartDataCycle.Custom) // if dataCycle == Custom then not valid chart cycle, so set to Custom
               c = ChartDataCycle.Custom;

           // With fixed bars shown and a period other than Auto, the cycle whose span of TotalBars
           // reaches the last point replaces c when it differs from the stored cycle.
           if (m_ChartPeriodManager.ShowFixedBarsNumber &&
               opt != ChartPeriodOption.Auto)
           {
               ChartDataCycle fixCycle = GetPeriodFixedBarsMatchCycle();
               if (fixCycle != m_ChartDataCycle)
                   c = fixCycle;
           }
           SetDataCycle(c);

           // Resuming and refreshing here applies the cycle and period changes above in a single
           // view update.
           m_ChartPeriodManager.SuspendViewRefresh = false;
           m_ChartPeriodManager.RefreshChartPeriod();
           this.OnCaptionChanged();
           NeedSetBaseRateView();
       }
       /// <summary>
       /// Return the Data cycle that suppose to match the chart's settings of the bars view range and period option.
       /// </summary>
       public ChartDataCycle GetPeriodFixedBarsMatchCycle()
       {
           // Keeps the stored cycle when fixed bars are off, TotalBars is below 1, no data
           // provider is bound, or the main item has no last intraday point.
           if (!this.FixedBarsNumber || m_ChartPeriodManager.TotalBars < 1 || m_Chart.Chart.DataProvider == null)
               return m_ChartDataCycle;
           ChartPointInfo cpi = m_IntradayManager.DataManager.GetLastPoint(this.MainItem);
           if (cpi == null) return m_ChartDataCycle;

           DateTime lastDateTime = cpi.Time; // get last continunce bar end time
           DateTime date = m_ChartPeriodManager.ViewStartTime;
           // Cycles are tried in enum declaration order, skipping Custom and any cycle that does
           // not match the current period option.
           Array ary = Enum.GetValues(typeof(ChartDataCycle));
           // Loop all the cycles
           foreach (Object obj in ary)
           {
               ChartDataCycle chartCycle = (ChartDataCycle)obj;
               if (chartCycle == ChartDataCycle.Custom ||
                   !ChartPeriodManager.IsCycleMatchPeriod(ChartPeriodOption, chartCycle))
                   continue;

               DataCycle dataCycle = Easychart.Finance.DataCycle.Parse(chartCycle.ToString());
               // checks if cycle match our settings
               DateTime time = m_Chart.Chart.AddBarsToDate(date, m_ChartPeriodManager.TotalBars, dataCycle);
               // The first cycle whose TotalBars, counted from the view start, reach the last
               // point time wins; if 100 bars of one cycle end before that time, the next cycle is
               // tried.
               if (time >= lastDateTime)
               {
                   return chartCycle;
               }
           }
           // Default cycle:
           if (ChartPeriodManager.IsHistPeriod(ChartPeriodOption))
               return ChartDataCycle.YEAR;
           // When no cycle spans far enough, historical periods fall back to YEAR and the rest to
           // HOUR.
           return ChartDataCycle.HOUR;
       }
       #endregion //SetPeriodOption

       #region Manager Theortic Point Setting
       /// <summary>
       /// Theoretic points are always turned off for historical cycles, and the setting is stored
       /// only when the intraday manager is a ChartIntradayDataManager.
       /// </summary>
       private void SetManagerTheoreticPointsProperty(TheoreticPointDisplay tpd)
       {
           if (IsHistCycle)
           {
               tpd = TheoreticPointDisplay.NoTheoretic;
           }
           ChartIntradayDataManager imgr = m_IntradayManager as ChartIntradayDataManager;
           if (imgr == null)
               return;
           imgr.ShowTheoreticPoints = tpd;
           OnPropertyChanged();
       }
       #endregion
       #region Chart GraphType Setting
       private void UpdateStockRenderType()
       {
           SetStockRenderType(this.GraphType);
       }
       /// <summary>
       /// The DAY cycle always renders as bars whatever type is requested; the requested type is
       /// passed through unchanged for every other cycle.
       /// </summary>
       private void SetStockRenderType(StockRenderType srt)
       {
           StockRenderType fixhistSrt = srt;
           if (DataCycle == ChartDataCycle.DAY) // Could be custom
               fixhistSrt = StockRenderType.Bar;
           m_Chart.StockRenderType = fixhistSrt;
           UpdateGraphTypeToolStrip();
           OnPropertyChanged();
       }
       #endregion
       #region ChartDataCycle Helper Functions
       /// <summary>
       /// Classifies by enum order: a cycle at or after DAY is historical; below that, an Auto
       /// period or one ordered before Days5 is intraday and any other period is multi-intraday.
       /// </summary>
       public static ChartCycleKind GetCycleKind(ChartDataCycle chdc, ChartPeriodOption period)
       {
           if (chdc >= ChartDataCycle.DAY)
               return ChartCycleKind.Historical;
           if (period == ChartPeriodOption.Auto || period < ChartPeriodOption.Days5)
               return ChartCycleKind.Intraday;
           else
               return ChartCycleKind.MultiIntraday;
       }
       #endregion
       #endregion //functions
   }
}
