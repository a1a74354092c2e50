/*
 * Keeps a per-symbol reference count of the historical data kinds that Ace studies need, and
 * announces when a kind starts or stops being needed. A study counts only when IsAceStudy is set;
 * its first parameter value is the symbol, and its name maps to a HistSqlDataKind. Adding raises
 * AddStudy only when a kind first appears for a symbol, removing raises RemoveStudy only when its
 * count reaches zero, and a full rebuild raises only TotalRefresh. The map is guarded by a
 * TimedLock on the dictionary, and events are raised after that lock is released.
 */
using Aoc.Core;
using Solvelin.Ace.UI;
using System;
using System.Collections.Generic;

namespace Solvelin.Ace
{    
    public class BaseStudyHelper
    {
        /// <summary>
        /// One entry per data kind in a symbol's list; Ref counts how many registrations currently
        /// need that kind.
        /// </summary>
        private class SqlDataKindInf
        {
            public HistSqlDataKind DataKind;
            public int Ref;

            public SqlDataKindInf(int ref0, HistSqlDataKind dk)
            {
                Ref = ref0;
                DataKind = dk;
            }
        }

        public BaseStudyHelper()
        {
            m_RequiredTypes = new Dictionary<string, List<SqlDataKindInf>>();
        }

        public event StudyHelperEventHandler AddStudy;
        public event StudyHelperEventHandler RemoveStudy;
        public event EventHandler TotalRefresh;

        /// <summary>
        /// Maps each symbol to the kinds it needs. A symbol is present only while its list is
        /// non-empty, and each kind appears at most once in a list.
        /// </summary>
        private Dictionary<string, List<SqlDataKindInf>> m_RequiredTypes;

        /// <summary>
        /// Returns a new list copied under the lock, so callers can walk it without holding the
        /// lock. Null means the symbol has no registrations at all; a null symbol makes the
        /// dictionary lookup throw.
        /// </summary>
        public List<HistSqlDataKind> GetSymbolRequiredTypes(string symbol)
        {
            using (TimedLock.Lock(m_RequiredTypes))
            {
                List<SqlDataKindInf> l;

                if (m_RequiredTypes.TryGetValue(symbol, out l))
                {
                    List<HistSqlDataKind> res = new List<HistSqlDataKind>();

                    for (int i = 0; i < l.Count; i++)                                            
                        res.Add(l[i].DataKind);
                    

                    return res;

                }
                return null;
            }
        }

        public List<HistSqlDataKind> GetItemRequiredTypes(Item item)
        {
            if (item == null) return null;
            return GetSymbolRequiredTypes(item.Symbol);
        }

        /// <summary>
        /// A snapshot taken under the lock; later changes to the map do not show in the returned
        /// list.
        /// </summary>
        public List<string> GetRequiredSymbols()
        {
            List<string> res = new List<string>();

            using (TimedLock.Lock(m_RequiredTypes))
                foreach (string s in m_RequiredTypes.Keys)
                        res.Add(s);
                    

            return res;
        }

        public static bool IsStudyReqItemData(BaseStudy bs)
        {
            if (bs == null) return false;

            return bs.IsAceStudy;
        }

        /// <summary>
        /// Only a change to the first parameter, matched by name, moves the registration. The kind
        /// is removed from the symbol in e.OldValue and added under the study's current first
        /// parameter value, and each step raises its event only under the usual count rules.
        /// </summary>
        public void ChangeRequiredTypeValue(StudyParamEventArgs e)
        {
            BaseStudy bs = e.Study;

            if (!IsStudyReqItemData(bs)) return;

            if (bs.Params.Count <= 0 || bs.Params[0].Name != e.Param.Name) return;

            HistSqlDataKind dk = IdToHistoricDataKind(bs.Name);
            string old = e.OldValue;

            RemoveFromRequiredTypes(old, dk);
            AddToRequiredTypes(bs.Params[0].Value, dk);
        }

        public void AddToRequiredTypes(BaseStudy bs)
        {
            if (!IsStudyReqItemData(bs)) return;
            if (bs.Params.Count <= 0) return;
            string symbol = bs.Params[0].Value;
            HistSqlDataKind dk = IdToHistoricDataKind(bs.Name);
            AddToRequiredTypes(symbol, dk);
        }

        /// <summary>
        /// Runs the same checks as the public overload but returns whether a new kind entry was
        /// created instead of raising AddStudy. The rebuild uses it so that only TotalRefresh
        /// fires.
        /// </summary>
        private bool TryAddToRequiredTypes(BaseStudy bs)
        {
            if (!IsStudyReqItemData(bs)) return false;
            if (bs.Params.Count <= 0) return false;
            string symbol = bs.Params[0].Value;
            HistSqlDataKind dk = IdToHistoricDataKind(bs.Name);
            return TryAddToRequiredTypes(symbol, dk);
        }
         
        /// <summary>
        /// TryAddToRequiredTypes has released the lock before AddStudy is raised, and the event
        /// fires only for the first registration of the kind on that symbol.
        /// </summary>
        public void AddToRequiredTypes(string symbol, HistSqlDataKind dk)
        {
            if (TryAddToRequiredTypes(symbol, dk)) OnAddStudy(symbol, dk);
        }

        private bool TryAddToRequiredTypes(string symbol, HistSqlDataKind dk)
        {
            // Empty symbols and kinds that map to None are ignored, so studies with unrecognised
            // names never enter the map.
            if (string.IsNullOrEmpty(symbol) || dk == HistSqlDataKind.None) return false;

            using (TimedLock.Lock(m_RequiredTypes))
            {
                List<SqlDataKindInf> l = null;

                // A symbol seen for the first time gets a new list holding this kind with count 1,
                // and the method reports true.
                if (!m_RequiredTypes.TryGetValue(symbol, out l))
                {
                    l = new List<SqlDataKindInf>();
                    l.Add(new SqlDataKindInf(1, dk));
                    m_RequiredTypes.Add(symbol, l);
                    return true;
                }
                else
                {
                    bool findit = false;

                    // A kind that is already listed only gains a count, and the method then falls
                    // through to return false. For example, adding YieldRate twice for one symbol
                    // gives Ref 2 and a single AddStudy.
                    for (int i = 0; i < l.Count; i++)
                        if (l[i].DataKind == dk)
                        {
                            l[i].Ref++;
                            findit = true;
                        }

                    if (!findit)
                    {
                        l.Add(new SqlDataKindInf(1, dk));
                        return true;
                    }
                }                
            }

            return false;
        }

        public void RemoveFromRequiredTypes(BaseStudy bs)
        {
            if (!IsStudyReqItemData(bs)) return;
            if (bs.Params.Count <= 0) return;
            string symbol = bs.Params[0].Value;
            HistSqlDataKind dk = IdToHistoricDataKind(bs.Name);
            RemoveFromRequiredTypes(symbol, dk);
        }

        public void RemoveFromRequiredTypes(string symbol, HistSqlDataKind dk)
        {
            if (string.IsNullOrEmpty(symbol) || dk == HistSqlDataKind.None) return;

            List<SqlDataKindInf> l = null;
            bool findit = false;

            // The lookup, the count update and the removals run under one lock; the event is
            // raised after it is released.
            using (TimedLock.Lock(m_RequiredTypes))
            {                
                // Returning here still releases the lock through the using block, and an unknown
                // symbol raises nothing.
                if (!m_RequiredTypes.TryGetValue(symbol, out l))
                    return;

                for (int i = 0; i < l.Count; i++)
                {
                    SqlDataKindInf dki = l[i];

                    if (dki.DataKind == dk)
                    {
                        // A kind leaves the list only when its count drops below 1. For example,
                        // with Ref 2 the first remove leaves Ref 1 and raises nothing; the second
                        // drops the entry, removes the symbol if its list is now empty, and raises
                        // RemoveStudy.
                        dki.Ref--;

                        if (dki.Ref < 1)
                        {
                            l.RemoveAt(i);

                            if (l.Count == 0) m_RequiredTypes.Remove(symbol);

                            findit = true;
                        }

                        // Kinds are unique within a list, so the loop stops at the first match
                        // whether or not the entry was removed.
                        break;
                    }
                }
            }

            if (findit) OnRemoveStudy(symbol, dk);
            
        }

        /// <summary>
        /// Clears all counts and rebuilds them from the given studies, adding 1 per valid study. A
        /// null list leaves the map empty, and null or non-Ace studies are skipped. The clear and
        /// each re-add take the lock separately, so a reader in between can see a partly rebuilt
        /// map. No AddStudy or RemoveStudy is raised during the rebuild.
        /// </summary>
        public void TotalRefreshStudies(List<BaseStudy> studies)
        {
            using (TimedLock.Lock(m_RequiredTypes))
                m_RequiredTypes.Clear();

            if (studies != null)
                for (int i = 0; i < studies.Count; i++)                    
                    this.TryAddToRequiredTypes(studies[i]);

            OnTotalRefresh();
        }

        /// <summary>
        /// Compares the study name with the StudiesManager names in order and returns the kind for
        /// the first match. An empty or unknown name gives None, which the add and remove paths
        /// treat as nothing to do.
        /// </summary>
        public static HistSqlDataKind IdToHistoricDataKind(string id)
        {
            if (string.IsNullOrEmpty(id)) return HistSqlDataKind.None;

            if (id == StudiesManager.ExtraDataStudyName) return HistSqlDataKind.ItemsExtraData;
            if (id == StudiesManager.RateStudyName) return HistSqlDataKind.ReliabilityRate;
            if (id == StudiesManager.YieldStudyName) return HistSqlDataKind.YieldRate;
            if (id == StudiesManager.IVStudyName) return HistSqlDataKind.IVRate;
            if (id == StudiesManager.DividendStudyName) return HistSqlDataKind.Dividend;
            if (id == StudiesManager.OrgRateStudyName) return HistSqlDataKind.OrgRating;
            if (id == StudiesManager.DurationStudyName) return HistSqlDataKind.Duration;
            if (id == StudiesManager.HistSpreadStudyName) return HistSqlDataKind.HistSpread;
            if (id == StudiesManager.ValueStudyName) return HistSqlDataKind.Value;
            if (id == StudiesManager.MarketValueStudyName) return HistSqlDataKind.MarketValue;
            if (id == StudiesManager.PERatioStudyName) return HistSqlDataKind.PERatio;
            if (id == StudiesManager.PBVRatioStudyName) return HistSqlDataKind.PBVRatio;
            if (id == StudiesManager.NavRateStudyName) return HistSqlDataKind.NavRate;
            if (id == StudiesManager.RedempRateStudyName) return HistSqlDataKind.RedempRate;

            return HistSqlDataKind.None;

        }

        /// <summary>
        /// Reverses IdToHistoricDataKind for the same fourteen kinds; None and any other kind give
        /// an empty string.
        /// </summary>
        public static string HistoricDataKindToId(HistSqlDataKind dk)
        {
            switch(dk)
            {
                case HistSqlDataKind.ReliabilityRate:
                    return StudiesManager.RateStudyName;

                case HistSqlDataKind.YieldRate:
                    return StudiesManager.YieldStudyName;

                case HistSqlDataKind.IVRate :
                    return StudiesManager.IVStudyName;

                case HistSqlDataKind.Dividend :
                    return StudiesManager.DividendStudyName;

                case HistSqlDataKind.ItemsExtraData:
                    return StudiesManager.ExtraDataStudyName;

                case HistSqlDataKind.OrgRating:
                    return StudiesManager.OrgRateStudyName;

                case HistSqlDataKind.Duration:
                    return StudiesManager.DurationStudyName;

                case HistSqlDataKind.HistSpread:
                    return StudiesManager.HistSpreadStudyName;

                case HistSqlDataKind.Value :
                    return StudiesManager.ValueStudyName;

                case HistSqlDataKind.MarketValue:
                    return StudiesManager.MarketValueStudyName;

                case HistSqlDataKind.PERatio:
                    return StudiesManager.PERatioStudyName;

                case HistSqlDataKind.PBVRatio:
                    return StudiesManager.PBVRatioStudyName;

                case HistSqlDataKind.NavRate :
                    return StudiesManager.NavRateStudyName;

                case HistSqlDataKind.RedempRate :
                    return StudiesManager.RedempRateStudyName;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// No event is raised for None or when no handler is subscribed.
        /// </summary>
        private void OnAddStudy(string symbol, HistSqlDataKind dk)
        {
            if (AddStudy != null && dk != HistSqlDataKind.None)
                AddStudy(this, new StudyHelperArgs(symbol, dk));
        }

        private void OnRemoveStudy(string symbol, HistSqlDataKind dk)
        {
            if (RemoveStudy != null && dk != HistSqlDataKind.None)
                RemoveStudy(this, new StudyHelperArgs(symbol, dk));
        }

        private void OnTotalRefresh()
        {
            if (TotalRefresh != null) TotalRefresh(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Payload of AddStudy and RemoveStudy, set only by the constructor: the symbol and the data
    /// kind that started or stopped being needed.
    /// </summary>
    public class StudyHelperArgs
    {
        public StudyHelperArgs(string symbol, HistSqlDataKind dk)
        {
            Symbol = symbol;
            DataKind = dk;
        }

        public string Symbol
        {
            private set;
            get;
        }

        public HistSqlDataKind DataKind
        {
            private set;
            get;
        }
        
    }

}
