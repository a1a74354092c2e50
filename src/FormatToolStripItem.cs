/*
 * Presents a drop-down of display formats for the selected column of a FastGrid, checks the entry
 * matching that column's current format, and writes a clicked format back to the column. When the
 * grid's selected column changes, the button is enabled or disabled and its menu is rebuilt from
 * the formats on offer, the field-level format and the column's own format. A click stores a new
 * Formatter on the column, asks the grid's cluster for a new id, and rebuilds the menu. Grid
 * property changes only re-sync the check marks and the button text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using FieldInfo = Aoc.Core.FieldInfo;

namespace Solvelin.Ace.UI
{
    public class FormatToolStripItem : ToolStripDropDownButton
    {
        /// <summary>
        /// Never null once the constructor returns, until Dispose clears it.
        /// </summary>
        private FastGrid m_Grid;

        public FormatToolStripItem(IMziControl c, PropertyInfo pi)
        {
            m_Grid = c as FastGrid;
            // Only a FastGrid is accepted, because the code below relies on its SelectedColumn,
            // SelectedColumnChanged and Cluster members.
            if (m_Grid == null)
            {
                throw new AceException("Format toolstrip: Control must be of type FastGrid");
            }
            DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            AutoSize = true;
            // Stays disabled until the first SelectedColumnChanged decides whether the selected
            // column can be formatted.
            Enabled = false;
            m_Grid.PropertyChanged += m_MziControl_PropertyChanged;
            m_Grid.SelectedColumnChanged += HandleGridSelectedColumnChanged;
            DropDownItemClicked += FormatToolStripItem_DropDownItemClicked;
            DropDownOpening += FormatToolStripItem_DropDownOpening;
            // The menu is still empty here, so this can only set the button text from an existing
            // column formatter.
            SetFromFormat();
        }

        private void SetToolStripItems(FieldInfo column)
        {
            // The menu is rebuilt from scratch on every call, so entries from the previous column
            // never carry over.
            DropDownItems.Clear();
            if (column == null)
            {
                return;
            }
            Type t = column.DataType;
            // String or untyped columns get a menu only when their current format passes
            // Formatter.IsExt; then a null type is passed on to ask for the formats that fit no
            // particular type.
            if (t == null || t == typeof(string))
            {
                if (column.Formatter == null || !Formatter.IsExt(column.Formatter.FormatString))
                {
                    return;
                }
                t = null;
            }
            // add basic formats first
            IEnumerable<FormatItem> items = FormatsManager.GetAvailableFormats(t);
            // Reads the field-level FieldInfo for the same symbol (empty second argument), whose
            // format can differ from this column's own.
            FieldInfo global = CoreClient.Instance.GetFieldInfo(column.FullSymbol, "");
            // found: the field-level format matches a standard entry. selected: the column's
            // format matches one, and that entry is checked.
            bool found = false;
            bool selected = false;
            foreach (FormatItem fi in items)
            {
                ToolStripMenuItem mi = CreateMenuItem();
                mi.Text = fi.Caption;
                mi.Tag = fi.Format;
                if (fi.Format != fi.Caption)
                {
                    mi.ToolTipText = fi.Format;
                }
                if (global != null && global.Formatter != null && global.Formatter.FormatString == fi.Format)
                {
                    found = true;
                }
                if (column != null && column.Formatter != null
                    && column.Formatter.FormatString == fi.Format)
                {
                    selected = true;
                    mi.Checked = true;
                }
                DropDownItems.Add(mi);
            }
            // if header formatter is custom
            // add a custom format menu item for it
            if (global != null && global.Formatter != null && !String.IsNullOrEmpty(global.Formatter.FormatString) && !found)
            {
                ToolStripMenuItem mi = CreateMenuItem();
                string txt = global.Formatter.FormatString;
                mi.Tag = txt;
                mi.Text = GetFormatCaption(txt);
                if (mi.Text != txt)
                {
                    mi.ToolTipText = txt;
                }
                if (column != null && column.Formatter != null && !selected && column.Formatter.FormatString == txt)
                {
                    mi.Checked = true;
                }
                DropDownItems.Add(mi);
            }
            // if column formatter is custom
            // add a custom format item for it
            if (column != null && column.Formatter != null && !String.IsNullOrEmpty(column.Formatter.FormatString) && !selected && (global == null || global.Formatter == null || column.Formatter.FormatString != global.Formatter.FormatString))
            {
                ToolStripMenuItem mi = CreateMenuItem();
                string txt = column.Formatter.FormatString;
                mi.Tag = txt;
                mi.Text = GetFormatCaption(txt);
                if (mi.Text != txt)
                {
                    mi.ToolTipText = txt;
                }
                mi.Checked = true;
                DropDownItems.Add(mi);
            }
            // Link formatters get no Advanced entry, so the custom-format dialog cannot be opened
            // for them.
            if (column == null || column.Formatter == null || !column.Formatter.IsLink)
            {
                // add advanced dialog invocation item
                ToolStripMenuItem mi = CreateMenuItem();
                mi.Text = "...מתקדם";
                // The click handler recognises this tag and opens the custom-format dialog instead
                // of applying the tag as a format.
                mi.Tag = "Advanced";
                DropDownItems.Add(mi);
            }
            if (column.Formatter == null)
            {
                Text = "פורמט";
            }
            else
            {
                Text = GetFormatCaption(FormatsManager.GetFormatCaption(column.Formatter.FormatString));
            }
        }

        /// <summary>
        /// Copies the button's colours and font so the drop-down entries look like the button.
        /// </summary>
        private ToolStripMenuItem CreateMenuItem()
        {
            ToolStripMenuItem mi = new ToolStripMenuItem();
            mi.ForeColor = ForeColor;
            mi.BackColor = BackColor;
            mi.Font = Font;
            return mi;
        }

        private void HandleGridSelectedColumnChanged(object sender, EventArgs e)
        {
            // Uses the same rule as SetToolStripItems: any non-string column qualifies, and a
            // string column qualifies only with an IsExt format.
            Enabled = m_Grid.SelectedColumn != null && (m_Grid.SelectedColumn.DataType != typeof(string)
                || (m_Grid.SelectedColumn.Formatter != null && m_Grid.SelectedColumn.Formatter.FormatString != null && Formatter.IsExt(m_Grid.SelectedColumn.Formatter.FormatString)));
            SetToolStripItems(m_Grid.SelectedColumn);
        }

        private void FormatToolStripItem_DropDownOpening(object sender, EventArgs e)
        {
        }

        private void FormatToolStripItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Every entry carries its format string, or "Advanced", in Tag.
            string txt = e.ClickedItem.Tag as string;
            if (txt == null)
            {
                Logger.WriteError("unexpected null format tag in format toolstrip item {0}", e.ClickedItem.Text);
                return;
            }
            if (txt == "Advanced")
            {
                FieldInfo cf = m_Grid.SelectedColumn;
                if (cf == null)
                {
                    Logger.WriteError("format toolstrip item {0} clicked - but no column to set?", e.ClickedItem.Text);
                    return;
                }
                else
                {
                    Item curr = m_Grid.GetActiveItem();
                    // This sample value is used when there is no active item or reading it returns
                    // a core error.
                    string example = "1234.56";
                    object curr_val = curr != null ? CoreClient.Instance.GetData(curr, cf, null) : null;
                    if (curr_val != null && !CoreResult.IsCoreError(curr_val))
                    {
                        example = curr_val.ToString();
                    }
                    string f = "";
                    if (cf.Formatter != null)
                    {
                        f = cf.Formatter.ToString();
                    }
                    CustomFormatDialog dlg = new CustomFormatDialog(f, example, cf.DataType);
                    // If the dialog is cancelled, nothing changes.
                    if (dlg.ShowDialog(m_Grid) != DialogResult.OK)
                    {
                        return;
                    }
                    txt = dlg.Format;
                }
            }
            SetColumnFormat(txt);
            if (m_Grid.SelectedColumn != null)
            {
                // Rebuilding lets a format typed in the dialog show up as a checked custom entry.
                SetToolStripItems(m_Grid.SelectedColumn);
            }
        }

        /// <summary>
        /// Matches the column's format string against each entry's Tag or Text and returns null
        /// when the column has no formatter.
        /// </summary>
        private ToolStripMenuItem GetMenuItem(FieldInfo column)
        {
            if (column == null || column.Formatter == null)
            {
                return null;
            }
            foreach (ToolStripItem item in DropDownItems)
            {
                ToolStripMenuItem mi = item as ToolStripMenuItem;
                if (mi == null)
                {
                    // The scan stops at the first entry that is not a menu item.
                    break;
                }
                if (mi.Tag as string == column.Formatter.FormatString || mi.Text == column.Formatter.FormatString)
                {
                    return mi;
                }
            }
            return null;
        }

        /// <summary>
        /// Requires m_Grid.SelectedColumn to be set, because it is dereferenced without a check.
        /// </summary>
        private void SetColumnFormat(string text)
        {
            m_Grid.SelectedColumn.Formatter = new Formatter(text);
            // Called after the formatter is replaced, with true, so the grid's cluster gets a new
            // id after the format change.
            m_Grid.Cluster.GetNewClusterId(true);
            SetFromFormat();
        }

        private void SetFromFormat()
        {
            // Clears every check mark first so that at most the entry found below stays checked.
            foreach (ToolStripItem item in DropDownItems)
            {
                ToolStripMenuItem mi = item as ToolStripMenuItem;
                if (mi != null)
                {
                    mi.Checked = false;
                }
            }
            ToolStripMenuItem curr = GetMenuItem(m_Grid.SelectedColumn);
            if (curr != null)
            {
                curr.Checked = true;
                Text = curr.Text;
            }
            else
            {
                if (m_Grid != null && m_Grid.SelectedColumn != null && m_Grid.SelectedColumn.Formatter != null)
                {
                    // With no matching entry, the button shows the formatter's ToString text
                    // instead.
                    Text = m_Grid.SelectedColumn.Formatter.ToString();
                }
            }
        }

        /// <summary>
        /// Returns null for null and otherwise builds the caption through rx pattern handling, so
        /// the result can differ from the input. Callers compare the two to decide whether to show
        /// the raw format as a tooltip.
        /// </summary>
        private string GetFormatCaption(string format)
        {
            if (format == null)
            {
                return null;
            }
            if (format == (rx)@"^(\+?)([^;]+);-([^;]+)(;#)?$" && rx.D2 == rx.D3)
            {
                format = rx.D1 + rx.D2;
            }
            format += (rx)"#" / "9";
            return format;
        }

        private void m_MziControl_PropertyChanged(object sender, EventArgs e)
        {
            SetFromFormat();
        }

        /// <summary>
        /// Unhooks from the grid's events so the grid no longer holds references to this item's
        /// handlers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_Grid != null)
                {
                    m_Grid.PropertyChanged -= m_MziControl_PropertyChanged;
                    m_Grid.SelectedColumnChanged -= HandleGridSelectedColumnChanged;
                }
                DropDownItemClicked -= FormatToolStripItem_DropDownItemClicked;
                DropDownOpening -= FormatToolStripItem_DropDownOpening;
                m_Grid = null;
            }
            base.Dispose(disposing);
        }
    }
}
