/*
 * A label that holds a Field chosen by bond item kind. Callers fill FieldsList first; setting
 * BondItemKind then picks the matching Field, or null when the kind is None or has no entry.
 */
using Aoc.Core;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
    class LabelResultSensitivity : Label
    {
        private Field m_Field;

        /// <summary>
        /// Callers fill this through the getter; the dictionary itself cannot be replaced.
        /// </summary>
        private Dictionary<BondItemKind, Field> m_FieldsList;
        private BondItemKind m_BondItemKind = BondItemKind.None;

        public LabelResultSensitivity()
        {
            m_FieldsList = new Dictionary<BondItemKind, Field>();            
        }

        public Field Field
        {
            get { return this.m_Field; }
            set { this.m_Field = value; }
        }

        public Dictionary<BondItemKind, Field> FieldsList
        {
            get { return m_FieldsList; }
        }

        public BondItemKind BondItemKind
        {
            get { return m_BondItemKind; }
            set
            {
                // Setting the current kind again does nothing, so a Field assigned directly stays
                // until the kind really changes.
                if (m_BondItemKind == value) return;
                m_BondItemKind = value;

                if (m_BondItemKind == BondItemKind.None)
                {
                    this.Field = null;
                    return;
                }

                Field f;

                if (!FieldsList.TryGetValue(m_BondItemKind, out f))
                    f = null;

                Field = f;
            }
        }
    }
}
