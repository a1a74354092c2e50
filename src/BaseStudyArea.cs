/*
 * Holds the ordered studies of one chart area and converts the whole area to and from
 * '#'-separated strings built from each study's own string forms. Studies enter through the string
 * constructor, AddStudy, InsertStudyAt or ReplaceStudyAtIndex. Each added study is subscribed, so
 * its ValueChanged and PropertyChanged are re-raised as the area's StudyValueChanged or
 * PropertyChanged, followed by DataChanged. Duplicate checks go through EqualStudies, and adding a
 * duplicate makes TryGetStydyNotExistParams search numeric parameter values for a combination not
 * yet present. Pens travel the same way, with '#' between studies and '&' between the pens of one
 * study.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Easychart.Finance;

using Aoc;

namespace Solvelin.Ace.UI
{
    public class BaseStudyArea : IEnumerable
    {
        /// <summary>
        /// Returned by the index lookups when nothing matches.
        /// </summary>
        private const Int32 IdxNull = -1;
        private Boolean m_Visible = true;
        
        public event EventHandler PropertyChanged;
        public event EventHandler DataChanged;
        public event StudyEventHandler NewStudy;
        public event StudyEventHandler StudyRemoved;
        public event StudyParamEventHandler StudyValueChanged;

        private List<BaseStudy> m_Studies; // list of Studies
     
        public BaseStudyArea() : this(null)
        {
        }

        /// <summary>
        /// Duplicate entries in AreaString are dropped silently. No NewStudy or DataChanged is
        /// raised while building, because no handler can be attached yet.
        /// </summary>
        public BaseStudyArea(String AreaString)
        {
            InitValues();

            if (!String.IsNullOrEmpty(AreaString))
            {
                BuildStudies(AreaString);
            }
        }
        
        #region Events
        private void OnPropertyChanged()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, EventArgs.Empty);
            }
        }

        private void OnDataChanged()
        {
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }

        private void OnNewStudy(BaseStudy bs)
        {
            if (NewStudy != null)
            {
                NewStudy(this, new StudyEventArgs(bs));
            }
        }

        private void OnStudyRemoved(BaseStudy bs)
        {
            if (StudyRemoved != null)
            {
                StudyRemoved(this, new StudyEventArgs(bs));
            }
        }

        private void OnStudyValueChanged(StudyParamEventArgs e)
        {
            if (StudyValueChanged != null)
            {
                StudyValueChanged(this, e);
            }
        }


        #endregion

        #region private methods

        /// <summary>
        /// The order is fixed: the specific event goes to listeners first, then the general
        /// DataChanged.
        /// </summary>
        private void ItemValueChanged(object sender, StudyParamEventArgs e)
        {
            OnStudyValueChanged(e);
            OnDataChanged();
        }

        private void ItemPropertyChanged(object sender, EventArgs e)
        {
            OnPropertyChanged();
            OnDataChanged();
        }

        private void InitValues()
        {
            m_Studies = new List<BaseStudy>();
        }
        
        private void AddNewStudyToList(BaseStudy bs)
        {
            m_Studies.Add(bs);
            AddStudyEvents(bs);
        }

        /// <summary>
        /// An index outside 0..Count makes List.Insert throw; the catch turns this into false
        /// before any handler is attached.
        /// </summary>
        private Boolean InsertStudyToList(Int32 index, BaseStudy bs)
        {
            try
            {
                m_Studies.Insert(index, bs);
                AddStudyEvents(bs);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The replacement takes over the old study's pen list object, so colors carry over. An
        /// out-of-range index returns false. The area raises neither NewStudy nor DataChanged for
        /// the swap.
        /// </summary>
        public Boolean ReplaceStudyAtIndex(Int32 index, BaseStudy bs)
        {
            try
            {
                BaseStudy study = m_Studies[index];
                if (study != null && study.Pens!=null)
                {
                    bs.Pens = study.Pens;
                }
                m_Studies[index] = bs;
                AddStudyEvents(bs);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Example: "A#B!" builds studies from "A" and "B!", and the second goes on the second
        /// axis. Names that fail to resolve still become error studies and are kept.
        /// </summary>
        private void BuildStudies(String AreaString)
        {
            m_Studies.Clear();
            String[] AreaStudies = AreaString.Split('#');

            for (Int32 i = 0; i < AreaStudies.GetLength(0); i++)
            {
                BaseStudy bs = new BaseStudy(AreaStudies[i]);
            
                if (!StudyExist(bs))
                {
                    AddNewStudyToList(bs);
                }
            }
        }

        private void AddStudyEvents(BaseStudy bs)
        {
            bs.ValueChanged += new StudyParamEventHandler(ItemValueChanged);
            bs.PropertyChanged += new EventHandler(ItemPropertyChanged);
        }

        #endregion

        #region Public Properties

        public BaseStudy this[Int32 Index]
        {
            get
            {
                return m_Studies[Index];
            }
        }

        public Int32 Count
        {
            get
            {
                return m_Studies.Count;
            }
        }

        public IEnumerator  GetEnumerator()
        {
            return m_Studies.GetEnumerator();            
        }

        /// <summary>
        /// Relies on the serialized form, so an area whose studies are all hidden counts as empty,
        /// the same as one with no studies.
        /// </summary>
        public Boolean IsEmptyArea
        {
            get
            {
                return (this.StudiesToString() == String.Empty);
            }
        }

        public Boolean Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                if (m_Visible == value)
                {
                    return;
                }

                m_Visible = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Public Methods 
        /// <summary>
        /// Each pen list is cloned, so changing the package does not touch the studies. Studies
        /// with null Pens are skipped, so positions in the package can differ from study indexes.
        /// </summary>
        public PenMapperPackage GetPens()
        {
            PenMapperPackage pens = new PenMapperPackage();
            
            for (Int32 i = 0; i < m_Studies.Count; i++)
            {
                if (m_Studies[i].Pens != null)
                {
                    pens.Add((PenMapperList)m_Studies[i].Pens.Clone());
                }
            }

            return pens;
        }

        
        /// <summary>
        /// The name is upper-cased and then parsed into a temporary study, so matching uses the
        /// parsed form rather than the raw text.
        /// </summary>
        public BaseStudy GetStudy(String studyFullName)
        {
            Int32 index = StudyIndex(studyFullName.ToUpper());

            if (index == IdxNull)
            {
                return null;
            }
            return m_Studies[index];
        }

        /// <summary>
        /// Unlike GetStudy and RemoveStudy(String), this does not upper-case its input before
        /// building the probe study.
        /// </summary>
        public Int32 StudyIndex(String  studyFullName)
        {
            BaseStudy bs = new BaseStudy(studyFullName);
            return this.StudyIndex(bs);
        }

        public Int32 StudyIndex(BaseStudy bs)
        {
            Int32 index = IdxNull;
            
            if (bs == null)
            {
                return index;
            }

            for (Int32 i = 0; i < m_Studies.Count; i++)
            {
                if (BaseStudyArea.EqualStudies(bs, m_Studies[i]))
                {
                    index = i;
                    break;
                }
            }       

            return index;
        }            

        public Boolean ItemExist(Aoc.Core.Item item)
        {
            Int32 index = this.ItemStudyIndex(item);

            return (index != IdxNull);
        }

        /// <summary>
        /// A study belongs to item when its upper-cased name contains ItemCStudyName and its first
        /// parameter equals item.Symbol exactly. The first such study wins.
        /// </summary>
        public Int32 ItemStudyIndex(Aoc.Core.Item item)
        {
            if (item == null)
            {
                return IdxNull;
            }

            for (Int32 i = 0; i < this.Count; i++)
            {
                if (this[i].Name.ToUpper().Contains(StudiesManager.ItemCStudyName)
                     && item.Symbol == this[i].GetParamValue(0))
                {
                    return i;
                }
            }

            return IdxNull;
        }

        /// <summary>
        /// Counts both compare study names, whereas ItemStudyIndex and RemoveItemStudies look only
        /// at ItemCStudyName.
        /// </summary>
        public Boolean HasCompareStudy()
        {
            for (Int32 i = 0; i < this.Count; i++)
            {
                String name = this[i].Name.ToUpper();

                if (name.Contains(StudiesManager.ItemCStudyName)
                    || name.Contains(StudiesManager.ItemCPStudyName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// After each removal, i-- re-checks the slot the next study slid into; for example,
        /// matches at indexes 1 and 2 are both removed. Each removal raises StudyRemoved and
        /// DataChanged.
        /// </summary>
        public Boolean RemoveItemStudies()
        {
            Boolean studiesRemoved = false; 
            
            for (Int32 i = 0; i < this.Count; i++)
            {
                if (this[i].Name.ToUpper().Contains(StudiesManager.ItemCStudyName))
                {
                    RemoveStudy(i);
                    studiesRemoved = true;
                    i--;
                }
            }

            return studiesRemoved;
        }

        /// <summary>
        /// Two item-compare studies are equal when their first parameters match, ignoring other
        /// params and the axis flag. All other studies are compared by StudyString, so a study and
        /// the same study on the second axis are different, because of the '!' suffix.
        /// </summary>
        public static Boolean EqualStudies(BaseStudy bs1, BaseStudy bs2)
        {
            if (bs1 == null || bs2 == null)
            {
                return false;
            }

            if (bs1.Name.ToUpper().Contains(StudiesManager.ItemCStudyName)
                && bs2.Name.ToUpper().Contains(StudiesManager.ItemCStudyName))
            {
                String item1Symbol = bs1.GetParamValue(0);
                String item2Symbol = bs2.GetParamValue(0);
                return item1Symbol == item2Symbol;
            }

            return bs1.StudyString() == bs2.StudyString();
        }

        public Boolean StudyExist(BaseStudy bs)
        {
            if (bs == null)
            {
                return false;
            }

            for (Int32 i = 0; i < m_Studies.Count; i++)
            {
                if (BaseStudyArea.EqualStudies(bs, m_Studies[i]))
                {
                    return true;
                }                
            }

            return false;
        }

        /// <summary>
        /// Upper-cases the name before parsing. A duplicate is replaced by a variant with unused
        /// parameter values, or null is returned when none exists. NewStudy then DataChanged fire
        /// only after the study is in the list.
        /// </summary>
        public BaseStudy AddStudy(String studyFullName0) 
        {
            String studyFullName = studyFullName0.ToUpper();

            BaseStudy bs = new BaseStudy(studyFullName);
            
            if (this.StudyExist(bs))
            {
                BaseStudy newBs;
                if (!TryGetStydyNotExistParams(bs, out newBs))
                {
                    return null;
                }
                bs = newBs;
            }

            AddNewStudyToList(bs);
            OnNewStudy(bs);
            OnDataChanged();
            
            return bs;
        }

        /// <summary>
        /// When bs is a duplicate, the returned study is a new instance rather than bs, so callers
        /// must use the return value.
        /// </summary>
        public BaseStudy AddStudy(BaseStudy bs)
        {
            if (this.StudyExist(bs))
            {
                BaseStudy newBs;
                if (!TryGetStydyNotExistParams(bs, out newBs))
                {
                    return null;
                }
                bs = newBs;
            }

            AddNewStudyToList(bs);
            OnNewStudy(bs);
            OnDataChanged();

            return bs;
        }

        /// <summary>
        /// Duplicate handling runs before the index is checked, so a bad index still pays for the
        /// search and then returns null without raising events.
        /// </summary>
        public BaseStudy InsertStudyAt(Int32 index, String studyFullName0)
        {
            String studyFullName = studyFullName0.ToUpper();

            BaseStudy bs = new BaseStudy(studyFullName);
            if (this.StudyExist(bs))
            {
                BaseStudy newBs;
                if (!TryGetStydyNotExistParams(bs, out newBs))
                {
                    return null;
                }
                bs = newBs;
            }

            if (!InsertStudyToList(index, bs))
            {
                return null;
            }

            OnNewStudy(bs);
            OnDataChanged();
            return bs;
        }

        /// <summary>
        /// Create a new Study with not existing params values
        /// </summary>
        /// <param name="orgbs">Origal BaseStudy</param>
        /// <param name="outBs">out: new BaseStudy</param>
        private Boolean TryGetStydyNotExistParams(BaseStudy orgbs, out BaseStudy outBs)
        {
            outBs = null;
            
            // Ace studies and studies without parameters never get a variant, so adding a
            // duplicate of one fails.
            if (orgbs.Params.Count == 0 || orgbs.IsAceStudy)
            {
                return false;
            }

            Boolean bNewStudy = false;
            // Rebuilt from orgbs.Name, so the search starts from the formula's default values and
            // not from orgbs's current ones.
            BaseStudy bs = new BaseStudy(orgbs.Name);
           
            // Non-numeric params are skipped. If any numeric param's value, min or max fails to
            // parse, the whole search fails, even when an earlier param already found a free
            // value.
            for (Int32 i = 0; i < bs.Params.Count; i++)
            {
                if (bs.Params[i].ParamType == FormulaParamType.Number) 
                {
                    Double min, max, val;
                    if (!Double.TryParse(bs.Params[i].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val))
                    {
                        return false; 
                    }
                    if (!Double.TryParse(bs.Params[i].MinValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out min))
                    {
                        return false;
                    }
                    if (!Double.TryParse(bs.Params[i].MaxValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out max))
                    {
                        return false;
                    }
                    // Steps by 1 from min while the value stays below max, stopping at the first
                    // combination StudyExist does not find. Example: min 1, max 50, with values 1
                    // and 2 present, it tries 1, then 2, then 3 and stops. A param that found
                    // nothing keeps its last tried value while later params are searched.
                    for (val = min; val < max && !bNewStudy; ++val)
                    {
                        bs.Params[i].Value = val.ToString();
                        bNewStudy = !this.StudyExist(bs);
                    }
                }                
            }

            if (!bNewStudy)
            {
                return false;
            }
            outBs = bs;
            return true;
        }
            
        /// <summary>
        /// Removes only the first study that matches.
        /// </summary>
        public Boolean RemoveStudy(String  fullStudyName)
        {            
            Int32 index = this.StudyIndex(fullStudyName.ToUpper());

            if (index == IdxNull)
            {
                return false;
            }

            RemoveStudy(index);
            return true;
        }

        /// <summary>
        /// StudyRemoved fires after the list has already shrunk. A bad index is logged through
        /// Logger.WriteVerbose and returns false.
        /// </summary>
        public Boolean RemoveStudy(Int32 studyIdx)
        {
            try
            {
                BaseStudy bs = m_Studies[studyIdx];
                m_Studies.RemoveAt(studyIdx);
                OnStudyRemoved(bs);
                OnDataChanged();
            }
            catch (ArgumentOutOfRangeException e)
            {
                Logger.WriteVerbose("BaseStudyArea.RemoveStudy: " + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true and raises StudyRemoved and DataChanged whether or not bs was in the list.
        /// </summary>
        public Boolean RemoveStudy(BaseStudy bs)
        {
            try
            {
                m_Studies.Remove(bs);
            }
            catch (ArgumentOutOfRangeException e)
            {
                Logger.WriteVerbose("BaseStudyArea.RemoveStudy: " + e.Message);
                return false;
            }

            OnStudyRemoved(bs);
            OnDataChanged();
            
            return true;
        }

        /// <summary>
        /// Hidden studies are left out. Example: visible A, hidden B, visible C gives the
        /// StudyString forms of A and C joined by a single '#'.
        /// </summary>
        public String StudiesToString()
        {
            Boolean bFirst = true;
            String sareastudies = "";

            for (Int32 i = 0; i < m_Studies.Count; i++)
            {
                if (!m_Studies[i].Visible)
                {
                    continue;
                }

                if (!bFirst)
                {
                    sareastudies += "#";
                }
     
                sareastudies += m_Studies[i].StudyString();
                bFirst = false;
            }

            return sareastudies;
        }

        /// <summary>
        /// Hidden studies are included, so the segments here line up with study indexes, while
        /// StudiesToString can have fewer segments.
        /// </summary>
        public String StudiesPensToString()
        {
            Boolean bFirst = true;
            String sareapens = "";

            for (Int32 i = 0; i < m_Studies.Count; i++)
            {
                if (!bFirst)
                {
                    sareapens += "#";
                }

                sareapens += m_Studies[i].StudyPensString();
                bFirst = false;
            }
            return sareapens;
        }

        public void ResetPens()
        {
            for (Int32 i = 0; i < m_Studies.Count; i++)
            {
                m_Studies[i].ResetPens();
            }
        }

        /// <summary>
        /// Segments are applied to studies by position. Extra segments are ignored, and studies
        /// past the last segment keep their pens. Null or empty input clears every study's pens.
        /// </summary>
        public void StringToStudiesPens(String s)
        {
            if (String.IsNullOrEmpty(s))
            {
                ResetPens();
                return;
            }

            String[] values = s.Split(new char[] { '#' });

            for (Int32 i = 0; i < values.Length && i < m_Studies.Count; i++)
            {
                m_Studies[i].StringToStudyPens(values[i]);
            }
        }

        #endregion

    }    
}
