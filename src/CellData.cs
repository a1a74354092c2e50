using System;
using Aoc;
using Aoc.Core;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Represents a single cell in a quote table.
    /// </summary>
    public class CellData
    {
        DateTime m_LastUpdate;

        public CellData()
        {
            // MinValue keeps IsRecentlyUpdated false for any realistic window until LastUpdate is
            // set.
            m_LastUpdate = DateTime.MinValue;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="cd">Data to copy from</param>
        public CellData(CellData cd)
        {
            Item = cd.Item;
            Column = cd.Column;
            Value = cd.Value;
            Stance = cd.Stance;
            LastUpdate = cd.LastUpdate;
        }

        /// <summary>
        /// The item of this cell.
        /// </summary>
        public Item Item { get; set; }

        /// <summary>
        /// Identifies the column of this cell.
        /// </summary>
        public FieldInfo Column { get; set; }

        /// <summary>
        /// The data shown in this cell.
        /// </summary>
        public virtual string Value { get; set; }

        /// <summary>
        /// Cell stance
        /// </summary>
        public StanceValue Stance { get; set; }

        /// <summary>
        /// Get the LastUpdate time.
        /// Related to IsRecentlyUpdated().
        /// </summary>
        public DateTime LastUpdate
        {
            get
            {
                return m_LastUpdate;
            }
            internal set
            {
                m_LastUpdate = value;
            }
        }

        public bool RecentlyUpdated { get; set; }

        #region Methods

        internal bool IsRecentlyUpdated(double htime)
        {
            // htime is in seconds. For example, a last update 2.5 s ago gives true with htime 3
            // and false with htime 2.
            return ((DateTime.Now - m_LastUpdate).TotalSeconds < htime);
        }

        /// <summary>
        /// Implements comparison by value.
        /// No super precise due to double->string encoding.
        /// </summary>
        public override bool Equals(object obj)
        {
            CellData o = obj as CellData;
            if (o == null) return false;
            // Compares update time, the RecentlyUpdated flag, item, column and displayed value,
            // with nulls equal only to nulls.
            if (this.m_LastUpdate != o.m_LastUpdate) return false;
            if (this.RecentlyUpdated != o.RecentlyUpdated) return false;
            if (this.Item == null)
            {
                if (o.Item != null) return false;
            }
            else if (!this.Item.Equals(o.Item)) return false;
            if (this.Column == null)
            {
                if (o.Column != null) return false;
            }
            else if (!this.Column.Equals(o.Column)) return false;
            if (this.Value == null)
            {
                if (o.Value != null) return false;
            }
            else if (!this.Value.Equals(o.Value)) return false;
            return true;
        }

        public override string ToString()
        {
            if (Item == null)
                return "";
            // Header rows show the item's own text, whatever Value holds.
            if (Item is ItemHeader)
                return Item.ToString();

            string s = string.Empty;
            if (Value != null)
            {
                s = Value;
            }
            // Hide these technical messages.
            //  1) Column empty, Server row - no fields at all!
            //  2) Quote data missing for a predefined product.
            //  3) Quote data missing for a book entry not yet initialized.
            //  e.g. "^\s*!\w+!"
            if (s == (rx)@"^\s*!\w+!" || s == "NaN")
                return string.Empty;
            return s;
        }

        #endregion
    }

    /// <summary>
    /// CellData that displays a link.
    /// Link is embedded in the cell.
    /// </summary>
    public class LinkCellData : CellData
    {
        public string Url;
        public string Text;

        public LinkCellData() : base() { }
        public LinkCellData(CellData cd) : base(cd) { }

        public override string Value
        {
            // Shows Text, or the URL when Text is null or empty; assigning Value sets only Text.
            get { return string.IsNullOrEmpty(Text) ? Url : Text; }
            set { Text = value; }
        }

        /// <summary>
        /// Implements comparison by value.
        /// </summary>
        public override bool Equals(object obj)
        {
            LinkCellData o = obj as LinkCellData;
            if (o == null) return false;
            // URL and text must match before the base comparison, whose Value check here derives
            // from them.
            if (this.Url != o.Url || this.Text != o.Text) return false;
            return base.Equals(obj);
        }

        /// <summary>
        /// Interprets a string and tries to extract a valid URL.
        /// Used for QUOTE_LOH_NAME.
        /// </summary>
        public static bool TryParseLink(string s, out string text, out string url)
        {
            // Returns false only for null, empty or core-error input; any other string yields a
            // link.
            text = url = null;
            if (string.IsNullOrEmpty(s)) return false;
            if (CoreResult.IsCoreError(s)) return false;

            // The checks run in order, so a string with an explicit scheme is used unchanged
            // before the bare host pattern is tried.
            if (s == (rx)(rx_i)@"^(https?|ftp|file)://")
            {
                url = s;
                return true;
            }
            if (s == (rx)(rx_i)@"^[a-z][a-z0-9\.]*\.[a-z]{2,3}(\.[a-z]{2,3})?(/|$)")
            {
                text = s;
                if (s != (rx)(rx_i)@"^www\.")
                    s = "www." + s;
                url = "http://" + s;
                return true;
            }

            // for backwards compatability
            if (s == (rx)@"^\s*<a\s+href=""([^""]+)"">(.*?)</a>\s*$")
            {
                url = rx.D1;
                text = rx.D2;
                return true;
            }

            // Any other text becomes a web search for that text, URL-encoded as the query.
            url = "http://www.google.com/search?q=" + System.Web.HttpUtility.UrlEncode(s);
            text = s;
            return true;
        }
    }
}
