/*
 * Custom-paints a FastGrid: DataGridView_CellPainting sends every cell to one of several painters
 * and marks each one handled. Row headers get grouping tree signs and row numbers; column headers
 * get a colour for their selection, sort, filter or top state plus Wingdings indicator glyphs;
 * branch header rows get a caption and aggregate values. The file also keeps integer marks for
 * items and columns in two concurrent dictionaries keyed by symbol, readable and writable as one
 * space-separated string. GridColumnProperties exposes one column's FieldInfo for editing by index
 * and pushes changes back to the grid.
 */
using System;
using System.Text;                                              //Encoding
using System.IO;                                                //StreamWriter
using System.Xml;                                               //XmlDocument
using System.Xml.Linq;

using System.Drawing;
using System.Collections.Generic;
using System.Collections.Concurrent;                               //ConcurentDictionary
using System.Linq;                                               //Enumerable

using System.Drawing.Text;
using System.Windows.Forms;



using Infragistics.Win.Misc;

using Aoc;
using Aoc.Math; using aiefarm;
using Aoc.CoreClient;
using Aoc.Excel;

using Aoc.Core;


namespace Solvelin.Ace.UI {
    public partial class FastGrid : AceRTControlBase, IFieldObjPropertiesControl, IAutoSaveControl {
        /// <summary>
        /// The Hebrew strings are display names only; code compares the enum values, and
        /// ShowRowNumbers selects which count DrawRowNumbers prints.
        /// </summary>
        public enum RowNumbering { [EnumDisplayName("ללא")]None, [EnumDisplayName("בטבלה")]Total, [EnumDisplayName("בענף")]InBranch };

        /// <summary>
        /// Flags allow Row and Column to be combined into one value (3) alongside None.
        /// </summary>
        [Flags]
        enum SelectedType { None = 0, Row = 0x01, Column = 0x02 }

        /// <summary>
        /// CurrentState is an alias with the same value (1) as HotFull, so the two cannot be told
        /// apart at run time.
        /// </summary>
        public enum ExportMode { HotFull = 1, Snapshot = 2, CurrentState = HotFull }

        /// <summary>
        /// Static, so one list is shared by every FastGrid instance.
        /// </summary>
        static FieldInfoList m_WeightedAverageFields = new FieldInfoList();

        /// <summary>
        /// Fills the whole cell with the header background, then draws an 8x8 box centred in the
        /// branch strip, with a dotted connector from the strip's left edge up to the box. The box
        /// shows a minus sign, plus a vertical bar when collapsed. Example: strip width 20 and
        /// height 22 put the box at X+6, Y+7.
        /// </summary>
        private void DrawCollapseSign(DataGridViewCellPaintingEventArgs e, DrawStyle headerStyle, bool bCollpased, int level) {
            DrawStyle ds = headerStyle;
            e.Graphics.FillRectangle(new SolidBrush(ds.BackColor), e.CellBounds);
            Rectangle branchCell = e.CellBounds;
            branchCell.Width = m_RowHeaderBranchWidth;
            Rectangle rectSign = new Rectangle(branchCell.X + (branchCell.Width - 8) / 2, branchCell.Y + (branchCell.Height - 8) / 2, 8, 8);
            string name = "CollapseSign";
            // Levels 0 and 1 use "CollapseSign", level 2 "CollapseSign2", deeper levels
            // "CollapseSign3"; the pen takes that style's BackColor.
            if (level == 2)
                name = "CollapseSign2";
            else if (level > 2)
                name = "CollapseSign3";
            DrawStyle dsCollapseSign = ControlToStyle.GetDrawStyle(name);
            using (Pen p = new Pen(dsCollapseSign.BackColor)) {
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                e.Graphics.DrawLine(p, branchCell.X, branchCell.Y + branchCell.Height / 2, rectSign.X - 1, branchCell.Y + branchCell.Height / 2);
                // The connector stays dotted; the box outline is solid up to level 2 and
                // dash-dot-dot below that.
                if (level <= 2)
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                else
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                e.Graphics.DrawRectangle(p, rectSign);
                // The horizontal bar at Y+4 is always drawn; the vertical bar at X+4 turns it into
                // a plus only for collapsed headers.
                e.Graphics.DrawLine(p, rectSign.X + 2, rectSign.Y + 4, rectSign.Right - 2, rectSign.Y + 4);
                if (bCollpased)
                    e.Graphics.DrawLine(p, rectSign.X + 4, rectSign.Y + 2, rectSign.X + 4, rectSign.Bottom - 2);
            }
        }

        /// <summary>
        /// Keeps 1 px clear on the left, and when grouping also skips the branch strip. Example:
        /// cell width 40, strip 16 gives Left = X+17, Width = 23.
        /// </summary>
        private void DrawRowNumbers( DataGridViewCellPaintingEventArgs e) {
            int Left = e.CellBounds.Left + 1;
            int Width = e.CellBounds.Width - 1;
            if (Grouping != GridGrouping.None) {
                Left += m_RowHeaderBranchWidth;
                Width -= m_RowHeaderBranchWidth;
                // The strip may cover the whole header; then nothing is drawn, not even the
                // background.
                if (Width <= 0)
                    return;
            }
            DrawStyle ds = ControlToStyle.GetDrawStyle("RowNumbers");
            Brush backBrush = new SolidBrush(ds.BackColor);
            Brush foreBrush = new SolidBrush(ds.ForeColor);
            Rectangle rect = new Rectangle(Left, e.CellBounds.Top, Width, e.CellBounds.Height);            
            e.Graphics.FillRectangle(backBrush, rect);
            // The background is filled even when no number shows, for non-client items or counts
            // of zero or less.
            string s = string.Empty;
            ClientItem cit = GetItemByRow(e.RowIndex) as ClientItem;
            if (cit != null) {
                if (ShowRowNumbers == RowNumbering.Total && cit.Count > 0) 
                    s = cit.Count.ToString();
                else if( ShowRowNumbers == RowNumbering.InBranch && cit.BranchCount > 0)
                    s = cit.BranchCount.ToString();
            }
            // 3 px of padding on each side of the text.
            rect.X += 3;
            rect.Width -= 6;
            // With DirectionRightToLeft, Near alignment places the number against the right edge.
            StringFormat stf = new StringFormat(StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoWrap);
            stf.Alignment = StringAlignment.Near;
            stf.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString(s, ds.Font, foreBrush, rect, stf);
        }
        
        /// <summary>
        /// Owns the brush and pen built from the "RowHeader" style and disposes them after the
        /// overload has drawn.
        /// </summary>
        private void DrawRowHeader(DataGridViewCellPaintingEventArgs e) {
            DrawStyle ds = ControlToStyle.GetDrawStyle("RowHeader");
            Brush backBrush = new SolidBrush(ds.BackColor);
            Pen borderpen = new Pen(ds.ForeColor);
            DrawRowHeader(e, ds, backBrush, borderpen);
            backBrush.Dispose();
            borderpen.Dispose();
        }

        /// <summary>
        /// Data rows (RowIndex &gt;= 0) get the tree column and row numbers but no border. Only the
        /// top-left corner cell reaches the fill-and-border code at the end.
        /// </summary>
        private void DrawRowHeader(DataGridViewCellPaintingEventArgs e, DrawStyle ds, Brush backBrush, Pen borderPen) {
            if (e.RowIndex >= 0) {
                if (Grouping != GridGrouping.None) {
                    Item item = GetItemByRow(e.RowIndex);
                    var ih = item as ItemHeader;
                    if (ih != null) {
                        int level = ih.Level;
                        // Unless grouping is All, every header is drawn with the level-0 sign
                        // style.
                        if (Grouping != GridGrouping.All)
                            level = 0;
                        DrawCollapseSign(e, ds, ih.Collapsed, level);
                    }
                    else {
                        // Non-header rows get a dotted vertical line down the middle of the branch
                        // strip, which joins the signs of the headers above and below. This
                        // changes the DashStyle of the caller's pen.
                        Rectangle branchCell = e.CellBounds;
                        branchCell.Inflate(-1, 0);
                        branchCell.Width = m_RowHeaderBranchWidth;
                        e.Graphics.FillRectangle(backBrush, branchCell);
                        borderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        e.Graphics.DrawLine(borderPen, branchCell.X + branchCell.Width / 2, 
                            branchCell.Y, branchCell.X + branchCell.Width / 2, branchCell.Bottom);
                    }
                }
                if (ShowRowNumbers != RowNumbering.None)
                    DrawRowNumbers(e);
                return;
            }
            e.Graphics.FillRectangle(backBrush, e.CellBounds);
            Rectangle boundClone = e.CellBounds;
            e.Graphics.DrawRectangle(borderPen, boundClone);
        }


        private void DrawColumnHeader(DataGridViewCellPaintingEventArgs e) {
            // Indexes outside TabColumns leave the header unpainted and not handled here; the
            // caller still sets Handled.
            if (e.ColumnIndex < 0 || e.ColumnIndex >= TabColumns.Count)
                return;

            StringFormat sf = new StringFormat(StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            string headerText = e.Value as string;
            FieldInfo fi = TabColumns[e.ColumnIndex];
            SortOrder sd = GetSortDirection(fi);
            string f;
            object filterMin, filterMax;
            ExpNode filter = null;
            // The filter is searched only when the cluster has one; otherwise the column counts as
            // unfiltered.
            if (Cluster.Filter != null)
                filter = Cluster.Filter.FindLastFieldNode(fi, out f, out filterMin, out filterMax);
            Cluster.TopOperator topdir;
            int topNum;
            string topField;
            Cluster.GetTop(out topdir, out topNum, out topField);
            // A top/bottom limit applies only to the column whose FullSymbol matches the cluster's
            // top field.
            if (topField != fi.FullSymbol)
                topdir = Cluster.TopOperator.NONE;

            //Begin imitate row selected columns
            string dsn = "";
            // State precedence: selected, then ascending sort, descending sort, filtered, top.
            // Only the first match picks the style variant.
            if (e.ColumnIndex >= 0 && e.ColumnIndex == SelectedColumnIndex)
                dsn = "Selected";
            else if (sd == SortOrder.Ascending)
                dsn = "SortAsc";
            else if (sd == SortOrder.Descending)
                dsn = "SortDesc";
            else if (filter != null)
                dsn = "Filtered";
            else if (topdir != Cluster.TopOperator.NONE)
                dsn = "Top";

            string drawStyleName = "ColumnHeader";
            // Odd column indexes use "ColumnHeader2", which alternates header colours column by
            // column.
            if (e.ColumnIndex % 2 == 1)
                drawStyleName += "2";
            DrawStyle ds = ControlToStyle.GetDrawStyle(drawStyleName, dsn);
            //End imitate row 
            Brush br = new SolidBrush(ds.BackColor);
            Brush nextBrush = new SolidBrush(ds.ForeColor);
            e.Graphics.FillRectangle(br, e.CellBounds);
            DrawStyle dsGridLines = ControlToStyle.GetDrawStyle("GridLines");

            // With grid lines on, a full rectangle inset 1 px top and bottom; otherwise only a
            // bottom separator line.
            if (AceBase.ApplicationOptions.ShowGridLines()) {
                Rectangle cellBounds = e.CellBounds;
                cellBounds.Inflate(0, -1);
                using (Pen p = new Pen(dsGridLines.ForeColor))
                    e.Graphics.DrawRectangle(p, cellBounds);
            }
            else {
                Rectangle cellBounds = e.CellBounds;
                using (Pen p = new Pen(dsGridLines.ForeColor))
                    e.Graphics.DrawLine(p, cellBounds.Left, cellBounds.Bottom - 1, cellBounds.Right, cellBounds.Bottom - 1);
            }
            // The width of "0" estimates the characters that fit. Example: 100 px / 7.2 px rounds
            // up to 14, the maximum length passed to the string formatter.
            double tazgivWidth = e.Graphics.MeasureString("0", ds.Font).Width;
            Rectangle r = e.CellBounds;
            Formatter frmCinFilter = Formatter.GetDefault(typeof(string));
            int maxLength = Convert.ToInt32(Math.Ceiling(r.Width / tazgivWidth));
            string s = frmCinFilter.ToString(headerText, typeof(string), maxLength);
            string wingdintText = String.Empty;
            // Builds one Wingdings string in a fixed order: top/bottom glyph, sort glyph, filter
            // glyph, then "?" for an editable field. Several can appear together.
            if (topdir == Cluster.TopOperator.TOP)
                wingdintText = "Ý";
            else if (topdir == Cluster.TopOperator.BOTTOM)
                wingdintText = "Þ";
            if (sd == SortOrder.Descending)
                wingdintText += "Ú";
            else if (sd == SortOrder.Ascending)
                wingdintText += "Ù";
            if (filter != null)
                wingdintText += "ü";
            if (fi != null && IsEditableField(fi))
                wingdintText += "?";

            if (!String.IsNullOrEmpty(wingdintText)) {
                StringFormat wingfmt = new StringFormat(StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
                wingfmt.Alignment = StringAlignment.Near;
                wingfmt.LineAlignment = StringAlignment.Center;
                Font wingFont = new Font("Wingdings", ds.Font.Size);

                // The glyphs are drawn Near in right-to-left layout, against the right edge.
                // Cutting their measured width off the rectangle, whose X stays fixed, keeps the
                // centred caption clear of them.
                e.Graphics.DrawString(wingdintText, wingFont, nextBrush, r, wingfmt);
                r.Width -= (int)Math.Ceiling(e.Graphics.MeasureString(wingdintText, wingFont).Width);
            }
            
            e.Graphics.DrawString(s, ds.Font, nextBrush, r, sf);
            br.Dispose();
            nextBrush.Dispose();
            e.Handled = true;
        }


        /// <summary>
        /// Exposes the item marks as a string, so the property can carry them as text.
        /// </summary>
        [Solvelin.Ace.SaveableAttribute]
        public string MarkItems { get { return GetMarkProperty(m_MarkItems); } set { SetMarkProperty(value, m_MarkItems); } }
        [Solvelin.Ace.SaveableAttribute]
        public string MarkColumns { get { return GetMarkProperty(m_MarkColumns); } set { SetMarkProperty(value, m_MarkColumns); } }

        /// <summary>
        /// Produces "key:value " for each entry, each followed by a space. Example: {A:3, B:5}
        /// gives "A:3 B:5 " in whatever order the dictionary enumerates. Null gives "".
        /// </summary>
        private string GetMarkProperty( ConcurrentDictionary<string, int> mark) {
            if (mark == null)
                return "";
            string s = "";
            foreach (string k in mark.Keys)
                s += k + ':' + mark[k] + ' ';
            return s;
        }
        /// <summary>
        /// Replaces rather than merges: the dictionary is cleared first, so null or an empty string
        /// leave it empty. A null dictionary throws.
        /// </summary>
        private void SetMarkProperty(string s, ConcurrentDictionary<string, int> mark) {
            if( mark == null)
                throw new Exception("Null Mark Dictionary");
            mark.Clear();
            if (s == null)
                return;
            // RemoveEmptyEntries drops the empty token left by GetMarkProperty's trailing space
            // and by doubled spaces.
            string[] ss = s.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string v in ss) {
                if (v != (rx)":")
                    continue;
                string n = rx.Pre;

                string i = rx.Post;

                int num;
                // Tokens whose count is not an integer are skipped silently; a repeated key keeps
                // the last value.
                if (int.TryParse(i, out num))
                    mark[n] = num;
            }
        }

        int GetMarkItem(Item item) {
            if (item == null)
                return 0;
            // When the symbol is missing, FirstOrDefault yields a default pair whose Value is 0,
            // so unmarked items read as 0.
            var found = m_MarkItems.FirstOrDefault(x => x.Key == item.Symbol);
            return found.Value;
        }
        void SetMarkItem( Item item, int num) {
            if (item == null)
                return;
            // Zero means unmarked, so it removes the entry rather than storing 0. This matches
            // what GetMarkItem returns for a missing key.
            if( num == 0) {
                ClearMarkItem(item);
                return;
            }
            m_MarkItems[item.Symbol] = num;
        }
        void ClearMarkItem( Item item) {
            if (item == null)
                return;
            int num;
            // TryRemove does nothing when the key is absent; the removed value is discarded.
            m_MarkItems.TryRemove(item.Symbol, out num);
        }
        int GetMarkColumn( FieldInfo col) {
            if (col == null)
                return 0;
            // As with items, a missing column reads as 0. Keys are FullSymbol, not Symbol.
            var found = m_MarkColumns.FirstOrDefault(x => x.Key == col.FullSymbol);
            return found.Value;
        }
        void SetMarkColumn(FieldInfo col, int num) {
            if (col == null)
                return;
            // Setting 0 removes the column's mark, so the dictionary holds only non-zero marks.
            if (num == 0) {
                ClearMarkColumn(col);
                return;
            }
            m_MarkColumns[col.FullSymbol] = num;
        }
        void ClearMarkColumn(FieldInfo col) {
            if (col == null)
                return;
            int num;
            m_MarkColumns.TryRemove(col.FullSymbol, out num);
        }

        /// <summary>
        /// Paints a branch header row cell in the "Branch" style, using its "Selected" variant when
        /// the row's symbol equals the selected item's symbol.
        /// </summary>
        private void HandleBranchHeader(CellData cd, DataGridViewCellPaintingEventArgs e) {
            bool isSelected = false;
            if (m_SelectedItem != null && cd.Item != null && m_SelectedItem.Symbol == cd.Item.Symbol)
                isSelected = true;
            DrawStyle ds = ControlToStyle.GetDrawStyle("Branch", isSelected ? "Selected" : "");
            Brush backBrush = new SolidBrush(ds.BackColor);
            Brush foreBrush = new SolidBrush(ds.ForeColor);
            Font fnt = ds.Font;
            e.Graphics.FillRectangle(backBrush, e.CellBounds);
            if (AceBase.ApplicationOptions.ShowGridLines()) {
                DrawStyle dsg = ControlToStyle.GetDrawStyle("GridLines");
                Color penColor = dsg.ForeColor;
                using (Pen p = new Pen(penColor)) {
                    e.Graphics.DrawLine(p, e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Right, e.CellBounds.Y);
                    e.Graphics.DrawLine(p, e.CellBounds.X, e.CellBounds.Bottom, e.CellBounds.Right, e.CellBounds.Bottom);
                    // In a right-to-left grid the last column lies at the left edge, so the outer
                    // border goes on the left side there.
                    bool realtimeGrid = m_DataGridView.RightToLeft == RightToLeft.Yes;
                    bool rightMost = false, leftMost = false;
                    // Column 0 gets both side lines; for a single-column grid the last-column rule
                    // below replaces this.
                    if (e.ColumnIndex == 0)
                        rightMost = leftMost = true;
                    if (e.ColumnIndex == m_DataGridView.ColumnCount - 1) {
                        rightMost = !realtimeGrid;
                        leftMost = realtimeGrid;
                    }
                    if (rightMost)
                        e.Graphics.DrawLine(p, e.CellBounds.Right, e.CellBounds.Y, e.CellBounds.Right, e.CellBounds.Bottom);
                    if (leftMost)
                        e.Graphics.DrawLine(p, e.CellBounds.Left, e.CellBounds.Y, e.CellBounds.Left, e.CellBounds.Bottom);
                }
            }
            ItemHeader ih = cd.Item as ItemHeader;
            if (ih == null)
                return;
            // Only column 1 shows the header caption. It is narrowed by 8 px per level below 1;
            // level 3, for example, loses 16 px.
            if (e.ColumnIndex == 1) {
                Rectangle r = e.CellBounds;
                r.Width -= (ih.Level - 1) * 8;
                StringFormat sf = new StringFormat(StringFormatFlags.DirectionRightToLeft | StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;
                string s = ih.Caption;
                if (s == null)
                    s = string.Empty;
                if (cd.Value != null) {
                    string sVal = cd.Value as string;
                    // The value is appended in parentheses unless it is empty or a core error
                    // string.
                    if (!String.IsNullOrEmpty(sVal) && !CoreResult.IsCoreError(sVal))
                        s += " (" + sVal + ")";
                }
                string sFull = s;
                // Each pass keeps all but the last 4 characters and adds "...", a net loss of one.
                // Example: "ABCDEFGHIJ" becomes "ABCDEF..." then "ABCDE...". It stops at 5
                // characters even if the text is still too wide.
                while (s.Length > 5 && e.Graphics.MeasureString(s, fnt).Width > r.Width)
                    s = s.Remove(s.Length - 4) + "...";
                DataGridViewCell cell = m_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                // The tooltip shows the full text only when the caption was shortened and is
                // cleared otherwise, so a stale tooltip does not remain.
                if (sFull != s)
                    cell.ToolTipText = sFull;
                else
                    cell.ToolTipText = string.Empty;
                e.Graphics.DrawString(s, fnt, foreBrush, r, sf);
                return;
            }
            object val = cd.Value;
            // Null and NaN values leave the cell with only its background and grid lines.
            if (val == null)
                return;
            if (val is double && double.IsNaN((double)val))
                return;
            FieldInfo fi = cd.Column;
            if( fi == null)
                return;
            Rectangle bds = new Rectangle(e.CellBounds.Location, e.CellBounds.Size);
            bds.Inflate(-1, -1);
            // The text is drawn inset 1 px, using the field's own direction and alignment.
            AceSkinManager.DrawTextWithStyle(e.Graphics, val, bds, null, ds, fi != null && fi.RightToLeft ? RightToLeft.Yes : RightToLeft.No, fi != null ? fi.StringAlign : StringAlignment.Near);
        }

        private void DataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
            // Column index mapping is rebuilt lazily, before any cell is drawn, when a flag says
            // it is stale.
            if (m_NeedBuildVisibleColumnIndexes)
                MakeVisibleColumnIndexes();
            // A negative column index means a row header, including the top-left corner where both
            // indexes are -1.
            if (e.ColumnIndex < 0) {
                DrawRowHeader(e);
                e.Handled = true;
                return;
            }
            if (e.RowIndex < 0) {
                DrawColumnHeader(e);
                e.Handled = true;
                return;
            }
            CellData cd = e.Value as CellData;
            // Cells without CellData or an item get only the "RTData" background.
            if (cd == null || cd.Item == null) {
                DrawStyle ds = ControlToStyle.GetDrawStyle("RTData");
                using (Brush backBrush = new SolidBrush(ds.BackColor))
                    e.Graphics.FillRectangle(backBrush, e.CellBounds);
                e.Handled = true;
                return;
            }
            if (cd.Item is ItemHeader) {
                HandleBranchHeader(cd, e);
                e.Handled = true;
                return;
            }
            HandleDrawGridCell(cd, e);
            // Every path sets Handled, so the DataGridView's default painting never runs for any
            // cell.
            e.Handled = true;
        }



        /// <summary>
        /// Forces each row to m_ActualRowsHeight just before it paints.
        /// </summary>
        private void m_DataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e) {
            if (e.RowIndex < 0)
                return;
            // m_InternalRowHeightChange is true only while this height is assigned.
            m_InternalRowHeightChange = true;
            m_DataGridView.Rows[e.RowIndex].Height = m_ActualRowsHeight;
            m_InternalRowHeightChange = false;
        }
    }


    /// <summary>
    /// Edits one grid column through its index, looking up the FieldInfo again on each access.
    /// </summary>
    public class GridColumnProperties : FieldObjProperties 
    {
        /// <summary>
        /// The base receives null and m_Ctrl is set afterwards. m_Column is captured once here,
        /// while the Column property looks the field up anew each time.
        /// </summary>
        public GridColumnProperties(FastGrid grid, int columnIndex) : base(grid, null) {
            m_Ctrl = grid;
            m_ColumnIndex = columnIndex;
            m_Column = Column;
        }

        int m_ColumnIndex;
        /// <summary>
        /// Returns null when the control is not a FastGrid or the index is outside TabColumns.
        /// </summary>
        FieldInfo Column {
            get {
                var grid = m_Ctrl as FastGrid;
                if (grid == null)
                    return null;
                if (m_ColumnIndex < 0 || m_ColumnIndex >= grid.TabColumns.Count)
                    return null;
                return grid.TabColumns[m_ColumnIndex];
        }
        }

        /// <summary>
        /// A column that cannot be resolved counts as internal and not editable.
        /// </summary>
        public bool IsInternal { get { if (Column == null) return true; return Column.IsInternal; } }
        public bool IsEditable { get { if (Column == null) return false; return Column.IsEditable; } }

        public int Width {
            get { return Column.Width; }
            set {
                // Only widths 1 to 100 are accepted; anything else is ignored. The value is
                // converted by GetColumnWidthInPixels before being applied.
                if (value <= 0 || value > 100)
                    return;
                FieldInfo fi = Column;
                if (fi.Width == value)
                    return;
                fi.Width = value;
                var grid = m_Ctrl as FastGrid;
                if (grid == null)
                    return;
                grid.SetColumnWidth(m_ColumnIndex, grid.GetColumnWidthInPixels(value));
            }
        }

        public string Header {
            get { return Column.Header; }
            set {
                FieldInfo fi = Column;
                if (fi == null)
                    return;
                if (fi.Header == value)
                    return;
                fi.Header = value;
                var grid = m_Ctrl as FastGrid;
                if (grid == null)
                    return;
                // Changing the header rebuilds the columns and marks the grid dirty.
                grid.ForceRebuildColumns();
                grid.Dirty = true;
            }
        }

        public AggFunc Aggregate {
            get { return Column.AggFunc; }
            set {
                FieldInfo fi = Column;
                if (fi == null)
                    return;
                if (fi.AggFunc == value)
                    return;
                fi.AggFunc = value;
                var grid = m_Ctrl as FastGrid;
                if (grid == null)
                    return;
                // The aggregate change rebuilds the columns; Dirty is not set here.
                grid.ForceRebuildColumns();
            }
        }
         
        public string WavgField {
            get {
                FieldInfo fi = Column;
                // Shows "" when no weighting field is set.
                if (fi == null || fi.WavgField == null)
                    return "";
                return fi.WavgField.FullSymbol;
            }
            set {
                FieldInfo fi = Column;
                if (fi == null)
                    return;
                if (fi.WavgField != null && fi.WavgField.FullSymbol == value)
                    return;
                // The new weighting field is looked up by symbol; an unknown symbol leaves the
                // current field unchanged.
                FieldInfo fiNew = CoreClient.Instance.GetFieldInfo(value, "");
                if (fiNew == null)
                    return;
                fi.WavgField = fiNew;
                var grid = m_Ctrl as FastGrid;
                if (grid == null)
                    return;
                grid.ForceRebuildColumns();
            }
        }

    }
}
