/*
 * Keeps price series (open, high, low, close, volume, time) for chart items and returns them by
 * symbol as CommonDataProvider objects. EasyChartDataManager maps each ItemInfo to an
 * EasyChartDataProvider, and each lowercased symbol to its ItemInfo. Edits go through the manager
 * to the item's provider, which changes a ChartItemPoints holding six parallel lists. GetData can
 * pad a series with NaN points at times other items have before its first point and after its
 * last, so several series share one time axis. Providers are built from a copy of the points, so
 * padding leaves stored data unchanged. Locks are taken on the manager's dictionary, on each
 * ChartItemPoints object and on each time list.
 */
using System;
using System.Web;
using System.Collections.Generic;

using Easychart.Finance.DataProvider;
using Easychart.Finance.Objects;

using Solvelin.Ace;
using Aoc;
using Aoc.Core;
using Aoc.Simulation;
using Ec = Easychart.Finance.Win;

namespace Solvelin.Ace.UI{
    /// <summary>
    /// The two dictionaries are kept in step. Every ItemInfo key in m_ChartItemPointsDpDictionary
    /// has its lowercased Symbol in m_SymbolToItem. TryAddItem, RemoveItem and ClearAllItems update
    /// both under the lock on the first dictionary.
    /// </summary>
    public class EasyChartDataManager : DataManagerBase
    {
        /// <summary>
        /// When true (the default), GetData pads the requested series with NaN points at times
        /// other items cover before its first point and after its last. When false it returns the
        /// stored series unpadded. The setter only stores the value.
        /// </summary>
        public bool SymmetricalCompare
        {
            get
            {
                return m_SymmetricalCompare;    
            }
            set
            {
                if (m_SymmetricalCompare == value)
                    return;
                m_SymmetricalCompare = value;
            }
        }
        bool m_SymmetricalCompare = true;

        /// <summary>
        /// Maps each item to its provider. This dictionary object is also the lock every member of
        /// this class takes, including for reads of m_SymbolToItem.
        /// </summary>
        private Dictionary<ItemInfo, EasyChartDataProvider> m_ChartItemPointsDpDictionary;
        /// <summary>
        /// Keyed by the item's Symbol in lower case, so GetData finds an item whatever the case of
        /// the symbol it is given.
        /// </summary>
        private Dictionary<string, ItemInfo> m_SymbolToItem = new Dictionary<string,ItemInfo>();

        public EasyChartDataManager() : base()
        {
            m_ChartItemPointsDpDictionary = new Dictionary<ItemInfo, EasyChartDataProvider>();
            ClearAllItemsPoints();
        }
        /// <summary>
        /// Returns null for a null or empty symbol. An unknown symbol, or one whose item was
        /// removed, yields a one-point placeholder dated today with NaN values, not null.
        /// </summary>
        public override IDataProvider GetData(string symbol, int Count)
        {
            if (string.IsNullOrEmpty(symbol))
                return null;

            // Lower-casing matches the keys written by TryAddItem.
            symbol = symbol.ToLower();

            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                ItemInfo item;
                if(!m_SymbolToItem.TryGetValue(symbol, out item))
                {
                    item = null;
                }
                if (item == null || !m_ChartItemPointsDpDictionary.ContainsKey(item))
                {
                    // Placeholder arrays in LoadBinary's column order: open, high, low, close and
                    // volume are NaN, and the single time is today's date as an OLE Automation
                    // date.
                    double[] dummy = new double[] { Double.NaN };
                    double[] tdummy = new double[] { DateTime.Today.ToOADate() };
                    CommonDataProvider tdp = new CommonDataProvider(this);
                    tdp.LoadBinary(new double[][] { dummy, dummy, dummy, dummy, dummy, tdummy });
                    return tdp;
                }
                else if(SymmetricalCompare)
                {
                    // missingB holds other items' times before this item's first point, and
                    // missingA their times after its last. Both are sorted ascending, which keeps
                    // the padded series in time order. Example: this item has times 10, 11, 12 and
                    // another has 8, 9, 10, 13. Then missingB is [8, 9], missingA is [13], and the
                    // result runs 8 to 13 with NaN values at 8, 9 and 13.
                    List<double> missingB = GetMissingDates(item, true);
                    List<double> missingA = GetMissingDates(item, false);
                    return m_ChartItemPointsDpDictionary[item].GetDataProvider(missingB, missingA);
                }
                return m_ChartItemPointsDpDictionary[item].DataProvider;
            }
        }

        /// <summary>
        /// Collects, once each, the times of all other items that fall before item's first point
        /// (atstart true) or after its last (atstart false), and returns them sorted ascending.
        /// Returns null when item is not registered. It reads the other providers' live lists
        /// through OrgPoints and assumes their times ascend, since each scan stops at the first
        /// time that reaches the boundary. GetData calls it while already holding the dictionary
        /// lock.
        /// </summary>
        private List<double> GetMissingDates(ItemInfo item, bool atstart=true)
        {
            List<double> missingtimes = new List<double>();
            using (var to = TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                EasyChartDataProvider thePointsInInterest;
                if (!m_ChartItemPointsDpDictionary.TryGetValue(item, out thePointsInInterest))
                    return null;

                double otm;
                if (atstart)
                    otm = thePointsInInterest.FirstPointTime.ToOADate();
                else
                    otm = thePointsInInterest.LastPointTime.ToOADate();
                // Used as a set of times already collected, so a time shared by several other
                // items is added once.
                Dictionary<double, bool> added = new Dictionary<double, bool>();
                foreach (EasyChartDataProvider cp in m_ChartItemPointsDpDictionary.Values)
                {
                    if (cp != thePointsInInterest)
                    {
                        ChartItemPoints cip = cp.OrgPoints;
                        if (atstart)
                        {
                            // Walks forward from the oldest point and stops at the first time not
                            // earlier than this item's first point.
                            for (int i = 0; i < cip.Count; i++)
                            {
                                double tm = cip.TimeList[i];
                                if (tm >= otm)
                                    break;
                                if (!added.ContainsKey(tm))
                                {
                                    missingtimes.Add(tm);
                                    added[tm] = true;
                                }
                            }
                        }
                        else
                        {
                            // Walks backward from the newest point and stops at the first time not
                            // later than this item's last point.
                            for (int i = cip.Count - 1; i >= 0; i--)
                            {
                                double tm = cip.TimeList[i];
                                if (tm <= otm)
                                    break;
                                if (!added.ContainsKey(tm))
                                {
                                    missingtimes.Add(tm);
                                    added[tm] = true;
                                }
                            }
                        }
                    }
                }
            }
            // Times from different items arrive interleaved, so sorting restores ascending order
            // before they become NaN points.
            missingtimes.Sort();
            return missingtimes;
        }
        /// <summary>
        /// Registers item on first use and reports whether it can be used. Returns false for a null
        /// item or a null Symbol, and true if the item is already registered or newly added. For a
        /// different item whose lowercased symbol is already mapped, Dictionary.Add throws
        /// ArgumentException.
        /// </summary>
        private bool TryAddItem(ItemInfo item)
        {
            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                // Checked before any dictionary call, because a null key would make ContainsKey
                // throw.
                if (item == null || item.Symbol == null)
                    return false;

                if (m_ChartItemPointsDpDictionary.ContainsKey(item))
                    return true;
                m_ChartItemPointsDpDictionary.Add(item, new EasyChartDataProvider(this, item));
                m_SymbolToItem.Add(item.Symbol.ToLower(), item);
                return true;
            }
        }

        /// <summary>
        /// Registers item if needed, then appends one point to its series; a null pointInfo still
        /// registers the item. Throws AceException when item or its Symbol is null. Points are
        /// appended, not sorted, and GetMissingDates and the first/last point times assume
        /// ascending order.
        /// </summary>
        public void AddPoint(ItemInfo item, ChartPointInfo pointInfo)
        {
            if (!TryAddItem(item))
                throw new AceException("EasyChartDataManager: Invalid Item");

            if (pointInfo == null)
                return;

            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                m_ChartItemPointsDpDictionary[item].AddPoint(pointInfo);
            }
        }

        /// <summary>
        /// Returns false for an unknown item or an index not below the item's point count.
        /// </summary>
        public bool RemovePointAt(ItemInfo item, int index)
        {
            EasyChartDataProvider cidp = null;
            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                if (!m_ChartItemPointsDpDictionary.TryGetValue(item, out cidp))
                    return false;
                return cidp.RemovePointAt(index);
            }
        }

        /// <summary>
        /// Works like AddPoint for a whole list, appended in list order. A null list only registers
        /// the item.
        /// </summary>
        public void AddPointsList(ItemInfo item, ChartPointInfoList list)
        {
            if (!TryAddItem(item))
                throw new AceException("EasyChartDataManager: Invalid Item");

            if (list == null)
                return;

            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                m_ChartItemPointsDpDictionary[item].AddPointsList(list);
            }
        }

        /// <summary>
        /// A null or unregistered item counts as empty.
        /// </summary>
        public bool IsEmpty(ItemInfo item)
        {
            if (item == null)
                return true;
            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                if (!m_ChartItemPointsDpDictionary.ContainsKey(item))
                    return true;

                return m_ChartItemPointsDpDictionary[item].IsEmpty;
            }
        }

        /// <summary>
        /// Removes the item and its symbol mapping together. Returns false if the item was not
        /// registered.
        /// </summary>
        public bool RemoveItem(ItemInfo item)
        {
            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                if (!m_ChartItemPointsDpDictionary.ContainsKey(item))
                    return false;

                m_ChartItemPointsDpDictionary.Remove(item);
                m_SymbolToItem.Remove(item.Symbol.ToLower());
                return true;
            }
        }
        /// <summary>
        /// Drops the item's points but keeps it registered, so GetData returns the provider's own
        /// empty placeholder rather than the unknown-symbol one.
        /// </summary>
        public void ClearItemPoints(ItemInfo item)
        {
            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                if (!m_ChartItemPointsDpDictionary.ContainsKey(item))
                    return;

                m_ChartItemPointsDpDictionary[item].Clear();
            }
        }

        /// <summary>
        /// Empties every registered item's series but keeps all registrations. ClearAllItems
        /// removes the registrations as well.
        /// </summary>
        public void ClearAllItemsPoints()
        {
            using(TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                foreach (EasyChartDataProvider cp in m_ChartItemPointsDpDictionary.Values)
                {
                    cp.Clear();
                }
            }
        }
        public void ClearAllItems()
        {
            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                m_ChartItemPointsDpDictionary.Clear();
                m_SymbolToItem.Clear();
            }
        }
        /// <summary>
        /// Earliest first-point time across items, skipping empty ones (they report
        /// DateTime.MinValue). Returns DateTime.MinValue when no item has points.
        /// </summary>
        public DateTime FirstPointTime
        {
            get
            {
                DateTime min = DateTime.MaxValue;
                using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
                {
                    foreach (EasyChartDataProvider cp in m_ChartItemPointsDpDictionary.Values)
                    {
                        if (cp.FirstPointTime == DateTime.MinValue)
                            continue;
                        if (cp.FirstPointTime < min)
                            min = cp.FirstPointTime;
                    }
                }
                return min == DateTime.MaxValue ? DateTime.MinValue : min;
            }
        }

        /// <summary>
        /// Latest last-point time across items, skipping empty ones. With no points at all it
        /// returns DateTime.MaxValue, the opposite sentinel to FirstPointTime.
        /// </summary>
        public DateTime LastPointTime
        {
            get
            {
                DateTime max = DateTime.MinValue;
                using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
                {
                    foreach (EasyChartDataProvider cp in m_ChartItemPointsDpDictionary.Values)
                    {
                        if (cp.LastPointTime == DateTime.MinValue)
                            continue;
                        if (cp.LastPointTime > max)
                            max = cp.LastPointTime;
                    }
                }
                return max == DateTime.MinValue ? DateTime.MaxValue : max;
            }
        }

        /// <summary>
        /// Reads from a copy of the item's points (Points clones them), and the returned
        /// ChartPointInfo is newly built. Returns null for an unknown item or an index past the
        /// end.
        /// </summary>
        public ChartPointInfo GetPointAtIndex(ItemInfo item, int index)
        {
            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                EasyChartDataProvider cp;
                if (!m_ChartItemPointsDpDictionary.TryGetValue(item, out cp))
                    return null;
                return cp.Points.GetPointAtIndex(index);
            }

        }
        public ChartPointInfo GetLastPoint(ItemInfo item)
        {
            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                EasyChartDataProvider cp;
                if (!m_ChartItemPointsDpDictionary.TryGetValue(item, out cp))
                    return null;
                return cp.Points.GetLastPoint();
            }

        }
        /// <summary>
        /// Collapses all of the item's points into one point, as ChartItemPoints.GetAggregateToDay
        /// does. Returns null for an unknown or empty item.
        /// </summary>
        public ChartPointInfo GetAggregateToDay(ItemInfo item)
        {
            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                EasyChartDataProvider cp;
                if (!m_ChartItemPointsDpDictionary.TryGetValue(item, out cp))
                    return null;

                return cp.Points.GetAggregateToDay();
            }
        }
        /// <summary>
        /// Merges each item's time-of-day range over its last maxdaysBack days (sign ignored) into
        /// one range, and returns whether any item contributed. CompareTimes looks only at clock
        /// time, so minp and maxp hold the earliest and latest time of day, possibly on different
        /// dates.
        /// </summary>
        public bool GetMinMaxPointsTime(out DateTime minp, out DateTime maxp, int maxdaysBack=-5)
        {
            minp = maxp = DateTime.MinValue;

            bool found = false;
            using (TimedLock.Lock(m_ChartItemPointsDpDictionary))
            {
                DateTime min, max;
                foreach (EasyChartDataProvider cip in m_ChartItemPointsDpDictionary.Values)
                {
                    if (cip.Points.GetMinMaxPointsTime(out min, out max, maxdaysBack))
                    {
                        found = true;
                        // DateTime.MinValue marks a bound not yet set, so the first item that
                        // contributes seeds both bounds.
                        if (minp == DateTime.MinValue)
                            minp = min;
                        if (maxp == DateTime.MinValue)
                            maxp = max;

                        if (ChartItemPoints.CompareTimes(min, minp) < 0)
                            minp = min;
                        if (ChartItemPoints.CompareTimes(max, maxp) > 0)
                            maxp = max;
                    }
                }
            }
            return found;
        }
    }
    /// <summary>
    /// Holds one item's series as six parallel lists, where index i in every list is the same
    /// point. Each method here that changes the lists changes all six at the same index. Times are
    /// stored as OLE Automation dates, and the methods that lock use m_TimeList as the lock for all
    /// six lists.
    /// </summary>
    class ChartItemPoints
    {
        ItemInfo m_Item;
        List<double> m_TimeList = new List<double>();
        List<double> m_CloseList = new List<double>();
        List<double> m_OpenList = new List<double>();
        List<double> m_HighList = new List<double>();
        List<double> m_LowList = new List<double>();
        List<double> m_VolumeList = new List<double>();

        public ChartItemPoints(ItemInfo item)
        {
            m_Item = item;
        }
        /// <summary>
        /// Copies the given lists' values, so the new object shares no list with the source; only
        /// the ItemInfo reference is shared.
        /// </summary>
        internal ChartItemPoints(ItemInfo item, List<double> time, List<double> close, List<double> open, List<double> high, List<double> low, List<double> vol)
        {
            m_Item = item;
            m_TimeList.AddRange(time);
            m_CloseList.AddRange(close);
            m_OpenList.AddRange(open);
            m_HighList.AddRange(high);
            m_LowList.AddRange(low);
            m_VolumeList.AddRange(vol);
        }
        public ItemInfo Item
        {
            get
            {
                return m_Item;
            }
        }
        /// <summary>
        /// Takes the copy under the time-list lock, the same lock AddPoint, RemovePointAt and Clear
        /// hold while writing, so all six lists are copied at one length.
        /// </summary>
        public ChartItemPoints Clone()
        {
            ChartItemPoints cip;
            using (TimedLock.Lock(m_TimeList))
            {
                cip = new ChartItemPoints(m_Item, m_TimeList, m_CloseList, m_OpenList, m_HighList, m_LowList, m_VolumeList);
            }
            return cip;
        }
        /// <summary>
        /// Returns the live list rather than a copy; GetMissingDates reads stored times this way
        /// through OrgPoints.
        /// </summary>
        public List<double> TimeList
        {
            get
            {
                return m_TimeList;
            }
        }
        public List<double> CloseList
        {
            get
            {
                return m_CloseList;
            }
        }
        public List<double> OpenList
        {
            get
            {
                return m_OpenList;
            }
        }
        public List<double> HighList
        {
            get
            {
                return m_HighList;
            }
        }
        public List<double> LowList
        {
            get
            {
                return m_LowList;
            }
        }
        public List<double> VolumeList
        {
            get
            {
                return m_VolumeList;
            }
        }

        /// <summary>
        /// Converts the point's DateTime to an OLE Automation date and appends all six values at
        /// the end, whatever the time. Keeping points in order is up to the caller.
        /// </summary>
        public void AddPoint(ChartPointInfo pointInfo)
        {
            using (TimedLock.Lock(m_TimeList))
            {
                m_TimeList.Add(pointInfo.Time.ToOADate());
                m_CloseList.Add(pointInfo.Close);
                m_OpenList.Add(pointInfo.Open);
                m_HighList.Add(pointInfo.High);
                m_LowList.Add(pointInfo.Low);
                m_VolumeList.Add(pointInfo.Volume);
            }
        }
        /// <summary>
        /// Appends another series' points after this one's. GetDataProvider uses it to place real
        /// points after the leading NaN padding.
        /// </summary>
        public void AddPoints(ChartItemPoints points)
        {
            m_TimeList.AddRange(points.TimeList);
            m_CloseList.AddRange(points.CloseList);
            m_OpenList.AddRange(points.OpenList);
            m_HighList.AddRange(points.HighList);
            m_LowList.AddRange(points.LowList);
            m_VolumeList.AddRange(points.VolumeList);
        }
        /// <summary>
        /// Removes the point at index from all six lists. Returns false when index is not below
        /// Count.
        /// </summary>
        public bool RemovePointAt(int index)
        {
            using (TimedLock.Lock(m_TimeList))
            {
                if (Count > index)
                {
                    m_TimeList.RemoveAt(index);
                    m_CloseList.RemoveAt(index);
                    m_OpenList.RemoveAt(index);
                    m_HighList.RemoveAt(index);
                    m_LowList.RemoveAt(index);
                    m_VolumeList.RemoveAt(index);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Inserts before an existing point, so index must be 0 to Count - 1. Appending at Count is
        /// rejected and is done with AddPoint instead.
        /// </summary>
        public bool AddPointAt(int index, ChartPointInfo pointInfo)
        {
            if (index < 0 || index >= Count)
                return false;
            m_TimeList.Insert(index, pointInfo.Time.ToOADate());
            m_CloseList.Insert(index, pointInfo.Close);
            m_OpenList.Insert(index, pointInfo.Open);
            m_HighList.Insert(index, pointInfo.High);
            m_LowList.Insert(index, pointInfo.Low);
            m_VolumeList.Insert(index, pointInfo.Volume);
            return true;
        }
        /// <summary>
        /// Empties all six lists together so they stay the same length.
        /// </summary>
        public void Clear()
        {
            using (TimedLock.Lock(m_TimeList))
            {
                TimeList.Clear();
                OpenList.Clear();
                HighList.Clear();
                LowList.Clear();
                CloseList.Clear();
                VolumeList.Clear();
            }
        }
        public bool IsEmpty
        {
            get
            {
                bool empty;
                using (TimedLock.Lock(m_TimeList))
                {
                    empty = (m_TimeList.Count == 0);
                }
                return empty;
            }
        }
        public int Count
        {
            get
            {
                int count;
                using (TimedLock.Lock(m_TimeList))
                {
                    count = m_TimeList.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// Builds a new ChartPointInfo from the stored values, converting the time back from an OLE
        /// Automation date. Returns null when index is past the end.
        /// </summary>
        public ChartPointInfo GetPointAtIndex(int index)
        {
            using (TimedLock.Lock(m_TimeList))
            {
                ChartPointInfo pointInfo = null;
                if (m_TimeList.Count > index)
                {
                    pointInfo = new ChartPointInfo(DateTime.FromOADate(m_TimeList[index]), CloseList[index],
                        OpenList[index], HighList[index], LowList[index], VolumeList[index]);
                }
                return pointInfo;
            }
        }
        public ChartPointInfo GetLastPoint()
        {
            using (TimedLock.Lock(m_TimeList))
            {
                ChartPointInfo pointInfo = null;
                if (m_TimeList.Count > 0)
                {
                    int pos = m_TimeList.Count-1;
                    pointInfo = new ChartPointInfo(DateTime.FromOADate(m_TimeList[pos]), CloseList[pos],
                        OpenList[pos], HighList[pos], LowList[pos], VolumeList[pos]);
                }
                return pointInfo;
            }
        }

        /// <summary>
        /// Finds the earliest and latest time of day among points dated within maxdaysBack days of
        /// the last point's date, scanning backward from the newest. Returns false, with both
        /// outputs at DateTime.MinValue, when there is no point or the last point's year is before
        /// 2000. A positive maxdaysBack is negated, so 7 and -7 act the same. Example: last point
        /// at 12:00 on day D, maxdaysBack 7, so the cap is D - 7. Points at 16:00 on D - 5 and
        /// 09:00 on D - 2 give maxp 16:00 and minp 09:00.
        /// </summary>
        public bool GetMinMaxPointsTime(out DateTime minp, out DateTime maxp, int maxdaysBack = -7)
        {
            minp = maxp = System.DateTime.MinValue;
            ChartPointInfo lastPoint = GetLastPoint();
            if (lastPoint == null || lastPoint.Time.Year<2000)
                return false;
            
            if(maxdaysBack > 0)
                maxdaysBack *= -1;
            DateTime cap = lastPoint.Time.Date.AddDays(maxdaysBack); 
            bool found = false;
            using (TimedLock.Lock(m_TimeList))
            {
                // Relies on ascending times: the first point dated before the cap ends the scan.
                for (int i = m_TimeList.Count - 1; i >= 0; i--)
                {
                    DateTime dt = DateTime.FromOADate(m_TimeList[i]);
                    if (dt.Date < cap.Date)
                        break;
                    if (dt == DateTime.MinValue)
                        continue;
                    found = true;
                    // The newest point seeds both bounds. A DateTime.MinValue bound has clock time
                    // 00:00, so no point could ever compare earlier than it.
                    if (i == m_TimeList.Count-1)
                    {
                        minp = maxp = dt;
                        continue;
                    }
                    if (CompareTimes(dt, minp) < 0)
                        minp = dt;
                    if (CompareTimes(dt, maxp) > 0)
                        maxp = dt;
                }
            }
            return found;
        }
        /// <summary>
        /// Orders two DateTimes by hour, minute, second and millisecond only, ignoring the date and
        /// ticks below a millisecond. Returns 1, -1 or 0. Example: 09:30 on any day compares below
        /// 14:00 on an earlier day.
        /// </summary>
        public static int CompareTimes(DateTime dt1, DateTime dt2)
        {
            if (dt1.Hour > dt2.Hour)
                return 1;
            if (dt1.Hour < dt2.Hour)
                return -1;

            if (dt1.Minute > dt2.Minute)
                return 1;
            if (dt1.Minute < dt2.Minute)
                return -1;

            if (dt1.Second > dt2.Second)
                return 1;
            if (dt1.Second < dt2.Second)
                return -1;

            if (dt1.Millisecond > dt2.Millisecond)
                return 1;
            if (dt1.Millisecond < dt2.Millisecond)
                return -1;

            return 0;
        }
        /// <summary>
        /// Merges the whole series into one point: the date (midnight) of the first point, open of
        /// the first, close of the last, highest high, lowest low and summed volume. Points are not
        /// grouped by day, so points from several dates end up in one. Example: (open 10, high 12,
        /// low 9, close 11, volume 100) and (open 11, high 13, low 10, close 12, volume 50) give
        /// open 10, high 13, low 9, close 12, volume 150.
        /// </summary>
        public ChartPointInfo GetAggregateToDay()
        {
            using (TimedLock.Lock(m_TimeList))
            {
                if (m_TimeList.Count == 0)
                    return null;

                DateTime dt = DateTime.FromOADate(m_TimeList[0]).Date;
                double op = OpenList[0];
                double ca = CloseList[0];
                double max = HighList[0];
                double min = LowList[0];
                double vol = VolumeList[0];
                for (int i = 1; i < m_TimeList.Count; i++)
                {
                    ca = CloseList[i];
                    vol += VolumeList[i];
                    if (HighList[i] > max)
                        max = HighList[i];
                    if (LowList[i] < min)
                        min = LowList[i];
                }
                // ChartPointInfo takes time, close, open, high, low and volume in that order,
                // matching the call in GetPointAtIndex.
                return new ChartPointInfo(dt, ca, op, max, min, vol);
            }
        }
    }
    /// <summary>
    /// Per-item wrapper around one ChartItemPoints that builds CommonDataProvider objects and
    /// raises PointsChanged after edits. It locks on the ChartItemPoints instance, a different
    /// object from the time list that ChartItemPoints locks internally.
    /// </summary>
    class EasyChartDataProvider
    {
        EasyChartDataManager m_DataManager;
        ChartItemPoints m_Points;

        /// <summary>
        /// Raised after AddPoint, AddPointsList and Clear, and after RemovePointAt only when a
        /// point was removed.
        /// </summary>
        public event EventHandler PointsChanged;
        /// <summary>
        /// Shared by every instance: a one-element array holding 0, used for open, high, low, close
        /// and volume in the empty placeholder.
        /// </summary>
        private static double[] dummy = new double[1];
        /// <summary>
        /// Also shared across instances. emptyPoints refers to this array, so writing today's date
        /// into it before LoadBinary updates the placeholder time for every instance.
        /// </summary>
        private static double[] tdummy = new double[] { DateTime.Today.ToOADate() };
        private double[][] emptyPoints = new double[][] { dummy, dummy, dummy, dummy, dummy, tdummy };

        public EasyChartDataProvider(EasyChartDataManager dm, ItemInfo item)
        {
            m_DataManager = dm;
            m_Points = new ChartItemPoints(item);
        }

        public CommonDataProvider DataProvider
        {
            get
            {
                return GetDataProvider(DateTime.MinValue, DateTime.MinValue);
            }
        }
        /// <summary>
        /// Builds a provider from a copy of the points. If start is before the first point, one NaN
        /// point is inserted at start; if end is after the last, one is appended at end.
        /// DateTime.MinValue turns either side off, which is how DataProvider gets the unpadded
        /// series. Columns go to LoadBinary as open, high, low, close, volume and time.
        /// </summary>
        public CommonDataProvider GetDataProvider(DateTime start, DateTime end)
        {
            ChartItemPoints cip = Points;
            CommonDataProvider tdp = new CommonDataProvider(m_DataManager);
            if (cip.IsEmpty)
            {
                // The static date may be from an earlier day, so it is set to today before use.
                tdummy[0] = DateTime.Today.ToOADate();
                tdp.LoadBinary(emptyPoints);
            }
            else
            {
                if (start != DateTime.MinValue && start < FirstPointTime)
                {
                    cip.AddPointAt(0, new ChartPointInfo(start, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN));
                }
                if (end != DateTime.MinValue && end > LastPointTime)
                {
                    cip.AddPoint(new ChartPointInfo(end, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN));
                }
                tdp.LoadBinary(new double[][]{cip.OpenList.ToArray(), cip.HighList.ToArray(),
                        cip.LowList.ToArray(), cip.CloseList.ToArray(), cip.VolumeList.ToArray(), cip.TimeList.ToArray()});
            }
            // The item's Name is attached under the "Code" key, only when an item is present.
            ItemInfo item = Item;
            if(item != null)
                tdp.SetStringData("Code", item.Name);
            return tdp;
        }
        /// <summary>
        /// Builds a provider padded with NaN points at the times in missingB (placed before the
        /// real points) and missingA (appended after them). Either list may be null or empty. Both
        /// are expected ascending and outside the series' range, as GetMissingDates returns them,
        /// so the result stays in time order.
        /// </summary>
        public CommonDataProvider GetDataProvider(List<double> missingB, List<double> missingA)
        {
            ChartItemPoints cip = Points;
            CommonDataProvider tdp = new CommonDataProvider(m_DataManager);
            if (cip.IsEmpty)
            {
                tdummy[0] = DateTime.Today.ToOADate();
                tdp.LoadBinary(emptyPoints);
            }
            else
            {
                if (missingB != null && missingB.Count > 0)
                {
                    // Padding goes into a new series first and the copied real points are appended
                    // after it, which puts the earlier times in front without reordering.
                    ChartItemPoints missing = new ChartItemPoints(Item);
                    for (int i = 0; i < missingB.Count; i++)
                    {
                        missing.AddPoint(new ChartPointInfo(DateTime.FromOADate(missingB[i]), Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN));
                    }
                    missing.AddPoints(cip);
                    cip = missing;
                }
                if (missingA != null && missingA.Count > 0)
                {
                    for (int i = 0; i < missingA.Count; i++)
                    {
                        cip.AddPoint(new ChartPointInfo(DateTime.FromOADate(missingA[i]), Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN));
                    }
                }

                tdp.LoadBinary(new double[][]{cip.OpenList.ToArray(), cip.HighList.ToArray(),
                        cip.LowList.ToArray(), cip.CloseList.ToArray(), cip.VolumeList.ToArray(), cip.TimeList.ToArray()});
            }
            ItemInfo item = Item;
            if (item != null)
                tdp.SetStringData("Code", item.Name);
            return tdp;
        }
        /// <summary>
        /// Returns a copy made under this provider's lock, so callers can pad or change it without
        /// touching the stored series.
        /// </summary>
        public ChartItemPoints Points
        {
            get
            {
                ChartItemPoints cip;
                using (TimedLock.Lock(m_Points))
                {
                    cip = m_Points.Clone();
                }
                return cip;
            }
        }
        /// <summary>
        /// Returns the stored object itself, not a copy. The lock covers only reading the
        /// reference, not later reads of its lists.
        /// </summary>
        public ChartItemPoints OrgPoints
        {
            get
            {
                ChartItemPoints cip;
                using (TimedLock.Lock(m_Points))
                {
                    cip = m_Points;
                }
                return cip;
            }
        }
        public ItemInfo Item
        {
            get
            {
                ItemInfo item;
                using (TimedLock.Lock(m_Points))
                {
                    item = m_Points.Item;
                }
                return item;
            }
        }
        public bool IsEmpty
        {
            get
            {
                bool empty;
                using (TimedLock.Lock(m_Points))
                {
                    empty = m_Points.IsEmpty;
                }
                return empty;
            }
        }
        /// <summary>
        /// Returns DateTime.MinValue when there are no points. Otherwise it returns the first
        /// stored time, which is the earliest only if points were added in order.
        /// </summary>
        public DateTime FirstPointTime
        {
            get
            {
                using (TimedLock.Lock(m_Points))
                {
                    if (m_Points.TimeList.Count == 0)
                        return DateTime.MinValue;
                    return DateTime.FromOADate(m_Points.TimeList[0]);
                }
            }
        }
        public DateTime LastPointTime
        {
            get
            {
                using (TimedLock.Lock(m_Points))
                {
                    if (m_Points.TimeList.Count == 0)
                        return DateTime.MinValue;
                    int pos = m_Points.TimeList.Count - 1;
                    return DateTime.FromOADate(m_Points.TimeList[pos]);
                }
            }
        }

        /// <summary>
        /// The editing methods call this after releasing their lock, so handlers run without this
        /// provider's lock held.
        /// </summary>
        void OnPointsChanged()
        {
            if (PointsChanged != null)
                PointsChanged(this, EventArgs.Empty);
        }
        public void AddPoint(ChartPointInfo pointInfo)
        {
            using (TimedLock.Lock(m_Points))
            {
                m_Points.AddPoint(pointInfo);
            }
            OnPointsChanged();
        }

        /// <summary>
        /// All points in the list are appended under one lock, and a single PointsChanged is raised
        /// afterwards, not one per point.
        /// </summary>
        public void AddPointsList(ChartPointInfoList list)
        {
            using (TimedLock.Lock(m_Points))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    m_Points.AddPoint(list[i]);
                }
            }
            OnPointsChanged();
        }

        public bool RemovePointAt(int index)
        {
            bool removed = false;
            using (TimedLock.Lock(m_Points))
            {
                removed = m_Points.RemovePointAt(index);
            }
            if (removed)
                OnPointsChanged();
            return removed;
        }

        public void Clear()
        {
            using (TimedLock.Lock(m_Points))
            {
                m_Points.Clear();
            }
            OnPointsChanged();
        }
    }
}
