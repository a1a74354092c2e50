/*
 * StudiesManager keeps an ordered list of chart study areas, built from a semicolon-separated
 * string with one area per segment. It subscribes to each area's events and re-raises them as its
 * own DataChanged, NewStudy, StudyRemoved and StudyValueChanged events, and it also reports
 * changes to a BaseStudyHelper. It holds the item list, whose first entry is the main item, and
 * writes item symbols and names into the ITEM and CAP parameters of studies that depend on an
 * item. A percent flag and per-symbol base rates decide whether item studies in area 0 are shown
 * as ITEMC or as ITEMCP with a rate. The study layout and the pens can be written back to strings
 * and read in again.
 */
using System;
using System.Collections.Generic;
using Easychart.Finance;
using Easychart.Finance.DataProvider;
using Easychart.Finance.Objects;
using Aoc.Core;
using fastJSON;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Enumerating yields the BaseStudyArea objects in list order.
    /// </summary>
    public class StudiesManager : System.Collections.IEnumerable
    {
        /// <summary>
        /// Order matters: index 0 is treated as the main area by UpdateMainAreaView and
        /// AddItemToArea.
        /// </summary>
        private List<BaseStudyArea> m_StudiesAreas;

        #region ==========  Events  ==========

        /// <summary>
        /// Raised after nearly every change, including ones already announced by the more specific
        /// events below.
        /// </summary>
        public event EventHandler DataChanged;
        /// <summary>
        /// Raised when the whole set of studies is rebuilt or when studies in the main area are
        /// replaced.
        /// </summary>
        public event EventHandler TotalDataChanged;
        public event StudyEventHandler NewStudy;
        public event StudyParamEventHandler StudyValueChanged;
        public event StudyEventHandler StudyRemoved;

        private void OnDataChanged()
        {
            if(DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// The ace studies are re-synced with the current items before subscribers run. The helper
        /// then gets every study of every area in one flat list, area by area.
        /// </summary>
        private void OnTotalDataChanged()
        {
            UpdateStudiesItems();
            if(TotalDataChanged != null)
                TotalDataChanged(this, EventArgs.Empty);

            if (BaseStudyHelper != null)
            {
                List<BaseStudy> studies = new List<BaseStudy>();
                for (int i = 0; i < m_StudiesAreas.Count; i++)
                    for (int j = 0; j < m_StudiesAreas[i].Count; j++)
                        studies.Add(m_StudiesAreas[i][j]);
                BaseStudyHelper.TotalRefreshStudies(studies);
            }
        }
        /// <summary>
        /// The study's events are suspended only while its ITEM and CAP values are forced in, and
        /// are turned back on before subscribers and the helper see it.
        /// </summary>
        private void OnNewStudy(BaseStudy bs)
        {
            bs.SuspendEvents = true;
            TryUpdateAceStudy(bs);
            bs.SuspendEvents = false;
            if(NewStudy != null)
                NewStudy(this, new StudyEventArgs(bs));
            if(BaseStudyHelper != null)
                BaseStudyHelper.AddToRequiredTypes(bs);
        }
        /// <summary>
        /// Only a change to an ace study's first parameter re-applies the item values, as checked
        /// in TryUpdateAceStudy(StudyParamEventArgs).
        /// </summary>
        private void OnStudyValueChanged(StudyParamEventArgs e)
        {
            TryUpdateAceStudy(e);
            if(StudyValueChanged != null)
                StudyValueChanged(this, e);
            if (BaseStudyHelper != null)
                BaseStudyHelper.ChangeRequiredTypeValue(e);
        }
        private void OnStudyRemoved(StudyEventArgs e)
        {
            if(StudyRemoved != null)
                StudyRemoved(this, e);
            if (BaseStudyHelper != null)
                BaseStudyHelper.RemoveFromRequiredTypes(e.Study);
        }
        #endregion

        #region ==========  Studies Keys  ==========

        /// <summary>
        /// These keys are matched by substring on an upper-cased study name, so an ITEMCP study
        /// name also contains ITEMC.
        /// </summary>
        public static string MainStudyName        { get { return "MAIN"; } }
        public static string DividendStudyName    { get { return "DIVIDEND"; } }
        public static string DivsStudyName        { get { return "DIVS"; } }
        public static string CompareStudyName     { get { return "COMPARE"; } }
        public static string ItemCStudyName       { get { return "ITEMC"; } }
        public static string ItemCPStudyName      { get { return "ITEMCP"; } }
        public static string RateStudyName        { get { return "RATES"; } }
        public static string YieldStudyName       { get { return "YIELD"; } }
        public static string IVStudyName          { get { return "IV"; } }
        public static string ExtraDataStudyName   { get { return "EXTRADATA"; } }
        public static string OrgRateStudyName     { get { return "ORGRATE"; } }
        public static string DurationStudyName    { get { return "DURATION"; } }
        public static string HistSpreadStudyName  { get { return "HISTSPREAD"; } }
        public static string ValueStudyName       { get { return "VALUE"; } }
        public static string MarketValueStudyName { get { return "MARKETVALUE"; } }
        public static string PERatioStudyName     { get { return "PERATIO"; } }
        public static string PBVRatioStudyName    { get { return "PBVRATIO"; } }
        public static string NavRateStudyName     { get { return "NAV"; } }
        public static string RedempRateStudyName  { get { return "REDEMPRATE"; } }

        #endregion


        #region ==========  Members  ==========

        private List<ItemInfo> m_ItemList;
        /// <summary>
        /// Set from the first entry of ItemList, or null when that list is null or empty.
        /// </summary>
        private ItemInfo m_MainItem;
        /// <summary>
        /// Read by UpdateMainAreaView and by AddItemToArea to choose between ITEMC and ITEMCP.
        /// </summary>
        private bool m_PercentView;
        /// <summary>
        /// Set while TryUpdateAceStudy forces parameter values, so any nested call made meanwhile
        /// returns false at once.
        /// </summary>
        private bool m_OnUpdateAceStudy;

        /// <summary>
        /// Base rates by symbol, with separate maps for the isHist true and false cases; the
        /// setters overwrite any earlier value.
        /// </summary>
        Dictionary<string, double> m_Item2BaseRate = new Dictionary<string, double>();
        Dictionary<string, double> m_Item2BaseHistRate = new Dictionary<string, double>();

        /// <summary>
        /// Created in the constructor before any studies are built, because building raises
        /// OnTotalDataChanged, which feeds this helper.
        /// </summary>
        public BaseStudyHelper BaseStudyHelper { get; private set; }

        #endregion

        #region ==========  Properties  ==========

        public List<ItemInfo> ItemList
        {
            set
            {
                // After storing the list, the symbols are passed to FML.ItemC.AddSymbolsName.
                // Item-dependent studies are then re-synced, and no manager event is raised here.
                m_ItemList = value;
                if (m_ItemList != null && m_ItemList.Count > 0)
                {
                    FML.ItemC.AddSymbolsName(m_ItemList.ToArray());
                    m_MainItem = m_ItemList[0];
                }
                else
                {
                    m_MainItem = null;
                }
                UpdateStudiesItems();
            }
            get
            {
                return m_ItemList;
            }
        }

        public BaseStudyArea this[int Index]
        {
            get
            {
                // No range check: an index outside the list throws as List<T> does.
                return m_StudiesAreas[Index];
            }
        }

        public int Count
        {
            get { return m_StudiesAreas.Count; }
        }

        #endregion

        #region ==========  Constructors  ==========

        public StudiesManager()
            : this(null)
        {
        }

        /// <summary>
        /// InitValues must run before SetStudies, which compares against and rebuilds
        /// m_StudiesAreas. With null, the empty list serializes to "", which is not equal to null,
        /// so both total and data events still fire once.
        /// </summary>
        public StudiesManager(string areasString)
        {
            BaseStudyHelper = new BaseStudyHelper();
            InitValues();
            SetStudies(areasString);
        }

        #endregion

        #region ==========  Operators  ==========

        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_StudiesAreas.GetEnumerator();
        }

        /// <summary>
        /// Select view for main area
        /// </summary>
        /// <param name="isPerc">if true the main area will be Percent else it will Compare</param>
        public void SetPercentView(bool isPerc, bool isHist = true)
        {
            // The flag persists, so items added later with AddItemToArea also follow it.
            m_PercentView = isPerc;
            UpdateMainAreaView(isHist);
        }

        #endregion
        public void SetItemBaseRate(Item item, double d, bool isHist = true)
        {
            if (item == null)
                return;
            SetItemBaseRate(item.Symbol, d, isHist);
        }
        /// <summary>
        /// isHist picks which of the two maps is written.
        /// </summary>
        public void SetItemBaseRate(string symbol, double d, bool isHist = true)
        {
            if(isHist)
            {
                m_Item2BaseHistRate[symbol] = d;
            }
            else
            {
                m_Item2BaseRate[symbol] = d;
            }
        }
        /// <summary>
        /// A null item gives false with d left as NaN.
        /// </summary>
        public bool TryGetItemBaseRate(Item item, out double d, bool isHist = true)
        {
            d = double.NaN;
            if (item == null)
                return false;
            return TryGetItemBaseRate(item.Symbol, out d, isHist);
        }
        /// <summary>
        /// On a missing symbol TryGetValue sets d to 0, not NaN.
        /// </summary>
        public bool TryGetItemBaseRate(string symbol, out double d, bool isHist = true)
        {
            if(isHist)
            {
                return m_Item2BaseHistRate.TryGetValue(symbol, out d);
            }
            else
            {
                return m_Item2BaseRate.TryGetValue(symbol, out d);
            }
        }
        /// <summary>
        /// Clears only the map chosen by isHist.
        /// </summary>
        public void ResetBaseRates(bool isHist = true)
        {
            if(isHist)
            {
                m_Item2BaseHistRate.Clear();
            }
            else
            {
                m_Item2BaseRate.Clear();
            }
        }
        #region ==========  Current data operators  ==========

        private void InitValues()
        {
            m_StudiesAreas = new List<BaseStudyArea>();
        }

        /// <summary>
        /// The area is appended before its events are wired, so handlers already see it in the
        /// list.
        /// </summary>
        private void AddNewAreaToList(BaseStudyArea bsa)
        {
            m_StudiesAreas.Add(bsa);
            AddStudyAreaEvents(bsa);
        }

        private void BuildAreas(string areasString)
        {
            m_StudiesAreas.Clear();
            // Split keeps empty segments, so "A;;B" makes three areas, the middle one built from
            // an empty string.
            string[] areasArray = areasString.Split(new char[] { ';' });
            for (int i = 0; i < areasArray.GetLength(0); i++)
            {
                AddNewAreaToList(new BaseStudyArea(areasArray[i]));
            }
        }

        private void AddStudyAreaEvents(BaseStudyArea bsa)
        {
            // Property and data changes of an area both end up as one DataChanged from the
            // manager.
            bsa.PropertyChanged += AreaDataChanged;
            bsa.DataChanged += AreaDataChanged;
            bsa.NewStudy += AddNewStudy;
            bsa.StudyRemoved += RemoveStudy;
            bsa.StudyValueChanged += ItemValueChanged;
        }

        private void ItemValueChanged(object sender, StudyParamEventArgs e)
        {
            OnStudyValueChanged(e);
            OnDataChanged();
        }
        private void RemoveStudy(object sender, StudyEventArgs e)
        {
            // Each index is checked in turn, and the area at that index is dropped if it has no
            // studies. Each drop raises DataChanged through RemoveStudyArea before the events
            // below.
            for (int i = 0; i < m_StudiesAreas.Count; i++)
            {
                TryCleanEmptyArea(i);
            }
            OnStudyRemoved(e);
            OnDataChanged();
        }

        private void AddNewStudy(object sender, StudyEventArgs e)
        {
            // A null argument is passed on as a null study.
            BaseStudy bs = null;
            if (e != null)
            {
                bs = e.Study;
            }
            OnNewStudy(bs);
            OnDataChanged();
        }

        private void AreaDataChanged(object sender, EventArgs e)
        {
            OnDataChanged();
        }

        /// <summary>
        /// Any exception, for example a bad index, is turned into false.
        /// </summary>
        private bool TryCleanEmptyArea(int areaIdx)
        {
            try
            {
                if (m_StudiesAreas[areaIdx].Count == 0)
                {
                    return RemoveStudyArea(areaIdx);
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        private bool TryUpdateAceStudy(StudyParamEventArgs e)
        {
            // Only ace studies with at least one parameter qualify, and only when the changed
            // parameter has the same name as the first one.
            if (e.Study == null || !e.Study.IsAceStudy || e.Param == null || e.Study.Params.Count == 0)
                return false;
            if (e.Study.Params[0].Name != e.Param.Name)
                return false;
            return TryUpdateAceStudy(e.Study);
        }

        /// <summary>
        /// Works on area 0 only. Each item study that needs a new form is replaced in place, and
        /// TotalDataChanged fires once at the end if at least one was replaced.
        /// </summary>
        public void UpdateMainAreaView(bool isHist = true)
        {
            bool showPercent = m_PercentView;
            if (m_StudiesAreas.Count == 0)
            {
                return;
            }
            BaseStudyArea mainArea = m_StudiesAreas[0];
            bool isChanged = false;
            for (int i = 0; i < mainArea.Count; i++)
            {
                BaseStudy fixedStudy;
                if(UpdateMainAreaView(mainArea[i], showPercent, isHist, out fixedStudy))
                {
                    mainArea.ReplaceStudyAtIndex(i, fixedStudy);
                    isChanged = true;
                }
            }
            if (isChanged)
            {
                OnTotalDataChanged();
            }
        }
        /// <summary>
        /// Example with percent on and a stored hist rate of 1.5 for XYZ: "ITEMC(XYZ)" becomes
        /// "ITEMCP(XYZ,1.5)". With percent off, "ITEMCP(XYZ,1.5)" becomes "ITEMC(XYZ)", and a plain
        /// ITEMC study is left alone.
        /// </summary>
        private bool UpdateMainAreaView(BaseStudy bs, bool showPercent, bool isHist, out BaseStudy fixedBs)
        {
            fixedBs = null;
            if (bs == null || m_ItemList == null)
                return false;

            string sname = bs.Name.ToUpper();
            bool isPItemCStudy = sname.Contains(StudiesManager.ItemCPStudyName);
            bool isItemCStudy = sname.Contains(StudiesManager.ItemCStudyName);
            if(!isItemCStudy && !isPItemCStudy)
            {
                return false; // is not Studies Manager study
            }

            if(!isPItemCStudy && !showPercent)
            {
                return false; // no need to change
            }

            // The symbol is read from the study's first parameter.
            string symbol = bs.GetParamValue(0);
            string newStudyName = StudiesManager.ItemCStudyName;
            string newParam = "";
            if (showPercent)
            {
                newStudyName = StudiesManager.ItemCPStudyName;
                double baseRate;
                // A missing or NaN rate becomes 0, which formats as "0", so a percent study always
                // gets a third argument.
                if (!TryGetItemBaseRate(symbol, out baseRate, isHist) || double.IsNaN(baseRate))
                    baseRate = 0.0;
                // The number is formatted with the invariant culture, so a rate of 1.5 is always
                // written as "1.5" and adds no comma to the study's own comma-separated
                // parameters.
                newParam = baseRate.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            string studyFName = string.Format("{0}({1})", newStudyName, symbol);
            // newParam is empty only when percent is off, giving the one-argument ITEMC form.
            if (!string.IsNullOrEmpty(newParam))
                studyFName = string.Format("{0}({1},{2})", newStudyName, symbol, newParam);

            fixedBs = new BaseStudy(studyFName);
            // A replacement is reported only when the rebuilt study's string differs from the
            // current one, so calling this again has no effect.
            if (bs.StudyString() != fixedBs.StudyString())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Studies that depend on neither the main item nor an index above 0 are left alone.
        /// IsAceStudy is not checked here, only in the event overload.
        /// </summary>
        private bool TryUpdateAceStudy(BaseStudy bs)
        {
            if (m_OnUpdateAceStudy || bs == null || m_ItemList == null )
                return false;

            if (!bs.IsDependOnMain && bs.DependOnItemAtIndex <= 0)
                return false;

            bool isChanged = false;
            var item = m_MainItem;
            var idx = bs.DependOnItemAtIndex;
            // When the index is not below the item count, item stays the main item. Example: index
            // 2 with two items writes the main item's values.
            if (!bs.IsDependOnMain && idx >= 0 && idx < m_ItemList.Count)
            {
                item = m_ItemList[idx];
            }
            if(item != null)
            {
                m_OnUpdateAceStudy = true;
                isChanged = bs.ForceSetParamValue("ITEM", item.Symbol);
                // Both calls always run, because the CAP call is the left operand. The result is
                // true only if both report a change.
                isChanged = bs.ForceSetParamValue("CAP", item.Name) && isChanged;
                m_OnUpdateAceStudy = false;
            }
            return isChanged;
        }

        /// <summary>
        /// Re-applies item values to every study of every area. The return values are ignored and
        /// no event is raised.
        /// </summary>
        private void UpdateStudiesItems()
        {
            for(int i=0; i < m_StudiesAreas.Count; ++i)
            {
                BaseStudyArea bsa = m_StudiesAreas[i];
                for(int j=0; j < bsa.Count; ++j)
                {
                    TryUpdateAceStudy(bsa[j]);
                }
            }
        }
        #endregion
        #region ==========  Drawing  ==========

        /// <summary>
        /// Gives one pen entry per area, in area order, hidden and empty areas included.
        /// </summary>
        public FormulaPenMapperCollection GetPens()
        {
            FormulaPenMapperCollection fmc = new FormulaPenMapperCollection();
            for (int i = 0; i < m_StudiesAreas.Count; i++)
                fmc.Add(m_StudiesAreas[i].GetPens());
            return fmc;
        }

        #endregion

        #region ==========  Work with Formula.Get   ==========

        public void SetStudies(string areasString)
        {
            // AreaStudiesToString skips hidden and empty areas, so a string that matches only the
            // visible layout is a no-op.
            if(areasString == AreaStudiesToString())
                return;          
      
            m_StudiesAreas.Clear();
            if (!string.IsNullOrEmpty(areasString))
            {
                BuildAreas(areasString);
            }
            // Total refresh comes first, so the helper is rebuilt before plain DataChanged
            // subscribers run.
            OnTotalDataChanged();
            OnDataChanged();
        }

        #endregion

        #region ==========  Public functions   ==========

        #region        Study control
        /// <summary>
        /// Create a base study for add or remove operation
        /// </summary>
        public static BaseStudy GetBaseStudy(string fullStudyName)
        {
            BaseStudy bs = new BaseStudy(fullStudyName);
            return bs;
        }
        /// <summary>
        /// Get a study from studies list to read or modify it
        /// </summary>
        public BaseStudy GetExistStudy(int areaIdx, string fullStudyName)
        {
            if (areaIdx >= m_StudiesAreas.Count)
                return null;
            return m_StudiesAreas[areaIdx].GetStudy(fullStudyName);
        }
        /// <summary>
        /// Returns the first area containing the study, or -1.
        /// </summary>
        public int GetStudyAreaIndex(BaseStudy bs)
        {
            for (int i = 0; i < m_StudiesAreas.Count; i++)
            {
                if (m_StudiesAreas[i].StudyExist(bs))
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Add a new study area
        /// </summary>
        public BaseStudy AddNewStudyArea(string fullStudyName)
        {
            // The area is wired before the study is added, so events the area raises while adding
            // reach this manager.
            BaseStudyArea bsa = new BaseStudyArea();
            AddNewAreaToList(bsa);
            BaseStudy bs = bsa.AddStudy(fullStudyName);
            return bs;
        }
        public void AddNewStudyArea(BaseStudyArea bsa)
        {
            AddNewAreaToList(bsa);
            // Raised here directly, since no study is added to trigger it.
            OnDataChanged();
        }
        public void AddNewStudyArea(BaseStudy bs)
        {
            BaseStudyArea bsa = new BaseStudyArea();
            AddNewAreaToList(bsa);
            bsa.AddStudy(bs);           
        }
        public void AddNewStudyArea(int recommendIndex, BaseStudy bs)
        {
            // Inserts at the given position only when it already exists. Example: with three
            // areas, index 3 or -1 falls through and appends.
            if(recommendIndex >= 0 && recommendIndex < m_StudiesAreas.Count)
            {
                BaseStudyArea bsa = new BaseStudyArea();
                m_StudiesAreas.Insert(recommendIndex, bsa);
                AddStudyAreaEvents(bsa);
                bsa.AddStudy(bs);
            }
            else
            {
                AddNewStudyArea(bs);
            }
        }
        /// <summary>
        /// Add a new study to area 
        /// </summary>
        public BaseStudy AddStudyToArea(int areaIdx, string studyFullName)
        {
            if (areaIdx >= m_StudiesAreas.Count)
                return null;
            return m_StudiesAreas[areaIdx].AddStudy(studyFullName);            
        }
        public BaseStudy AddStudyToArea(int areaIdx, BaseStudy bs)
        {
            if (areaIdx >= m_StudiesAreas.Count)
                return null;
            return m_StudiesAreas[areaIdx].AddStudy(bs);
        }

        public BaseStudy AddItemToArea(int areaIndex, Item item)
        {
            if (item == null)
                return null;
            // Builds ITEMC(symbol), or ITEMCP(symbol) when the percent flag is set, with no base
            // rate, and always adds it to area 0.
            string studyname = StudiesManager.ItemCStudyName;
            if (m_PercentView)
                studyname = StudiesManager.ItemCPStudyName;
            var bs = new BaseStudy(studyname + "(" + item.Symbol + ")");
            return AddStudyToArea(0, bs);
        }
        public bool RemoveItemAtArea(int areaIdx, Item item)
        {
            if (areaIdx >= m_StudiesAreas.Count || item == null)
                return false;
            // The area's ItemStudyIndex gives -1 when it holds no study for this item.
            var studyIdx= m_StudiesAreas[areaIdx].ItemStudyIndex(item);
            if (studyIdx != -1)
            {
                m_StudiesAreas[areaIdx].RemoveStudy(studyIdx);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Remove all itemc/itemcp studies of an area
        /// </summary>
        /// <param name="areaIdx">index of area</param>
        public bool RemoveItemStudies(int areaIdx)
        {
            if (areaIdx >= m_StudiesAreas.Count)
                return false;
            return m_StudiesAreas[areaIdx].RemoveItemStudies();
        }
        /// <summary>
        /// Insert an new study to a specific area
        /// </summary>
        /// <param name="areaIdx">Index of selected area to change</param>
        /// <param name="index">Index to insert new study into</param>
        /// <param name="studyFullName">New study Full name</param>
        public BaseStudy InsertStudyAtArea(int areaIdx, int index, string studyFullName)
        {
            if (areaIdx >= m_StudiesAreas.Count)
                return null;
            return m_StudiesAreas[areaIdx].InsertStudyAt(index, studyFullName);
        }

        /// <summary>
        /// Remove a study area by its index
        /// </summary>
        public bool RemoveStudyArea(int areaIdx)
        {
            // An out-of-range index is logged and reported as false. On success DataChanged is
            // raised, which TryCleanEmptyArea relies on.
            try
            {
                m_StudiesAreas.RemoveAt(areaIdx);
            }
            catch(ArgumentOutOfRangeException exc)
            {
                Aoc.Logger.WriteVerbose("StudiesManager.RemoveStudyArea: " + exc.Message);
                return false;
            }
            OnDataChanged();
            return true;
        }
        /// <summary>
        /// Remove a specific study by its full study name (exp: rsi(100,0,30,70)) at a specific area
        /// </summary>
        /// <param name="areaIdx">Index of selected area to remove</param>
        /// <param name="studyFullName">Study full name</param>
        public bool RemoveStudyAtArea(int areaIdx, string studyFullName)
        {
            if (areaIdx >= m_StudiesAreas.Count)
                return false;
            return m_StudiesAreas[areaIdx].RemoveStudy(studyFullName);
        }
        /// <summary>
        /// Remove a study by its BaseStudy object at a specific area
        /// </summary>
        /// <param name="areaIdx">Index of selected area to remove</param>
        public bool RemoveStudyAtArea(int areaIdx, BaseStudy bs)
        {
            if (areaIdx >= m_StudiesAreas.Count)
                return false;
            // The index the area reports is passed on unchanged, so the area's own
            // RemoveStudy(int) decides what a missing study means.
            int idx = m_StudiesAreas[areaIdx].StudyIndex(bs);
            return RemoveStudyAtArea(areaIdx, idx);
        }
        /// <summary>
        /// Remove a study by its index at a specific area
        /// </summary>
        /// <param name="areaIdx">Area index</param>
        /// <param name="studyIdx">Study index</param>
        public bool RemoveStudyAtArea(int areaIdx, int studyIdx)
        {
            if (areaIdx >= m_StudiesAreas.Count)
                return false;
            return m_StudiesAreas[areaIdx].RemoveStudy(studyIdx);
        }

        /// <summary>
        /// Remove a specific study from all areas if that study exist in any area
        /// </summary>
        public bool RemoveStudy(BaseStudy bs)
        {
            // Removes the study only from the first area that contains it.
            for (int i = 0; i < m_StudiesAreas.Count; i++)
            {
                if (m_StudiesAreas[i].StudyExist(bs))
                {
                    return m_StudiesAreas[i].RemoveStudy(bs);
                }
            }
            return false;
        }

        /// <summary>
        /// Check if a study exists in any area
        /// </summary>
        public bool StudyExist(BaseStudy bs)
        {
            if (bs == null)
                return false;
            for (int i = 0; i < m_StudiesAreas.Count; i++)
                if (m_StudiesAreas[i].StudyExist(bs))
                    return true;
            return false;
        }
        public bool ItemExist(int areaIdx, Item item)
        {
            if (areaIdx >= m_StudiesAreas.Count)
                return false;
            return m_StudiesAreas[areaIdx].ItemExist(item);
        }

        /// <summary>
        /// Check if a area has a compare study
        /// </summary>
        /// <param name="areaIdx">Index of selected area</param>
        public bool HasCompareStudy(int areaIdx)
        {
            if (areaIdx >= m_StudiesAreas.Count)
                return false;
            return m_StudiesAreas[areaIdx].HasCompareStudy();
        }

        #endregion

        #region        Parse All studies 

        /// <summary>
        /// Hidden and empty areas are left out, so a segment's position may differ from its area's
        /// index. Example: visible A, hidden B, visible C give "A;C".
        /// </summary>
        public string AreaStudiesToString()
        {
            // isNotFirst starts true and is cleared after the first written segment. From then on
            // a ';' goes before each further segment.
            bool isNotFirst = true;

            string result = "";
            for (int i = 0; i < m_StudiesAreas.Count; i++)
            {
                if (!m_StudiesAreas[i].Visible || m_StudiesAreas[i].IsEmptyArea)
                    continue;
                if (!isNotFirst)
                    result += ";";
                result += m_StudiesAreas[i].StudiesToString();
                isNotFirst = false;
            }
            return result;
        }

        /// <summary>
        /// Unlike AreaStudiesToString, every area is written, so segment positions match area
        /// indexes as StringToAreasPens expects.
        /// </summary>
        public string AreasPensToString()
        {
            bool isNotFirst = true;

            string result = "";
            for (int i = 0; i < m_StudiesAreas.Count; i++)
            {
                if (!isNotFirst)
                    result += ";";
                result += m_StudiesAreas[i].StudiesPensToString();
                isNotFirst = false;
            }
            return result;
        }
        public void ResetPens()
        {
            for (int i = 0; i < m_StudiesAreas.Count; i++)
            {
                m_StudiesAreas[i].ResetPens();
            }
        }
        public void StringToAreasPens(string s)
        {
            // Null or empty input resets the pens of every area.
            if (string.IsNullOrEmpty(s))
            {
                ResetPens();
                return;
            }
            string[] areasArray = s.Split(new char[] { ';' });
            // Segments are paired with areas by position. Extra segments, or areas beyond the last
            // segment, are left as they are.
            for (int i = 0; i < areasArray.Length && i < m_StudiesAreas.Count; ++i)
            {
                m_StudiesAreas[i].StringToStudiesPens(areasArray[i]);
            }
        }
        #endregion
        #endregion    
    }
    /// <summary>
    /// Carries the study that was added or removed.
    /// </summary>
    public class StudyEventArgs
    {
        private BaseStudy m_bs;
        public StudyEventArgs(BaseStudy bs)
        {
            m_bs = bs;
        }
        public BaseStudy Study { get { return m_bs; } }
    }
    /// <summary>
    /// Carries the changed parameter, its previous value as a string, and the study it belongs to.
    /// </summary>
    public class StudyParamEventArgs
    {
        public FormulaParam Param { get; private set; }
        public string OldValue { get; private set; }
        public BaseStudy Study { get; private set; }
        public StudyParamEventArgs(BaseStudy bs, FormulaParam param, string oldVal)
        {
            Param = param;
            OldValue = oldVal;
            Study = bs;
        }
    }
}
