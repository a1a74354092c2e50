/*
 * Handles column-level work for the grid: tracking widths in whole average characters, applying
 * drag reordering, and carrying out the commands that arrive through MenuClick. Each column's
 * width lives in three places: a character count on its TabColumns entry, plus entries in
 * m_ColumnWidths and m_ColumnWidthAdjust keyed by column index. Reordering and deleting columns
 * must therefore remap those dictionaries together with TabColumns. Most edits end with some mix
 * of OnClusterChanged, OnTabColumnsChanged, OnPropertyChanged, RefreshClusterId and Dirty = true,
 * and RefreshClusterId is postponed while a StartBatchMode/EndBatchMode pair is open. Aggregate
 * menus are built as entries whose command strings call SetAggFunc, and the weighted functions
 * also carry a weight field taken from a cached list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Xml.Linq;
using Aoc;
using Aoc.Core;
using Infragistics.Win.UltraWinToolbars;
using Janus.Windows.GridEX;
using Solvelin.Ace.UI;
using Solvelin.Ace.UI.FastGridHelp;
using Solvelin.Ace.UI.FastGridControls;

namespace Solvelin.Ace.UI
{
    public partial class FastGrid :
        AceRTControlBase,
        IFieldObjPropertiesControl, IAutoSaveControl
    {
        /// <summary>
        /// Measures the average pixel width of one character in the grid font by measuring ten
        /// characters and dividing. For example, a measured width of 73 gives 7.3, which rounds to
        /// 7. Math.Round uses banker's rounding, so 6.5 becomes 6 and 7.5 becomes 8.
        /// </summary>
        private int GetAvgCharWidth()
        {
            string charsForTest = "0000000000";
            var fW = GetAvgCharSize(charsForTest).Width;
            double avgCharWidth = 1.0 * fW / charsForTest.Length;
            return Convert.ToInt32(Math.Round(avgCharWidth));
        }

        /// <summary>
        /// Converts a character count to pixels at the current average width, for example 15 chars
        /// at 7 px gives 105. GetAvgCharWidth measures again on every call, so the result follows
        /// font changes.
        /// </summary>
        internal int GetColumnWidthInPixels(int chars)
        {
            return GetAvgCharWidth() * chars;
        }

        /// <summary>
        /// Rounds up so that a partial character still counts as a whole one, for example 100 px at
        /// 7 px per char gives 14.28, which becomes 15.
        /// </summary>
        internal int GetColumnWidthInChars(int pixels)
        {
            int avgW = GetAvgCharWidth();
            // Guards the division; when measuring yields zero width, every pixel width maps to 0
            // chars.
            if (avgW == 0) return 0;
            return Convert.ToInt32(Math.Ceiling(1.0 * pixels /  avgW));
        }

        /// <summary>
        /// Records how far the actual pixel width is from the nearest whole-character width, then
        /// drops the explicit width entry for the column and pushes the change on to the grid, the
        /// properties and the cluster id.
        /// </summary>
        protected void OnColumnWidthChanged(int columnIndex, int width)
        {
            if (m_IgnoreColumnSizing)
                return;

            // Snaps the width up to whole characters and back to pixels. For example, 100 px at 7
            // px per char gives 15 chars, which is 105 px, so the stored adjustment is 100 - 105 =
            // -5. If the average width is 0, the adjustment equals the whole width.
            var size = GetColumnWidthInPixels(GetColumnWidthInChars(width));
            m_ColumnWidthAdjust[columnIndex] = width - size;

            // The grid receives the whole adjustment dictionary, not only the changed entry.
            m_DataGridView.UpdateColumnWidthAdjustments(m_ColumnWidthAdjust);

            // Removes the column's entry from m_ColumnWidths, so from here on its width comes from
            // the character count and the adjustment.
            if (m_ColumnWidths.ContainsKey(columnIndex))
                m_ColumnWidths.Remove(columnIndex);

            OnPropertyChanged();
            RefreshClusterId();

            // Visible column indexes depend on widths, so they are rebuilt after every width
            // change.
            MakeVisibleColumnIndexes();
        }

        /// <summary>
        /// Sets the pixel width on the grid column first, then records the character snapping for
        /// it through OnColumnWidthChanged.
        /// </summary>
        public void SetColumnWidth(int columnIndex, int width)
        {
            m_DataGridView.Columns[columnIndex].Width = width;
            OnColumnWidthChanged(columnIndex, width);
        }

        /// <summary>
        /// Handles a width change made in the grid: stores the new width in characters on the
        /// matching TabColumns entry, then records the pixel adjustment.
        /// </summary>
        private void DataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (m_IgnoreColumnSizing)
                return;

            var index = e.Column.Index;
            // Columns outside the range of TabColumns get no character width, but their adjustment
            // is still recorded below.
            if (index >= 0 && index < TabColumns.Count)
            {
                var column = TabColumns[index];
                column.Width = GetColumnWidthInChars(e.Column.Width);
            }

            OnColumnWidthChanged(index, e.Column.Width);
        }

        /// <summary>
        /// Opens a nesting level; while the counter is above zero, RefreshClusterId only sets
        /// m_NeedRefreshCluster instead of requesting a new id.
        /// </summary>
        private void StartBatchMode()
        {
            m_BatchModeStack++;
        }

        /// <summary>
        /// Closes a nesting level. A deferred cluster id request runs only when the outermost level
        /// closes and some refresh was requested in between.
        /// </summary>
        private void EndBatchMode()
        {
            m_BatchModeStack--;
            if (m_BatchModeStack == 0 && m_NeedRefreshCluster)
            {
                Cluster.GetNewClusterId(true);
            }
        }

        /// <summary>
        /// Requests a new cluster id immediately, or marks one as pending when inside a batch so
        /// that EndBatchMode issues it once.
        /// </summary>
        private void RefreshClusterId()
        {
            if (m_BatchModeStack > 0)
            {
                m_NeedRefreshCluster = true;
                return;
            }

            Cluster.GetNewClusterId(true);
        }

        /// <summary>
        /// Collects display-index changes one event at a time and applies the new order only once
        /// the collected map is a complete permutation. A single drag raises several events, and
        /// part of the way through, two display slots can name the same column.
        /// </summary>
        private void HandleColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (m_IgnoreColumnsReordering)
                return;

            int count = m_DataGridView.Columns.Count;

            // The map starts as the identity, display slot i holding column i, and is built lazily
            // on the first event after each applied reorder.
            if (_columnIndeces == null)
            {
                _columnIndeces = new int[count];
                for (int i = 0; i < count; i++)
                    _columnIndeces[i] = i;
            }

            _columnIndeces[e.Column.DisplayIndex] = e.Column.Index;

            // Checks that no column index appears twice. For example, with three columns the map
            // starts as [0,1,2]. An event placing column 0 in slot 2 gives [0,1,0], a duplicate,
            // so nothing happens yet. After slots 0 and 1 report columns 1 and 2, the map is
            // [1,2,0] and the order is applied.
            bool isReordered = true;
            bool[] checks = new bool[count];
            for (int i = 0; i < count; i++)
            {
                var ix = _columnIndeces[i];
                if (checks[ix])
                {
                    isReordered = false;
                    break;
                }
                checks[ix] = true;
            }

            if (isReordered)
            {
                columnsReordered();
            }
        }

        /// <summary>
        /// Rewrites TabColumns into display order and moves the width dictionaries from
        /// column-index keys to display-index keys, so they stay aligned with the reordered list.
        /// </summary>
        private void columnsReordered()
        {
            // The remapping below requires one grid column per TabColumns entry; on a mismatch it
            // throws rather than produce a partial order.
            if (m_DataGridView.Columns.Count != TabColumns.Count)
            {
                throw new AceException("columns!= grid columns");
            }
            // Clears the map so that the next drag starts again from the identity.
            _columnIndeces = null;

            var newOrder = new FieldInfoList();
            for (int i = 0; i < TabColumns.Count; i++)
            {
                newOrder.Add(null);
            }
            var widths = new Dictionary<int, int>();
            var adjusts = new Dictionary<int, int>();
            foreach (DataGridViewColumn col in m_DataGridView.Columns)
            {
                // For example, a grid column with Index 2 shown at DisplayIndex 0 becomes element
                // 0 of the new list, and its width entry under key 2 moves to key 0.
                newOrder[col.DisplayIndex] = TabColumns[col.Index];
                int w;
                if (m_ColumnWidths.TryGetValue(col.Index, out w))
                {
                    widths[col.DisplayIndex] = w;
                }
                if (m_ColumnWidthAdjust.TryGetValue(col.Index, out w))
                {
                    adjusts[col.DisplayIndex] = w;
                }
            }

            // Turns off the handling of TabColumns changes while the list is replaced, and
            // restores it after OnPropertyChanged has run.
            m_HandleTabColumnsChanged = false;
            TabColumns = newOrder;
            m_ColumnWidths = widths;
            m_ColumnWidthAdjust = adjusts;
            OnPropertyChanged();
            m_HandleTabColumnsChanged = true;

            // User ordering is switched off and a column rebuild is flagged, so the grid columns
            // can be recreated from the new TabColumns.
            m_DataGridView.AllowUserToOrderColumns = false;

            m_NeedRebuildColumns = true;
        }

        /// <summary>
        /// Routes the "DropMenu" component to DropMenuClick and every other component to
        /// DefaultMenuClick; the base implementation is always called afterwards.
        /// </summary>
        public override void MenuClick(string component, string cmd, string parm)
        {
            switch (component)
            {
                case "DropMenu":
                    DropMenuClick(cmd, parm);
                    break;
                default:
                    DefaultMenuClick(component, cmd, parm);
                    break;
            }
            base.MenuClick(component, cmd, parm);
        }

        /// <summary>
        /// Dispatches on the command name alone. Commands that take a column index silently do
        /// nothing when parm does not parse as an integer; the range checks are left to each
        /// handler.
        /// </summary>
        private void DefaultMenuClick(string component, string cmd, string parm)
        {
            switch (cmd)
            {
                case "AddHeaderItem":
                    AddHeaderItem();
                    break;

                case "RenameHeader":
                    RenameHeader(parm);
                    break;

                case "DeleteSelectedItem":
                    DeleteSelectedItem(true);
                    break;

                case "DeleteColumn":
                    int deleteColumnIndex;
                    if (!int.TryParse(parm, out deleteColumnIndex))
                        break;
                    DeleteColumn(deleteColumnIndex);
                    break;

                case "RenameColumnCaption":
                    int renameIndex;
                    if (!int.TryParse(parm, out renameIndex))
                        break;
                    RenameColumnCaption(renameIndex);
                    break;

                case "CopyColumn":
                    int copyIndex;
                    if (!int.TryParse(parm, out copyIndex))
                        break;
                    CopyColumn(copyIndex);
                    break;

                case "PasteColumn":
                    int pasteIndex;
                    if (!int.TryParse(parm, out pasteIndex))
                        break;
                    PasteColumn(pasteIndex);
                    break;

                case "ColumnStyleEditor":     //Launch Skin Editor
                    int columnIndex;
                    if (!int.TryParse(parm, out columnIndex))
                        break;
                    ColumnStyleEditor(columnIndex);
                    break;

                case "ColumnProperties":   //Column Properties
                    int propsIndex;
                    if (!int.TryParse(parm, out propsIndex))
                        break;
                    ColumnProperties(propsIndex);
                    break;

                case "FilterColumn":
                    int filterIndex;
                    if (!int.TryParse(parm, out filterIndex))
                        break;
                    FilterColumn(filterIndex);
                    break;

                case "FormatColumn":
                    int formatIndex;
                    if (!int.TryParse(parm, out formatIndex))
                        break;
                    FormatColumn(formatIndex);
                    break;

                case "CopyColumnToClipboard":
                    int cbI;
                    if (!int.TryParse(parm, out cbI))
                        break;
                    // Copies the column's full symbol as plain text, and ignores indexes outside
                    // TabColumns.
                    if (cbI < 0 || cbI >= TabColumns.Count)
                        break;

                    FieldInfo cb = TabColumns[cbI];
                    Clipboard.SetText(cb.FullSymbol, TextDataFormat.Text);

                    break;

                case "ClearFilter":
                    ClearFilter();
                    break;

                case "SortColumn":
                    SortColumn(parm);
                    break;

                case "SetAggFunc":
                    SetAggFunc(parm);
                    break;

                case "TransmitOrder":
                    TransmitOrder();
                    break;

                case "AddItem":
                    {
                        OpenItemChooser(null);
                    }
                    break;

                case "AddField":
                    {
                        // Starts the field chooser at the symbol of the selected column, or with
                        // no preset when no column is selected.
                        var presetField = (SelectedColumn == null) ? (string)null : SelectedColumn.Symbol;
                        OpenFieldChooser(presetField);
                    }
                    break;

                case "ExportToExcel":

                    // Reads parm as a mode optionally followed by a header flag after a comma. The
                    // flag defaults to true when it is missing or is not a valid bool, so ",false"
                    // after the mode is the only way to drop headers.
                    bool GetHeaders = true;
                    string isPrintHeaders = null;
                    string trimmed = parm;
                    if (!string.IsNullOrEmpty(parm) && trimmed == (rx)",")
                    {
                        // When the comparison with (rx)"," succeeds, the part in rx.Pre becomes
                        // the mode and the part in rx.Post becomes the header flag.
                        trimmed = rx.Pre;
                        isPrintHeaders = rx.Post;
                    }

                    if (string.IsNullOrEmpty(isPrintHeaders) || !bool.TryParse(isPrintHeaders, out GetHeaders))
                    {
                        GetHeaders = true;
                    }

                    // Only the exact text "Snapshot" selects the snapshot mode; any other mode
                    // text, null included, exports the current state.
                    var mode = (trimmed == "Snapshot" ? ExportMode.Snapshot : ExportMode.CurrentState);
                    ExportToExcel(mode, GetHeaders);
                    break;

                case "PrivProperties":
                    {
                        var ppc = new PropertyControlDialog(this, "gridprops");
                        ppc.ShowDialog();
                    }
                    break;

                // parm is parsed as the mark value; after marking, the previous selection is
                // cleared and the selection type reset, so the mark shows instead of the selection
                // highlight.
                case "SetMarkItem":
                    int sd;
                    if(!int.TryParse(parm, out sd))
                        break;
                    SetMarkItem(SelectedItem, sd);
                    ClearPrevSelection(null, -1);
                    m_SelectType = SelectedType.None;
                    break;

                case "ClearMarkItem":
                    ClearMarkItem(SelectedItem);
                    ClearPrevSelection(null, -1);
                    m_SelectType = SelectedType.None;
                    break;

                case "SetMarkColumn":
                    int colorI;
                    if(!int.TryParse(parm, out colorI))
                        break;
                    SetMarkColumn(SelectedColumn, colorI);
                    // Invalidating the column makes the grid repaint it with the new mark.
                    m_DataGridView.InvalidateColumn(SelectedColumnIndex);
                    break;
                
                case "ClearMarkColumn":
                    ClearMarkColumn(SelectedColumn);
                    m_DataGridView.InvalidateColumn(SelectedColumnIndex);
                    break;

            }
        }

        private void DropMenuClick(string cmd, string parm)
        {
            switch (cmd)
            {
                case "AddItems":
                    break;
            }
        }

        /// <summary>
        /// Appends a new header with a fixed default caption to the end of the cluster, then
        /// reports the cluster change and marks the grid dirty.
        /// </summary>
        protected void AddHeaderItem()
        {
            string caption = "כותרת חדשה";
            ItemHeader header = new ItemHeader(caption, "user", 1);
            Cluster.Add(header);

            // -1 means no row is scrolled into view after the change.
            m_RowToMakeVisible = -1;

            OnClusterChanged();
            Dirty = true;
        }

        /// <summary>
        /// Returns false for an empty cluster; otherwise reports whether the last element is a
        /// header.
        /// </summary>
        private bool IsLastRowHeader()
        {
            if (Cluster.Elements.Count == 0)
                return false;
            return Cluster.Elements[Cluster.Elements.Count - 1].Kind == ClusterElementKind.Header;
        }

        /// <summary>
        /// Renames the header named by parm in the form "user.&lt;n&gt;", where n is a 1-based
        /// position counted over both headers and items.
        /// </summary>
        protected void RenameHeader(string parm)
        {
            int index = 0;

            // Any parm that does not fit the pattern leaves the cluster unchanged. A digit run too
            // long for an int makes int.Parse throw OverflowException.
            if (parm != (rx)"^user\\.(\\d+)$")
            {
                return;
            }
            index = int.Parse(rx.D1);

            // Headers and items both advance the counter, but other element kinds do not. For
            // example, with [Header, Item, Header] and "user.3", the first header is 1, the item
            // is 2 and the second header is 3, so the second header is renamed.
            int i = 1;
            foreach (ClusterElement el in Cluster.Elements)
            {
                if (el.Kind == ClusterElementKind.Header)
                {
                    var h = new ItemHeader(el.Symbol);
                    // The dialog opens only when the position matches, because && stops on a false
                    // comparison. A cancelled or unchanged rename leaves the loop running, but the
                    // counter is already past the index, so nothing else matches.
                    if (i++ == index && RenameHeader(h))
                    {
                        // The new caption is saved by rebuilding the element's symbol from the
                        // edited header.
                        el.Symbol = Cluster.GetHeaderSymbol(h);
                        OnClusterChanged();
                        RefreshClusterId();
                        m_NeedRebuildRows = true;
                        Dirty = true;
                        return;
                    }
                }
                if (el.Kind == ClusterElementKind.Item)
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Shows an input box at the cursor, prefilled with the current caption. Returns true and
        /// updates h.Caption only when the user confirms with a different text.
        /// </summary>
        private bool RenameHeader(ItemHeader h)
        {
            string caption = h.Caption;

            InputForm f = new InputForm();
            f.Header = "שנה כותרת לענף";
            f.Text = caption;
            f.Location = Cursor.Position;
            DialogResult res = f.ShowDialog(this);
            if (res != DialogResult.OK)
                return false;
            caption = f.Text;
            if (caption == h.Caption)
                return false;
            h.Caption = caption;
            return true;
        }

        /// <summary>
        /// Removes the selected item or header from the cluster, asking for confirmation first when
        /// prompt is true.
        /// </summary>
        protected void DeleteSelectedItem(bool prompt)
        {
            // Refresh runs first, so the selection checks below see current state.
            Refresh();

            if (SelectedItem == null)
                return;

            // Footers cannot be deleted.
            if(SelectedItem is ItemFooter)
                return;

            ItemHeader header = SelectedItem as ItemHeader;
            if (prompt)
            {
                string msg = "האם אתה בטוח שברצונך למחוק את ";
                if (header != null)
                    msg = msg + "הכותרת " + header.Caption + " וכל הניירות שתחתיה";
                else
                    msg = msg + "הנייר " + CurrentItemName;
                msg += " מהטבלה?";
                // The default button is No, so the dialog deletes nothing unless Yes is chosen.
                AceMessageBoxResult res = AceMessageBox.Show(this, AceMessageBoxButtons.YesNo, AceMessageBoxResult.No, "מחיקה", msg);
                if (res != AceMessageBoxResult.Yes)
                    return;
            }

            if (header != null)
            {
                // Headers are removed with the extra true argument, while other items use the
                // single-argument overload.
                Cluster.Remove(header, true);
            }
            else
            {
                Cluster.Remove(SelectedItem);
            }

            OnClusterChanged();
            RefreshClusterId();
            Dirty = true;
        }

        /// <summary>
        /// Deletes a non-frozen column and moves the width entries above it down one index to match
        /// the shortened TabColumns.
        /// </summary>
        protected void DeleteColumn(int columnIndex)
        {
            int i = columnIndex;

            if (i < 0 || i >= TabColumns.Count)
                return;

            // Frozen columns, those with an index below FrozenColumnsCount, cannot be deleted.
            if (i < FrozenColumnsCount)
                return;

            TabColumns.RemoveAt(columnIndex);

            #region moved whole column up

            // For each index from the deleted one to the new end, copies the entry found at j+1
            // down to j. For example, deleting index 1 of four columns with widths {2:12, 3:9}
            // gives j=1 taking 12 and j=2 taking 9; key 3 is then removed below, leaving {1:12,
            // 2:9}.
            for (int j = columnIndex; j < TabColumns.Count; j++)
            {
                int w;
                if (m_ColumnWidths.TryGetValue(j + 1, out w))
                {
                    m_ColumnWidths[j] = w;
                }

                if (m_ColumnWidthAdjust.TryGetValue(j + 1, out w))
                {
                    m_ColumnWidthAdjust[j] = w;
                }
            }

            if (m_ColumnWidths.ContainsKey(TabColumns.Count))
                m_ColumnWidths.Remove(TabColumns.Count);

            if (m_ColumnWidthAdjust.ContainsKey(TabColumns.Count))
                m_ColumnWidthAdjust.Remove(TabColumns.Count);

            #endregion

            // With several tabs, the selected tab keeps its own copy of the column list, so both
            // its list and its string form are replaced with clones of the new TabColumns.
            if (IsMultiTab && TabsData.SelectedTabData != null)
            {
                foreach (NamedProperty prop in TabsData.SelectedTabData.Properties)
                {
                    if (prop.Name == "TabColumns")
                        prop.Value = TabColumns.Clone() as FieldInfoList;
                    if (prop.Name == "TabColumnsAsString")
                        prop.Value = Cluster.FieldInfoListTostring(TabColumns.Clone() as FieldInfoList, CoreClient);
                }
            }

            OnTabColumnsChanged();
            Dirty = true;
        }

        /// <summary>
        /// Puts on the clipboard, as text, an XML element holding the whole cluster text and the
        /// column index. PasteColumn rebuilds the cluster from that text and picks the column by
        /// the index.
        /// </summary>
        protected void CopyColumn(int columnIndex)
        {
            XElement el = new XElement("Column",
                new XElement("Cluster", Cluster.ToString()),
                new XElement("ColumnIndex", columnIndex));


            Clipboard.SetData(DataFormats.Text, el.ToString());
        }

        /// <summary>
        /// Inserts a clone of the copied column at columnIndex. Any failure, such as clipboard text
        /// that is not the expected XML, a missing element or an index that is out of range, is
        /// logged, and the columns stay unchanged.
        /// </summary>
        protected void PasteColumn(int columnIndex)
        {
            string Column = (string)Clipboard.GetData(DataFormats.Text);

            try
            {
                XElement x = XElement.Parse(Column);
                string cl = x.Element("Cluster").Value;
                // A separate Cluster is parsed from the clipboard text, so the copied column is
                // taken from the source grid's layout rather than from this grid's.
                var c = new Cluster(CoreClient);
                c.Parse(cl);
                int ci = Int32.Parse(x.Element("ColumnIndex").Value);
                var cf = c.Columns[ci].Clone() as FieldInfo;

                // Moves the insert position to at least FrozenColumnsCount, so a pasted column
                // never lands among the frozen columns.
                if (columnIndex < FrozenColumnsCount)
                    columnIndex = FrozenColumnsCount;

                if (columnIndex >= FrozenColumnsCount)
                {
                    // List.Insert throws when columnIndex is greater than the count; the catch
                    // below handles that.
                    TabColumns.Insert(columnIndex, cf);
                }
                else
                {
                    TabColumns.Add(cf);
                }

                RefreshClusterId();
                OnTabColumnsChanged();
                Dirty = true;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, "failed to paste column");
            }
        }

        /// <summary>
        /// Asks for a new column caption, prefilled with the header or, when the header is empty,
        /// the field name. The field header is set on OK even if the text is unchanged.
        /// </summary>
        protected void RenameColumnCaption(int index)
        {
            if (index < 0 || index >= TabColumns.Count)
                return;

            FieldInfo field = TabColumns[index];
            string caption = field.Header;
            if(string.IsNullOrEmpty(caption))
                caption = field.Name;

            InputForm f = new InputForm();
            f.Header = "שנה כותרת עמודה";
            f.Text = caption;
            f.Location = Cursor.Position;
            DialogResult res = f.ShowDialog(this);
            if (res != DialogResult.OK)
                return;
            caption = f.Text;
            field.Header = caption;

            OnTabColumnsChanged();
            OnPropertyChanged();
            Dirty = true;
        }

        /// <summary>
        /// Opens the operator drop-down of the first filter control found on the toolbars of this
        /// control's view, making the tools visible first.
        /// </summary>
        protected void FilterColumn(int index)
        {
            if (index < 0 || index >= TabColumns.Count)
                return;

            FieldInfo field = TabColumns[index];

            // The control must be the current view of its article; otherwise the method throws
            // instead of opening a filter on another control's toolbar.
            MziArticle AceArticle = MziArticle.GetArticle(this);
            if (AceArticle == null)
                throw new AceException("FilterColumn() - no AceArticle?");
            MziControlView view = AceArticle.CurrentControlView;
            if (view == null || view.MziControl != this)
                throw new AceException("FilterColumn() - wrong view?!");
            view.ToolsVisible = true;
            foreach (AceToolBar toolBar in view.ToolBarCollection)
            {
                foreach (ToolStripItem item in toolBar.Items)
                {
                    var f = item as GridFilterToolStrip;
                    if (f != null)
                    {
                        GridFilterControl c = f.FilterControl;
                        if (c == null)
                            throw new AceException("FilterColumn() - filter toolstrip contains no filter control?");

                        c.OpenOperatorDropDown();
                        return;
                    }
                }
            }
            // Reached only when no toolbar holds a GridFilterToolStrip.
            throw new AceException("FilterColumn() - cant find the filter toolstrip item");
        }

        /// <summary>
        /// Removes the cluster filter entirely and then requests a new cluster id.
        /// </summary>
        protected void ClearFilter()
        {
            Cluster.Filter = null;
            OnClusterChanged();
            RefreshClusterId();
        }

        /// <summary>
        /// parm must be "index,order,replace", with exactly three comma-separated parts; anything
        /// else is ignored. For example, "2,desc,1" replaces the whole sort with column 2
        /// descending.
        /// </summary>
        protected void SortColumn(string parm)
        {
            string[] ss = parm.Split(',');
            if (ss.Length != 3)
                return;

            int index;
            if (!int.TryParse(ss[0], out index))
                return;

            string order = ss[1];
            // Only "1" replaces the existing sort; any other value adds to it or removes from it.
            bool replace = ss[2] == "1";

            if (index < 0 || index >= TabColumns.Count)
                return;
            FieldInfo field = TabColumns[index];
            String fieldName = field.FullSymbol;

            // A "none" order clears every sort when replacing, or removes only this column from
            // the sort otherwise.
            if (order == (rx)(rx_i)"^none$")
            {
                if (replace)
                {
                    ClearSort();
                }
                else
                {
                    RemoveSort(fieldName);
                }
            }
            else
            {
                // Descending is expressed by appending '-' to the field symbol. Any order other
                // than none or desc, such as "asc", sorts ascending.
                if (order == (rx)(rx_i)"^desc$")
                    fieldName += '-';
                if (replace)
                    ReplaceSort(fieldName, true);
                else
                    AddSort(fieldName);
            }

            // Repaints the column, so its header reflects the new sort state.
            m_DataGridView.InvalidateColumn(index);
            RefreshClusterId();
        }

        /// <summary>
        /// Opens the drop-down of the first FormatToolStripItem on this control's view toolbars,
        /// with the same checks and exceptions as FilterColumn.
        /// </summary>
        protected void FormatColumn(int index)
        {
            if (index < 0 || index >= TabColumns.Count)
                return;

            FieldInfo field = TabColumns[index];

            MziArticle AceArticle = MziArticle.GetArticle(this);
            if (AceArticle == null)
                throw new AceException("FormatColumn() - no AceArticle?");
            MziControlView view = AceArticle.CurrentControlView;
            if (view == null || view.MziControl != this)
                throw new AceException("FormatColumn() - wrong view?!");
            view.ToolsVisible = true;
            foreach (AceToolBar toolBar in view.ToolBarCollection)
            {
                foreach (ToolStripItem item in toolBar.Items)
                {
                    var f = item as FormatToolStripItem;
                    if (f != null)
                    {
                        f.ShowDropDown();
                        return;
                    }
                }
            }
            throw new AceException("FormatColumn() - cant find the format toolstrip item");
        }

        /// <summary>
        /// Shows the style dialog for the column's field; indexes out of range are ignored.
        /// </summary>
        protected void ColumnStyleEditor(int index)
        {
            if (index < 0 || index >= TabColumns.Count)
                return;

            FieldInfo field = TabColumns[index];

            AceSkinManager.Instance.ShowStyleDialog(this, field);
        }

        /// <summary>
        /// Wraps the column index in a GridColumnProperties object and passes it to the
        /// application's properties display.
        /// </summary>
        protected void ColumnProperties(int index)
        {
            if (index < 0 || index >= TabColumns.Count)
                return;

            GridColumnProperties gp = new GridColumnProperties(this, index);
            MziGui.Application.ShowPropertiesForObject(gp);
        }

        /// <summary>
        /// Builds one menu entry per aggregate function for the selected column. With no valid
        /// selected column, it returns an empty list.
        /// </summary>
        public AocAttribsList GetAggregateFunctions()
        {
            int c = SelectedColumnIndex;
            var li = new AocAttribsList();
            if (c < 0 || c >= TabColumns.Count)
                return li;

            FieldInfo f = TabColumns[c];

            Array funcs = Enum.GetValues(typeof(AggFunc));
            foreach (var val in funcs)
            {
                var d = new Dictionary<string, object>();
                var desc = GetAggDesc(val);
                // Functions without a description are left out of the menu.
                if (desc == "")
                    continue;
                d.Add("name", string.Format("Aggregate_{0}", val.ToString()));
                // For example, column 3 with Sum gives "SetAggFunc(3,Sum)".
                d.Add("command", string.Format("SetAggFunc({0},{1})", c, val.ToString()));
                d.Add("text", desc);
                var func = (AggFunc)val;
                // The weighted functions need a weight field, so their own command is blanked and
                // they carry a submenu of candidate fields instead.
                if (func == AggFunc.WeightedAverage || func == AggFunc.WeightedSum)
                {
                    d["command"] = "";
                    d.Add("items", GetWeightedAverageMenus(f, c, TabColumns, val));
                }
                d.Add("enabled", IsFunctionRelevantForField(f, (AggFunc)val));
                // Marks the function the column already uses.
                d.Add("checked", f != null && f.AggFunc == (AggFunc)val);
                li.Add(d);
            }
            return li;
        }

        /// <summary>
        /// Maps each supported AggFunc to its menu caption; any other value returns an empty
        /// string, which keeps it out of the menu.
        /// </summary>
        private static string GetAggDesc(object val)
        {
            var af = (AggFunc) val;
            switch (af)
            {
                case AggFunc.Average:
                    return "ממוצע";
                case AggFunc.Count:
                    return "מונה";
                case AggFunc.Maximum:
                    return "מקסימום";
                case AggFunc.Minimum:
                    return "מינימום";
                case AggFunc.Stdev:
                    return "סטיית תקן";
                case AggFunc.Sum:
                    return "סכום";
                case AggFunc.WeightedAverage:
                    return "ממוצע משוקלל";
                case AggFunc.WeightedSum:
                    return "סכום מוכפל";
                case AggFunc.None:
                    return "ללא סיכום";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Builds the weight-field submenu: the common fields first, then a separator, then clones
        /// of every numeric column in the grid. The "common_" and "other_" prefixes keep entry
        /// names unique when the same field is in both lists.
        /// </summary>
        private AocMenuInfoList GetWeightedAverageMenus(FieldInfo column, int columnIndex, FieldInfoList allColumns, object value)
        {
            var commandMenu = new AocMenuInfoList();

            var common = GetCommonWeightedAverageFields();
            commandMenu.AddRange(GetWavgMenuList(column, columnIndex, value, common, "common_"));
            commandMenu.Add(new AocMenuInfo() {Name = "wavg_sep", Text = "-"});

            var others = new FieldInfoList();
            foreach (var col in allColumns)
            {
                if(IsFieldNumeric(col))
                    others.Add(col.Clone() as FieldInfo);
            }
            commandMenu.AddRange(GetWavgMenuList(column, columnIndex, value, others, "other_"));

            return commandMenu;
        }

        /// <summary>
        /// Makes one entry per candidate field whose command also passes the weight field, for
        /// example "SetAggFunc(3,WeightedAverage,x)" for a field with the full symbol x.
        /// </summary>
        private static AocMenuInfoList GetWavgMenuList(FieldInfo column, int columnIndex, object value, FieldInfoList commonFields, string name)
        {
            var commandMenu = new AocMenuInfoList();

            foreach (var f in commonFields)
            {
                var menu = new AocMenuInfo();
                menu.Name = "Agg_wavg_" + name + f.FullSymbol;
                menu.Text = f.Name;
                menu.Command = String.Format("SetAggFunc({0},{1},{2})", columnIndex, value, f.FullSymbol);
                // Checks the entry only when the column already uses this weighted function with a
                // weight field whose Symbol matches case-insensitively. The command uses
                // FullSymbol, but the comparison uses Symbol.
                if (column != null && column.AggFunc.Equals(value) && column.WavgField != null &&
                    column.WavgField.Symbol.Equals(f.Symbol, StringComparison.OrdinalIgnoreCase))
                {
                    menu.Checked = "True";
                }

                commandMenu.Add(menu);
            }

            return commandMenu;
        }

        /// <summary>
        /// Fills the cached weight-field list once. m_WeightedAverageFields must already be a
        /// non-null list, because its Count is read first.
        /// </summary>
        private void InitWeightedAverageFields()
        {
            if (m_WeightedAverageFields.Count != 0)
                return;

            m_WeightedAverageFields = LoadWeightedAverageFields("WeightedAverageFields.ace");

            // When the user file gives no fields, the cache falls back to the two fields
            // "market_value" and "value".
            if (m_WeightedAverageFields.Count == 0)
            {
                m_WeightedAverageFields.Add(CoreClient.GetFieldInfo("market_value", ""));
                m_WeightedAverageFields.Add(CoreClient.GetFieldInfo("value", ""));
            }
        }

        /// <summary>
        /// Reads the user XML file and returns a field for each AceFieldsCollection/Field element
        /// with a non-empty Id attribute, in document order. It returns an empty list when the file
        /// cannot be read.
        /// </summary>
        private FieldInfoList LoadWeightedAverageFields(String fileSimbol)
        {
            var listResult = new FieldInfoList();
            string fileName = "WeightedAverageFields.ace";
            XmlDocument doc = new XmlDocument();

            if(!AceFile.Instance.TryReadUserXmlFile(null, doc, fileName))
                return listResult;
            XmlNodeList fieldIds = doc.SelectNodes("AceFieldsCollection/Field");

            if (fieldIds == null)
            {
                return listResult;
            }

            foreach (var node in fieldIds)
            {
                var element = node as XmlElement;

                if (element != null)
                {
                    var field = element.GetAttribute("Id");

                    if (!String.IsNullOrEmpty(field))
                    {
                        listResult.Add(CoreClient.GetFieldInfo(field, ""));
                    }
                }
            }

            return listResult;
        }

        /// <summary>
        /// Loads the cache if it is empty, then returns a clone rather than the cached list itself.
        /// </summary>
        private FieldInfoList GetCommonWeightedAverageFields()
        {
            if (m_WeightedAverageFields.Count == 0)
            {
                InitWeightedAverageFields();            
            }

            return m_WeightedAverageFields.Clone() as FieldInfoList;
        }

        /// <summary>
        /// Decides whether a function is enabled for a field. None is always allowed, numeric
        /// fields allow every function, DateTime fields allow only Maximum and Minimum, and all
        /// other fields allow only Count.
        /// </summary>
        private bool IsFunctionRelevantForField(FieldInfo f, AggFunc func)
        {
            if (func == AggFunc.None) return true;
            if (IsFieldNumeric(f)) return true;
            if (f.DataType == typeof(DateTime))
            {
                return func == AggFunc.Maximum ||
                       func == AggFunc.Minimum;
            }
            else
            {
                return func == AggFunc.Count;
            }
        }
    }
}
