/*
 * Wraps one chart study, a formula looked up by name together with its parameters. It converts the
 * study to and from the compact strings used to store chart layouts. Construction resolves the
 * name through FormulaBase.GetFormulaByName and copies its parameters, or marks the study as an
 * error when the resolved type name contains ERROR. Later parameter edits go through
 * TrySetParamValue, which validates the value and then writes it to both the formula and the
 * parameter list. Changes raise ValueChanged and PropertyChanged unless SuspendEvents is set. Pen
 * colors are serialized separately as '&'-separated color strings by static helpers that share one
 * ColorConverter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;
using Easychart.Finance;

using Aoc;
using Aoc.Core;

namespace Solvelin.Ace.UI
{
    public class BaseStudy
    {
        /// <summary>
        /// InitValues must run before InitStudy, because InitStudy fills the list InitValues
        /// creates and may override the axis flag when the name ends with '!'.
        /// </summary>
        public BaseStudy( String name)
        {
            InitValues(false);
            InitStudy(name);
        }

        /// <summary>
        /// A trailing '!' in name still turns the second axis on, even when showInSecondYAxis is
        /// false.
        /// </summary>
        public BaseStudy( String name, Boolean showInSecondYAxis)
        {
            InitValues(showInSecondYAxis);
            InitStudy(name);
        }

        /// <summary>
        /// When true, the property setters and SetParamValue change state silently; they call
        /// neither OnValueChanged nor OnPropertyChanged.
        /// </summary>
        public Boolean SuspendEvents { get; set; }

        public event EventHandler PropertyChanged;
        public event StudyParamEventHandler ValueChanged;

        private FormulaBase m_FormulaBase;
        private PenMapperList m_Pens;

        private Boolean m_IsError;       // if study can't be created it set as error with the original Study name
        private String m_Name;
        private List<FormulaParam> m_Params;
        private Boolean m_ShowInSecondAxisY = false;
        private String m_Text;
        private Boolean m_Visible = true;
        
        #region Events
        private void OnPropertyChanged()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// ValueChanged is raised unconditionally here and only PropertyChanged checks
        /// SuspendEvents; every caller checks SuspendEvents before calling, so in practice both
        /// events fire or neither does.
        /// </summary>
        private void OnValueChanged(FormulaParam param, String oldVal)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new StudyParamEventArgs(this, param, oldVal));
            }
            if (!SuspendEvents)
            {
                OnPropertyChanged();
            }
        }

        #endregion

        #region Seting Values & Study
        
        private void InitValues(Boolean showInSecondAxisY)
        {
            SuspendEvents = false;
            m_ShowInSecondAxisY = showInSecondAxisY;
            m_Params = new List<FormulaParam>();

        }

        /// <summary>
        /// Example: "RSI!" turns on the second axis and looks up "RSI". On an error lookup, the raw
        /// input, including any '!', becomes the upper-cased name and the method returns early, so
        /// Params stays empty, m_Pens stays null and the Ace flags keep their default values.
        /// </summary>
        private void InitStudy(String name0)
        {
            String name = name0;

            if (name.EndsWith("!"))
            {
                m_ShowInSecondAxisY = true;
                name = name.Remove(name.Length - 1, 1);
            }

            m_FormulaBase = FormulaBase.GetFormulaByName(name);

            // Upper-casing here makes Name and StudyString independent of the caller's casing,
            // which BaseStudyArea relies on when it compares studies.
            m_Name = m_FormulaBase.TypeName.ToUpper();

            if (m_Name.IndexOf("ERROR") != -1)
            {
                m_Name = name0.ToUpper();
                m_IsError = true;
                return;
            }

            for (Int32 i = 0; i < m_FormulaBase.Params.Count; i++)
            {
                m_Params.Add(m_FormulaBase.Params[i]);
            }

            // SetAceStudy and InitPens run only for formulas that resolved successfully.
            SetAceStudy();
            InitPens();
        }

        private void InitPens()
        {
            m_Pens = new PenMapperList();
        }

        private void SetAceStudy()
        {
            // Formulas that implement FML.IAceFormulaBase supply their own flags. Any other
            // formula gets fixed defaults: not Ace, editable, not internal, and
            // DependOnItemAtIndex set to Int32.MinValue.
            FML.IAceFormulaBase aceStudy = this.m_FormulaBase as FML.IAceFormulaBase;

            if (aceStudy != null)
            {
                IsAceStudy = true;
                IsDependOnMain = aceStudy.IsDependOnMain;
                DependOnItemAtIndex = aceStudy.DependOnItemAtIndex;
                this.IsEditable = aceStudy.IsEditable;
                IsInternal = aceStudy.IsInternal;
            }
            else
            {
                IsAceStudy = false;
                IsDependOnMain = false;
                DependOnItemAtIndex = Int32.MinValue;
                IsEditable = true;
                IsInternal = false;
            }
        }

        /// <summary>
        /// Builds the bracketed parameter list from the current values. Example: params N=14 and
        /// M=3 give "(14,3)", or "(N=14,M=3)" when addParamName is true. Error studies and studies
        /// without parameters give an empty string, so the caller emits the bare name.
        /// </summary>
        private String GetParamsString(Boolean addParamName)
        {
            if (m_IsError || m_Params.Count == 0)
            {
                return String.Empty;
            }

            String studyFullName;
            studyFullName = "(";

            Boolean bFirst = true;

            for (Int32 i = 0; i < m_Params.Count; i++)
            {
                if (!bFirst)
                {
                    studyFullName += ",";
                }

                if (addParamName)
                {
                    studyFullName += m_Params[i].Name + "=" + m_Params[i].Value;
                }
                else
                {
                    studyFullName += m_Params[i].Value;
                }
                bFirst = false;
            }

            studyFullName += ")";
            return studyFullName;
        }        
        #endregion

        #region Public Properties

        public FormulaBase FormulaBase
        {
            get
            {
                return m_FormulaBase;
            }
        }

        /// <summary>
        /// The setter stores the given list object itself, so two studies can end up sharing one
        /// pen list; BaseStudyArea.ReplaceStudyAtIndex does this on purpose.
        /// </summary>
        public Easychart.Finance.PenMapperList Pens
        {
            get
            {
                return m_Pens;
            }
            set
            {
                m_Pens = value;
            }
        }

        public Boolean IsError
        {
            get
            {
                return m_IsError;
            }
        }

        /// <summary>
        /// Error studies get an "Error." prefix here but not in StudyString, so the two differ only
        /// for error studies.
        /// </summary>
        public String Name
        {
            get
            {
                if (this.IsError)
                {
                    return "Error." + m_Name.ToUpper();
                }
                return m_Name.ToUpper();
            }
        }

        /// <summary>
        /// Returns the live list. Assigning a Value through it skips validation, the formula update
        /// and events; BaseStudyArea's duplicate search relies on this.
        /// </summary>
        public List<Easychart.Finance.FormulaParam> Params
        {
            get
            {
                return m_Params;
            }
        }

        /// <summary>
        /// Toggling this adds or removes the '!' suffix in StudyString, which also changes whether
        /// BaseStudyArea treats two studies as equal.
        /// </summary>
        public Boolean ShowInSecondAxisY
        {
            get
            {
                return m_ShowInSecondAxisY;
            }
            set
            {
                if (m_ShowInSecondAxisY == value)
                {
                    return;
                }

                m_ShowInSecondAxisY = value;

                if (!SuspendEvents)
                {
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Hidden studies are left out of BaseStudyArea.StudiesToString but keep their slot in the
        /// pen string.
        /// </summary>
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
                if (!SuspendEvents)
                {
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// An explicit m_Text wins. Otherwise Ace studies show the formula's own Text and other
        /// studies fall back to Name. Setting it to null or empty restores the fallback.
        /// </summary>
        public String Text
        {
            get
            {
                if (String.IsNullOrEmpty(m_Text))
                {
                    if (IsAceStudy)
                    {
                        return (this.m_FormulaBase as FML.IAceFormulaBase).Text;
                    }
                    else
                    {
                        return this.Name;
                    }
                }
                return m_Text;
            }
            set
            {
                if (m_Text == value)
                {
                    return;
                }

                m_Text = value;
                if (!SuspendEvents)
                {
                    OnPropertyChanged();
                }
            }
        }

        public Boolean IsAceStudy { get; private set; }
        public Boolean IsDependOnMain { get; private set; } //if it's depending on the main item
        public Int32 DependOnItemAtIndex { get; private set; }//if it's depending on item at index (for multipackage stydies)
        public Boolean IsEditable { get; private set; }
        public Boolean IsInternal { get; private set; }

        /// <summary>
        /// Compares the already upper-cased Name, so MainStudyName must be upper case for this to
        /// match.
        /// </summary>
        public Boolean IsMain
        {
            get
            {
                return (this.Name == StudiesManager.MainStudyName);
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Non-numeric params are accepted without checks. Numeric values are parsed with the
        /// invariant culture, allowing thousands separators, and the bounds are inclusive. Example:
        /// with min 1 and max 100, "1,000" parses to 1000 and is rejected, while "50" is accepted.
        /// If MinValue or MaxValue fails to parse, every value is rejected. The formula and the
        /// parameter change together, or neither changes.
        /// </summary>
        private Boolean TrySetParamValue(FormulaParam p, String newVal)
        {
            if (p == null)
            {
                return false;
            }

            if (p.ParamType != FormulaParamType.Number)
            {
                m_FormulaBase.SetParam(p.Name, newVal);
                p.Value = newVal;
                return true;
            }
            
            Double val;
            if (!Double.TryParse(newVal, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out val))
            {
                return false;
            }

            Double min, max;
            if (!Double.TryParse(p.MinValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out min) || !Double.TryParse(p.MaxValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out max))
            {
                return false;
            }

            if (val > max || val < min)
            {
                return false;
            }

            m_FormulaBase.SetParam(p.Name, newVal);
            p.Value = newVal;
            return true;
        }

        /// <summary>
        /// Matches names case-sensitively and uses the first match; returns false when no param is
        /// named p or the value is rejected. Without force, setting the same string counts as
        /// success and raises no event. With force, the value is validated again and ValueChanged
        /// is raised even when nothing changed.
        /// </summary>
        private Boolean SetParamValue(String p, String val, Boolean force)
        {
            for (Int32 i = 0; i < m_Params.Count; i++)
            {
                if (m_Params[i].Name == p)
                {
                    if (!force && m_Params[i].Value == val)
                    {
                        return true;
                    }
                    
                    // oldVal must be read before TrySetParamValue overwrites the value, so the
                    // event can report the previous value.
                    String oldVal = m_Params[i].Value;
                    
                    if (!this.TrySetParamValue(m_Params[i], val))
                    {
                        return false;
                    }

                    if (!SuspendEvents)
                    {
                        OnValueChanged(m_Params[i], oldVal);
                    }
                    return true;
                }
            }

            return false;
        }

        public Boolean ForceSetParamValue(String p, String val)
        {
            return SetParamValue(p, val, true);
        }

        public Boolean SetParamValue(String p, String val)
        {
            return SetParamValue(p, val, false);    
        }

        /// <summary>
        /// Behaves like the non-forced name overload, but picks the parameter by position in
        /// Params.
        /// </summary>
        public Boolean SetParamValue(Int32 idx, String val)
        {
            if (idx < m_Params.Count)
            {
                if (m_Params[idx].Value == val)
                {
                    return true;
                }

                String oldVal = m_Params[idx].Value;
          
                if (!this.TrySetParamValue(m_Params[idx], val))
                {
                    return false;
                }

                if (!SuspendEvents)
                {
                    OnValueChanged(m_Params[idx], oldVal);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// An unknown name returns an empty string, which callers cannot tell apart from an empty
        /// value.
        /// </summary>
        public String GetParamValue(String p)
        {
            for (Int32 i = 0; i < m_Params.Count; i++)
            {
                if (m_Params[i].Name == p)
                {
                    return m_Params[i].Value;
                }
            }

            return String.Empty;
        }

        public String GetParamValue(Int32 idx)
        {
            if (idx < m_Params.Count)
            {
                return m_Params[idx].Value;
            }
            return String.Empty;
        }


        /// <summary>
        /// Example: name MA, one param 20, on the second axis gives "MA(20)!". Error studies return
        /// the stored upper-cased input, which already contains any '!'.
        /// </summary>
        public String StudyString()
        {
            if (m_IsError)
            {
                return m_Name;
            }
            
            String StudyFullName = m_Name + this.GetParamsString(false);

            if (ShowInSecondAxisY)
            {
                StudyFullName += "!";
            }

            return StudyFullName;
        }

        /// <summary>
        /// Differs from StudyString by naming each parameter and never adding '!', for example
        /// "MA(N=20)".
        /// </summary>
        public String StudyWithParamString()
        {
            if (m_IsError)
            {
                return m_Name;
            }

            return m_Name + GetParamsString(true);
        }           

        /// <summary>
        /// Null pens become empty slots, so pens red, null, blue serialize as "Red&amp;&amp;Blue".
        /// </summary>
        public String StudyPensString()
        {
            String r = String.Empty;
            String sep = "&";

            for (Int32 i = 0; i < m_Pens.Count; i++)
            {
                String s = String.Empty;
                
                if (m_Pens[i] != null)
                {
                    s = ColorToString(m_Pens[i].Color);
                }

                if (i != 0)
                {
                    r += sep;
                }
                r += s;
            }
            return r;
        }

        /// <summary>
        /// Keeps the number of slots and only nulls each one, so StudyPensString afterwards returns
        /// just the separators.
        /// </summary>
        public void ResetPens()
        {
            for (Int32 i = 0; i < m_Pens.Count; i++)
            {
                m_Pens[i] = null;
            }
        }

        /// <summary>
        /// Null or empty input only clears the existing slots. Otherwise the list is rebuilt with
        /// one slot per '&amp;'-separated segment; empty segments stay null, and any other segment
        /// is parsed with ColorFromString, which throws on an unrecognised color.
        /// </summary>
        public void StringToStudyPens(String s)
        {
            if (String.IsNullOrEmpty(s))
            {
                ResetPens();
                return;
            }
            String[] values = s.Split(new char[] { '&' });
            m_Pens.Clear();
            m_Pens.AddNullValues(values.Length);
            for (Int32 i = 0; i < values.Length && i < m_Pens.Count; i++)
            {
                if (String.IsNullOrEmpty(values[i]))
                {
                    m_Pens[i] = null;
                }
                else
                {
                    Color c = ColorFromString(values[i]);
                    m_Pens[i] = new PenMapper(c);
                }
            }
        }
        #endregion

        #region Static methods
        
        /// <summary>
        /// Created on first use and then shared by every static color helper.
        /// </summary>
        private static ColorConverter m_ColorConverter;
        public static ColorConverter ColorConverter
        {
            get
            {
                if (m_ColorConverter == null)
                {
                    m_ColorConverter = new ColorConverter();
                }
                return m_ColorConverter;
            }
        }
        public static String ColorToString(Color c)
        {
            return ColorConverter.ConvertToInvariantString(c);
        }

        public static Color ColorFromString(String s)
        {
            return (Color)ColorConverter.ConvertFromInvariantString(s);
        }
        /// <summary>
        /// Swallows any converter exception and returns false, leaving c as Color.Empty.
        /// </summary>
        public static Boolean TryParseColorFromString(String s, out Color c)
        {
            c = Color.Empty;

            try
            {
                c = (Color)ColorConverter.ConvertFromInvariantString(s);
                return true;
            }
            catch
            {
                return false;
            }
        }

        
        /// <summary>
        /// Runs the formula over a RandomDataManager series for a fixed symbol, so its output
        /// packages can be inspected without real data. Returns null both when the name resolves to
        /// an error formula and when Run throws.
        /// </summary>
        public static FormulaPackage GetStudyPackagesInfo(String studyName)
        {
            FormulaBase bf = FormulaBase.GetFormulaByName(studyName);

            if (bf.TypeName.ToUpper().IndexOf("ERROR") != -1)
            {
                return null;
            }

            Easychart.Finance.DataProvider.IDataProvider dp = (new Easychart.Finance.DataProvider.RandomDataManager(false, 10))["MSFT"];
            
            try
            {                
                FormulaPackage fp = bf.Run(dp);

                return fp;
            }
            catch
            {
                return null;
            }
            finally
            {
                dp = null;
            }          
        }

        /// <summary>
        /// Returns 0 for unknown or failing studies, and otherwise the number of entries in the
        /// package from a trial run.
        /// </summary>
        public static Int32 GetStudyLinesCount(String studyName)
        {
            FormulaPackage fpkg = GetStudyPackagesInfo(studyName);
            
            if (fpkg == null)
            {
                return 0;
            }
            return fpkg.Count;
        }
        #endregion
    }
}
