/*
 * Builds a grouped tree of chart studies from the formulas the chart library reports and from a
 * user XML file of groups. FillExistStudies loads plugins and indexes every formula by its
 * upper-cased type name in m_StudiesList. BuildTreeNodes then reads the file, collects a blacklist
 * group, places each named group's studies under their own node, and puts every remaining
 * non-blacklisted formula under a final catch-all group. GetStudyInfo turns one XML study element
 * into a StudyInfo and can replace a formula in m_StudiesList with a parameterized copy, so that
 * list changes while the tree is built. The resulting StudyInfo objects feed SearchStudy and a
 * static dictionary shared by all instances.
 */
using System;
using System.Collections.Generic;
using Easychart.Finance;
using Easychart.Finance.Win;
using Aoc;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Studies and groups collection
    /// </summary>
    [DebuggerDisplay("Study = {StudyType}")]
    public class StudyInfo : ICloneable
    {
        private string m_StudyType;
        private StudyOpenMode m_OpenMode;
        private string m_StudyDescription;
        private string m_StudyFullName;
        private string m_Text;
        /// <summary>
        /// Created in the constructor, so Pens is non-null unless a caller assigns null; Clone
        /// checks for that case.
        /// </summary>
        private Easychart.Finance.PenMapperList m_Pens;

        /// <summary>
        /// Construction
        /// </summary>
        public StudyInfo()
        {
            // A new StudyInfo starts with no type and opens in a new area; GetStudyInfo returns
            // null for an entry whose type stays null.
            StudyType = null;
            OpenMode = StudyOpenMode.NewArea;
            m_Pens = new Easychart.Finance.PenMapperList();
        }

        /// <summary>
        /// The Study name with parmaters, for lines => BASE2
        /// </summary>
        public string StudyName { get; set; }

        /// <summary>
        /// Study type
        /// </summary>
        public string StudyType
        {
            get { return m_StudyType; }
            set { m_StudyType = value; }
        }

        /// <summary>
        /// Open mode
        /// </summary>
        public StudyOpenMode OpenMode
        {
            get { return m_OpenMode; }
            set { m_OpenMode = value; }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string StudyDescription
        {
            get { return m_StudyDescription; }
            set { m_StudyDescription = value; }
        }

        /// <summary>
        /// fULL Name 
        /// </summary>
        public string StudyFullName
        {
            get { return m_StudyFullName; }
            set { m_StudyFullName = value; }
        }

        /// <summary>
        /// Alternative name
        /// </summary>
        public string Text
        {
            get
            {
                // A null or empty alternative name falls back to the full name, so Text is what a
                // group's study node shows and what SearchStudy matches.
                if (String.IsNullOrEmpty(m_Text)) return StudyFullName;
                else return m_Text;
            }
            set { m_Text = value; }
        }

        /// <summary>
        /// Colors
        /// </summary>
        public Easychart.Finance.PenMapperList Pens
        {
            get { return m_Pens; }
            set { m_Pens = value; }
        }

        /// <summary>
        /// Copies type, description, open mode and full name into a new instance; the copy gets its
        /// own pen list object from Pens.Clone instead of sharing the original list.
        /// </summary>
        public object Clone()
        {
            StudyInfo s = new StudyInfo();
            s.StudyType = StudyType;
            s.StudyDescription = StudyDescription;
            s.OpenMode = OpenMode;
            s.StudyFullName = StudyFullName;
            if (Pens != null)
            {
                s.Pens = Pens.Clone() as PenMapperList;
            }

            return s;
        }
    }

    /// <summary>
    /// Data for study tree
    /// </summary>
    public class StudyTreeData
    {
        /// <summary>
        /// Default name of the user XML file read through AceFile; changing FileName triggers a
        /// full reload.
        /// </summary>
        private string m_StudiesFileName = "Studies.xml";
        /// <summary>
        /// Formulas keyed by upper-cased type name; for parameterized studies the key becomes the
        /// upper-cased study string set in GetStudyInfo.
        /// </summary>
        private Dictionary<string, FormulaBase> m_StudiesList = new Dictionary<string, FormulaBase>();
        private List<StudyInfo> m_StudyInfoList = new List<StudyInfo>();
        /// <summary>
        /// Static, so every StudyTreeData instance clears, rebuilds and shares the same
        /// name-to-study map; the first entry for a StudyName wins.
        /// </summary>
        private static Dictionary<string, StudyInfo> m_StudyInfoDictionary = new Dictionary<string, StudyInfo>();
        /// <summary>
        /// Upper-cased names read from the blacklist group; matching studies are kept out of both
        /// the named groups and the catch-all group.
        /// </summary>
        private Set<string> m_BlackList = new Set<string>();
        private StudyTreeNodeData m_TreeData = new StudyTreeNodeData("");

        /// <summary>
        /// Сonstruction
        /// </summary>
        public StudyTreeData()
        {
            // The tree is built during construction, so creating an instance also clears and
            // refills the static dictionary for all instances.
            FillExistStudies();
        }

        public static Dictionary<string, StudyInfo> StudyInfoDictionary
        {
            get { return m_StudyInfoDictionary; }
        }

        /// <summary>
        /// Fill existing studies
        /// </summary>
        private void FillExistStudies()
        {
            // Any exception here is swallowed, so a failure leaves the data as far as it got and
            // reports nothing to the caller.
            try
            {
                // load plugins
                Chart.LoadPlugins();

                m_StudiesList.Clear();
                FormulaBase[] studyList = FormulaBase.GetAllFormulas();

                string upperName;
                foreach (FormulaBase fb in studyList)
                {
                    // we work with formula's short name without parameters now
                    upperName = fb.TypeName.ToUpper();
                    // Formulas whose type names differ only in case keep the first one returned.
                    if (!m_StudiesList.ContainsKey(upperName))
                    {
                        m_StudiesList.Add(upperName, fb);
                    }
                }

                // Must run after m_StudiesList is filled, since GetStudyInfo and the catch-all
                // group both look up formulas there.
                BuildTreeNodes();
            }
            catch { }
        }


        /// <summary>
        /// Read the study file
        /// </summary>
        /// <returns></returns>
        private XmlNode ReadStudyFile()
        {
            XmlDocument xmlDoc = new XmlDocument();

            // Only the first top-level element named studies, in any letter case, is used. If the
            // file cannot be read or has no such element, an error is logged and null is returned,
            // and BuildTreeNodes then builds only the catch-all group.
            if (AceFile.Instance.TryReadUserXmlFile(null, xmlDoc, FileName))
            {
                for (int i = 0; i < xmlDoc.ChildNodes.Count; i++)
                {
                    if (xmlDoc.ChildNodes[i].Name.ToLower() == "studies")
                    {
                        return xmlDoc.ChildNodes[i];
                    }
                }
            }
            Logger.WriteError("Error Studies File: {0}.", FileName);
            return null;
        }

        /// <summary>
        /// Build nodes of tree
        /// </summary>
        private void BuildTreeNodes()
        {
            try
            {
                // All derived state is cleared first so a rebuild after a FileName change starts
                // from nothing.
                m_StudyInfoDictionary.Clear();
                m_StudyInfoList.Clear();
                StudyTreeNode.TreeNodeDataItems.Clear();
                m_BlackList.Clear();
                // The root node gets a fixed literal as its label.
                StudyTreeNode.Text = "הכל";
                Dictionary<string, FormulaBase> buildedStudies = new Dictionary<string, FormulaBase>();
                XmlNode xmlNode = ReadStudyFile();
                if (xmlNode != null)
                {
                    // Resolve blacklist
                    for (int i = 0; i < xmlNode.ChildNodes.Count; ++i)
                    {
                        XmlNode xmlNode2 = xmlNode.ChildNodes[i];
                        // The blacklist pass runs before the group pass so exclusion holds no
                        // matter where the blacklist group sits in the file.
                        if (GetGroupName(xmlNode2).ToLower() == "blacklist")
                        {
                            for (int j = 0; j < xmlNode2.ChildNodes.Count; j++)
                            {
                                StudyInfo s = GetStudyInfo(xmlNode2.ChildNodes[j]);
                                // GetStudyInfo returns null for unknown types and an empty
                                // StudyInfo for elements not named study; both are skipped.
                                if (s == null || s.StudyName == null)
                                {
                                    continue;
                                }
                                string name = s.StudyName.ToUpper();
                                if (!m_BlackList.Contains(name))
                                {
                                    m_BlackList.Add(name);
                                }
                            }
                            // Only the first blacklist group is read; any later one is skipped
                            // here and also by the group pass.
                            break;
                        }
                    }

                    // Add normal studies
                    for (int i = 0; i < xmlNode.ChildNodes.Count; ++i)
                    {
                        XmlNode xmlNode2 = xmlNode.ChildNodes[i];
                        // Each of these nodes is actually a group node
                        string groupName = GetGroupName(xmlNode2);
                        // The catch-all group is skipped because it is rebuilt from leftover
                        // formulas at the end, so study elements listed under that name in the
                        // file are not placed there directly.
                        if (groupName == "אחר" || groupName.ToLower() == "blacklist")
                        {
                            // build later
                            continue;
                        }

                        StudyTreeNodeData stn = new StudyTreeNodeData(groupName);
                        // A node is added even for a group with an empty name, but it gets no
                        // children.
                        StudyTreeNode.TreeNodeDataItems.Add(stn);
                        if (!string.IsNullOrEmpty(groupName))
                        {
                            // Add this group's guys
                            for (int j = 0; j < xmlNode2.ChildNodes.Count; ++j)
                            {
                                StudyInfo s = GetStudyInfo(xmlNode2.ChildNodes[j]);
                                // Blacklist matching here uses StudyName, which is the upper-cased
                                // type attribute as written in the file.
                                if (s != null && s.StudyName != null && !m_BlackList.Contains(s.StudyName.ToUpper()))
                                {
                                    // check on real study exists with that type name
                                    string t = s.StudyType.ToUpper();
                                    FormulaBase fb;
                                    // A study type gets at most one node: a later entry with the
                                    // same key, in this or a later group, is dropped. Example: if
                                    // two groups both list type MACD without parameters, only the
                                    // first gets a node.
                                    if (m_StudiesList.TryGetValue(t, out fb) && !buildedStudies.ContainsKey(t))
                                    {
                                        // The full name comes from the formula, so Text falls back
                                        // to it when the file gave no text attribute.
                                        s.StudyFullName = fb.CombineName;
                                        StudyTreeNodeData ssn = new StudyTreeNodeData(s.Text);
                                        ssn.StudyInfo = s;
                                        stn.TreeNodeDataItems.Add(ssn);
                                        buildedStudies.Add(t, fb);
                                        // add new study into list
                                        m_StudyInfoList.Add(s);
                                        // The list may hold several entries with one StudyName,
                                        // such as the same type with different parameters; the
                                        // dictionary keeps only the first.
                                        if (!m_StudyInfoDictionary.ContainsKey(s.StudyName))
                                            m_StudyInfoDictionary.Add(s.StudyName, s);

                                    }
                                }
                            }
                        }
                        // else we add nothing to the group
                    }
                }

                // Add rest of the studies
                StudyTreeNodeData restStudiesFolder = new StudyTreeNodeData("אחר");
                StudyTreeNode.TreeNodeDataItems.Add(restStudiesFolder);

                List<BaseFormulaInfo> restStudyNames = new List<BaseFormulaInfo>();
                foreach (var studyName in m_StudiesList.Keys)
                {
                    if (!buildedStudies.ContainsKey(studyName.ToUpper()))
                    {
                        var fb = m_StudiesList[studyName];
                        restStudyNames.Add(new BaseFormulaInfo(fb.TypeName, fb.CombineName, fb.Name));
                    }
                }
                // Sorted by type name ignoring case through BaseFormulaInfo.CompareTo, so the
                // catch-all group lists studies alphabetically.
                restStudyNames.Sort();

                for (int t = 0; t < restStudyNames.Count; ++t)
                {
                    var fb = restStudyNames[t];
                    // Here the blacklist is matched against the formula's type name rather than a
                    // name taken from the file.
                    if (!m_BlackList.Contains(fb.TypeName.ToUpper()))
                    {
                        StudyInfo s = new StudyInfo();
                        s.StudyType = fb.TypeName;
                        s.StudyFullName = fb.CombineName;
                        // StudyName comes from the formula's Name here, unlike file-based entries
                        // where it is the type attribute.
                        s.StudyName = fb.Name;
                        StudyTreeNodeData ssn = new StudyTreeNodeData(s.StudyFullName);
                        s.OpenMode = StudyOpenMode.NewArea;
                        ssn.StudyInfo = s;
                        restStudiesFolder.TreeNodeDataItems.Add(ssn);
                        m_StudyInfoList.Add(s);
                        if (!m_StudyInfoDictionary.ContainsKey(s.StudyName))
                            m_StudyInfoDictionary.Add(s.StudyName, s);
                    }
                }
            }
            catch (Exception err)
            {
                // The error is logged and the tree keeps whatever nodes were added before the
                // failure.
                Logger.WriteError("Chart Studies: #", err.Message);
            }
        }

        /// <summary>
        /// get study info from xmlNode
        /// </summary>
        /// <param name="study"></param>
        /// <returns></returns>
        private StudyInfo GetStudyInfo(XmlNode study)
        {
            // An element not named study yields an empty StudyInfo rather than null; its null
            // StudyName makes both callers skip it.
            StudyInfo st = new StudyInfo();
            if (study.Name.ToLower() != "study")
            {
                return st;
            }
            for (int i = 0; i < study.Attributes.Count; i++)
            {
                // Attribute names match in any case. An openmode value naming no StudyOpenMode
                // member makes Enum.Parse throw, which ends the build in the catch of
                // BuildTreeNodes.
                string attName = study.Attributes[i].Name.ToLower();

                if (attName == "type")
                {
                    string t = study.Attributes[i].Value.ToUpper();
                    // The value is kept as StudyName even when no formula matches; StudyType then
                    // stays null and the method returns null.
                    st.StudyName = t;
                    if (!m_StudiesList.ContainsKey(t))
                    {
                        Logger.WriteInfo(string.Format("Study name '{0}' was not found", t));
                        continue;
                    }
                    st.StudyType = m_StudiesList[t].TypeName;
                    st.StudyDescription = m_StudiesList[t].Description;
                }
                else if (attName == "openmode")
                    st.OpenMode = (StudyOpenMode)Enum.Parse(typeof(StudyOpenMode), study.Attributes[i].Value, true);
                else if (attName == "text")
                    st.Text = study.Attributes[i].Value;
            }
            // if type was not found
            if (st.StudyType == null)
            {
                return null;
            }
            //parameters
            if (m_StudiesList.ContainsKey(st.StudyType.ToUpper()))
            {

                // Parameters are applied to a fresh BaseStudy for the type; child element names
                // are matched case-sensitively, unlike attribute names.
                BaseStudy baseStudy = new BaseStudy(st.StudyType);
                for (int i = 0; i < study.ChildNodes.Count; i++)
                {
                    bool success = false;
                    if (study.ChildNodes[i].Name == "Params")
                    {
                        XmlNode xmlp = study.ChildNodes[i];
                        for (int j = 0; j < xmlp.Attributes.Count; j++)
                        {
                            string parm = xmlp.Attributes[j].Name;
                            string val = xmlp.Attributes[j].Value;

                            // After the loop, success holds the result for the last attribute
                            // only; a Params element with no attributes leaves it false.
                            success = baseStudy.SetParamValue(parm, val);
                            if (!success)
                            {
                                Logger.WriteInfo(st.StudyType + " study: bad param name or value " + parm + "=" + val);
                            }
                        }
                        // Remove this study from list, and add one with proper parameters
                        if (success)
                        {
                            // The plain formula entry is replaced by the parameterized one under
                            // its upper-cased study string, and StudyType becomes that key so the
                            // group pass finds it; the plain type then no longer appears in the
                            // catch-all group.
                            m_StudiesList.Remove(st.StudyType.ToUpper());
                            st.StudyType = baseStudy.StudyString().ToUpper();
                            m_StudiesList.Add(st.StudyType, baseStudy.FormulaBase);
                        }
                    }
                    else if (study.ChildNodes[i].Name == "Description")
                    {
                        st.StudyDescription = study.ChildNodes[i].InnerText;
                    }
                    else if (study.ChildNodes[i].Name == "Colors")
                    {
                        XmlNode xmlp = study.ChildNodes[i];
                        // Pens are replaced only when a Colors element is present; otherwise the
                        // empty list from the constructor stays.
                        st.Pens = new PenMapperList();
                        PenMapper c1 = null, c2 = null, c3 = null, c4 = null;
                        for (int j = 0; j < xmlp.Attributes.Count; j++)
                        {
                            string attcName = xmlp.Attributes[j].Name.ToUpper();
                            Color c = Color.Empty;
                            // Values that fail to parse and attribute names other than C1 to C4
                            // are ignored.
                            if (BaseStudy.TryParseColorFromString(xmlp.Attributes[j].Value, out c))
                            {
                                PenMapper pm = new PenMapper(c);
                                if (attcName == "C1") c1 = pm;
                                else if (attcName == "C2") c2 = pm;
                                else if (attcName == "C3") c3 = pm;
                                else if (attcName == "C4") c4 = pm;
                            }
                        }
                        // add pens up to the last one given
                        bool addC4 = c4 != null;
                        // Each flag is true if its pen or any later one was given, so pens are
                        // added in order up to the highest slot set and gaps are added as null.
                        // Example: only C1 and C3 given sets addC3, addC2 and addC1, giving the
                        // list c1, null, c3.
                        bool addC3 = addC4 || c3 != null;
                        bool addC2 = addC3 || c2 != null;
                        bool addC1 = addC2 || c1 != null;
                        if (addC1) st.Pens.Add(c1);
                        if (addC2) st.Pens.Add(c2);
                        if (addC3) st.Pens.Add(c3);
                        if (addC4) st.Pens.Add(c4);
                    }
                }
            }
            // else type was not found
            return st;
        }

        /// <summary>
        /// Returns the value of the first attribute called name in any letter case, or an empty
        /// string when there is none.
        /// </summary>
        private string GetGroupName(XmlNode group)
        {
            for (int i = 0; i < group.Attributes.Count; i++)
            {
                if (group.Attributes[i].Name.ToLower() == "name")
                    return group.Attributes[i].Value;
            }
            return "";
        }

        /// <summary>
        /// Search The study
        /// </summary>
        /// <param name="txt"></param>
        /// <returns></returns>
        public List<StudyInfo> SearchStudy(string txt)
        {
            List<StudyInfo> l = new List<StudyInfo>();
            // A null or empty query returns an empty list.
            if (String.IsNullOrEmpty(txt)) return l;
            string s = txt.ToUpper();
            for (int i = 0; i < m_StudyInfoList.Count; i++)
            {
                StudyInfo si = m_StudyInfoList[i];
                // Case-insensitive substring test on the full name or on Text; each hit is
                // returned as a clone, so changing a result's copied fields does not alter
                // m_StudyInfoList.
                if (si.StudyFullName.ToUpper().Contains(s) ||
                    si.Text.ToUpper().Contains(s))
                {
                    l.Add(si.Clone() as StudyInfo);
                }

            }

            return l;
        }

        /// <summary>
        /// File name which contains the studies groups
        /// </summary>
        public string FileName
        {
            get
            {
                return m_StudiesFileName;
            }
            set
            {
                // Setting the current name again returns early and skips the reload; any other
                // value rebuilds the formula list and the tree.
                if (m_StudiesFileName == value)
                {
                    return;
                }
                m_StudiesFileName = value;
                FillExistStudies();
            }
        }

        /// <summary>
        /// StudyTree
        /// </summary>
        public StudyTreeNodeData StudyTreeNode
        {
            get { return m_TreeData; }
            // Replacing the root is allowed; BuildTreeNodes fills whatever root is current when it
            // runs.
            set { m_TreeData = value; }
        }
    }

    /// <summary>
    /// Represents a single node in the Study TreeData View
    /// </summary>
    public class StudyTreeNodeData
    {
        private string m_Text;
        private StudyInfo m_StudyInfo;
        /// <summary>
        /// Group nodes hold study nodes here; study nodes carry a StudyInfo instead.
        /// </summary>
        private List<StudyTreeNodeData> m_TreeNodeDataItems = new List<StudyTreeNodeData>();

        /// <summary>
        /// create tree node
        /// </summary>
        public StudyTreeNodeData()
        {
        }
        /// <summary>
        /// create tree node with string
        /// </summary>
        /// <param name="text"></param>
        public StudyTreeNodeData(string text)
        {
            m_Text = text;
        }

        /// <summary>
        /// list of tree node
        /// </summary>
        public List<StudyTreeNodeData> TreeNodeDataItems
        {
            get { return m_TreeNodeDataItems; }
            set { m_TreeNodeDataItems = value; }
        }
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
        /// <summary>
        /// study info data item
        /// </summary>
        public StudyInfo StudyInfo
        {
            get { return m_StudyInfo; }
            set { m_StudyInfo = value; }
        }
    }

    public class BaseFormulaInfo : IComparable
    {
        public string TypeName;
        public string CombineName;
        public string Name;

        public BaseFormulaInfo(string typeName, string combineName, string name)
        {
            this.TypeName = typeName;
            this.CombineName = combineName;
            this.Name = name;
        }

        #region IComparable Members

        /// <summary>
        /// Orders by type name ignoring case, with null type names first. Example: comparing RSI
        /// with MACD compares rsi and macd, which is positive, so MACD sorts first.
        /// </summary>
        public int CompareTo(object obj)
        {
            var o = obj as BaseFormulaInfo;
            if (o == null || o.TypeName == null)
            {
                return 1;
            }
            if (TypeName == null)
            {
                return -1;
            }
            return this.TypeName.ToLower().CompareTo(o.TypeName.ToLower());
        }


        #endregion
    }
}
