/*
 * `ColorAceList` is a saveable list of `SavableColor` items whose `Clone` copies each item,
 * keeping null items as null. `SavableColor` wraps one `Color`, marked saveable and `Color.Empty`
 * by default. The pen dictionary treats `Color.Empty` as "no pen".
 */
using System;
using System.Drawing;

namespace Solvelin.Ace.UI
{
    [Serializable]
    [Solvelin.Ace.SaveAsElementAttribute()]
    public class ColorAceList : AceList<SavableColor>
    {
        public ColorAceList() 
            : base()
        {
        }

        #region ICloneable Members

        public override object Clone()
        {
            ColorAceList retVal = new ColorAceList();
            for (int i = 0; i < this.Count; i++)
            {
                SavableColor item = this[i];
                if (item != null)
                {
                    // Each item is copied so edits to the clone do not reach the original.
                    item = item.Clone() as SavableColor;
                }
                retVal.Add(item);
            }
            return retVal;
        }

        #endregion
    }
    [Serializable]
    public class SavableColor : MziObjectNoId
    {
        private Color m_Color = Color.Empty;

        public SavableColor() 
        {
            this.m_Color = Color.Empty;
        }
        public SavableColor(Color c)
        {
            this.m_Color = c;
        }

        [Solvelin.Ace.SaveableAttribute()]
        public Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        static public Color Parse(string s)
        {
            
            // Resolves by color name only, such as "Red"; hex or ARGB text is not parsed here.
            return Color.FromName(s);
        }

        public override object Clone()
        {
            return new SavableColor(this.Color);
        }

       

    }
}
