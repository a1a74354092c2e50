/*
 * Keeps a financial chart's visible time window in step with a chosen period option (hours,
 * trading days, months, years, or a free Auto window that the user drags or zooms), and supplies
 * shared, lazily built session and holiday settings per exchange type. Changing the period, the
 * item or either view date calls RefreshChartPeriod. That method computes m_StartTime and
 * m_EndTime from the option and the trading-session times, can narrow them to a fixed bar count,
 * writes them to the chart, refreshes it and reads back the dates the chart settled on. A
 * one-minute WinForms timer reruns the refresh so moving windows follow the clock. The chart's
 * ViewChanged event copies its dates back here and, like a completed refresh, raises DataChanged.
 * Static helpers decide whether a data cycle fits a period and which cycle to suggest.
 */
using System;
using Solvelin.Ace;
using Easychart.Finance.Win;
using System.Windows.Forms;
using Aoc.Core;
using Easychart.Finance;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Chart period helper.
    /// </summary>
    public class ChartPeriodManager
    {
        /// <summary>
        /// Chart whose window is managed. It may be null: IsValid is then false, RefreshChartPeriod
        /// does nothing, and no event is hooked and no timer is created.
        /// </summary>
        ChartWinControl m_Chart;
        /// <summary>
        /// Refresh timer, created by the constructor only when a chart is given, and set to null by
        /// Destroy.
        /// </summary>
        System.Windows.Forms.Timer m_Timer;

        /// <summary>
        /// Selected period, Days5 until changed. SetStartTimeValue and SetEndTimeValue switch it to
        /// Auto through this field, bypassing the property setter, so the switch itself triggers no
        /// refresh.
        /// </summary>
        ChartPeriodOption m_ChartPeriodOption = ChartPeriodOption.Days5;
        /// <summary>
        /// Window bounds computed here and later synced from the chart. DateTime.MinValue marks a
        /// bound as not yet set, which the view setters test before keeping the time of day.
        /// </summary>
        DateTime m_StartTime = DateTime.MinValue;
        DateTime m_EndTime = DateTime.MinValue;
        /// <summary>
        /// Chart end time after the last refresh that was not suspended. Cleared to MinValue when
        /// the item changes and on Reset.
        /// </summary>
        DateTime m_PrevEndTime;
        /// <summary>
        /// Length of the Auto window. TimeSpan.MinValue marks it as unknown, so the next Auto
        /// refresh measures it again from the chart's current span.
        /// </summary>
        TimeSpan m_AutoPeriod;

        /// <summary>
        /// Session settings shared by all instances. Each is built on first access by the matching
        /// static property below.
        /// </summary>
        static Easychart.Finance.ExchangeIntraday m_IsraelExchangeIntraday;
        static Easychart.Finance.ExchangeIntraday m_IntlExchangeIntraday;
        static Easychart.Finance.ExchangeIntraday m_UnknownExchangeIntraday;
        /// <summary>
        /// Holiday calendars, shared the same way. Each is assigned to the session object of the
        /// same exchange type when that object is built.
        /// </summary>
        static Easychart.Finance.IExchangeHoliday m_IsraelExchangeHolidy;
        static Easychart.Finance.IExchangeHoliday m_IntlExchangeHolidy;
        static Easychart.Finance.IExchangeHoliday m_UnknownExchangeHolidy;

        /// <summary>
        /// When true, views are sized by a bar count (TotalBars) rather than by dates.
        /// </summary>
        bool m_ShowFixedBarsNumber;
        /// <summary>
        /// int.MinValue means no count has been set yet. The setter raises any value below 5 to 5,
        /// so only this initial value can be below 1.
        /// </summary>
        int m_TotalBars = int.MinValue;
        Item m_Item;

        /// <summary>
        /// Cached delegate to RefreshChartPeriod, reused for each cross-thread BeginInvoke from the
        /// timer.
        /// </summary>
        VoidDelegateVoid m_RefreshChartPeriod;
        /// <summary>
        /// Asks RefreshChartPeriod to write the Auto window dates to the chart. It is cleared at
        /// the end of every completed refresh, and at the start of any non-Auto refresh.
        /// </summary>
        bool m_ForceSetDates;
        bool m_SuspendViewRefresh;

        /// <summary>
        /// When true (the default set by the constructor), the start-of-day periods widen their
        /// bounds to the session times in the chart's intraday info.
        /// </summary>
        public bool SymmetricalCompare { get; set; }

        /// <summary>
        /// Raised after a completed refresh, after a chart view change, and after a change to
        /// TotalBars or Interval.
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// Accepts a null chart. SymmetricalCompare is still set, but no event is hooked and no
        /// timer is started.
        /// </summary>
        public ChartPeriodManager(ChartWinControl chart)
        {
            m_Chart = chart;
            this.SymmetricalCompare = true;

            if (m_Chart == null)
                return;

            m_Chart.ViewChanged += m_Chart_ViewChanged;

            InitializeTimer();
        }

        /// <summary>
        /// Copies the chart's dates after the user pans or zooms, without rerunning the period
        /// logic. The next setter comparisons and Auto refreshes then start from the window
        /// actually displayed.
        /// </summary>
        void m_Chart_ViewChanged(object sender, ViewChangedArgs e)
        {
            m_StartTime = m_Chart.StartTime;
            m_EndTime = m_Chart.EndTime;
            OnDataChanged();
        }

        bool DateEmpty(DateTime dt)
        {
            return dt.Year == 1;
        }

        /// <summary>
        /// Maps an item to its exchange type. ISR and US get their dedicated settings, and every
        /// other type gets the unknown-exchange settings. The result is the shared instance, not a
        /// copy.
        /// </summary>
        public static ExchangeIntraday GetExchangeIntraday(Item item)
        {
            BursaTradePeriod.ItemExchangeType t = BursaTradePeriod.GetExchangeType(item);

            switch (t)
            {
                case BursaTradePeriod.ItemExchangeType.ISR: return ChartPeriodManager.IsraelExchangeIntraday;
                case BursaTradePeriod.ItemExchangeType.US: return ChartPeriodManager.IntlExchangeIntraday;
                default: return ChartPeriodManager.UnknownExchangeIntraday;
            }
        }

        public static ExchangeIntraday IsraelExchangeIntraday
        {
            get
            {
                // The first caller builds a single-session object from the exchange's start and
                // end times, converted to OLE Automation dates for TimePeriod. Later calls return
                // that same instance, so a change any caller makes to it is seen by all.
                if (m_IsraelExchangeIntraday == null)
                {
                    DateTime start = BursaTradePeriod.IsraelExchangeStartTime;
                    DateTime end = BursaTradePeriod.IsraelExchangeEndTime;

                    m_IsraelExchangeIntraday = new ExchangeIntraday();
                    m_IsraelExchangeIntraday.Add(new TimePeriod(start.ToOADate(), end.ToOADate()));
                    m_IsraelExchangeIntraday.TimeZone = ExchangeIntraday.UK.TimeZone + 2;
                    m_IsraelExchangeIntraday.ShowFirstXLabel = true;
                    m_IsraelExchangeIntraday.NativeCycle = true;
                    m_IsraelExchangeIntraday.ExchangeHoliday = ChartPeriodManager.IsraelExchangeHolidy;
                }
                return m_IsraelExchangeIntraday;
            }
        }

        public static ExchangeIntraday IntlExchangeIntraday
        {
            get
            {
                // Same lazy pattern as IsraelExchangeIntraday, using the international session
                // times and holiday calendar.
                if (m_IntlExchangeIntraday == null)
                {
                    DateTime start = BursaTradePeriod.IntlExchangeStartTime;
                    DateTime end = BursaTradePeriod.IntlExchangeEndTime;

                    m_IntlExchangeIntraday = new ExchangeIntraday();
                    m_IntlExchangeIntraday.Add(new TimePeriod(start.ToOADate(), end.ToOADate()));
                    m_IntlExchangeIntraday.TimeZone = ExchangeIntraday.UK.TimeZone + 2;
                    m_IntlExchangeIntraday.ShowFirstXLabel = true;
                    m_IntlExchangeIntraday.NativeCycle = true;
                    m_IntlExchangeIntraday.ExchangeHoliday = ChartPeriodManager.IntlExchangeHolidy;
                }
                return m_IntlExchangeIntraday;
            }
        }

        public static ExchangeIntraday UnknownExchangeIntraday
        {
            get
            {
                // Same lazy pattern again, using the unknown-exchange times and calendar.
                if (m_UnknownExchangeIntraday == null)
                {
                    DateTime start = BursaTradePeriod.UnknownExchangeStartTime;
                    DateTime end = BursaTradePeriod.UnknownExchangeEndTime;

                    m_UnknownExchangeIntraday = new ExchangeIntraday();
                    m_UnknownExchangeIntraday.Add(new TimePeriod(start.ToOADate(), end.ToOADate()));
                    m_UnknownExchangeIntraday.TimeZone = ExchangeIntraday.UK.TimeZone + 2;
                    m_UnknownExchangeIntraday.ShowFirstXLabel = true;
                    m_UnknownExchangeIntraday.NativeCycle = true;
                    m_UnknownExchangeIntraday.ExchangeHoliday = ChartPeriodManager.UnknownExchangeHolidy;
                }
                return m_UnknownExchangeIntraday;
            }
        }

        /// <summary>
        /// Builds a new session object spanning start to end and copies the zone, label, cycle and
        /// holiday settings from baseex. baseex itself is not modified and must not be null.
        /// </summary>
        public static ExchangeIntraday CreateExchangeIntraday(ExchangeIntraday baseex, DateTime start, DateTime end)
        {
            ExchangeIntraday ex = new ExchangeIntraday();
            ex.Add(new TimePeriod(start.ToOADate(), end.ToOADate()));
            ex.TimeZone = baseex.TimeZone;
            ex.ShowFirstXLabel = baseex.ShowFirstXLabel;
            ex.NativeCycle = baseex.NativeCycle;
            ex.ExchangeHoliday = baseex.ExchangeHoliday;
            return ex;
        }

        /// <summary>
        /// Widens a session to cover a list of items. It starts from the first period of baseex and
        /// moves each bound outward using each item's exchange session, comparing by CompareTimes.
        /// A null or empty list returns baseex unchanged, even when it is null. A null baseex with
        /// a non-empty list is replaced by GetExchangeIntraday(null) first.
        /// </summary>
        public static ExchangeIntraday CreateExchangeIntraday(ExchangeIntraday baseex, ItemInfoList itemList)
        {
            if (itemList == null || itemList.Count == 0)
                return baseex;

            if (baseex == null)
                baseex = ChartPeriodManager.GetExchangeIntraday(null);

            // Only the first TimePeriod of each session object is read; any further periods play
            // no part in the merge.
            DateTime start = DateTime.FromOADate(baseex[0].Time1);
            DateTime end = DateTime.FromOADate(baseex[0].Time2);

            for (int i = 0; i < itemList.Count; ++i)
            {
                // Items whose exchange has no session object or no periods are skipped.
                ExchangeIntraday ex = ChartPeriodManager.GetExchangeIntraday(itemList[i]);
                if (ex == null || ex.Count == 0)
                    continue;
                DateTime start2 = DateTime.FromOADate(ex[0].Time1);
                // When a bound is replaced, only the hour and minute carry over, onto the date
                // 1/1/1. For example, a start of 09:30:45 becomes 09:30 with no seconds.
                if (ChartItemPoints.CompareTimes(start, start2) > 0)
                    start = new DateTime(1, 1, 1, start2.Hour, start2.Minute, 0);

                DateTime end2 = DateTime.FromOADate(ex[0].Time2);
                if (ChartItemPoints.CompareTimes(end, end2) < 0)
                    end = new DateTime(1, 1, 1, end2.Hour, end2.Minute, 0);
            }

            // The merged bounds go to a new object, so the shared baseex keeps its own times.
            return CreateExchangeIntraday(baseex, start, end);
        }

        /// <summary>
        /// Israel holidays use LocalExchangeHoliday, while the international and unknown calendars
        /// use a plain ExchangeHoliday. Each is created once and shared.
        /// </summary>
        public static Easychart.Finance.IExchangeHoliday IsraelExchangeHolidy
        {
            get
            {
                if (m_IsraelExchangeHolidy == null)
                {
                    m_IsraelExchangeHolidy = new LocalExchangeHoliday();
                }
                return m_IsraelExchangeHolidy;
            }
        }

        public static Easychart.Finance.IExchangeHoliday IntlExchangeHolidy
        {
            get
            {
                if (m_IntlExchangeHolidy == null)
                {
                    m_IntlExchangeHolidy = new ExchangeHoliday();
                }
                return m_IntlExchangeHolidy;
            }
        }

        public static Easychart.Finance.IExchangeHoliday UnknownExchangeHolidy
        {
            get
            {
                if (m_UnknownExchangeHolidy == null)
                {
                    m_UnknownExchangeHolidy = new ExchangeHoliday();
                }
                return m_UnknownExchangeHolidy;
            }
        }

        /// <summary>
        /// Setting the current option again is ignored. Any other value recomputes the window and
        /// applies it at once.
        /// </summary>
        public ChartPeriodOption ChartPeriodOption
        {
            get { return m_ChartPeriodOption; }
            set
            {
                if (m_ChartPeriodOption == value)
                    return;
                m_ChartPeriodOption = value;

                RefreshChartPeriod();
            }
        }

        /// <summary>
        /// Plain accessor that triggers no refresh. A value set here is used only by an Auto
        /// refresh called with afterUpdate true; other refreshes overwrite it.
        /// </summary>
        public TimeSpan AutoPeriod
        {
            get { return m_AutoPeriod; }
            set { m_AutoPeriod = value; }
        }

        /// <summary>
        /// Sets only the Date portion of the time, the time of day is kept
        /// </summary>
        public DateTime ViewStartTime
        {
            // In Auto mode the chart's own start is returned, because the user may have moved it
            // since the last sync.
            get
            {
                if (ChartPeriodOption == ChartPeriodOption.Auto)
                    return m_Chart.StartTime;

                return m_StartTime;
            }
            // A value on the same calendar day as the current start is ignored, even if its time
            // differs. Otherwise the new date keeps the old time of day, provided it is not after
            // today and not after the end date; if it fails either check, the old start is
            // reapplied. Example: start 09:45 on the 3rd, end on the 10th, and a value of the 5th
            // at 00:00 give the 5th at 09:45.
            set
            {
                if (m_StartTime.Date == value.Date)
                    return;

                DateTime start = value;
                DateTime originaltime = m_StartTime;
                if (start < DateTime.Today.AddDays(1).AddMilliseconds(-1))
                    if (m_EndTime != DateTime.MinValue && start.Date <= m_EndTime.Date)
                        originaltime = start.Date.AddHours(originaltime.Hour).AddMinutes(originaltime.Minute).AddSeconds(originaltime.Second).AddMilliseconds(originaltime.Millisecond);

                // This switches to Auto. The refresh runs with fixed bars off, so the Auto branch
                // does not recount the start from TotalBars and override the chosen date.
                SetStartTimeValue(originaltime);

                bool sfb = ShowFixedBarsNumber;
                ShowFixedBarsNumber = false;
                RefreshChartPeriod();
                ShowFixedBarsNumber = sfb;

                // Runs after the flag is restored, so with fixed bars on, TotalBars is updated to
                // the bar count now shown.
                SaveCurrentBarsView();
            }
        }

        /// <summary>
        /// Sets only the Date portion of the time, the time of day is kept
        /// </summary>
        public DateTime ViewEndTime
        {
            get
            {
                if (ChartPeriodOption == ChartPeriodOption.Auto)
                    return m_Chart.EndTime;

                return m_EndTime;
            }
            set
            {
                // Mirrors ViewStartTime, except that there is no check against today. The new date
                // keeps the old end time of day only when it is not before the start date;
                // otherwise the old end is reapplied.
                if (m_EndTime.Date == value.Date)
                    return;

                DateTime end = value;
                DateTime originaltime = m_EndTime;
                if (m_StartTime != DateTime.MinValue && end.Date >= m_StartTime.Date)
                    originaltime = end.Date.AddHours(originaltime.Hour).AddMinutes(originaltime.Minute).AddSeconds(originaltime.Second).AddMilliseconds(originaltime.Millisecond);

                SetEndTimeValue(originaltime);

                bool sfb = ShowFixedBarsNumber;
                ShowFixedBarsNumber = false;
                RefreshChartPeriod();
                ShowFixedBarsNumber = sfb;

                SaveCurrentBarsView();
            }
        }

        /// <summary>
        /// Setting this flag causes no refresh. It affects the next refresh, SaveCurrentBarsView
        /// and SetCycleFixedBarsView.
        /// </summary>
        public bool ShowFixedBarsNumber
        {
            get { return m_ShowFixedBarsNumber; }
            set
            {
                if (m_ShowFixedBarsNumber == value)
                    return;

                m_ShowFixedBarsNumber = value;
            }
        }

        public int TotalBars
        {
            get { return m_TotalBars; }
            set
            {
                // The equality check sees the raw value. So after 3 has been stored as 5, setting
                // 3 again passes the check, stores 5 again and raises DataChanged again.
                if (m_TotalBars == value)
                    return;

                m_TotalBars = value;
                if (m_TotalBars < 5)
                    m_TotalBars = 5;

                OnDataChanged();
            }
        }

        /// <summary>
        /// Current chart item. Does not overrides chart item or chart property.
        /// </summary>
        public Aoc.Core.Item Item
        {
            get { return m_Item; }
            // A new item clears m_PrevEndTime and recomputes the window. The chart's own item is
            // not touched here.
            set
            {
                if (m_Item == value)
                    return;
                m_Item = value;
                m_PrevEndTime = DateTime.MinValue;

                RefreshChartPeriod();

            }
        }

        public int Interval
        {
            get { return m_Timer.Interval; }
            // Value in milliseconds. A change restarts the timer, so a full new interval passes
            // before the next tick. This property uses the timer, which exists only when a chart
            // was given.
            set
            {
                if (m_Timer.Interval == value)
                    return;

                m_Timer.Stop();
                m_Timer.Interval = value;
                m_Timer.Start();
                OnDataChanged();
            }
        }

        DateTime GetStartDateTime()
        {
            // Session start for the chart's symbol, as reported by BursaTradePeriod.
            return BursaTradePeriod.StartTradeTime(m_Chart.Symbol);
        }

        DateTime GetNextSessionStartTime()
        {
            // Returns the start time as given while now is before it, and the same time one day
            // later once it has passed. Example: a start of 10:00 at 09:00 gives 10:00; at 11:00
            // it gives 10:00 a day later.
            DateTime start = GetStartDateTime();
            return DateTime.Now >= start ? start.AddDays(1) : start;
        }

        /// <summary>
        /// Gets intraday info times from chart.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        bool TryGetIntradayInfoTimes(out DateTime start, out DateTime end)
        {
            // Returns false with both times MinValue when the chart has no intraday info.
            // Otherwise it returns the first session's bounds.
            start = end = DateTime.MinValue;
            if (m_Chart.IntradayInfo == null || m_Chart.IntradayInfo.Count == 0)
                return false;

            start = DateTime.FromOADate(m_Chart.IntradayInfo[0].Time1);
            end = DateTime.FromOADate(m_Chart.IntradayInfo[0].Time2);

            return true;
        }

        void InitializeTimer()
        {
            // Interval of 60000 ms is one minute. Tick is raised on the UI message loop, and
            // RefreshChartPeriodTick still checks the application bar's thread.
            m_Timer = new System.Windows.Forms.Timer();
            m_Timer.Interval = 60000;
            m_Timer.Tick += RefreshChartPeriodTick;
            m_Timer.Start();
        }

        public void Destroy()
        {
            // Stops the timer and unhooks its handler. Later calls find the timer null and return
            // at once.
            if (m_Timer == null)
                return;

            m_Timer.Stop();
            m_Timer.Tick -= RefreshChartPeriodTick;
            m_Timer = null;
        }

        void RefreshChartPeriodTick(object sender, EventArgs e)
        {
            // When the application bar reports another thread, the refresh is queued onto that
            // thread with BeginInvoke and not awaited; otherwise it runs directly.
            if (MziGui.Application.AceBar.InvokeRequired)
            {
                if (m_RefreshChartPeriod == null)
                    m_RefreshChartPeriod = new VoidDelegateVoid(RefreshChartPeriod);

                MziGui.Application.AceBar.BeginInvoke(m_RefreshChartPeriod);
                return;
            }

            RefreshChartPeriod();
        }

        bool IsValid()
        {
            // Only checks that a chart was supplied; the symbol and data provider are checked
            // where they are used.
            return m_Chart != null;
        }

        void SetStartTimeValue(DateTime dt)
        {
            // Forces Auto mode through the field, skipping the property's refresh. It also clears
            // m_AutoPeriod so that the next Auto refresh measures the length again. Callers
            // refresh afterwards themselves.
            m_ChartPeriodOption = ChartPeriodOption.Auto;
            m_StartTime = dt;
            m_AutoPeriod = TimeSpan.MinValue;
            m_Chart.StartTime = m_StartTime;
        }

        void SetEndTimeValue(DateTime dt)
        {
            // Same as SetStartTimeValue, for the end bound.
            m_ChartPeriodOption = ChartPeriodOption.Auto;
            m_EndTime = dt;
            m_AutoPeriod = TimeSpan.MinValue;
            m_Chart.EndTime = m_EndTime;
        }

        public int GetCurrentViewTotalBars()
        {
            // Counts the bars from the start index to the end index inclusive; for example,
            // indexes 10 to 29 give 20. Returns 1 when no data provider is attached.
            if (m_Chart.Chart.DataProvider == null)
                return 1;

            return m_Chart.Chart.DateToIndex(m_Chart.Chart.EndTime) - m_Chart.Chart.DateToIndex(m_Chart.Chart.StartTime) + 1;
        }

        /// <summary>
        /// Saves displayed views, called when user changes start and end display dates (eg zooms, drags)
        /// </summary>
        public void SaveCurrentBarsView()
        {
            // With fixed bars, the displayed count becomes TotalBars, which raises DataChanged if
            // it changed. Otherwise, in Auto mode, the displayed span becomes the Auto length kept
            // for later refreshes.
            if (ShowFixedBarsNumber)
                TotalBars = GetCurrentViewTotalBars();
            else if (m_ChartPeriodOption == ChartPeriodOption.Auto)
                m_AutoPeriod = m_Chart.EndTime - m_Chart.StartTime;
        }

        /// <summary>
        /// Sets fixed bars view for only cycle. Should be 
        /// called when chart periods are hidden
        /// or data is changed.
        /// </summary>
        public void SetCycleFixedBarsView()
        {
            // Shows the last TotalBars bars up to the newest data point. Example: 100 bars and
            // TotalBars 30 give indexes 70 to 99. With 20 bars the start would be -9, so it is
            // clamped to 0 and the end becomes 29, past the last bar.
            if (ShowFixedBarsNumber == false || TotalBars < 1 || m_Chart.Chart.DataProvider == null)
                return;

            m_Chart.TryImmediateBindData();

            int barCount = TotalBars;
            int endindex = m_Chart.Chart.DataProvider.Count - 1;

            int startindex = endindex - barCount + 1;
            if (startindex < 0)
            {
                startindex = 0;
                endindex = barCount - 1;
            }

            // Setting both dates switches to Auto, so the following refresh takes the Auto branch,
            // which with fixed bars recounts from the chart's end.
            SetStartTimeValue(m_Chart.Chart.IndexToDate(startindex));
            SetEndTimeValue(m_Chart.Chart.IndexToDate(endindex));
            RefreshChartPeriod();
        }

        void SetPeriodFixedBarsView()
        {
            // Unlike SetCycleFixedBarsView, this does not check ShowFixedBarsNumber;
            // RefreshChartPeriod calls it only when the flag is set.
            if (TotalBars < 1 || m_Chart.Chart.DataProvider == null)
                return;

            m_Chart.TryImmediateBindData();

            // Keeps the period's computed start, snapped to its bar, and ends TotalBars-1 bars
            // later. Example: start index 40 and TotalBars 25 give end index 64. Only the fields
            // change; the caller writes them to the chart.
            int start = m_Chart.Chart.DateToIndex(m_StartTime);

            int end = start + (TotalBars - 1);

            m_StartTime = m_Chart.Chart.IndexToDate(start);
            m_EndTime = m_Chart.Chart.IndexToDate(end);
        }

        /// <summary>
        /// Forces chart refresh for current selected chart period.
        /// Used to add bars to chart on fixed view.
        /// </summary>
        public void ForceResetCurrentChartView()
        {
            // Does nothing unless fixed bars are on. A named period recomputes its window, while
            // Auto recounts the bars back from the newest data.
            if (ShowFixedBarsNumber == false)
                return;

            if (ChartPeriodOption != ChartPeriodOption.Auto)
                RefreshChartPeriod();
            else
                SetCycleFixedBarsView();
        }

        /// <summary>
        /// Refreshes chart widow (period).
        /// </summary>
        public void RefreshChartPeriod()
        {
            RefreshChartPeriod(false);
        }

        /// <summary>
        /// Should be called when user clicks on control
        /// button.
        /// </summary>
        public void ForceSetDates()
        {
            // Consumed by the next RefreshChartPeriod, where in Auto mode it makes the stored
            // dates be written to the chart.
            m_ForceSetDates = true;
        }

        public bool SuspendViewRefresh
        {
            get
            {
                return m_SuspendViewRefresh;
            }
            set
            {
                // While true, RefreshChartPeriod still writes the dates to the chart. It skips the
                // chart refresh, the MaxSupportedDate cap and reading the settled dates back, and
                // m_PrevEndTime is not updated.
                m_SuspendViewRefresh = value;
            }
        }

        /// <summary>
        /// With afterUpdate true, a known Auto length is kept rather than measured again from the
        /// chart's current span. Other options ignore the argument.
        /// </summary>
        public void RefreshChartPeriod(bool afterUpdate)
        {
            if (!IsValid())
                return;

            // The timer is stopped here and restarted at the end, so the next tick comes a full
            // interval after this refresh.
            m_Timer.Stop();

            // Named periods always write their dates, so any stored Auto length and pending force
            // request are dropped.
            if (ChartPeriodOption != ChartPeriodOption.Auto)
            {
                m_AutoPeriod = TimeSpan.MinValue;
                m_ForceSetDates = false;
            }

            switch (ChartPeriodOption)
            {
                case ChartPeriodOption.Auto:
                    // If the chart has no end yet, the newest bar's date becomes m_EndTime. The
                    // rest of this branch needs a chart end, so nothing else changes on this pass.
                    if (m_Chart.EndTime == DateTime.MinValue && m_Chart.Chart.DataProvider != null)
                    {
                        int ie = m_Chart.Chart.DataProvider.Count - 1;
                        m_EndTime = m_Chart.Chart.IndexToDate(ie);
                    }

                    if (m_Chart.EndTime != DateTime.MinValue)
                    {
                        // An end kept from earlier takes priority over the chart's, so the Auto
                        // window keeps its place. Only a MinValue end is filled from the chart.
                        if (m_EndTime == DateTime.MinValue)
                            m_EndTime = m_Chart.EndTime;

                        if (!afterUpdate || m_AutoPeriod == TimeSpan.MinValue)
                            m_AutoPeriod = m_Chart.EndTime - m_Chart.StartTime;

                        // A known length puts the start at end minus length and forces the dates
                        // onto the chart. Example: end 16:00 and a length of 2 hours give a 14:00
                        // start.
                        if (m_AutoPeriod != TimeSpan.MinValue)
                        {
                            m_StartTime = m_EndTime - m_AutoPeriod;
                            m_ForceSetDates = true;
                        }

                        // With fixed bars, the start is recounted TotalBars-1 bars back from the
                        // chart's end bar; end index 50 with TotalBars 20 gives 31. Below 0, the
                        // window becomes bars 0 to TotalBars-1 and the end moves too. The length
                        // is then measured from the resulting dates.
                        if (ShowFixedBarsNumber == true && TotalBars > 0 && m_Chart.Chart.DataProvider != null)
                        {
                            int end = m_Chart.Chart.DateToIndex(m_Chart.EndTime);
                            int start = end - TotalBars + 1;
                            if (start < 0)
                            {
                                start = 0;
                                end = TotalBars - 1;
                                m_EndTime = m_Chart.Chart.IndexToDate(end);
                            }

                            m_StartTime = m_Chart.Chart.IndexToDate(start);
                            m_AutoPeriod = m_EndTime - m_StartTime;
                        }

                    }
                    break;
                case ChartPeriodOption.Hour:
                    // Hour options end at the displayed intraday end and reach back one, two or
                    // four clock hours, without regard to session breaks.
                    DateTime egetime = GetDisplayedIntradayEndTradeTime();
                    m_EndTime = egetime;
                    m_StartTime = egetime.AddHours(-1);
                    break;
                case ChartPeriodOption.Hour2:
                    DateTime egetime2 = GetDisplayedIntradayEndTradeTime();
                    m_EndTime = egetime2;
                    m_StartTime = egetime2.AddHours(-2);
                    break;
                case ChartPeriodOption.Hour4:
                    DateTime egetime4 = GetDisplayedIntradayEndTradeTime();
                    m_EndTime = egetime4;
                    m_StartTime = egetime4.AddHours(-4);
                    break;
                case ChartPeriodOption.StartDayToNow:
                    // From the session start to the displayed end. With SymmetricalCompare, an
                    // earlier opening time in the chart's intraday info moves the start to that
                    // time on the same date; a 10:00 session and a 09:30 intraday start give
                    // 09:30.
                    m_StartTime = GetStartDateTime();
                    m_EndTime = GetDisplayedIntradayEndTradeTime();

                    DateTime intsrt, intsrd;
                    if (this.SymmetricalCompare && TryGetIntradayInfoTimes(out intsrt, out intsrd) && intsrt.TimeOfDay < m_StartTime.TimeOfDay)
                    {
                        m_StartTime = m_StartTime.Date.AddHours(intsrt.Hour).AddMinutes(intsrt.Minute).AddSeconds(intsrt.Second).AddMilliseconds(intsrt.Millisecond);
                    }
                    break;
                case ChartPeriodOption.StartDayToTradeEnd:
                    // Covers the full session. With SymmetricalCompare, each bound widens to the
                    // intraday info time when that time lies outside the session.
                    m_StartTime = GetStartDateTime();
                    m_EndTime = BursaTradePeriod.EndTradeTime(m_Chart.Symbol);

                    DateTime intsrt2, intsrd2;
                    if (this.SymmetricalCompare && TryGetIntradayInfoTimes(out intsrt2, out intsrd2))
                    {
                        if (intsrt2.TimeOfDay < m_StartTime.TimeOfDay)
                        {
                            m_StartTime = m_StartTime.Date.AddHours(intsrt2.Hour).AddMinutes(intsrt2.Minute).AddSeconds(intsrt2.Second).AddMilliseconds(intsrt2.Millisecond);
                        }

                        if (intsrd2.TimeOfDay > m_EndTime.TimeOfDay)
                        {
                            m_EndTime = m_EndTime.Date.AddHours(intsrd2.Hour).AddMinutes(intsrd2.Minute).AddSeconds(intsrd2.Second).AddMilliseconds(intsrd2.Millisecond);
                        }
                    }

                    // date to check end time with
                    DateTime newt = BursaTradePeriod.NewTradeDayTime(m_Chart.Symbol);

                    // Once now is past this end and NewTradeDayTime is also later than it, both
                    // bounds move one day forward. Example: end 17:25, now 18:00 and a
                    // NewTradeDayTime of 20:00 shift the window to the next day.
                    if (DateTime.Now > m_EndTime && (newt > m_EndTime))
                    {
                        m_StartTime = m_StartTime.AddDays(1);
                        m_EndTime = m_EndTime.AddDays(1);
                    }
                    break;
                case ChartPeriodOption.Days3:
                    // The start goes back the given number of trading days from the next session to
                    // open, so today's is one of them once it has opened. Holidays are skipped, so 5
                    // days can cover more than a calendar week.
                    m_StartTime = AddTradeDays(GetNextSessionStartTime(), -3);
                    m_EndTime = GetDisplayedIntradayEndTradeTime();
                    break;
                case ChartPeriodOption.Days5:
                    m_StartTime = AddTradeDays(GetNextSessionStartTime(), -5);
                    m_EndTime = GetDisplayedIntradayEndTradeTime();
                    break;
                case ChartPeriodOption.Month:
                    // Calendar periods run from today minus the span to midnight at the start of
                    // tomorrow, so today's bars are included. Month on the 15th runs from the 15th
                    // of the previous month to the 16th at 00:00.
                    m_StartTime = DateTime.Today.AddMonths(-1);
                    m_EndTime = DateTime.Today.AddDays(1);
                    break;
                case ChartPeriodOption.Month3:
                    m_StartTime = DateTime.Today.AddMonths(-3);
                    m_EndTime = DateTime.Today.AddDays(1);
                    break;
                case ChartPeriodOption.Month6:
                    m_StartTime = DateTime.Today.AddMonths(-6);
                    m_EndTime = DateTime.Today.AddDays(1);
                    break;
                case ChartPeriodOption.Year:
                    m_StartTime = DateTime.Today.AddYears(-1);
                    m_EndTime = DateTime.Today.AddDays(1);
                    break;
                case ChartPeriodOption.AllYear:
                    // Both bounds are set to MinValue, the marker used elsewhere for an unset
                    // date, and are written to the chart like any named period.
                    m_StartTime = DateTime.MinValue;
                    m_EndTime = DateTime.MinValue;
                    break;
                case ChartPeriodOption.YearStart:
                    // From 1 January of the current year up to the end of today.
                    m_StartTime = new DateTime(DateTime.Today.Year, 1, 1);
                    m_EndTime = DateTime.Today.AddDays(1);
                    break;
            }

            // Named periods with fixed bars keep their start and take TotalBars bars from it.
            if (ShowFixedBarsNumber == true && ChartPeriodOption != ChartPeriodOption.Auto)
                SetPeriodFixedBarsView();

            // In Auto mode the dates are written only on request, so otherwise the chart keeps the
            // position the user gave it.
            if (ChartPeriodOption != ChartPeriodOption.Auto || m_ForceSetDates)
            {
                m_Chart.StartTime = m_StartTime;
                m_Chart.EndTime = m_EndTime;
            }
            m_Chart.AfterBars = 2;

            if (!SuspendViewRefresh)
            {
                m_Chart.Refresh();
                // After the refresh the chart's dates are capped at MaxSupportedDate and copied
                // back, so the fields match what is shown.
                if (m_Chart.StartTime >= MaxSupportedDate)
                    m_Chart.StartTime = MaxSupportedDate;
                if (m_Chart.EndTime >= MaxSupportedDate)
                    m_Chart.EndTime = MaxSupportedDate;
                m_StartTime = m_Chart.StartTime;
                m_EndTime = m_Chart.EndTime;
                m_PrevEndTime = m_Chart.EndTime;
            }
            m_ForceSetDates = false;
            m_Timer.Start();
            OnDataChanged();
        }


        static DateTime m_MaxSupportedDate = new DateTime(3000, 1, 1);
        /// <summary>
        /// Highest date supported by ace - 3000y.
        /// </summary>
        public static DateTime MaxSupportedDate
        {
            get
            {
                return m_MaxSupportedDate;
            }
        }

        /// <summary>
        /// Steps one calendar day at a time in the direction of the sign. Only days that
        /// BursaTradePeriod does not mark as holidays for the symbol are counted, and the time of
        /// day is kept. Example: -3 from the 10th, with the 8th a holiday, visits the 9th, 8th, 7th
        /// and 6th and returns the 6th. With no chart or zero days, dt is returned unchanged.
        /// </summary>
        DateTime AddTradeDays(DateTime dt, int days)
        {
            if (!IsValid() || days == 0)
                return dt;

            bool back = days < 0;
            int increment = Math.Abs(days);
            int updatevalue = 1;
            if (back)
                updatevalue = -1;

            int added = 0;
            while (added < increment)
            {
                dt = dt.AddDays(updatevalue);

                if (!BursaTradePeriod.IsHolidayDate(m_Chart.Symbol, dt))
                    added += Math.Abs(updatevalue);
            }
            return dt;
        }

        DateTime GetDisplayedIntradayEndTradeTime()
        {
            // Without a chart or symbol, the end comes from EndTradeTime(null).
            if (!IsValid())
                return BursaTradePeriod.EndTradeTime(null);

            if (String.IsNullOrEmpty(m_Chart.Symbol))
                return BursaTradePeriod.EndTradeTime(null);

            DateTime endtime = BursaTradePeriod.EndTradeTime(m_Chart.Symbol);
            DateTime st = GetStartDateTime();
            DateTime newt = BursaTradePeriod.NewTradeDayTime(m_Chart.Symbol);

            // During the session the end is now, but never earlier than one hour after the open.
            // With an open of 10:00, now 10:20 gives 11:00 and now 14:00 gives 14:00.
            if (DateTime.Now >= st && DateTime.Now <= endtime)
            {
                if (DateTime.Now < st.AddHours(1))
                    return st.AddHours(1);
                else
                    return DateTime.Now;
            }

            // After the close the end is the close. Once now has also passed a NewTradeDayTime
            // that lies after the close, it becomes one hour after the open instead.
            if (DateTime.Now > endtime)
            {
                if (newt > endtime && DateTime.Now > newt)
                    return st.AddHours(1);
                else
                    return endtime;
            }

            // Before the open, the end is the previous day's close while now is earlier than
            // NewTradeDayTime, and one hour after the open from then on.
            if (DateTime.Now < newt)
                return endtime.AddDays(-1);

            return st.AddHours(1);
        }

        private void OnDataChanged()
        {
            // Handlers run synchronously on the calling thread, which for the timer is the UI
            // thread.
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }


        public void Reset()
        {
            // Clears the remembered end and the Auto length, so the next Auto refresh measures the
            // length from the chart again. No refresh is triggered.
            this.m_PrevEndTime = System.DateTime.MinValue;
            this.m_AutoPeriod = System.TimeSpan.MinValue;
        }

        /// <summary>
        /// Whether cycle is historical
        /// </summary>
        /// <param name="cycle">Cycle</param>
        /// <returns></returns>
        public static bool IsHistCycle(DataCycle cycle)
        {
            // Relies on DataCycleBase order: DAY and every base declared after it count as
            // historical.
            return cycle.CycleBase >= DataCycleBase.DAY;
        }

        public static bool IsHistPeriod(ChartPeriodOption period)
        {
            // Relies on ChartPeriodOption order: Month and every option declared after it count as
            // historical.
            return period >= ChartPeriodOption.Month;
        }

        public static bool CycleSupportMultiIntraday(DataCycle cycle)
        {
            // Historical cycles qualify, as do bases after MINUTE and minute cycles of 5 or more.
            // A 1-minute cycle does not, nor does any base ordered before MINUTE.
            if (IsHistCycle(cycle))
                return true;

            return cycle.CycleBase > DataCycleBase.MINUTE || (cycle.CycleBase == DataCycleBase.MINUTE && cycle.Repeat >= 5);
        }

        public static bool IsCycleMatchPeriod(ChartPeriodOption period, ChartDataCycle cycle)
        {
            // Custom cycles match every period. The range checks below use ChartDataCycle
            // declaration order, so a member added between two bounds changes which periods accept
            // it.
            if (cycle == ChartDataCycle.Custom)
                return true;

            switch (period)
            {
                case ChartPeriodOption.Hour:
                case ChartPeriodOption.Hour2:
                case ChartPeriodOption.Hour4:
                case ChartPeriodOption.StartDayToNow:
                case ChartPeriodOption.StartDayToTradeEnd:
                    {
                        // Only the five listed fine cycles fit the hour and start-of-day periods.
                        switch (cycle)
                        {
                            case ChartDataCycle.TICK:
                            case ChartDataCycle.MINUTE:
                            case ChartDataCycle.MINUTE5:
                            case ChartDataCycle.MINUTE10:
                            case ChartDataCycle.MINUTE30:
                                return true;
                        }
                        return false;
                    }
                case ChartPeriodOption.Days3:
                case ChartPeriodOption.Days5:
                    {
                        // Day periods accept MINUTE5 up to, but not including, DAY.
                        if (cycle >= ChartDataCycle.MINUTE5 && cycle < ChartDataCycle.DAY)
                            return true;
                        return false;
                    }
                case ChartPeriodOption.Month:
                    {
                        // Month accepts DAY up to WEEK, excluding WEEK. Month3 includes WEEK, and
                        // Month6 goes up to MONTH.
                        if (cycle >= ChartDataCycle.DAY && cycle < ChartDataCycle.WEEK)
                            return true;
                        return false;
                    }
                case ChartPeriodOption.Month3:
                    {
                        if (cycle >= ChartDataCycle.DAY && cycle <= ChartDataCycle.WEEK)
                            return true;
                        return false;
                    }
                case ChartPeriodOption.Month6:
                    {
                        if (cycle >= ChartDataCycle.DAY && cycle < ChartDataCycle.MONTH)
                            return true;
                        return false;
                    }
                case ChartPeriodOption.YearStart:
                case ChartPeriodOption.Year:
                case ChartPeriodOption.AllYear:
                    {
                        // Yearly periods accept DAY up to, but not including, MONTH3.
                        if (cycle >= ChartDataCycle.DAY && cycle < ChartDataCycle.MONTH3)
                            return true;
                        return false;
                    }
                default:
                    // Auto and any other unlisted option match every cycle.
                    return true;
            }
        }

        public static ChartDataCycle GetPeriodRecommendedCycle(ChartPeriodOption period)
        {
            // Suggested default cycle per period. Auto and any unlisted option fall back to TICK,
            // and AllYear alone gets WEEK.
            switch (period)
            {
                case ChartPeriodOption.Hour:
                case ChartPeriodOption.Hour2:
                case ChartPeriodOption.Hour4:
                case ChartPeriodOption.StartDayToNow:
                case ChartPeriodOption.StartDayToTradeEnd:
                    {
                        return ChartDataCycle.TICK;
                    }
                case ChartPeriodOption.Days3:
                case ChartPeriodOption.Days5:
                    {
                        return ChartDataCycle.MINUTE30;
                    }
                case ChartPeriodOption.Month:
                case ChartPeriodOption.Month3:
                case ChartPeriodOption.Month6:
                case ChartPeriodOption.YearStart:
                case ChartPeriodOption.Year:
                    {
                        return ChartDataCycle.DAY;
                    }
                case ChartPeriodOption.AllYear:
                    {
                        return ChartDataCycle.WEEK;
                    }
                default:
                    return ChartDataCycle.TICK;
            }
        }
    }
}
