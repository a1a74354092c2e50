/*
 * Does the same kind-to-field selection as LabelResultSensitivity, but on an LTRTLabel and with
 * FieldInfo entries. Setting BondItemKind assigns the matching FieldInfo to the inherited Field
 * property, or null for None or a missing key.
 */
using Aoc.Core;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
    class RTLabeltSensitivity : LTRTLabel
    {
        private Dictionary<BondItemKind, FieldInfo> m_FieldsList;
        private BondItemKind m_BondItemKind = BondItemKind.None;

        public RTLabeltSensitivity()
        {
            m_FieldsList = new Dictionary<BondItemKind, FieldInfo>();

            // Setting RightToLeft to No explicitly overrides whatever the label would otherwise
            // inherit from its parent.
            RightToLeft = RightToLeft.No;
        }

        public Dictionary<BondItemKind, FieldInfo> FieldsList
        {
            get { return m_FieldsList; }
        }

        public BondItemKind BondItemKind
        {
            get { return m_BondItemKind; }
            set
            {
                // Setting the current kind again leaves Field untouched, even if FieldsList has
                // changed since the kind was last set.
                if (m_BondItemKind == value) return;
                m_BondItemKind = value;

                if (m_BondItemKind == BondItemKind.None)
                {
                    this.Field = null;
                    return;
                }

                FieldInfo f;

                if (!FieldsList.TryGetValue(m_BondItemKind, out f))
                    f = null;

                Field = f;
            }
        }
    }
}
