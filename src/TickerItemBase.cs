/*
 * Models the entries of a scrolling ticker: text messages and per-instrument quote items, kept in
 * a capped list that gives each added entry an increasing id. TickerList adds entries under a lock
 * on itself. When the list is full it trims or merges duplicate quotes, and it can replace an
 * existing quote for the same instrument in place. Readers ask for entries at or above an id, and
 * GetListFrom returns them while emptying the list. TickerItem keeps string values and stances
 * keyed by field name. BarDispElement wraps a TickerItem with float placement for drawing and lets
 * its width only grow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Solvelin.Ace.UI {
    /// <summary>
    /// Shared base for ticker entries; TickerList assigns Id from its own counter and sets UpdTime
    /// for quote items.
    /// </summary>
    public class TickerItemBase {
        public TickerItemBase() { }

        private Point m_Location;
        private Size m_Size;
        private int m_Id;
        private DateTime m_UpdTime;

        public virtual Point Location {
            get { return m_Location; }
            set { m_Location = value; }
        }

        public virtual Size Size {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public int Id {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public DateTime UpdTime {
            get { return m_UpdTime; }
            set { m_UpdTime = value; }
        }
    }

    public class TextTickerItem : TickerItemBase {
        private string m_From;
        private string m_Title;
        private string m_Description;
        private AceMessage m_Message;

        public TextTickerItem(string from, string title, string descr, AceMessage msg) {
            // The received time is read first because the From text built below embeds it.
            UpdTime = msg.Received;
            m_Message = msg;

            title = title == null ? string.Empty : title;
            from = from == null ? string.Empty : from;

            // From becomes a space-padded "day.month.year hours:minutes:seconds" stamp, three
            // spaces, then the sender.
            m_From = string.Format(" {0}   {1} ", UpdTime.ToString("dd.MM.yyyy HH:mm:ss"), from);
            m_Title = " " + title + " ";
            m_Description = descr;

            if (m_From == null) m_From = "???";
            if (m_Title == null) m_Title = "Without title";
        }

        public string From { get { return m_From; } }

        public string Title { get { return m_Title; } }

        public AceMessage AceMessage { get { return m_Message; } }

        /// <summary>
        /// Only From and Title are compared, so two messages with the same sender and title
        /// received in the same second count as equal. AddTextItem relies on this through Contains
        /// to drop such repeats.
        /// </summary>
        public override bool Equals(object obj) {
            TextTickerItem ti = obj as TextTickerItem;
            if (ti == null)
                return false;
            if (this.From == ti.From && this.Title == ti.Title)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Quote entry for one Aoc.Core.Item whose fields arrive as strings keyed by field name.
    /// </summary>
    public class TickerItem : TickerItemBase {
        private Aoc.Core.Item m_Item;
        private Dictionary<string, string> m_Values;
        private Dictionary<string, string> m_Stances;

        public TickerItem(Aoc.Core.Item item) {
            m_Values = new Dictionary<string, string>();
            m_Item = item;
            m_Stances = new Dictionary<string, string>();
        }

        public Aoc.Core.Item Item {
            get { return m_Item; }
        }

        public Dictionary<string, string> Values {
            get { return m_Values; }
            set { m_Values = value; }
        }

        public Dictionary<string, string> Stances {
            get { return m_Stances; }
            set { m_Stances = value; }
        }

        private string m_Name = string.Empty;
        /// <summary>
        /// Reads the "name" value into the cached m_Name and falls back to Item.Symbol when that is
        /// null or empty. An earlier cached name survives if "name" is absent.
        /// </summary>
        public string Name {
            get {
                lock (m_Values) {
                    string vf;
                    vf = "name";

                    if (m_Values.ContainsKey(vf))
                        m_Name = m_Values[vf];
                    if (string.IsNullOrEmpty(m_Name))
                        m_Name = m_Item.Symbol;
                }
                return m_Name;
            }
        }

        /// <summary>
        /// Returns null when the field was never set. A field set to null reads as UpdTime in
        /// HH:mm:ss for the two time fields, and as "N/A" for any other.
        /// </summary>
        public string Value(string f) {
            lock (m_Values) {
                if (!m_Values.ContainsKey(f))
                    return null;
                string s = m_Values[f];
                if (s == null) {
                    if (f == "lasttradetime" || f == "updatetime")
                        return UpdTime.ToString("HH:mm:ss");
                    else return "N/A";
                }
                return s;
            }
        }

        /// <summary>
        /// Unlike values, stances are read and written without a lock; a missing field reads as
        /// "None".
        /// </summary>
        public string Stance(string f) {
            string s;
            if (!m_Stances.TryGetValue(f, out s))
                s = "None";
            return s;
        }

        public void SetValue(string f, string v) {
            lock (m_Values) {
                m_Values[f] = v;
            }
        }

        public void SetStance(string f, string s) {
            m_Stances[f] = s;
        }

        /// <summary>
        /// Copies every value of the other item over this one's and keeps fields it lacks. A stance
        /// is copied only for a field that also has a value in the other item.
        /// </summary>
        internal void UpdateFrom(TickerItem from) {
            foreach (string vf in from.Values.Keys) {
                this.SetValue(vf, from.Values[vf]);
                if (from.Stances.ContainsKey(vf))
                    this.SetStance(vf, from.Stances[vf]);
            }
        }
    }

    /// <summary>
    /// The list object itself is the lock used by every locking member below.
    /// </summary>
    public class TickerList : List<TickerItemBase> {
        /// <summary>
        /// Static, so the cap is shared by all TickerList instances.
        /// </summary>
        private static int m_MaxItems = 25;
        private int m_CurrentItemId = 0;

        public static int MaxItems {
            get { return TickerList.m_MaxItems; }
            set { TickerList.m_MaxItems = value; }
        }

        /// <summary>
        /// Highest Id present, or 0 for an empty list.
        /// </summary>
        internal int LastItemId {
            get {
                int id = 0;
                lock (this) {
                    foreach (TickerItemBase v in this) {
                        if (id < v.Id)
                            id = v.Id;
                    }
                }
                return id;
            }
        }

        /// <summary>
        /// When true, AddTickerItem overwrites an existing entry for the same instrument instead of
        /// appending.
        /// </summary>
        internal bool ReplaceExistingItems { get; set; }

        #region Delete

        public void DeleteItem(Aoc.Core.Item item) {
            // Matches are collected first and removed afterwards, because removing inside the
            // foreach would invalidate the enumerator.
            List<TickerItem> lTi = new List<TickerItem>();

            TickerItem ti;
            lock (this) {
                foreach (TickerItemBase ed in this) {
                    ti = ed as TickerItem;
                    if (ti != null && ti.Item.Equals(item))
                        lTi.Add(ti);
                }

                foreach (TickerItem iti in lTi)
                    this.Remove(iti);
            }
        }

        #endregion

        /// <summary>
        /// Takes no lock itself; it is reached only through CompactList inside AddTickerItem's
        /// lock. Later duplicates are merged into the first match, which also takes their Id and
        /// UpdTime. For example, entries with ids 3 and 9 for one instrument leave the first entry
        /// holding the merged data with id 9.
        /// </summary>
        private TickerItem GetTickerItem(Aoc.Core.Item item) {
            TickerItem result = null;
            TickerItem ti;

            foreach (TickerItemBase ed in this) {
                ti = ed as TickerItem;
                if (ti != null && ti.Item != null && ti.Item.Equals(item)) {
                    if (result == null)
                        result = ti;
                    else {
                        result.UpdateFrom(ti);
                        result.Id = ti.Id;
                        result.UpdTime = ti.UpdTime;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the list as all non-quote entries in their original order, followed by one
        /// merged quote per distinct instrument in first-seen order. Text entries therefore move
        /// ahead of quotes. It does nothing when no instrument repeats.
        /// </summary>
        private void CompactList() {
            List<Aoc.Core.Item> lTi = new List<Aoc.Core.Item>();
            List<TickerItemBase> ln = new List<TickerItemBase>();
            bool needed = false;

            TickerItem ti;
            foreach (TickerItemBase ed in this) {
                ti = ed as TickerItem;
                if (ti == null) {
                    ln.Add(ed);
                    continue;
                }
                if (!lTi.Contains(ti.Item))
                    lTi.Add(ti.Item);
                else needed = true;
            }

            if (!needed)
                return;

            TickerItem tti;
            foreach (Aoc.Core.Item ti0 in lTi) {
                tti = this.GetTickerItem(ti0);
                // GetTickerItem skips entries whose Item is null, so a null instrument finds no
                // match here and is logged.
                if (tti == null) {
                    Aoc.Logger.WriteError("Cant add item to Ticker. Item={0}", ti0 != null ? ti0.FullSymbol : "null");
                    if (System.Diagnostics.Debugger.IsAttached)
                        System.Diagnostics.Debugger.Break();
                }
                ln.Add(tti);
            }

            // The list is cleared and refilled in one pass under the caller's lock.
            this.Clear();

            foreach (TickerItemBase ed in ln)
                this.Add(ed);
        }

        internal void AddTextItem(TextTickerItem it) {
            lock (this) {
                // A repeat by TextTickerItem.Equals is ignored and consumes no id.
                if (this.Contains(it))
                    return;

                // At the cap the entry at index 0 is dropped whatever its type, keeping the count
                // at MaxItems.
                if (this.Count >= TickerList.MaxItems)
                    this.RemoveAt(0);

                it.Id = m_CurrentItemId++;
                this.Add(it);
            }
        }

        internal void AddTickerItem(TickerItem it) {
            lock (this) {
                if (this.ReplaceExistingItems) {
                    TickerItem ti;
                    for (int n = 0; n < this.Count; ++n) {
                        ti = (this[n] as TickerItem);
                        // A replacement keeps the old Id and position and gets a fresh time. A
                        // reader that has already asked for ids above the old one will not receive
                        // it again.
                        if (ti != null && ti.Item != null && ti.Item.Equals(it.Item)) {
                            it.Id = ti.Id;
                            it.UpdTime = DateTime.Now;
                            this[n] = it;
                            return;
                        }
                    }
                }
                // Merging duplicate quotes may free slots before anything is evicted.
                if (this.Count >= TickerList.MaxItems)
                    this.CompactList();

                // If the list is still full, the first quote in list order is removed. When the
                // list holds only text entries, nothing is removed and the list grows past the
                // cap.
                if (this.Count >= TickerList.MaxItems) {
                    TickerItem ti;
                    for (int n = 0; n < this.Count; ++n) {
                        ti = (this[n] as TickerItem);
                        if (ti != null) {
                            this.RemoveAt(n);
                            break;
                        }
                    }
                }

                // Ids start at 0 and rise by one for every entry added, text or quote.
                it.Id = m_CurrentItemId++;
                it.UpdTime = DateTime.Now;
                this.Add(it);
            }
        }

        /// <summary>Возвращает кол-во элементов начиная со указанного Id</summary>
        internal int GetCountFrom(int id) {
            int count = 0;
            lock (this) {
                foreach (TickerItemBase el in this) {
                    // For example, ids 4, 5 and 7 with id 5 give a count of 2.
                    if (el.Id >= id)
                        count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the age of the first entry in list order whose Id is at least id, which need not
        /// be the smallest such id. Returns zero when there is none.
        /// </summary>
        internal TimeSpan GetDelayFrom(int id) {
            lock (this) {
                foreach (TickerItemBase el in this) {
                    if (el.Id >= id)
                        return DateTime.Now - el.UpdTime;
                }
            }
            return TimeSpan.FromTicks(0);
        }

        internal List<TickerItemBase> GetListFrom(int id) {
            List<TickerItemBase> result = new List<TickerItemBase>();

            lock (this) {
                foreach (TickerItemBase el in this) {
                    if (el.Id >= id)
                        result.Add(el);
                }
                // The whole list is emptied, including entries below id, which are discarded
                // rather than returned.
                this.Clear();
            }
            return result;
        }

        /// <summary>
        /// Removes every quote entry and keeps text messages.
        /// </summary>
        internal void ClearTickerItems() {
            List<TickerItemBase> ls = new List<TickerItemBase>();
            lock (this) {
                foreach (TickerItemBase el in this) {
                    if (el is TickerItem)
                        ls.Add(el);
                }
                foreach (TickerItemBase el in ls) {
                    this.Remove(el);
                }
            }
        }

        /// <summary>
        /// The delay is in seconds and applies only to quote entries; an entry is dropped when its
        /// age strictly exceeds it. With delay 30, an entry updated 31 seconds ago is removed and
        /// one updated 20 seconds ago stays.
        /// </summary>
        internal void DeleteDelayedItems(int delay) {
            List<TickerItemBase> ls = new List<TickerItemBase>();
            DateTime d = DateTime.Now;
            lock (this) {
                foreach (TickerItemBase el in this) {
                    if (el is TickerItem) {
                        if ((d - el.UpdTime).TotalSeconds > delay)
                            ls.Add(el);
                    }
                }
                foreach (TickerItemBase el in ls) {
                    this.Remove(el);
                }
            }
        }
    }

    internal class BarDispElement {
        private TickerItem m_TickerItem;
        private PointF m_Location = new PointF(0f, 0f);
        private SizeF m_Size = new SizeF(0f, 0f);
        /// <summary>
        /// Starts true so a newly created element is treated as changed.
        /// </summary>
        private bool m_Changed = true;

        internal BarDispElement(TickerItem item) {
            m_TickerItem = item;
        }

        internal TickerItem TickerItem {
            get { return m_TickerItem; }
        }

        public PointF Location {
            get { return m_Location; }
            set { m_Location = value; }
        }

        /// <summary>
        /// The size only grows: a value whose width is not larger is ignored completely, height
        /// included. From 80×12, setting 60×20 leaves 80×12.
        /// </summary>
        public SizeF Size {
            get { return m_Size; }
            set {
                if (m_Size.Width >= value.Width)
                    return;
                m_Size = value;
            }
        }

        /// <summary>
        /// The location is truncated and the size rounded up. Location (10.7, 3.2) with size (40.1,
        /// 12) gives the rectangle 10, 3, 41, 12.
        /// </summary>
        public Rectangle Bounds {
            get {
                Rectangle rc = new Rectangle((int)m_Location.X, (int)m_Location.Y,
                    (int)System.Math.Ceiling(m_Size.Width), (int)System.Math.Ceiling(m_Size.Height));
                return rc;
            }
        }

        /// <summary>
        /// The offsets are subtracted, so a positive dx moves the element left and a positive dy
        /// moves it up.
        /// </summary>
        public void Offset(int dx, int dy) {
            m_Location.X -= dx;
            m_Location.Y -= dy;
        }

        public bool Changed {
            get { return m_Changed; }
            set { m_Changed = value; }
        }
    }
}
