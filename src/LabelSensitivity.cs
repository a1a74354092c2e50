/*
 * A label whose text follows its bond item kind. Callers fill TextList, and setting BondItemKind
 * shows the matching text, or an empty string when the kind has no entry.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
    class LabelSensitivity : Label
    {
        private Dictionary<BondItemKind, string> m_TextList;
        private BondItemKind m_BondItemKind = BondItemKind.None;

        public LabelSensitivity()
        {
            m_TextList = new Dictionary<BondItemKind, string>();
        }

        public Dictionary<BondItemKind, string> TextList
        {
            get { return m_TextList; }
        }

        public BondItemKind BondItemKind
        {
            get { return m_BondItemKind; }
            set
            {
                // Unlike the field labels, None gets no special case and is looked up like any
                // other kind.
                if (m_BondItemKind == value) return;
                m_BondItemKind = value;

                string s;

                if (!TextList.TryGetValue(m_BondItemKind, out s))
                    s = string.Empty;

                Text = s;
            }
        }
    }
}
