/*
 * Models a single chart base line as a field of an item, drawn in a given direction with an
 * optional numeric value, and a collection of such lines. The line is restored from its saved
 * ItemSymbol and FieldSymbol strings, which rebuild the Item and Field objects. It is valid only
 * when both objects are set, and it renders its caption from names, a header and a formatted
 * value. The collection rejects duplicate lines and counts lines per Item, so callers can ask
 * whether an item has any line, build a combined caption and clone or compare whole sets.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Linq;

using Aoc;
using Aoc.Core;
using Solvelin.Ace;
using Solvelin.Ace.UI.SuperAnalyst;

namespace Solvelin.Ace.UI
{
    public class BaseLineInfo : IxnelixObjectNoId, ICloneable
    {
        /// <summary>
        /// Cached symbol strings; each getter refreshes its cache from the live object when that
        /// object is set, so the object takes priority over the stored string.
        /// </summary>
        private string m_ItemSymbol;
        private string m_FieldSymbol;
        private string m_FieldHeader;
        /// <summary>
        /// NaN means no value is known yet; GetStringValue then shows "N/a".
        /// </summary>
        private double m_Value = Double.NaN;

        public BaseLineInfo()
        {
        }

        public BaseLineInfo(Field field, Item item, BaseLineDisplay direction)
        {
            Item = item;
            Field = field;
            Direction = direction;
        }

        [Saveable]
        public string ItemSymbol
        {
            get
            {
                if (Item != null)
                {
                    // Keeps the cached string in step with the current Item, so a later SetEmpty
                    // still leaves the last symbol readable.
                    m_ItemSymbol = Item.Symbol;
                }
                return m_ItemSymbol;
            }
            set
            {
                m_ItemSymbol = value;
                // A null or empty symbol keeps the existing Item, which may be null or older; a
                // non-empty one always builds a fresh Item.
                if (!string.IsNullOrEmpty(m_ItemSymbol))
                {
                    Item = new Item(m_ItemSymbol);
                }
            }
        }

        public Item Item { get; set; }

        [Saveable]
        public string FieldSymbol
        {
            get
            {
                if (Field != null)
                {
                    m_FieldSymbol = Field.Symbol;
                }
                return m_FieldSymbol;
            }
            set
            {
                m_FieldSymbol = value;
                // Same rule as ItemSymbol: an empty symbol does not clear Field.
                if (!string.IsNullOrEmpty(m_FieldSymbol))
                {
                    Field = new Field(m_FieldSymbol);
                }
            }
        }

        public Field Field { get; set; }

        [Saveable]
        public BaseLineDisplay Direction { get; set; }

        public double Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public string ItemName { get; set; }

        public string FieldHeader
        {
            get { return m_FieldHeader; }
            set
            {
                m_FieldHeader = value;
                if (!string.IsNullOrEmpty(m_FieldHeader))
                {
                    // Pipe characters are stripped from the header, for example "Yield|%" becomes
                    // "Yield%".
                    m_FieldHeader = m_FieldHeader.Replace("|", "");
                }
            }
        }

        public Formatter Formatter { get; set; }

        public bool IsValid()
        {
            // A line needs both an item and a field; Value is not part of validity.
            return Item != null && Field != null;
        }

        public void SetEmpty()
        {
            Field = null;
            Item = null;
        }

        public string GetStringValue()
        {
            // An invalid line or a NaN value yields the literal text "N/a" instead of a number.
            if (!IsValid() || Double.IsNaN(Value))
            {
                return "N/a";
            }
            return GetFormattedValue(Formatter, Value);
        }

        public string GetCaption()
        {
            if (!IsValid())
            {
                return String.Empty;
            }
            // Falls back to the symbols when no display names are set; for example ItemName "A",
            // Field symbol "F" and value 2.5 give "A: F   2.5", with three spaces before the
            // value.
            return String.Format("{0}: {1}   {2}",
                                    String.IsNullOrEmpty(ItemName) ? Item.Symbol : ItemName,
                                    String.IsNullOrEmpty(FieldHeader) ? Field.Symbol : FieldHeader,
                                    GetStringValue());
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            // Only Field, Item and Direction are copied; Value, ItemName, FieldHeader and
            // Formatter stay at their defaults in the copy.
            return new BaseLineInfo(Field, Item, Direction);
        }

        #endregion

        public override bool Equals(object obj)
        {
            BaseLineInfo bl = obj as BaseLineInfo;
            if (bl == null)
            {
                return false;
            }
            if (Direction != bl.Direction)
            {
                return false;
            }
            bool bValid = IsValid();
            if (bValid != bl.IsValid())
            {
                return false;
            }
            // Two invalid lines with the same direction count as equal whatever partial Field or
            // Item they hold.
            if (!bValid)
            {
                return true;
            }
            return Field.Equals(bl.Field) && Item.Equals(bl.Item);
        }

        public override int GetHashCode()
        {
            // XORs the direction hash with the hashes of whichever of Field and Item are set.
            int hash = Direction.GetHashCode();
            if (Field != null)
            {
                hash ^= Field.GetHashCode();
            }
            if (Item != null)
            {
                hash ^= Item.GetHashCode();
            }
            return hash;
        }

        public static Double ToDouble(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return Double.NaN;
            }
            Double val;
            // Parsing uses the current culture; null, empty or unparsable text gives NaN.
            if (Double.TryParse(s, out val))
            {
                return val;
            }
            return Double.NaN;
        }

        public string GetFormattedValue(Formatter formatter, Double val)
        {
            if (formatter == null)
            {
                // Without a formatter the value shows at most two decimals with no trailing zeros:
                // 3.14159 gives "3.14" and 2 gives "2".
                return string.Format("{0:0.##}", val);
            }
            return formatter.ToString(val, typeof(Double), 20);
        }
    }

    [SaveAsElement]
    public class BaseLineInfoCollection : AceCollection<BaseLineInfo>, ICloneable
    {
        #region Data

        /// <summary>
        /// Maps each Item to the number of extra lines it has: 0 means one line, 1 means two, and
        /// so on.
        /// </summary>
        private System.Collections.Generic.Dictionary<Item, int> m_ItemsCache = new System.Collections.Generic.Dictionary<Item, int>();

        #endregion

        public BaseLineInfoCollection()
        {

        }

        protected override void InsertItem(int index, BaseLineInfo item)
        {
            if (item == null)
            {
                // Null lines are silently dropped, not stored.
                return;
            }
            var i = item.Item;
            bool res = true;
            if (i == null)
            {
                // Lines without an item are not counted.
            }
            else if (!m_ItemsCache.ContainsKey(i))
            {
                m_ItemsCache.Add(i, 0);
            }
            else if (Contains(item))
            {
                res = false;
            }
            else
            {
                m_ItemsCache[i] = m_ItemsCache[i] + 1;
            }
            if (res)
            {
                base.InsertItem(index, item);
            }
        }

        /// <summary>
        /// A count of 0 removes the item, since 0 stands for a single line.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            var bl = this[index];
            int count;
            if (bl.Item != null && m_ItemsCache.TryGetValue(bl.Item, out count))
            {
                if (count <= 0)
                {
                    m_ItemsCache.Remove(bl.Item);
                }
                else
                {
                    m_ItemsCache[bl.Item] = m_ItemsCache[bl.Item] - 1;
                }
            }
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, BaseLineInfo item)
        {
            // Uses the same counting and duplicate rule as InsertItem for the incoming line.
            if (item == null)
            {
                return;
            }
            var i = item.Item;
            bool res = true;
            if (i == null)
            {
                // Lines without an item are not counted.
            }
            else if (!m_ItemsCache.ContainsKey(i))
            {
                m_ItemsCache.Add(i, 0);
            }
            else if (Contains(item))
            {
                res = false;
            }
            else
            {
                m_ItemsCache[i] = m_ItemsCache[i] + 1;
            }
            if (res)
            {
                base.SetItem(index, item);
            }
        }

        protected override void ClearItems()
        {
            // The cache is emptied together with the list so counts cannot outlive their lines.
            m_ItemsCache.Clear();
            base.ClearItems();
        }

        public bool ContainsItem(Item item)
        {
            // Answers from the cache, so the result depends on Item's own equality and hash code.
            return m_ItemsCache.ContainsKey(item);
        }

        public string GetItemsCaption()
        {
            string str = String.Empty;
            int itemsExist = 0;
            string strLineDelimiter = string.Format("\n");
            // Walks from the last line to the first, so the most recently added lines appear
            // first; lines with empty captions are skipped and not counted.
            for (int i = Count - 1; i >= 0; i--)
            {
                // After ten captions, one more remaining line appends a "..." line and stops, so
                // 12 valid lines show the last ten followed by "...".
                if (itemsExist >= 10)
                {
                    str += strLineDelimiter + "...";
                    break;
                }
                string s = this[i].GetCaption();
                if (!String.IsNullOrEmpty(s))
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        str += strLineDelimiter;
                    }
                    str += s;
                    itemsExist++;
                }
            }
            return str;
        }

        #region ICloneable Members

        public object Clone()
        {
            BaseLineInfoCollection bl = new BaseLineInfoCollection();
            for (int i = 0; i < Count; i++)
            {
                // Copies are added through Add, so InsertItem rebuilds the cache for the new
                // collection.
                bl.Add((BaseLineInfo)(this[i].Clone()));
            }
            return bl;
        }

        #endregion

        public override bool Equals(object obj)
        {
            BaseLineInfoCollection bl = obj as BaseLineInfoCollection;
            if (bl == null || this.Count != bl.Count)
            {
                return false;
            }
            for (int i = 0; i < Count; i++)
            {
                // Order matters: the same lines in a different order are not equal.
                if (!this[i].Equals(bl[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 0;
            for (int i = 0; i < Count; i++)
            {
                // XOR makes the hash independent of order, so collections that Equals accepts
                // always get the same value.
                hash ^= this[i].GetHashCode();
            }
            return hash;
        }
    }
}
