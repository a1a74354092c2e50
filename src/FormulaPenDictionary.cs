/*
 * Stores, per study name, the color of each pen slot in a saveable form, and converts it to the
 * chart library's pen types. Keys are study names upper-cased by the `BaseStudy` overloads. A null
 * pen is stored as `Color.Empty` and turned back into a null entry, so slot positions are kept.
 * Example: study "rsi" with pens [Red, null] is stored as "RSI" → [Red, Empty] and returned as
 * [`PenMapper`(Red), null].
 */
using System;
using System.Collections.Generic;
using Easychart.Finance;
using System.Drawing;
namespace Solvelin.Ace.UI
{
    [Serializable]
    [Solvelin.Ace.SaveAsElementAttribute()]
    public class FormulaPenDictionary : SaveableDictionary<string, ColorAceList>
    {
        public FormulaPenDictionary()
            : base()
        {
            
        }

        public FormulaColorDictionary ToEasyChartColorDictionary()
        {
            FormulaColorDictionary retVal = new FormulaColorDictionary();
            PenMapperList pnl;
            foreach(string s in this.Keys)
            {

                // Keys whose list is null give null here and are left out of the result.
                pnl = this.GetStudyNamePens(s);
                if (pnl != null)
                {
                    retVal.Add(s, pnl);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Uses `studyName` exactly as given; unlike the `BaseStudy` overloads it does not
        /// upper-case it.
        /// </summary>
        public PenMapperList GetStudyNamePens(string studyName)
        {            
            ColorAceList colors;
            if (this.TryGetValue(studyName, out colors) == false || colors == null) 
                return null;
            PenMapperList retVal =  new PenMapperList();
            for (int i = 0; i < colors.Count; i++)            
            {
                Color col = colors[i].Color;
                // An empty color marks a slot that had no pen, so null is added to keep later pens
                // at their indexes.
                if(col == Color.Empty)
                    retVal.Add(null);
                else
                    retVal.Add(new PenMapper(col));
            }
            return retVal;
        }
        

        public void AddStudyPens(BaseStudy bs, bool force)
        {
            if (bs == null) 
                return; 
            string key = bs.Name.ToUpper();

            bool keyExists = this.ContainsKey(key);
            // An existing entry is kept unless `force` is set; `TryAddStudyPens` never forces.
            if (keyExists && force == false)
                return;
            if (keyExists)
            {                
                this.Remove(key);
            }
            ColorAceList colors = new ColorAceList();
            for (int i = 0; i < bs.Pens.Count; i++)
            {
                PenMapper mpr = bs.Pens[i];
                SavableColor sc = new SavableColor();
                // A null pen leaves the color as `Color.Empty`.
                if (mpr != null)
                {
                    sc.Color = mpr.Color;
                }
                colors.Add(sc);
            }
            this.Add(key, colors);
        }
        public void TryAddStudyPens(BaseStudy bs)
        {
            AddStudyPens(bs, false);
        }

        public PenMapperList GetStudyPens(BaseStudy bs)
        {
            if (bs == null)
                return null; 
            return GetStudyNamePens(bs.Name.ToUpper());
        }

        #region ICloneable Members

        public override object Clone()
        {
            FormulaPenDictionary retVal = new FormulaPenDictionary();
            ColorAceList aceList;
            foreach (string s in this.Keys)
            {

                aceList = this[s];
                // Each list is cloned so the copy's colors can change independently; null lists
                // stay null.
                if (aceList != null)
                    aceList = aceList.Clone() as ColorAceList;
                retVal.Add(s,aceList );
            }
            return retVal;
        }

        #endregion
    }
}
