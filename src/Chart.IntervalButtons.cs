/*
 * Handles the chart's toolbar buttons. Interval buttons set DataCycle, period buttons set
 * DataCycle and ChartPeriodOption, and the template, graph and study buttons call other Chart
 * members. Period changes are made while m_ChartPeriodManager.SuspendViewRefresh is true, and the
 * flag is cleared right after. The tick button stores the current view in m_LastUserView before
 * forcing a one-day, non-fixed view. The next month, week, day, hour or 5-minute click restores
 * that view through SetUserLastView, which then discards it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using AceControls.Properties;
using AocMisc.Alerts;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Easychart.Finance;
using Easychart.Finance.Win.objmodel;
using Solvelin.Ace.Util;
using Solvelin.Ace.Data;
using Solvelin.Ace.UI.Alerts;
using Aoc.CoreGui;
using aief.mef;
using Solvelin.Ace.UI.Charts;


namespace Solvelin.Ace.UI
{
	public partial class Chart : AceRTControlBase, IAocHistUpdatee
	{
        public enum ChartCycleKind
        {
            Intraday,
            MultiIntraday,
            Historical
        }

        #region Ace ToolStrip Events

	    /// <summary>
	    /// Brings ShowStidiesTools into line with the studies toolbar's own visibility when the
	    /// toolbar reports a change, and ignores the event while the chart is inactive. The value
	    /// is toggled only when the two differ, so an event that reports the same visibility
	    /// changes nothing.
	    /// </summary>
	    private void M_StudiesToolBar_PropertyChanged(object sender, EventArgs e)
        {
            if (!ActiveStatus)
                return;

            if (ShowStidiesTools != m_StudiesToolBar.ToolBarVisible)
                ShowStidiesTools = !ShowStidiesTools;
        }

        private void m_ShowStudiesToolBar_Click(object sender, EventArgs e)
        {
            ShowStidiesTools = !ShowStidiesTools;
        }

        /// <summary>
        /// Sets the fixed-bars button's check state from FixedBarsNumber and gives it the
        /// FixedBars.png image.
        /// </summary>
        private void InitFixedBarsToolStrip()
        {
            m_FixedBarsToolStrip.Checked = FixedBarsNumber;
            m_FixedBarsToolStrip.Image = GetImage("FixedBars.png");
        }

        /// <summary>
        /// The load and delete buttons are enabled only when IsAutoSaveFile() returns true. Save
        /// stays enabled either way.
        /// </summary>
        private void InitAutoTemplateToolStrip()
        {
            m_TemplateAutoSaveToolStrip.Image = GetImage("AutoSaveTemplate.png");
            m_TemplateAutoLoadToolStrip.Image = GetImage("AutoLoadTemplate.png");
            m_TemplateAutoDelToolStrip.Image = GetImage("Delete.png");

            m_TemplateAutoLoadToolStrip.Enabled = m_TemplateAutoDelToolStrip.Enabled = IsAutoSaveFile();
        }

        private void ShowAsPercentToolStrip_CheckedChanged(object sender, EventArgs e)
        {
            ShowAsPercent = ShowAsPercentToolStrip.Checked;
        }

        /// <summary>
        /// Copies the check state into FixedBarsNumber, then picks the image by state: checked
        /// shows NoFixedBars.png and unchecked shows FixedBars.png.
        /// </summary>
        private void m_FixedBarsToolStrip_CheckedChanged(object sender, EventArgs e)
        {
            FixedBarsNumber = m_FixedBarsToolStrip.Checked;
            if (m_FixedBarsToolStrip.Checked)
                m_FixedBarsToolStrip.Image = GetImage("NoFixedBars.png");
            else
                m_FixedBarsToolStrip.Image = GetImage("FixedBars.png");
        }

        private void m_TemplateAutoSaveToolStrip_Click(object sender, EventArgs e)
        {
            TemptaleAutoSave();
        }

        private void m_TemplateAutoLoadToolStrip_Click(object sender, EventArgs e)
        {
            LoadChartObjects();
        }

        private void m_TemplateAutoDelToolStrip_Click(object sender, EventArgs e)
        {
            DelAutoSaveFile();
        }

        private void InitIntervalToolBar()
        {
            m_WeekIntervalToolStrip.Image = GetImage("IntervalWeekSmall.png");
            m_DayIntervalToolStrip.Image = GetImage("IntervalDaySmall.png");
            m_HourIntervalToolStrip.Image = GetImage("IntervalHourSmall.png");
            m_5MinIntervalToolStrip.Image = GetImage("Interval5MinSmall.png");
            m_MonthIntervalToolStrip.Image = GetImage("IntervalMonthSmall.png");
            m_TickIntervalToolStrip.Image = GetImage("IntervalTickSmall.png");

            m_AddGraphTool.Image = GetImage("AddGraph.png");

            m_ReplaceGraphTool.Image = GetImage("ReplaceGraph.png");
        }

        private void m_AddGraphTool_Click(object sender, EventArgs e)
        {
            AddGraphCommand();
        }

        /// <summary>
        /// A null symbol opens the item chooser with no preselected item.
        /// </summary>
        private void AddGraphCommand()
        {
            OpenItemChooser(null);
        }

        /// <summary>
        /// Passes the main item's symbol to the chooser. With no main item it passes null, which is
        /// the same call AddGraphCommand makes.
        /// </summary>
        private void ReplaceGraphCommand()
        {
            string symbol = MainItem == null ? null : MainItem.Symbol;
            OpenItemChooser(symbol);
        }

        private void m_ReplaceGraphTool_Click(object sender, EventArgs e)
        {
            ReplaceGraphCommand();
        }

        /// <summary>
        /// Any view saved by the tick button is restored first, so the FixedBarsNumber tested below
        /// is the restored value. IsHistCycle is read before DataCycle is assigned, so it describes
        /// the old cycle. For example, going from 5-minute to month with bars not fixed switches
        /// the period to Year, while going from week to month leaves the period as it is.
        /// </summary>
        private void m_MonthIntervalToolStrip_Click(object sender, EventArgs e)
        {
            SetUserLastView();

            if (!FixedBarsNumber && !IsHistCycle)
            {
                m_ChartPeriodManager.SuspendViewRefresh = true;
                ChartPeriodOption = ChartPeriodOption.Year;
                m_ChartPeriodManager.SuspendViewRefresh = false;
            }

            DataCycle = ChartDataCycle.MONTH;
        }

        /// <summary>
        /// Same sequence as the month button. Year is applied only when leaving a non-historical
        /// cycle without fixed bars.
        /// </summary>
        private void m_WeekIntervalToolStrip_Click(object sender, EventArgs e)
        {
            SetUserLastView();

            if (!FixedBarsNumber && !IsHistCycle)
            {
                m_ChartPeriodManager.SuspendViewRefresh = true;
                ChartPeriodOption = ChartPeriodOption.Year;
                m_ChartPeriodManager.SuspendViewRefresh = false;
            }

            DataCycle = ChartDataCycle.WEEK;
        }

        /// <summary>
        /// Same sequence as the month button, ending with the DAY cycle.
        /// </summary>
        private void m_DayIntervalToolStrip_Click(object sender, EventArgs e)
        {
            SetUserLastView();

            if (!FixedBarsNumber && !IsHistCycle)
            {
                m_ChartPeriodManager.SuspendViewRefresh = true;
                ChartPeriodOption = ChartPeriodOption.Year;
                m_ChartPeriodManager.SuspendViewRefresh = false;
            }

            DataCycle = ChartDataCycle.DAY;
        }

        /// <summary>
        /// The condition is the reverse of the daily buttons'. The period becomes Days5 only when
        /// the old cycle was historical, for example going from day to hour without fixed bars.
        /// Going from 5-minute to hour keeps the current period.
        /// </summary>
        private void m_HourIntervalToolStrip_Click(object sender, EventArgs e)
        {
            SetUserLastView();

            if (!FixedBarsNumber && IsHistCycle)
            {
                m_ChartPeriodManager.SuspendViewRefresh = true;
                ChartPeriodOption = ChartPeriodOption.Days5;
                m_ChartPeriodManager.SuspendViewRefresh = false;
            }

            DataCycle = ChartDataCycle.HOUR;
        }

        /// <summary>
        /// Same as the hour button, ending with the MINUTE5 cycle.
        /// </summary>
        private void m_5MinIntervalToolStrip_Click(object sender, EventArgs e)
        {
            SetUserLastView();

            if (!FixedBarsNumber && IsHistCycle)
            {
                m_ChartPeriodManager.SuspendViewRefresh = true;
                ChartPeriodOption = ChartPeriodOption.Days5;
                m_ChartPeriodManager.SuspendViewRefresh = false;
            }

            DataCycle = ChartDataCycle.MINUTE5;
        }

	    /// <summary>
	    /// Holds the view settings saved by GetUserLastView and restored by SetUserLastView.
	    /// </summary>
	    private class UserView
	    {
            public bool FixedBars { get; set; }
            public int TotalBars { get; set; }
            public bool FixedTime { get; set; }
            public bool ShowBaseLine { get; set; }
	        public ChartPeriodOption PeriodOption { get; set; }
	    }

        /// <summary>
        /// SaveCurrentBarsView is called before TotalBars and ChartPeriodOption are read, so the
        /// stored values come after that save. Each call replaces any earlier snapshot. Two tick
        /// clicks in a row therefore store the tick view itself: fixed bars off, StartDayToTradeEnd
        /// and fixed time on.
        /// </summary>
        private void GetUserLastView()
        {
            m_LastUserView = new UserView();
            m_ChartPeriodManager.SaveCurrentBarsView();
            m_LastUserView.FixedBars = FixedBarsNumber;
            m_LastUserView.TotalBars = m_ChartPeriodManager.TotalBars;
            m_LastUserView.PeriodOption = m_ChartPeriodManager.ChartPeriodOption;
            m_LastUserView.FixedTime = ShowFixedTime;
        }

        /// <summary>
        /// Does nothing unless a snapshot exists, so only a preceding tick click leads to a
        /// restore. Fixed time, fixed bars, period and bar count are set while refresh is
        /// suspended. RefreshChartPeriod then runs once and the bars view is saved again. Clearing
        /// the snapshot means it is restored only once.
        /// </summary>
        private void SetUserLastView()
        {
            if (m_LastUserView == null)
                return;

            m_ChartPeriodManager.SuspendViewRefresh = true;
            ShowFixedTime = m_LastUserView.FixedTime;
            FixedBarsNumber = m_LastUserView.FixedBars;
            m_ChartPeriodManager.ChartPeriodOption = m_LastUserView.PeriodOption;
            m_ChartPeriodManager.TotalBars = m_LastUserView.TotalBars;
            m_ChartPeriodManager.SuspendViewRefresh = false;
            m_ChartPeriodManager.RefreshChartPeriod();
            m_ChartPeriodManager.SaveCurrentBarsView();

            m_LastUserView = null;
        }

        /// <summary>
        /// The snapshot is taken before any setting changes, so it records the view from before the
        /// tick click. DataCycle is assigned last, after fixed bars, period and fixed time are in
        /// place.
        /// </summary>
        private void m_TickIntervalToolStrip_Click(object sender, EventArgs e)
        {
            GetUserLastView();
            FixedBarsNumber = false;
            m_ChartPeriodManager.SuspendViewRefresh = true;
            ChartPeriodOption = ChartPeriodOption.StartDayToTradeEnd;
            m_ChartPeriodManager.SuspendViewRefresh = false;

            ShowFixedTime = true;
            DataCycle = ChartDataCycle.TICK;
        }

        /// <summary>
        /// Clearing the dictionary first lets this run more than once, since Dictionary.Add throws
        /// on a key it already holds. Each Tag stores the button's ChartPeriodOption, and
        /// UpdatePeriodToolBarView reads it back from there.
        /// </summary>
        private void InitPeriodToolBar()
        {
            m_FixedPeriodToolStrips.Clear();

            m_YearPeriodToolStrip.Tag = ChartPeriodOption.Year;
            m_FixedPeriodToolStrips.Add(ChartPeriodOption.Year, m_YearPeriodToolStrip);

            m_YearStartPeriodToolStrip.Tag = ChartPeriodOption.YearStart;
            m_FixedPeriodToolStrips.Add(ChartPeriodOption.YearStart, m_YearStartPeriodToolStrip);

            m_Month6PeriodToolStrip.Tag = ChartPeriodOption.Month6;
            m_FixedPeriodToolStrips.Add(ChartPeriodOption.Month6, m_Month6PeriodToolStrip);

            m_Day5PeriodToolStrip.Tag = ChartPeriodOption.Days5;
            m_FixedPeriodToolStrips.Add(ChartPeriodOption.Days5, m_Day5PeriodToolStrip);

            m_DayPeriodToolStrip.Tag = ChartPeriodOption.StartDayToTradeEnd;
            m_FixedPeriodToolStrips.Add(ChartPeriodOption.StartDayToTradeEnd, m_DayPeriodToolStrip);

            m_DayStartPeriodToolStrip.Tag = ChartPeriodOption.StartDayToNow;
            m_FixedPeriodToolStrips.Add(ChartPeriodOption.StartDayToNow, m_DayStartPeriodToolStrip);

            UpdatePeriodToolBarView();
        }

        /// <summary>
        /// Each registered button gets the highlighted image when its Tag equals the current
        /// ChartPeriodOption. The cast requires every button to have had its Tag set by
        /// InitPeriodToolBar. ChartPeriodOptionToolStrip shows the Auto image, highlighted only
        /// when the current option is none of the six keys. For example, Month6 highlights only its
        /// own button, while an option outside the dictionary highlights only the Auto image.
        /// </summary>
        private void UpdatePeriodToolBarView()
        {
            ChartPeriodOption periodOption;
            foreach (var toolStripButton in m_FixedPeriodToolStrips.Values)
            {
                periodOption = (ChartPeriodOption)toolStripButton.Tag;
                toolStripButton.Image = ChartPeriodOptionToImage(periodOption, ChartPeriodOption == periodOption);
            }

            bool isFixedPeriod = m_FixedPeriodToolStrips.ContainsKey(ChartPeriodOption);
            ChartPeriodOptionToolStrip.Image = ChartPeriodOptionToImage(
                ChartPeriodOption.Auto, isFixedPeriod == false);
        }

        /// <summary>
        /// Turns fixed bars off and sets DataCycle to GetPeriodRecommendedCycle(Year) with refresh
        /// suspended. Refresh is resumed before ChartPeriodOption is assigned. After the toolbar
        /// images are redrawn, the clicked button's highlighted image is set again.
        /// </summary>
        private void m_YearPeriodToolStrip_Click(object sender, EventArgs e)
        {
            FixedBarsNumber = false;
            m_ChartPeriodManager.SuspendViewRefresh = true;
            DataCycle = ChartPeriodManager.GetPeriodRecommendedCycle(ChartPeriodOption.Year);
            m_ChartPeriodManager.SuspendViewRefresh = false;
            ChartPeriodOption = ChartPeriodOption.Year;
            UpdatePeriodToolBarView();

            m_YearPeriodToolStrip.Image = ChartPeriodOptionToImage(ChartPeriodOption.Year, true);
        }

        /// <summary>
        /// Same sequence as the Year button, for YearStart.
        /// </summary>
        private void m_YearStartPeriodToolStrip_Click(object sender, EventArgs e)
        {
            FixedBarsNumber = false;
            m_ChartPeriodManager.SuspendViewRefresh = true;
            DataCycle = ChartPeriodManager.GetPeriodRecommendedCycle(ChartPeriodOption.YearStart);
            m_ChartPeriodManager.SuspendViewRefresh = false;
            ChartPeriodOption = ChartPeriodOption.YearStart;
            UpdatePeriodToolBarView();

            m_YearStartPeriodToolStrip.Image = ChartPeriodOptionToImage(ChartPeriodOption.YearStart, true);
        }

        /// <summary>
        /// Same sequence as the Year button, for Month6.
        /// </summary>
        private void m_Month6PeriodToolStrip_Click(object sender, EventArgs e)
        {
            FixedBarsNumber = false;
            m_ChartPeriodManager.SuspendViewRefresh = true;
            DataCycle = ChartPeriodManager.GetPeriodRecommendedCycle(ChartPeriodOption.Month6);
            m_ChartPeriodManager.SuspendViewRefresh = false;
            ChartPeriodOption = ChartPeriodOption.Month6;
            UpdatePeriodToolBarView();

            m_Month6PeriodToolStrip.Image = ChartPeriodOptionToImage(ChartPeriodOption.Month6, true);
        }

        /// <summary>
        /// Same sequence as the Year button, for Days5.
        /// </summary>
        private void m_Day5PeriodToolStrip_Click(object sender, EventArgs e)
        {
            FixedBarsNumber = false;
            m_ChartPeriodManager.SuspendViewRefresh = true;
            DataCycle = ChartPeriodManager.GetPeriodRecommendedCycle(ChartPeriodOption.Days5);
            m_ChartPeriodManager.SuspendViewRefresh = false;
            ChartPeriodOption = ChartPeriodOption.Days5;
            UpdatePeriodToolBarView();

            m_Day5PeriodToolStrip.Image = ChartPeriodOptionToImage(ChartPeriodOption.Days5, true);
        }

        /// <summary>
        /// Same sequence as the Year button, for StartDayToTradeEnd. This is the same period the
        /// tick button applies.
        /// </summary>
        private void m_DayPeriodToolStrip_Click(object sender, EventArgs e)
        {
            FixedBarsNumber = false;
            m_ChartPeriodManager.SuspendViewRefresh = true;
            DataCycle = ChartPeriodManager.GetPeriodRecommendedCycle(ChartPeriodOption.StartDayToTradeEnd);
            m_ChartPeriodManager.SuspendViewRefresh = false;
            ChartPeriodOption = ChartPeriodOption.StartDayToTradeEnd;
            UpdatePeriodToolBarView();

            m_DayPeriodToolStrip.Image = ChartPeriodOptionToImage(ChartPeriodOption.StartDayToTradeEnd, true);
        }

        /// <summary>
        /// Same sequence as the Year button, for StartDayToNow.
        /// </summary>
        private void m_DayStartPeriodToolStrip_Click(object sender, EventArgs e)
        {
            FixedBarsNumber = false;
            m_ChartPeriodManager.SuspendViewRefresh = true;
            DataCycle = ChartPeriodManager.GetPeriodRecommendedCycle(ChartPeriodOption.StartDayToNow);
            m_ChartPeriodManager.SuspendViewRefresh = false;
            ChartPeriodOption = ChartPeriodOption.StartDayToNow;
            UpdatePeriodToolBarView();

            m_DayStartPeriodToolStrip.Image = ChartPeriodOptionToImage(ChartPeriodOption.StartDayToNow, true);
        }

        /// <summary>
        /// Each member carries its display text in a GlobalizedDescription attribute.
        /// </summary>
        private enum ChartViewAction
        {
            [GlobalizedDescription("הזזה")]
            Move,

            [GlobalizedDescription("צד ימין")]
            RightSide,

            [GlobalizedDescription("צד שמאל")]
            LeftSide,

            [GlobalizedDescription("גודל בר")]
            BarSize,

            [GlobalizedDescription("לוח שנה")]
            Calendar
        };

        private enum ChartViewDirection
        {
            Right,
            Left
        };

        /// <summary>
        /// Every toolbar image in this file is loaded by file name through ImageLoader.Load.
        /// </summary>
        private static Image GetImage(string img)
        {
            return ImageLoader.Load(img);
        }

        #endregion
    }
}
