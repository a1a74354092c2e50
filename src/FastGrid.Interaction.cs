/*
 * Handles user interaction for the grid control and feeds its virtual-mode cells. A header click
 * selects a column, and a second click on the same column steps its sort order, which is kept as
 * symbol strings in Cluster.SortFields with a trailing '-' for descending. Double-clicks, Enter,
 * Delete and the arrow keys open item details, start an edit, place a fast order, delete, or move
 * the row selection. Cell data is built lazily from the cluster's last updated cells and cached in
 * each cell's Tag. The editing, link and cursor handlers all read that cached data. Shared state
 * includes the selected column index, the selected item, the selection-type flags, a flag that
 * carries a double-click into CellBeginEdit, and a cached list of visible column indexes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Aoc.Misc;
using Solvelin.Ace;
using Solvelin.Ace.UI.Misc;
using Solvelin.Ace.UI.Resources;
using Infragistics.Win.UltraWinGrid;

namespace Solvelin.Ace.UI
{
        public partial class FastGrid : AceRTControlBase, IFieldObjPropertiesControl, IAutoSaveControl
        {
            /// <summary>
            /// Index of the header column selected by the user, where -1 means none. The setter
            /// does nothing when the value is unchanged. Otherwise it repaints both the old and the
            /// new column, so the highlight moves, and then raises SelectedColumnChanged and the
            /// property-changed notification.
            /// </summary>
            [TabData()]
                public int SelectedColumnIndex
                {
                    get
                    {
                        return m_SelectedColumnIndex;
                    }
                    set
                    {
                        if ((m_SelectedColumnIndex == value))
                        {
                            return;
                        }
                        // The old index may be -1 or may point past a column set that has since
                        // shrunk, so it is range-checked before the repaint.
                        if (((m_SelectedColumnIndex >= 0) 
                                    && (m_SelectedColumnIndex < m_DataGridView.ColumnCount)))
                        {
                            m_DataGridView.InvalidateColumn(m_SelectedColumnIndex);
                        }
                        m_SelectedColumnIndex = value;
                        if (((m_SelectedColumnIndex >= 0) 
                                    && (m_SelectedColumnIndex < m_DataGridView.ColumnCount)))
                        {
                            m_DataGridView.InvalidateColumn(m_SelectedColumnIndex);
                        }
                        OnSelectedColumnChanged();
                        OnPropertyChanged();
                    }
                }

                /// <summary>
        /// The field selected in the header
        /// </summary>
        public Aoc.Core.FieldInfo SelectedColumn
                {
                    get
                    {
                        // Returns null when there are no tab columns, when nothing is selected, or
                        // when the index is beyond TabColumns. For example, index 5 with 5 columns
                        // gives null.
                        if ((TabColumns == null))
                        {
                            return null;
                        }
                        int index = SelectedColumnIndex;
                        if ((index < 0))
                        {
                            return null;
                        }
                        if ((TabColumns.Count <= index))
                        {
                            return null;
                        }
                        return TabColumns[index];
                    }
                    set
                    {
                        if ((value == null))
                        {
                            SelectedColumnIndex = -1;
                            return;
                        }
                        // A field that is not in TabColumns gives an IndexOf of -1, which clears
                        // the selection just as a null value does.
                        int index = TabColumns.IndexOf(value);
                        SelectedColumnIndex = index;
                    }
                }

                /// <summary>
        /// Indicates that a header field has been selected
        /// </summary>
        EventHandler co;
        /// <summary>
        /// Custom accessors for the backing delegate co. Each accessor is a compare-and-swap loop:
        /// it combines or removes against the delegate it read and retries if another thread
        /// replaced co in the meantime, so no concurrent subscription is lost.
        /// </summary>
        public event EventHandler SelectedColumnChanged
                {
                    add
                    {
                        EventHandler current = co;
                        EventHandler previous;
                        do
                        {
                            previous = current;
                            EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                            current = System.Threading.Interlocked.CompareExchange(ref co, combined, previous);
                        } while (!ReferenceEquals(current, previous));
                    }
                    remove
                    {
                        EventHandler current = co;
                        EventHandler previous;
                        do
                        {
                            previous = current;
                            EventHandler reduced = (EventHandler)Delegate.Remove(previous, value);
                            current = System.Threading.Interlocked.CompareExchange(ref co, reduced, previous);
                        } while (!ReferenceEquals(current, previous));
                    }
                }

                /// <summary>
        /// Indicated that a header field has been selected.
        /// </summary>
        protected void OnSelectedColumnChanged()
                {
                    // Raised both when the selected column index changes and when the grid's row
                    // selection changes.
                    if ((co != null))
                    {
                        co(this, EventArgs.Empty);
                    }
                }

                protected void OnTabColumnsChanged()
                {
                    // Ignores the change while the control is disposing or has been disposed, or
                    // while m_HandleTabColumnsChanged is off.
                    if ((this.IsDisposed || this.Disposing))
                    {
                        return;
                    }
                    if ((m_HandleTabColumnsChanged == false))
                    {
                        return;
                    }
                    // The rebuild runs inside batch mode, and RefreshClusterId runs after it,
                    // before the batch ends.
                    StartBatchMode();
                    if ((IxnelixGui.Application.AceBar.InvokeRequired == true))
                    {
                        // The delegate is created once and reused for every call that has to be
                        // marshalled through AceBar.
                        if ((m_BuildColumnsDelegate == null))
                        {
                            m_BuildColumnsDelegate = new VoidDelegateVoid(this.RebuildColumns);
                        }
                        IxnelixGui.Application.AceBar.Invoke(m_BuildColumnsDelegate);
                    }
                    else
                    {
                        RebuildColumns();
                    }
                    RefreshClusterId();
                    EndBatchMode();
                }

                /// <summary>
                /// Left-button header click. The first click on a column only selects it. Sorting
                /// happens only when sorting is allowed and the clicked column was already the
                /// selected one. For example, clicking column 3 twice selects it and then applies
                /// its next sort order.
                /// </summary>
                private void DataGridView_ColumnHeaderMouseClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
                {
                    if ((e.Button != MouseButtons.Left))
                    {
                        return;
                    }
                    // With column styling on, any earlier row or column highlight is cleared and
                    // the selection type becomes column-only. No item is passed, so a row
                    // selection is always cleared.
                    if (AceBase.ApplicationOptions.StyleSelectedColumn)
                    {
                        ClearPrevSelection(null, e.ColumnIndex);
                        m_SelectType = SelectedType.Column;
                    }
                    int prevIndex = m_SelectedColumnIndex;
                    SelectedColumnIndex = e.ColumnIndex;
                    if ((m_AllowSort == false) || (prevIndex != e.ColumnIndex))
                    {
                        return;
                    }
                    // Shift must be the only modifier held; Shift+Ctrl counts as no shift.
                    bool shift = (Control.ModifierKeys == Keys.Shift);
                    // This assumes grid column indexes line up with TabColumns. Every column is
                    // repainted, not just the clicked one, because changing one sort can change
                    // how the others show their sort state.
                    foreach (System.Windows.Forms.DataGridViewColumn column in m_DataGridView.Columns)
                    {
                        FieldInfo fi = TabColumns[column.Index];
                        if ((e.ColumnIndex == column.Index))
                        {
                            SetColumnSorting(shift, fi);
                        }
                        m_DataGridView.InvalidateColumn(column.Index);
                    }
                    RefreshClusterId();
                }

                /// <summary>
                /// Steps the field to its next sort order. Text fields cycle None, Ascending,
                /// Descending, None. Other fields start descending: None, Descending, Ascending,
                /// None.
                /// </summary>
                private void SetColumnSorting(bool shift, FieldInfo fi)
                {
                    SortOrder currentOrder = GetSortDirection(fi);
                    SortOrder newOrder = currentOrder;
                    bool isText = (fi.DataType == typeof(string));
                    if (currentOrder == SortOrder.None)
                    {
                        newOrder = isText ? SortOrder.Ascending : SortOrder.Descending;
                    }
                    else if (currentOrder == SortOrder.Descending)
                    {
                        newOrder = isText ? SortOrder.None : SortOrder.Ascending;
                    }
                    else if (currentOrder == SortOrder.Ascending)
                    {
                        newOrder = isText ? SortOrder.Descending : SortOrder.None;
                    }
                    string sortField = fi.FullSymbol;
                    // Reaching None with Shift removes only this field from a multi-field sort.
                    // Without Shift it clears all sorting.
                    if (newOrder == SortOrder.None)
                    {
                        if (shift)
                        {
                            RemoveSort(sortField);
                        }
                        else
                        {
                            ClearSort();
                        }
                        return;
                    }
                    if (newOrder == SortOrder.Descending)
                    {
                        sortField = sortField + '-';
                    }
                    // Shift on an unsorted field appends it as an extra sort key. Shift on a field
                    // that is already sorted updates its entry where it stands. Without Shift, the
                    // field becomes the only sort key. For example, with SortFields ["a", "b-"],
                    // Shift-clicking "c" gives ["a", "b-", "c"].
                    if (shift && (currentOrder == SortOrder.None))
                    {
                        AddSort(sortField);
                    }
                    else
                    {
                        ReplaceSort(sortField, !shift);
                    }
                }

                /// <summary>
                /// True when the first SortFields entry names this field, whether it is ascending
                /// or descending. Returns false when the cluster has no sort fields.
                /// </summary>
                private bool IsPrimarySort(FieldInfo fi)
                {
                    if ((Cluster == null) || (Cluster.SortFields == null) || (Cluster.SortFields.Count == 0))
                    {
                        return false;
                    }
                    string primary = Cluster.SortFields[0];
                    // The pattern tests for a trailing '-' (optionally followed by whitespace),
                    // the marker SetColumnSorting appends for descending. Only when it matches is
                    // the comparison made against rx.Pre instead of the raw entry.
                    if (primary == (rx)"\\-\\s*$")
                    {
                        primary = rx.Pre;
                    }
                    return (primary == fi.FullSymbol);
                }

                /// <summary>
                /// Scans SortFields in order and returns the direction of the first entry for this
                /// field. Entries without the '-' marker are ascending. It returns None when there
                /// is no cluster, no list, or no matching entry.
                /// </summary>
                public SortOrder GetSortDirection(FieldInfo fi)
                {
                    if ((Cluster == null) || (Cluster.SortFields == null))
                    {
                        return SortOrder.None;
                    }
                    foreach (string sortField in Cluster.SortFields)
                    {
                        string symbol = sortField;
                        SortOrder order = SortOrder.Ascending;
                        if (symbol == (rx)"\\-\\s*$")
                        {
                            order = SortOrder.Descending;
                            symbol = rx.Pre;
                        }
                        if (symbol == fi.FullSymbol)
                        {
                            return order;
                        }
                    }
                    return SortOrder.None;
                }

                /// <summary>
                /// Removes the field's entry, trying the ascending spelling first and then the '-'
                /// suffixed spelling. Only one entry is removed.
                /// </summary>
                private void RemoveSort(string f)
                {
                    if (Cluster.SortFields.Contains(f))
                    {
                        Cluster.SortFields.Remove(f);
                        return;
                    }
                    f = f + '-';
                    if (Cluster.SortFields.Contains(f))
                    {
                        Cluster.SortFields.Remove(f);
                    }
                }

                private void ClearSort()
                {
                    Cluster.SortFields.Clear();
                }

                private void AddSort(string f)
                {
                    Cluster.SortFields.Add(f);
                }

                /// <summary>
                /// With primary set, the list is replaced by this single key. Otherwise an existing
                /// entry for the same field, in either direction, is overwritten with the new
                /// spelling. If there is no such entry, the key is appended.
                /// </summary>
                private void ReplaceSort(string f, bool primary = true)
                {
                    if (primary)
                    {
                        Cluster.SortFields.Clear();
                        Cluster.SortFields.Add(f);
                        return;
                    }
                    string bareField = f;
                    // The '-' marker is stripped from both sides so that "x" and "x-" count as the
                    // same field.
                    bareField -= (rx)"-\\s*$" / "";
                    // The search starts at index 0, so the primary entry is also replaced in
                    // place.
                    for (int i = 0; i < Cluster.SortFields.Count; i++)
                    {
                        string existing = Cluster.SortFields[i];
                        existing -= (rx)"-\\s*$" / "";
                        if (existing == bareField)
                        {
                            Cluster.SortFields[i] = f;
                            return;
                        }
                    }
                    Cluster.SortFields.Add(f);
                }

                public bool DebugMode { get; set; }





                /// <summary>
                /// Repaints every visible row showing the selected item and then forgets that item.
                /// Indexes outside the current row range are skipped, so stale positions cannot
                /// make InvalidateRow fail.
                /// </summary>
                public void ClearSelectionRow()
                {
                    var items = GetVisibleRowsByItem(m_SelectedItem);
                    foreach (var index in items)
                    {
                        if (index < 0 || index >= m_DataGridView.Rows.Count)
                            continue;
                        m_DataGridView.InvalidateRow(index);
                    }
                    m_SelectedItem = null;
                }




                /// <summary>
        /// Returns the active item.
        /// </summary>
        /// <remarks>
        /// A tab header and footer are never returned as active items.
        /// </remarks>
        public override Item GetActiveItem()
                {
                    // Header and footer rows count as no selection.
                    Item newItem = this.SelectedItem;
                    if ((newItem == null) || (newItem is ItemHeader) || (newItem is ItemFooter))
                    {
                        return null;
                    }
                    return newItem;
                }

                /// <summary>
                /// Clears the previous highlight selectively, according to the m_SelectType flags.
                /// The old column is repainted unless it is the one being selected again; a
                /// negative column always repaints it. The row selection is cleared unless the same
                /// item is being selected again; a null item always clears it.
                /// </summary>
                private void ClearPrevSelection(Item item, int column)
                {
                    if (((m_SelectType & SelectedType.Column) != 0) 
                                && (m_SelectedColumnIndex >= 0)) {
                        if (((column < 0) 
                                    || (column != m_SelectedColumnIndex))) {
                            m_DataGridView.InvalidateColumn(m_SelectedColumnIndex);
                        }
                    }
                    if (((m_SelectType & SelectedType.Row) != 0)) {
                        if (((item == null) 
                                    || (item.Equals(m_SelectedItem) == false))) {
                            ClearSelectionRow();
                        }
                    }
                }

                /// <summary>
                /// Hit-tests the mouse position and returns the CellData cached in that cell's Tag.
                /// It returns null outside the cell area or when the Tag holds no CellData.
                /// </summary>
                private CellData GetCurrentCell()
                {
                    Point pt = this.PointToClient(Cursor.Position);
                    System.Windows.Forms.DataGridView.HitTestInfo info = m_DataGridView.HitTest(pt.X, pt.Y);
                    if ((info.ColumnIndex < 0) 
                                || (info.RowIndex < 0)) {
                        return null;
                    }
                    System.Windows.Forms.DataGridViewCell cell = m_DataGridView.Rows[info.RowIndex].Cells[info.ColumnIndex];
                    return (cell.Tag as CellData);
                }

                /// <summary>
                /// One-shot timer: it stops itself and drops its reference before doing any work.
                /// HandleDoubleClick stops a pending timer, so a double-click cancels the link
                /// opening started by the first click.
                /// </summary>
                private void m_OpenLinkTimer_Tick(object sender, System.EventArgs e)
                {
                    LinkCellData data = m_OpenLinkTimer.Tag as LinkCellData;
                    m_OpenLinkTimer.Stop();
                    m_OpenLinkTimer = null;

                    if ((data == null))
                    {
                        Logger.WriteError("FastGrid.OpenLinkTimer: oops. no data");
                        return;
                    }
                    // In the messages column the selected item's messages are shown. When nothing
                    // is selected, OpenMessagesControl returns false and the cell's URL is opened
                    // instead.
                    if ((data.Column.Symbol == m_MesgsField)
                                && OpenMessagesControl(LastDays.LastDay)) {
                        return;
                    }
                    string url = data.Url;
                    if (string.IsNullOrEmpty(url))
                    {
                        Logger.WriteError("FastGrid.OpenLink(): Cant open empty url");
                        return;
                    }
                    if ((data.Item != null))
                    {
                        // The $symbol$ pattern is applied only when the link carries an item. The
                        // $hub$ pattern always uses the CoreRoot core property.
                        url += (rx)(rx_i)"\\$symbol\\$" / data.Item.Symbol;
                    }
                    url += (rx)(rx_i)"\\$hub\\$" / Aoc.CoreClient.CoreClient.Instance.GetCoreProperty("CoreRoot");
                    if (IsLinkExternal(data))
                    {
                        Uri externalUri;
                        if (!Uri.TryCreate(url, UriKind.Absolute, out externalUri)
                                    || ((externalUri.Scheme != Uri.UriSchemeHttp)
                                    && (externalUri.Scheme != Uri.UriSchemeHttps)))
                        {
                            Logger.WriteError("FastGrid.OpenLink(): Cant open external link " + url);
                            return;
                        }
                        Logger.WriteVerbose("Opening external link {0}", url);
                        try
                        {
                            Process.Start(externalUri.AbsoluteUri);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.WriteException(ex, ("error opening external link " + url));
                        }
                        return;
                    }
                    // Internal links open in a floating web browser control. Nothing happens if
                    // that control cannot be opened.
                    Logger.WriteVerbose("Opening internal link {0}", url);
                    WebBrowserControl webBrowser = WebBrowserControl.OpenFloating();
                    if (webBrowser == null)
                    {
                        return;
                    }
                    webBrowser.WebAddress = url;
                }

                /// <summary>
                /// A link is external when its column formatter's format string matches the
                /// "exturl" pattern. A missing formatter or format string means the link is
                /// internal.
                /// </summary>
                private static bool IsLinkExternal(LinkCellData lcd)
                {
                    return ((lcd.Column.Formatter != null) 
                                && ((lcd.Column.Formatter.FormatString != null) 
                                && (lcd.Column.Formatter.FormatString == (rx)(rx_i)"^exturl$")));
                }

                /// <summary>
                /// Does nothing while a cell is already in edit mode or when the click lands
                /// outside a data cell. Without Ctrl, the order of checks is: an editable field
                /// starts editing; otherwise a fast order may be placed; otherwise the details
                /// dialog opens for the selected item. With Ctrl, the item comes straight from the
                /// clicked row.
                /// </summary>
                protected override void HandleDoubleClick(object sender, System.EventArgs e)
                {
                    if ((m_OpenLinkTimer != null))
                    {
                        m_OpenLinkTimer.Stop();
                    }
                    if ((m_DataGridView.IsCurrentCellInEditMode == true))
                    {
                        return;
                    }
                    Point pt = m_DataGridView.PointToClient(Control.MousePosition);
                    System.Windows.Forms.DataGridView.HitTestInfo info = m_DataGridView.HitTest(pt.X, pt.Y);
                    if ((info.ColumnIndex < 0) 
                                || (info.RowIndex < 0)) {
                        return;
                    }
                    bool fast_order = ((Control.ModifierKeys & Keys.Control) != 0);
                    Item item = null;
                    if ((fast_order == false))
                    {
                        if ((info.ColumnIndex < TabColumns.Count))
                        {
                            bool is_editable_field = false;
                            FieldInfo fi = TabColumns[info.ColumnIndex];
                            if (fi != null)
                            {
                                is_editable_field = IsEditableField(fi);
                            }
                            if ((is_editable_field == true))
                            {
                                // This flag tells CellBeginEdit that the edit came from a
                                // double-click, which lets link cells be edited.
                                m_EditCellFromDoubleClick = true;
                                m_DataGridView.BeginEdit(true);
                                return;
                            }
                            // Fast order needs the global option, a context and a selected item.
                            // If ApplyOrder reports that nothing was placed, control falls through
                            // to the details dialog.
                            if (((AceRTControlBase.IsDoubleClickFastOrder 
                                        && (Context != null)) 
                                        && (SelectedItem != null)))
                            {
                                Logger.WriteVerbose("FastGrid Doubleclick - Transmit Order");
                                FastOrder.Context = new Context(Context.Symbol);
                                if (FastOrder.ApplyOrder(this, fi, SelectedItem, (ModifierKeys == Keys.Shift)))
                                {
                                    return;
                                }
                            }
                        }
                        item = SelectedItem;
                    }
                    else
                    {
                        // The item is read from the row's first cell. Header and footer rows are
                        // ignored.
                        System.Windows.Forms.DataGridViewCell cell = m_DataGridView.Rows[info.RowIndex].Cells[0];
                        CellData cd = (cell.Tag as CellData);
                        if (((cd != null) 
                                    && ((cd.Item != null) 
                                    && ((cd.Item is ItemHeader) == false))) 
                                    && ((cd.Item is ItemFooter) == false))
                        {
                            item = cd.Item;
                        }
                    }
                    if (item == null)
                    {
                        return;
                    }
                    // With Shift held, the dialog opens in its alternate form.
                    bool alt = ((Control.ModifierKeys & Keys.Shift) != 0);
                    // A ClientItem is swapped for a plain Item with the same full symbol before
                    // the dialog opens.
                    if ((item is ClientItem))
                    {
                        item = new Item(item.FullSymbol);
                    }
                    ShowItemDialog(item, alt);
                }

                public override void ShowItemDialog(Item item, bool alt = false)
                {
                    // Header and footer rows never get a details dialog. The time taken to show
                    // the dialog is logged in milliseconds.
                    if (((item == null) 
                                || ((item is ItemHeader) 
                                || (item is ItemFooter))))
                    {
                        return;
                    }
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    DetailsWindow.Instance.Show(this, item, alt);
                    sw.Stop();
                    Logger.WriteVerbose("ShowItemDialog took {0}", sw.ElapsedMilliseconds);
                }

                protected override void ShowRelatedItem(Item item)
                {
                    ShowItemDialog(item, false);
                }

                /// <summary>
                /// Returns false only when there is no selected item, so the caller can fall back
                /// to the link's URL.
                /// </summary>
                private bool OpenMessagesControl(LastDays lastDays)
                {
                    if (this.SelectedItem == null)
                    {
                        return false;
                    }
                    ShowItemRssMessages(this.SelectedItem);

                    return true;
                }





                /// <summary>
        /// resets visible column indexes. this is called after 
        /// resizing 
        /// </summary>
        private void DataGridView_SizeChanged(object sender, System.EventArgs e)
                {
                    // The cache is rebuilt by MakeVisibleColumnIndexes, which takes the same lock.
                    using (TimedLock.Lock(this))
                    {
                        m_VisibleColumnIndexes.Clear();
                    }
                }

                private void DataGridView_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
                {
                    // The viewable bounds are refreshed on every scroll. Only horizontal scrolling
                    // can change which columns are visible, so only then is the column cache
                    // marked for rebuilding.
                    SetViewableBounds(true);
                    if ((e.ScrollOrientation == ScrollOrientation.VerticalScroll))
                    {
                        return;
                    }
                    this.m_NeedBuildVisibleColumnIndexes = true;
                }

                /// <summary>
                /// Rebuilds the list of on-screen columns under the same lock used on resize. A
                /// column counts as visible when its display rectangle is not empty, which includes
                /// partly shown columns because cutOverflow is false. The rebuild then clears the
                /// pending-rebuild flag.
                /// </summary>
                private void MakeVisibleColumnIndexes()
                {
                    using (TimedLock.Lock(this))
                    {
                        m_VisibleColumnIndexes.Clear();
                        foreach (System.Windows.Forms.DataGridViewColumn vc in this.m_DataGridView.Columns)
                        {
                            Rectangle recCol = m_DataGridView.GetColumnDisplayRectangle(vc.Index, false);
                            if (recCol.IsEmpty == false)
                            {
                                m_VisibleColumnIndexes.Add(vc.Index);
                            }
                        }
                        m_NeedBuildVisibleColumnIndexes = false;
                    }
                }

                private void m_DataGridView_SelectionChanged(object sender, System.EventArgs e)
                {
                    // m_EnableSelectionChangedEvent lets other code suppress this handler while it
                    // changes the selection itself.
                    if ((m_EnableSelectionChangedEvent == false))
                    {
                        return;
                    }

                    SetPageLeadingItem();

                    OnSelectedColumnChanged();
                }

                private void SetPageLeadingItem()
                {
                    // Syncing happens only for a real item row. Nothing is synced for headers,
                    // footers or an empty selection.
                    Item item = GetActiveItem();
                    if ((item != null))
                    {
                        Sync(AceBase.BridgeSyncName);
                    }
                }

















                /// <summary>
                /// Delete removes the selected item unless the grid is locked, in which case it
                /// only beeps. Holding Shift passes false to DeleteSelectedItem.
                /// </summary>
                protected virtual void HandleKeyUp(object sender, KeyEventArgs e)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Delete:
                            if (Locked)
                            {
                                System.Media.SystemSounds.Beep.Play();
                                return;
                            }
                            DeleteSelectedItem(!e.Shift);
                            e.Handled = true;
                            break;
                    }
                }

                /// <summary>
                /// Works from the row of the selected item. Enter opens the details dialog and
                /// keeps the row; Enter with no selection does nothing. Up and Down move one row.
                /// For example, row 5 with Down goes to row 6, which is scrolled into view and
                /// selected, and SelectedRowChanged is raised. Other keys return without marking
                /// the event handled.
                /// </summary>
                private void HandleKeyDown(object sender, KeyEventArgs e)
                {
                    int selIndex = 0;
                    int rowIndex = this.GetRowByItem(this.m_SelectedItem);
                    switch (e.KeyCode)
                    {
                        case Keys.Return:
                            {
                                if (SelectedItem == null)
                                {
                                    return;
                                }
                                ShowItemDialog(SelectedItem);
                                selIndex = rowIndex;
                            }
                            break;
                        case Keys.Up:
                            {
                                selIndex = rowIndex - 1;
                            }
                            break;
                        case Keys.Down:
                            {
                                selIndex = rowIndex + 1;
                            }
                            break;
                        default:
                            return;
                    }
                    this.MakeRowVisible(selIndex);
                    this.SetSelectedRow(selIndex);
                    if ((SelectedRowChanged != null))
                    {
                        SelectedRowChanged(this, System.EventArgs.Empty);
                    }
                    e.Handled = true;
                }

                /// <summary>
                /// Scrolls the least needed to show the row. For example, with row 10 first and 20
                /// rows fully shown (10 to 29), row 35 makes row 16 first, so rows 16 to 35 are
                /// shown. Row 4 makes row 4 first. Negative rows and an empty grid are ignored.
                /// </summary>
                private void MakeRowVisible(int rowIndex)
                {
                    if ((rowIndex < 0))
                    {
                        return;
                    }
                    if ((m_DataGridView.Rows.Count == 0))
                    {
                        return;
                    }
                    var curFirst = m_DataGridView.FirstDisplayedScrollingRowIndex;
                    var curLast = curFirst + m_DataGridView.DisplayedRowCount(false) - 1;
                    var firstScroll = curFirst;
                    if (rowIndex > curLast)
                    {
                        firstScroll = rowIndex + 1 - m_DataGridView.DisplayedRowCount(false);
                    }
                    if (rowIndex < m_DataGridView.FirstDisplayedScrollingRowIndex)
                    {
                        firstScroll = rowIndex;
                    }
                    // A computed first row outside the row range falls back to 0. The scroll
                    // position is assigned only when it actually changes.
                    if (firstScroll < 0 || firstScroll >= m_DataGridView.Rows.Count)
                        firstScroll = 0;
                    if (firstScroll != m_DataGridView.FirstDisplayedScrollingRowIndex)
                    {
                        m_DataGridView.FirstDisplayedScrollingRowIndex = firstScroll;
                    }
                }

                /// <summary>
                /// Does nothing when the column is already among the fully shown columns. Otherwise
                /// the column is made the first scrolled column, or column 0 if the index is out of
                /// range.
                /// </summary>
                private void MakeColumnVisible(int colIndex)
                {
                    if ((colIndex < 0))
                    {
                        return;
                    }
                    var curFirst = m_DataGridView.FirstDisplayedScrollingColumnIndex;
                    var curLast = curFirst + m_DataGridView.DisplayedColumnCount(false) - 1;
                    if ((colIndex >= curFirst) && (colIndex <= curLast))
                    {
                        return;
                    }
                    var firstScroll = colIndex;
                    if (firstScroll < 0 || firstScroll >= m_DataGridView.ColumnCount)
                        firstScroll = 0;
                    m_DataGridView.FirstDisplayedScrollingColumnIndex = firstScroll;
                }

                /// <summary>
                /// Cells, row headers and the top-left header count as client area, but the
                /// row-resize strips at row edges do not.
                /// </summary>
                protected bool IsInClientArea(Point pt)
                {
                    System.Windows.Forms.DataGridView.HitTestInfo hit = m_DataGridView.HitTest(pt.X, pt.Y);
                    if (IsRowResizePosition(hit))
                    {
                        return false;
                    }
                    return ((hit.Type == System.Windows.Forms.DataGridViewHitTestType.Cell) 
                                || ((hit.Type == System.Windows.Forms.DataGridViewHitTestType.RowHeader) 
                                || (hit.Type == System.Windows.Forms.DataGridViewHitTestType.TopLeftHeader)));
                }

                private bool IsRowResizePosition(System.Windows.Forms.DataGridView.HitTestInfo hit)
                {
                    // The public hit-test type does not expose row-resize zones. This reads the
                    // non-public field typeInternal of HitTestInfo through reflection and compares
                    // its name.
                    System.Reflection.FieldInfo fi = hit.GetType().GetField("typeInternal", (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance));
                    string internalType = fi.GetValue(hit).ToString();
                    return (internalType.Equals("RowResizeTop") 
                                || internalType.Equals("RowResizeBottom"));
                }

                protected bool IsAllGridDragLocation(Point pt)
                {
                    System.Windows.Forms.DataGridView.HitTestInfo hit = m_DataGridView.HitTest(pt.X, pt.Y);
                    return (hit.Type == System.Windows.Forms.DataGridViewHitTestType.TopLeftHeader);
                }

                /// <summary>
                /// Shows a hand cursor over the top-left header, over group header row headers and
                /// over cells with a link. It resets to the default cursor only when the current
                /// cursor is the hand, so cursors set by other code are left alone.
                /// </summary>
                private void HandleGridMouseMove(object sender, MouseEventArgs e)
                {
                    if (IsAllGridDragLocation(e.Location))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else if (IsCollapseHeaderLocation(e.Location))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else if (IsLinkLocation(e.Location))
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else if ((this.Cursor == Cursors.Hand))
                    {
                        this.Cursor = Cursors.Default;
                    }
                }

                /// <summary>
                /// A cell counts as a link only when its Tag is LinkCellData with a non-empty URL.
                /// </summary>
                private bool IsLinkLocation(Point pt)
                {
                    System.Windows.Forms.DataGridView.HitTestInfo hit = m_DataGridView.HitTest(pt.X, pt.Y);
                    if ((hit.Type != System.Windows.Forms.DataGridViewHitTestType.Cell))
                    {
                        return false;
                    }
                    int rowIdx = hit.RowIndex;
                    int colIdx = hit.ColumnIndex;
                    if (((rowIdx < 0) 
                                || (colIdx < 0)))
                    {
                        return false;
                    }
                    System.Windows.Forms.DataGridViewCell cell = m_DataGridView.Rows[rowIdx].Cells[colIdx];
                    LinkCellData cd = (cell.Tag as LinkCellData);
                    return ((cd != null) 
                                && (string.IsNullOrEmpty(cd.Url) == false));
                }

                /// <summary>
                /// True for the row header of a row whose first cell holds an ItemHeader.
                /// </summary>
                private bool IsCollapseHeaderLocation(Point pt)
                {
                    System.Windows.Forms.DataGridView.HitTestInfo hit = m_DataGridView.HitTest(pt.X, pt.Y);
                    if ((hit.Type != System.Windows.Forms.DataGridViewHitTestType.RowHeader))
                    {
                        return false;
                    }
                    int rowIdx = hit.RowIndex;
                    if ((rowIdx < 0))
                    {
                        return false;
                    }
                    System.Windows.Forms.DataGridViewCell cell = m_DataGridView.Rows[rowIdx].Cells[0];
                    CellData cd = (cell.Tag as CellData);
                    if ((cd == null))
                    {
                        return false;
                    }
                    ItemHeader ih = (cd.Item as ItemHeader);
                    return ((ih == null) == false);
                }

    private void m_DataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
    {
          m_ToolTip.RemoveAll();
          m_ToolTip.Hide(m_DataGridView);
    }

    /// <summary>
    /// The tooltip is shown manually: a data cell uses the cell's tooltip text, and a column header
    /// (row -1) uses the column's. Empty text shows nothing. The previous tooltip is hidden first.
    /// </summary>
    private void m_DataGridView_CellMouseEnter(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
    {
          m_ToolTip.Hide(m_DataGridView);

          string toolTipString = string.Empty;
          if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
          {
                DataGridViewCell cell = this.m_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                toolTipString = cell.ToolTipText;
          }
          else if (e.RowIndex == -1 && e.ColumnIndex >= 0)
          {
                DataGridViewColumn column = this.m_DataGridView.Columns[e.ColumnIndex];
                toolTipString = column.ToolTipText;
          }
          if (!string.IsNullOrEmpty(toolTipString))
          {
                m_ToolTip.Show(toolTipString, m_DataGridView);
          }
    }

    /// <summary>
    /// Builds the CellData for one virtual cell. An out-of-range column gives an empty CellData.
    /// The row is shifted by one when looked up, so grid row 0 maps to cluster index 1.
    /// </summary>
    private CellData GetCelldata(int rowIndex, int colIndex)
    {
          CellData cd = new CellData();
          if (colIndex < 0 || colIndex >= Cluster.Columns.Count)
          {
                return cd;
          }
          Item item = Cluster.IndexToItem(rowIndex + 1);
          FieldInfo field = Cluster.Columns[colIndex];
          ClusterCellUpdate info = Cluster.GetLastUpdatedCell(item, field);
          // With no recorded update, the cell gets no value, Stance 0, and placeholder "none"
          // objects for any missing item or column.
          if ((info == null))
          {
                if ((item != null))
                {
                      cd.Item = item;
                }
                else
                {
                      cd.Item = new Item("none");
                }
                if ((field != null))
                {
                      cd.Column = field;
                }
                else
                {
                      cd.Column = new FieldInfo("none", "none");
                }
                cd.Stance = 0;
                return cd;
          }

          cd.Value = info.Value;
          cd.Item = item;
          cd.Column = field;
          cd.Stance = info.Stance;

          // LastUpdate is set to now only when a previous value exists, the value differs from it,
          // and neither one is a core error. Otherwise it is MinValue.
          if ((info.PrevValue != null)
                      && ((info.Value != info.PrevValue) 
                      && ((CoreResult.IsCoreError(info.PrevValue) == false) 
                      && (CoreResult.IsCoreError(info.Value) == false))))
          {
                cd.LastUpdate = DateTime.Now;
          }
          else
          {
                cd.LastUpdate = DateTime.MinValue;
          }

          string text;
          string url;

          // Link columns whose value parses as a link become LinkCellData, carrying the display
          // text and URL and copying the rest.
          if (IsLink(field) && LinkCellData.TryParseLink(info.Value, out text, out url))
          {
                cd = new LinkCellData(cd) { Text = text, Url = url };
          }
          // A non-empty value in the "name" column also refreshes the item-name cache for the
          // item's symbol.
          if ((field != null) && (field.Symbol == "name") && !string.IsNullOrEmpty(info.Value))
          {
                base.CoreClient.SetItemNameCache(item.Symbol, info.Value);
          }
          return cd;
    }




    /// <summary>
    /// Virtual-mode value request. The first request for a cell builds its CellData and stores it
    /// in the cell's Tag, and later requests reuse that cached object. The grid receives the
    /// CellData object itself as the cell value.
    /// </summary>
    private void DataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
          CellData cd = this.m_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as CellData;
          if (cd == null)
          {
                cd = GetCelldata(e.RowIndex, e.ColumnIndex);
                this.m_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = cd;
          }
          if (cd == null)
          {
                e.Value = null;
                return;
          }
          e.Value = cd;
    }

    /// <summary>
    /// Empty input is always accepted. Cells without CellData, header rows, and non-editable
    /// columns are also accepted without checking. Only editable fields test whether the typed text
    /// converts to the column's type.
    /// </summary>
    private bool CellValueValid(DataGridViewCellValidatingEventArgs e)
    {
          if (e.FormattedValue == null || string.IsNullOrEmpty(e.FormattedValue.ToString()))
          {
                return true;
          }
          DataGridViewCell cell = this.m_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
          if (cell == null)
          {
                return true;
          }
          CellData cd = cell.Tag as CellData;
          if (cd == null)
          {
                return true;
          }
          if (cd.Item == null || cd.Item is ItemHeader)
          {
                return true;
          }
          FieldInfo col = cd.Column;
          if (col == null || !col.IsEditable)
          {
                return true;
          }
          return col.CanConvertFrom(e.FormattedValue);
    }

    private void m_DataGridView_CellValidating(object sender, System.Windows.Forms.DataGridViewCellValidatingEventArgs e)
    {
          if (CellValueValid(e))
          {
                return;
          }
          // Cancelling the validation keeps the user in the cell. The user also hears a beep and
          // sees a message with the entered value and, when known, the item's symbol.
          e.Cancel = true;

          SystemSounds.Beep.Play();

          string message = "הערך ";
          if (e.FormattedValue != null)
                message += e.FormattedValue.ToString();
          message += " אותו הזנת ";
          Item item = GetValidatingCellItem(e);
          if (item != null)
                message += "לנייר " + item.Symbol + " ";
          message += "אינו תקין";
          AceMessageBox.ShowAnnoying("שגיאה בהזנת ערך", message);

          return;
    }
    /// <summary>
    /// Returns the item of the cell being validated, or null for negative indexes, a missing Tag,
    /// or header and footer rows.
    /// </summary>
    private Item GetValidatingCellItem(System.Windows.Forms.DataGridViewCellValidatingEventArgs e)
    {
          if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return null;

          DataGridViewCell cell = this.m_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
          if (cell == null)
                return null;

          CellData cd = cell.Tag as CellData;
          if (cd == null)
                return null;

          if (cd.Item is ItemHeader || cd.Item is ItemFooter)
                return null;

          return cd.Item;
    }

    private void m_DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
    }

    /// <summary>
        /// Called when the user is about to edit a cell
        /// </summary>
        private void m_DataGridView_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
                {
                    // Cells without CellData are left alone, and they also return before
                    // m_EditCellFromDoubleClick is reset.
                    CellData cd = this.m_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as CellData;
                    if ((cd == null))
                    {
                        return;
                    }
                    // Header, footer and item-less rows can never be edited.
                    if (((cd.Item == null) 
                                || ((cd.Item is ItemHeader) 
                                || (cd.Item is ItemFooter))))
                    {
                        e.Cancel = true;
                    }
                    // A link cell that already has a value is not edited by a single click or
                    // keystroke, because that click is meant to open the link. A double-click sets
                    // the flag that allows the edit.
                    if (((m_EditCellFromDoubleClick == false) 
                                && ((cd.Column != null) 
                                && ((cd.Column.Formatter != null) 
                                && (cd.Column.Formatter.IsLink 
                                && (string.IsNullOrEmpty(cd.Value) == false))))))
                    {
                        e.Cancel = true;
                    }
                    // The flag covers a single edit attempt and is cleared whether or not the edit
                    // was allowed.
                    m_EditCellFromDoubleClick = false;
                }

                /// <summary>
                /// Virtual-mode commit. The edited value goes to UpdateEditableField together with
                /// the cell's item, its column and the grid's context. Values for non-editable
                /// columns are dropped.
                /// </summary>
                private void m_DataGridView_CellValuePushed(object sender, System.Windows.Forms.DataGridViewCellValueEventArgs e)
                {
                    CellData cd = this.m_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as CellData;
                    if ((cd == null))
                    {
                        return;
                    }
                    if ((cd.Column.IsEditable == false))
                    {
                        return;
                    }
                    UpdateEditableField(cd.Item, cd.Column, this.Context, e.Value);
                }
        }
    }
