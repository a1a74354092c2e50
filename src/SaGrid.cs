/*
 * Shows a read-only, tree-shaped table of quarterly report values on top of a WinForms
 * DataGridView. Column names in MM/yy form become quarter numbers. Rows are linked into
 * parent/child lists from a bound "depth" column, so title cells can draw and toggle expand
 * buttons. Each value cell works out a displayed number from its raw value through Calc. That
 * number depends on the grid-wide DisplayMode, AmortMethod and PeriodMode, and on rates from
 * SADataProvider. Changing any of those three modes, or rebinding, reruns the calculation for
 * every cell and repaints. The selected row is remembered by its title text and selected again
 * after each rebind.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Grid that owns the mode settings, the level colours and the rebind/selection bookkeeping.
    /// Its SaGridRow and SaValueCell objects read that state back through DataGridView when they
    /// paint or calculate.
    /// </summary>
    public class SaGrid : DataGridView
    {
        #region Consts
        /// <summary>
        /// Index of the first value column. Columns before it hold the title and the row metadata.
        /// Every loop over value cells and the quarter tagging in OnColumnAdded start here.
        /// </summary>
        private const int m_FirstValColIndex = 5;
        #endregion

        #region Data refs
        /// <summary>
        /// Holds the plus/minus bitmaps loaded in InitializeComponent. The tree buttons in
        /// SaTitleCell are drawn with pens instead.
        /// </summary>
        private ImageList m_ImagePlusMinus;
        /// <summary>
        /// Container that owns m_ImagePlusMinus.
        /// </summary>
        private IContainer m_Components;
        /// <summary>
        /// Period setting. SaValueCell.Paint shows raw values only while this is Accumulated and
        /// the other two modes are at their defaults.
        /// </summary>
        private PeriodKind m_PeriodMode;
        /// <summary>
        /// Pen for the tree button of an unselected row. It is created in the constructor and
        /// disposed in Dispose.
        /// </summary>
        private Pen m_TreeButtonPen;
        /// <summary>
        /// Pen for the tree button of a selected row.
        /// </summary>
        private Pen m_TreeButtonPenHighlighted;
        /// <summary>
        /// Text colour for values whose formatted number is negative.
        /// </summary>
        public Color DownColor = Color.Red;
        /// <summary>
        /// Text colour for values whose formatted number is positive.
        /// </summary>
        public Color UpColor = Color.Green;
        /// <summary>
        /// Currency or percent view. Shekels is the view in which raw values can be shown
        /// unchanged.
        /// </summary>
        private DisplayMode m_DisplayMode = DisplayMode.Shekels;
        /// <summary>
        /// Revaluation method used by SaValueCell.Amort and GetAmortMultiplier.
        /// </summary>
        private AmortMethod m_AmortMethod = AmortMethod.Gross;
        /// <summary>
        /// Company whose report currency and dates SaValueCell asks SADataProvider for.
        /// </summary>
        private int m_CompanyId;
        /// <summary>
        /// Quarter filter applied by SetCollumnViewMode. It is stored only after the columns have
        /// been updated.
        /// </summary>
        private SaGridCollumnViewMode m_CollumnViewMode;

        /// <summary>
        /// Row background colours by depth. GetLevelColor indexes this array from zero, so tree
        /// level 1 uses entry 0 (White) and levels 1 to 7 are covered.
        /// </summary>
        private Color[] m_levelColors = new Color[] {
	        Color.White,
            Color.AliceBlue,
            Color.LightBlue,
            Color.SteelBlue,
            Color.RoyalBlue,
            Color.MediumBlue,
            Color.MidnightBlue
        };
        #endregion

        /// <summary>
        /// Kept for callers. Value cells only read it back through their own ReportKind property.
        /// </summary>
        private ReportKind m_ReportKind = ReportKind.Undefined;
        /// <summary>
        /// Starts hidden. OnDataBindingComplete makes the grid visible once rows are linked and the
        /// metadata columns are hidden. This avoids showing a half-built tree.
        /// </summary>
        public SaGrid()
            : base()
        {
            this.InitializeComponent();
            this.Visible = false;
            // Every generated row is an SaGridRow. The casts throughout this file depend on that.
            this.RowTemplate = new SaGridRow();

            this.m_TreeButtonPen = new Pen(new SolidBrush(Color.Gray));
            this.m_TreeButtonPenHighlighted = new Pen(new SolidBrush(Color.White));
        }

        /// <summary>
        /// After a new source is bound, all cells are recalculated and the current quarter filter
        /// is applied again to the new columns.
        /// </summary>
        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);

            Calc(true);
            SetCollumnViewMode(m_CollumnViewMode);
        }

        /// <summary>
        /// Sets fixed grid behaviour: no user edits, full-row selection, virtual mode, MM/yy header
        /// format and fill docking. It also hooks the Left/Right key handling.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_Components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaGrid));
            this.m_ImagePlusMinus = new ImageList(this.m_Components);
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // imagePlusMinus
            // 
            this.m_ImagePlusMinus.ImageStream = ((ImageListStreamer)(resources.GetObject("imagePlusMinus.ImageStream")));
            this.m_ImagePlusMinus.TransparentColor = Color.Transparent;
            this.m_ImagePlusMinus.Images.SetKeyName(0, "minus.bmp");
            this.m_ImagePlusMinus.Images.SetKeyName(1, "plus.bmp");
            // 
            // SaGrid
            // 
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.ReadOnly = true;
            this.RowHeadersVisible = false;
            this.RowTemplate.Height = 30;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.VirtualMode = true;
            this.KeyDown += new KeyEventHandler(SaGrid_KeyDown);
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
            this.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.ColumnHeadersDefaultCellStyle.Format = "MM/yy";
            this.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.EnableHeadersVisualStyles = false;
            this.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right;
            this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            DisplayMode = DisplayMode.Shekels;
            this.Location = new Point(14, 60);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        /// <summary>
        /// level is a zero-based index into m_levelColors (0 to 6). SaGridRow.RefreshLevel passes
        /// its Level minus one.
        /// </summary>
        public Color GetLevelColor(int level)
        {
            return m_levelColors[level];
        }

        /// <summary>
        /// Uses the one-based tree level, unlike GetLevelColor. Level 3 writes entry 2. Levels
        /// outside 1 to 7 are ignored without any error.
        /// </summary>
        public void SetLevelColor(int level, Color c)
        {
            if (level < 1 || level > m_levelColors.Length)
            {
                return;
            }
            m_levelColors[level - 1] = c;
        }

        /// <summary>
        /// Left expands the current row and Right collapses it. This does not check AllowCollapse.
        /// For leaf rows the Expanded setter does nothing visible.
        /// </summary>
        void SaGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                SaGridRow row = (SaGridRow)CurrentRow;
                if (row != null) { row.Expanded = (e.KeyCode == Keys.Left); }
            }
        }

        /// <summary>
        /// First each value cell rebuilds its CalculatedValue from its raw value. Then the percent
        /// modes overwrite that result: InternalPercent from the level-1 rows, RelativePercent for
        /// every cell. The order matters because the percent passes must run last.
        /// invalidateAfterCalc lets callers skip the repaint.
        /// </summary>
        private void Calc(bool invalidateAfterCalc)
        {
            foreach (SaGridRow row in Rows)
            {
                for (int i = m_FirstValColIndex; i < Columns.Count; i++)
                {
                    ((SaValueCell)row.Cells[i]).Calc();
                }
            }

            switch (this.DisplayMode)
            {
                case DisplayMode.InternalPercent:
                    foreach (SaGridRow row in Rows)
                    {
                        // Only top-level rows serve as totals for the internal percent pass.
                        if (row.Level == 1) { CalcInternalPercent(row); }
                    }
                    break;
                case DisplayMode.RelativePercent:
                    CalcRelativeRatio();
                    break;
            }
            if (invalidateAfterCalc) { Invalidate(); }
        }

        /// <summary>
        /// For each value column of a top-level row, a cell whose value parses as a number has its
        /// CalculatedValue set to 1, that is 100% of itself. DBNull and unparsable values are
        /// skipped and keep their earlier result.
        /// </summary>
        private void CalcInternalPercent(SaGridRow row)
        {
            for (int iCol = m_FirstValColIndex; iCol < this.Columns.Count; iCol++)
            {
                double totalVal;
                if (row.Cells[iCol].Value != DBNull.Value && true == double.TryParse(row.Cells[iCol].Value.ToString(), out totalVal))
                {
                    CalcInternalPercent(row, iCol, totalVal);
                    ((SaValueCell)row.Cells[iCol]).CalculatedValue = 1d;
                }
            }
        }

        private void CalcInternalPercent(SaGridRow row, int colIndex, double totalVal)
        {
        }

        /// <summary>
        /// Linear search for the value column tagged with the given quarter number. Returns -1 when
        /// no column carries that quarter.
        /// </summary>
        private int FindValColumn(int qtr)
        {
            for (int i = m_FirstValColIndex; i < Columns.Count; i++)
            {
                if (Convert.ToInt32(Columns[i].Tag) == qtr) { return i; }
            }
            return -1;
        }

        /// <summary>
        /// Year-over-year change. Each cell is compared with the column four quarters earlier. For
        /// example, 110 now against 100 a year before gives 110/100 - 1 = 0.1. A missing earlier
        /// column, a DBNull on either side, or a zero on either side gives 0. Cells whose formatter
        /// type is null, DateTime or String keep their previous CalculatedValue.
        /// </summary>
        public void CalcRelativeRatio()
        {
            foreach (SaGridRow row in Rows)
            {
                for (int iCol = m_FirstValColIndex; iCol < this.Columns.Count; iCol++)
                {
                    // Tag is the boxed int set by ToQtr in OnColumnAdded, so a direct cast works
                    // here.
                    int qtr = (int)Columns[iCol].Tag;
                    int prevQtr = qtr - 4;
                    int prevCol = FindValColumn(prevQtr);
                    if (prevCol < 0 || (row.Cells[iCol].Value == DBNull.Value) || (row.Cells[prevCol].Value == DBNull.Value))
                    {
                        ((SaValueCell)row.Cells[iCol]).CalculatedValue = 0d;
                    }
                    else
                    {
                        Type dataType = ((SaValueCell)row.Cells[iCol]).ValFormatter.GetDataType();
                        if (dataType != null && dataType != typeof(DateTime) && dataType != typeof(String))
                        {
                            double mCurrVal = Convert.ToDouble(row.Cells[iCol].Value);
                            double mBaseVal = Convert.ToDouble(row.Cells[prevCol].Value);

                            if (mBaseVal == 0 || mCurrVal == 0)
                            {
                                ((SaValueCell)row.Cells[iCol]).CalculatedValue = 0d;
                            }
                            else
                            {
                                ((SaValueCell)row.Cells[iCol]).CalculatedValue = mCurrVal / mBaseVal - 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints every row's background with its level colour again before the normal refresh.
        /// AllowCollapse goes through this path.
        /// </summary>
        public override void Refresh()
        {
            foreach (SaGridRow row in Rows)
            {
                row.RefreshLevel();
            }

            base.Refresh();
        }

        /// <summary>
        /// Setting the same value again skips recomputing column visibility.
        /// </summary>
        public SaGridCollumnViewMode ColumnViewMode
        {
            get
            {
                return m_CollumnViewMode;
            }
            set
            {
                if (this.m_CollumnViewMode == value)
                {
                    return;
                }

                SetCollumnViewMode(value);
            }
        }

        /// <summary>
        /// A change recalculates every cell, because SaValueCell.Paint picks both the value and the
        /// formatter from this mode.
        /// </summary>
        public DisplayMode DisplayMode
        {
            get { return m_DisplayMode; }
            set
            {
                if (this.m_DisplayMode == value)
                {
                    return;
                }
                Aoc.Logger.WriteLine("SaGrid.DisplayMode - start");
                m_DisplayMode = value;
                Calc(true);
                Aoc.Logger.WriteLine("SaGrid.DisplayMode - end");
            }
        }
        /// <summary>
        /// A change triggers a full Calc and repaint, the same as DisplayMode.
        /// </summary>
        public PeriodKind PeriodMode
        {
            get { return m_PeriodMode; }
            set
            {
                if (this.m_PeriodMode == value)
                {
                    return;
                }
                Aoc.Logger.WriteLine("SaGrid.PeriodMode - start");
                m_PeriodMode = value;
                Calc(true);
                Aoc.Logger.WriteLine("SaGrid.PeriodMode - end");
            }
        }

        /// <summary>
        /// A change triggers a full recalculation. SaValueCell.Amort chooses the revaluation target
        /// quarter from this value.
        /// </summary>
        public AmortMethod AmortMethod
        {
            get { return m_AmortMethod; }
            set
            {
                if (this.m_AmortMethod == value)
                {
                    return;
                }
                Aoc.Logger.WriteLine("SaGrid.AmortMethod - start");
                m_AmortMethod = value;
                Calc(true);
                Aoc.Logger.WriteLine("SaGrid.AmortMethod - end");
            }
        }

        internal Pen TreeButtonPen
        {
            get { return m_TreeButtonPen; }
            set { m_TreeButtonPen = value; }
        }

        internal Pen TreeButtonPenHighlighted
        {
            get { return m_TreeButtonPenHighlighted; }
            set { m_TreeButtonPenHighlighted = value; }
        }

        public ReportKind ReportKind
        {
            get { return m_ReportKind; }
            set { m_ReportKind = value; }
        }

        /// <summary>
        /// Quarter number of the first value column (index 5). SaValueCell uses it as the display
        /// quarter and as the revaluation target for the Cpi, Dollar, CADDollar and Company
        /// methods.
        /// </summary>
        public int LastQuarter
        {
            get { return Convert.ToInt32(Columns[m_FirstValColIndex].Tag); }
        }

        public int CompanyId
        {
            get { return m_CompanyId; }
            set { m_CompanyId = value; }
        }

        /// <summary>
        /// Releases both tree-button pens before the base grid is disposed. Each property is set to
        /// null so a second Dispose call skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (TreeButtonPen != null)
            {
                TreeButtonPen.Dispose();
                TreeButtonPen = null;
            }
            if (TreeButtonPenHighlighted != null)
            {
                TreeButtonPenHighlighted.Dispose();
                TreeButtonPenHighlighted = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Turns an MM/yy header into a quarter count starting from the March 1980 quarter. For
        /// example, "03/81" gives year 1981 and (1981-1980)*4 + 3/3 - 1 = 4. "12/80" gives 3.
        /// Two-digit years above 50 are read as 19xx and the rest as 20xx. An empty name gives 0.
        /// Month integer division assumes quarter-end months.
        /// </summary>
        private int ToQtr(string dt)
        {
            if (string.IsNullOrEmpty(dt)) { return 0; }

            int month = Convert.ToInt32(dt.Substring(0, 2));
            int year = Convert.ToInt32(dt.Substring(3, 2));

            if (year < 100)
            {
                if (year > 50)
                {
                    year = year + 1900;
                }
                else
                {
                    year = year + 2000;
                }
            }

            int qtr = (year - 1980) * 4 + (month / 3) - 1;
            return qtr;
        }

        /// <summary>
        /// The mode value times three is the month to keep: 1 keeps March columns and 4 keeps
        /// December columns. 0 shows all value columns. Each column's quarter tag is turned back
        /// into a date from m_MinReportDate, so quarter 4 maps to March 1981. The column is visible
        /// only when that date's month matches.
        /// </summary>
        private void SetCollumnViewMode(SaGridCollumnViewMode val)
        {
            int month = (int)val * 3;
            for (int i = m_FirstValColIndex; i < Columns.Count; ++i)
            {
                if (month == 0)
                {
                    Columns[i].Visible = true;
                }
                else
                {
                    DataGridViewColumn column = Columns[i];
                    int qtr = Convert.ToInt32(column.Tag);
                    DateTime dt = m_MinReportDate.AddMonths(qtr * 3);
                    Columns[i].Visible = dt.Month == month;
                }
            }

            m_CollumnViewMode = val;
        }

        /// <summary>
        /// The title column gets the tree-drawing cell. Value columns get the calculating cell and
        /// a quarter tag parsed from their name. This must happen before the base handler so
        /// generated cells use these templates.
        /// </summary>
        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            if (e.Column.Name == "title") { e.Column.CellTemplate = new SaTitleCell(); }
            if (e.Column.Index >= m_FirstValColIndex) { e.Column.CellTemplate = new SaValueCell(); e.Column.Tag = ToQtr(e.Column.Name); }
            base.OnColumnAdded(e);
        }

        /// <summary>
        /// Date of quarter 0 in ToQtr's numbering, used to turn quarter tags back into months.
        /// </summary>
        static DateTime m_MinReportDate = new DateTime(1980, 3, 1);
        bool m_AllowCollapse;

        /// <summary>
        /// Walks the rows from bottom to top to link the tree. m_stack holds the most recent row
        /// seen at each depth. A row's parent is therefore the nearest row below it with depth one
        /// less, so children sit above their parent and are added in reverse order. Afterwards it
        /// hides the metadata columns, restores the saved title width and the selection, and shows
        /// the grid.
        /// </summary>
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            SaGridRow selectedRow = null;
            Dictionary<int/* depth */, SaGridRow> m_stack = new Dictionary<int, SaGridRow>();
            for (int i = this.Rows.Count - 1; i >= 0; i--)
            {
                SaGridRow row = (SaGridRow)this.Rows[i];
                DataGridViewCell cell = row.Cells["title"];

                Debug.Assert(cell != null, "Status: not cell found");

                // Several rows may share a title. Because the loop runs upward, the topmost match
                // ends up selected.
                if ((null != m_SelectedRowValue) && (null != cell) && (null != cell.Value) && (cell.Value.ToString() == m_SelectedRowValue))
                {
                    selectedRow = row;
                }

                // Setting Level also paints the row's level colour. The depth must be at least 1
                // or SaGridRow's assert fires.
                row.Level = Convert.ToInt32(((DataRowView)row.DataBoundItem)["depth"]);
                m_stack[row.Level] = row;

                SaGridRow parentRow = null;
                if (m_stack.TryGetValue(row.Level - 1, out parentRow))
                {
                    parentRow.Children.Add(row);
                }
            }

            this.Columns["title"].HeaderText = "";


            this.Columns["title"].Width = m_TitledWidth;

            this.Columns["title"].Frozen = true;
            this.Columns["depth"].Visible = false;
            this.Columns["FieldProperties"].Visible = false;
            this.Columns["ValFormatter"].Visible = false;
            this.Columns["PercFormatter"].Visible = false;

            // Binding is done, so later selection changes are recorded again. This must be cleared
            // before the saved row is selected so that OnSelectionChanged stores it.
            m_InBind = false;
            if (selectedRow != null)
            {
                selectedRow.Selected = true;
            }
            base.OnDataBindingComplete(e);
            this.Visible = true;
        }

        /// <summary>
        /// Title column width, kept across rebinds. OnColumnWidthChanged updates it and
        /// OnDataBindingComplete applies it to each newly built title column.
        /// </summary>
        private int m_TitledWidth = 260;

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            if (e.Column.Name == "title") { m_TitledWidth = e.Column.Width; }

            base.OnColumnWidthChanged(e);
        }

        /// <summary>
        /// True between assigning DataSource and the end of binding. It keeps the row selection
        /// made during binding from replacing the remembered title.
        /// </summary>
        bool m_InBind;
        /// <summary>
        /// Title text of the last row the user selected. It is used to select the same row again
        /// after a rebind and stays null until the first selection.
        /// </summary>
        string m_SelectedRowValue;
        /// <summary>
        /// Remembers the first selected row's title and moves the current cell to that title cell.
        /// This keeps keyboard focus on the tree column for the Left/Right expand keys.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (m_InBind) { return; }

            DataGridViewSelectedRowCollection slectedRows = this.SelectedRows;
            if (slectedRows == null || slectedRows.Count == 0) { return; }

            DataGridViewCell selectedCell = slectedRows[0].Cells["title"];
            if (selectedCell.Value != null) { m_SelectedRowValue = selectedCell.Value.ToString(); }

            if (CurrentCell != selectedCell) { CurrentCell = selectedCell; }
        }

        /// <summary>
        /// Hides the base property. A DataTable source clears the old columns first so that
        /// OnColumnAdded rebuilds the templates and quarter tags. The bind flag is raised before
        /// the base assignment starts binding.
        /// </summary>
        public new object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {

                DataTable table = value as DataTable;
                if (table != null && this.Columns != null)
                {
                    this.Columns.Clear();
                }
                this.m_InBind = true;
                base.DataSource = value;

            }
        }

        /// <summary>
        /// Turning collapsing off first expands every row, so no branch stays hidden without a
        /// button. SaTitleCell stops drawing and responding to buttons while this is false.
        /// </summary>
        public bool AllowCollapse
        {
            get { return m_AllowCollapse; }
            set
            {
                if (m_AllowCollapse == value) return;

                m_AllowCollapse = value;

                if (m_AllowCollapse == false)
                {
                    this.Expand();
                }

                this.Refresh();
            }
        }

        /// <summary>
        /// Expands every row. Leaf rows ignore the setting through the Expanded setter.
        /// </summary>
        public void Expand()
        {
            foreach (DataGridViewRow row in this.Rows)
            {
                if (row is SaGridRow) ((SaGridRow)row).Expanded = true;
            }
        }
    }

    /// <summary>
    /// Tree node for one grid row. It keeps its direct children and its depth, and shows or hides
    /// the child rows when its expanded state changes.
    /// </summary>
    public class SaGridRow : DataGridViewRow
    {
        #region Data refs
        /// <summary>
        /// Starts true, so a new tree is fully open.
        /// </summary>
        bool m_Expanded;
        /// <summary>
        /// m_Children contains list of rows that are directly perceding to this one. (like child index in a list)
        /// when switch current row state to expanded, all his direct child are set visible.
        /// </summary>
        List<SaGridRow> m_Children = null;
        /// <summary>
        /// Depth in the tree, starting at 1. OnDataBindingComplete replaces the default of 5 from
        /// the bound depth column.
        /// </summary>
        int m_Level = 5;
        #endregion

        public SaGridRow()
            : base()
        {
            this.m_Children = new List<SaGridRow>();
            this.m_Expanded = true;
        }

        // Mono clones rows member-wise: each row needs its own child list.
        public override object Clone()
        {
            // A new list keeps the clone from sharing the template's children.
            SaGridRow row = (SaGridRow)base.Clone();
            row.m_Children = new List<SaGridRow>();
            return row;
        }

        private void Collapse()
        {
            this.m_Expanded = false;
            SetVisible(false);
        }

        private void Expand()
        {
            this.m_Expanded = true;
            SetVisible(true);
        }

        /// <summary>
        /// Applies the visibility recursively. Each level combines the incoming flag with its own
        /// expanded state. For example, expanding the root shows a collapsed child, but that
        /// child's own children stay hidden.
        /// </summary>
        private void SetVisible(bool visible)
        {
            foreach (SaGridRow row in m_Children)
            {
                row.Visible = visible && m_Expanded;
                if (row.HasChildren)
                {
                    row.SetVisible(visible && m_Expanded);
                }
            }
        }

        /// <summary>
        /// Filled only by SaGrid.OnDataBindingComplete.
        /// </summary>
        internal List<SaGridRow> Children
        {
            get { return m_Children; }
            set { m_Children = value; }
        }

        /// <summary>
        /// Rejects depths of 0 or less through Trace.Assert and repaints the row's cells in the
        /// matching level colour. This needs the row to already belong to an SaGrid.
        /// </summary>
        public int Level
        {
            get { return m_Level; }
            set
            {
                Trace.Assert(value > 0, "internal error: level<=0");

                m_Level = value;
                RefreshLevel();
            }
        }

        /// <summary>
        /// A leaf always reports false, whatever m_Expanded holds. Setting a leaf forces m_Expanded
        /// back to true. Setting a parent to its current state does nothing.
        /// </summary>
        public bool Expanded
        {
            get
            {
                if (m_Children.Count == 0) { return false; } // this is not a parent
                return m_Expanded;
            }
            set
            {
                if (this.HasChildren == false) { m_Expanded = true;  return; } // this is not a parent
                if (this.m_Expanded == value) { return; }

                m_Expanded = value;

                if (m_Expanded) { Expand(); }
                else { Collapse(); }
            }
        }

        #region public members
        public bool HasChildren // action rows have no children   
        {
            get { return m_Children.Count > 0; }
        }
        #endregion

        #region private members
        /// <summary>
        /// Owning grid, cast without a check. It is null while the row is not in a grid.
        /// </summary>
        private SaGrid SAGrid
        {
            get { return (SaGrid)this.DataGridView; }
        }

        /// <summary>
        /// Paints every cell background with the colour for this depth: level 1 uses index 0, level
        /// 2 uses index 1, and so on.
        /// </summary>
        internal void RefreshLevel()
        {
            foreach (DataGridViewCell oCell in this.Cells)
            {
                oCell.Style.BackColor = SAGrid.GetLevelColor(m_Level - 1);
            }
        }
        #endregion
    }

    /// <summary>
    /// Cell with expansion button (first column) in SaGrid
    /// Actually cell with it's contents - + expansion, tree 
    /// NOTE: SaGridTitleCell is first column cell
    /// </summary>
    public class SaTitleCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Pixels of indent per tree level. Paint and OnMouseClick must use the same value so that
        /// clicks land on the drawn button.
        /// </summary>
        private const int LevelPadding = 12;

        #region Data refs
        Rectangle m_tbRect; // expansion box rectangle
        #endregion

        public SaTitleCell()
        {
            this.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Paints in two passes. The background and border cover the full cell. Then the text is
        /// painted into bounds shortened by Level times 12 pixels, and an 8x8 tree button is drawn
        /// at the right edge of that shortened area for rows with children.
        /// </summary>
        protected override void Paint(Graphics graphics,
                                   Rectangle clipBounds,
                                   Rectangle cellBounds,
                                   int rowIndex,
                                   DataGridViewElementStates cellState,
                                   object value,
                                   object formattedValue,
                                   string errorText,
                                   DataGridViewCellStyle cellStyle,
                                   DataGridViewAdvancedBorderStyle advancedBorderStyle,
                                   DataGridViewPaintParts paintParts)
        {

            // Uses the row's selection, not the cell's, so the title cell is highlighted along
            // with the full-row selection.
            bool isSelected = this.OwningRow.Selected;
            if (isSelected) { cellStyle.BackColor = this.DataGridView.DefaultCellStyle.SelectionBackColor; }

            // The text goes through the shared formatter with a width argument of 80, whatever the
            // real column width.
            formattedValue = Aoc.Core.Formatter.DefaultString.ToString(formattedValue, typeof(string), 80);
            base.Paint(graphics,
                        clipBounds,
                        cellBounds,
                        this.RowIndex,
                        cellState,
                        value,
                        formattedValue,
                        errorText,
                        cellStyle,
                        advancedBorderStyle,
                        DataGridViewPaintParts.Background |
                        DataGridViewPaintParts.Border);

            // For example, at level 2 in a 260-pixel column the content area becomes 236 pixels
            // wide. The button is then placed at that right edge.
            cellBounds.Width -= ((SaGridRow)this.OwningRow).Level * LevelPadding;


            if (isSelected) { cellStyle.ForeColor = this.DataGridView.DefaultCellStyle.SelectionForeColor; }
            base.Paint(graphics,
                        clipBounds,
                        cellBounds,
                        this.RowIndex,
                        cellState,
                        value,
                        formattedValue,
                        errorText,
                        cellStyle,
                        advancedBorderStyle,
                        DataGridViewPaintParts.ContentForeground);

            SaGridRow rowChart = (SaGridRow)this.OwningRow;

            if (rowChart.HasChildren == false) { return; } // action rows have no children

            // Expand button
            TreeButtonType treeButtonType = TreeButtonType.Plus;
            if (rowChart.Expanded)
            {
                // display minus button if cell is expanded (already has all of his child nodes)
                treeButtonType = TreeButtonType.Minus;
            }

            // The button starts at the end of the shortened content area and is centred
            // vertically: (height - 8) / 2 from the top.
            cellBounds.X = cellBounds.Right;
            cellBounds.Y += (cellBounds.Height - 8) / 2;
            cellBounds.Width = cellBounds.Height = 8;
            DrawTreeButton(graphics, cellBounds, treeButtonType, isSelected);
        }

        /// <summary>
        /// Draws nothing when the grid disallows collapsing. Otherwise it draws the box and the
        /// horizontal bar, and adds the vertical bar only for the plus (collapsed) state.
        /// </summary>
        private void DrawTreeButton(Graphics g, Rectangle rect, TreeButtonType tb, bool selected)
        {
            m_tbRect = rect;
            SaGrid saGrid = (SaGrid)this.DataGridView;

            if (!saGrid.AllowCollapse) return;
            Pen pen = saGrid.TreeButtonPen;
            if (selected) { pen = ((SaGrid)this.DataGridView).TreeButtonPenHighlighted; }
            // draw minus always
            g.DrawRectangle(pen, rect);

            int lineHeight = rect.Y + rect.Height / 2;
            g.DrawLine(pen, rect.Left + 2, lineHeight, rect.Right - 2, lineHeight);

            // draw plus, if needed
            if (tb != TreeButtonType.Plus) { return; }

            int lineWidth = rect.X + rect.Width / 2;
            g.DrawLine(pen, lineWidth, rect.Top + 2, lineWidth, rect.Bottom - 2);
        }

        /// <summary>
        /// Toggles the row only when the click's X, relative to the cell, falls in the button's
        /// strip. For a 260-pixel column at level 2, that is between 234 and 244. Clicks outside
        /// column 0, on leaf rows or while collapsing is disallowed are ignored.
        /// </summary>
        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (e.ColumnIndex != 0) { return; } // SaGridTitledCell must be only in first column

            SaGridRow rowChart = (SaGridRow)this.OwningRow;

            if (rowChart.DataGridView is SaGrid && !((SaGrid)rowChart.DataGridView).AllowCollapse) { return; }

            if (!rowChart.HasChildren) { return; } // action rows have no children


            int tbX = this.OwningColumn.Width - rowChart.Level * LevelPadding - 2;
            int tbX2 = tbX + 10;
            Point point = e.Location;
            if (point.X > tbX && e.Location.X < tbX2)
            {
                rowChart.Expanded = !rowChart.Expanded;
            }
        }
    }

    /// <summary>
    /// Cell with reports data (e.g. nis value) in SaGrid
    /// </summary>
    public class SaValueCell : DataGridViewTextBoxCell
    {
        #region Data refs
        /// <summary>
        /// value to be presented. it is calculated out of:
        /// 1. curreny type (nis/dollar/cad)
        /// 2. discount/inflation factor
        /// 3. ratio to previous year same quarter
        /// </summary>
        object m_CalculatedValue = null;
        #endregion

        /// <summary>
        /// Value cell. Calc revalues the raw value into m_CalculatedValue, and Paint formats that
        /// value and colours it by sign.
        /// </summary>
        public SaValueCell() : base() { }

        /// <summary>
        /// The raw value is shown only in the Shekels, Gross and Accumulated combination. Any other
        /// combination shows CalculatedValue, using PercFormatter for the two percent modes and
        /// ValFormatter otherwise. A positive result takes UpColor and a negative one DownColor.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            SaGrid saGrid = (SaGrid)this.DataGridView;

            Aoc.Core.Formatter formatter = ValFormatter;
            object val = value;
            if (saGrid.DisplayMode != Ace.UI.DisplayMode.Shekels || saGrid.AmortMethod != Ace.UI.AmortMethod.Gross || saGrid.PeriodMode != Ace.UI.PeriodKind.Accumulated)
            {
                if (saGrid.DisplayMode == DisplayMode.InternalPercent || saGrid.DisplayMode == DisplayMode.RelativePercent)
                {
                    val = this.m_CalculatedValue;
                    formatter = PercFormatter;
                }
                else
                {
                    val = this.m_CalculatedValue;
                    formatter = ValFormatter;
                }
            }
            else
            {
                val = value;
                formatter = ValFormatter;
            }
            string stance = "";
            formattedValue = GetFormattedValue(formatter, val, cellBounds.Width, out stance);
            if (stance == "Up")
            {
                cellStyle.ForeColor = saGrid.UpColor;
            }
            else if (stance == "Down")
            {
                cellStyle.ForeColor = saGrid.DownColor;
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        /// <summary>
        /// Returns an empty string for null, DBNull, empty text, NaN and infinities. The value is
        /// converted to the formatter's type and numeric results become doubles. If conversion
        /// throws, the original value is formatted. A nonzero double sets the stance to "Up" or
        /// "Down". A zero gets no stance but is still marked numeric.
        /// </summary>
        private string GetFormattedValue(Aoc.Core.Formatter formatter, object val, int width, out string stance)
        {
            stance = string.Empty;
            if (val == null || val == DBNull.Value || string.IsNullOrEmpty(val.ToString()))
            {
                return string.Empty;
            }
            Type type = formatter.GetDataType();
            bool hasStance = false;
            object value = val;
            if (type != typeof(string))
            {
                try
                {
                    value = Convert.ChangeType(val, type);
                    double db;
                    if (value is double)
                    {
                        db = (double)value;
                    }
                    else if (value is int)
                    {
                        db = (int)value;
                        value = db;
                    }
                    else if (double.TryParse(value.ToString(), out db))
                    {
                        value = db;
                    }
                }
                catch
                {
                    value = val;
                }
                if (value is double)
                {
                    double db3 = (double)value;
                    type = typeof(double);
                    if (double.IsNaN(db3) || double.IsInfinity(db3))
                    {
                        return string.Empty;
                    }
                    hasStance = true;
                    if (db3 != 0.0)
                    {
                        stance = ((db3 > 0.0) ? "Up" : "Down");
                    }
                }
            }
            string str = formatter.ToString(value, type, width);
            if (hasStance)
            {
                // Numbers are prefixed with the Unicode left-to-right mark so that signs and
                // digits keep their order in right-to-left text.
                str = "\u200E" + str;
            }
            return str;
        }

        #region Calculations
        /// <summary>
        /// Null and DBNull cells are skipped and keep their previous CalculatedValue. Relative
        /// fields are copied through unchanged. All other fields are revalued by Amort.
        /// </summary>
        public void Calc()
        {
            if (Value == null || Value == DBNull.Value) { return; }

            if (FieldProperties.IsRelField)
            {
                CalculatedValue = Value;
                return;
            }

            Amort();
        }
        /// <summary>
        /// Picks the target quarter: the grid's LastQuarter for Cpi, Dollar, CADDollar and Company,
        /// the balance quarter for the nominal methods, and the CPI quarter for Gross. It returns
        /// early, without touching CalculatedValue, when that quarter is 0 and the view is not
        /// Dollars, or when the row is not a value field. Every date is capped at SysLastQuarter.
        /// For example, with the Cpi method, 1000 and a multiplier of 1.1 gives 1100.
        /// </summary>
        private void Amort()
        {
            DateTime cpiDateTime = SADataProvider.Instance.GetCpiDate(CompanyId);
            DateTime balanceDateTime = SADataProvider.Instance.GetBalDate(CompanyId);
            // Both currencies passed to GetAmortMultiplier come from this same company
            // report-currency lookup (here and at 903).
            Currency kalkala = SADataProvider.Instance.GetReportCurrency(CompanyId);
            int balanceDate = SaConvert.ToQuarter(balanceDateTime);
            int cpiDate = SaConvert.ToQuarter(cpiDateTime);

            int fieldAmort = 0;

            switch (this.AmortMethod)
            {
                case AmortMethod.Cpi:
                case AmortMethod.Dollar:
                case AmortMethod.CADDollar:
                case AmortMethod.Company:
                    fieldAmort = this.LastQuarter;
                    break;
                case AmortMethod.NominalShekel:
                case AmortMethod.NominalDollar:
                    fieldAmort = balanceDate;
                    break;
                case AmortMethod.Gross:
                    fieldAmort = cpiDate;
                    break;

                default:
                    throw new Exception();
            }

            bool transToDollar = this.DisplayMode == DisplayMode.Dollars;
            string dbField = FieldProperties.DBField;

            if (fieldAmort == 0 && !(transToDollar)) { return; }

            if (!FieldProperties.IsValField || this.Value == null) { return; }


            Currency reccordCurrency = SADataProvider.Instance.GetReportCurrency(CompanyId);

            DateTime baseQuarterDate = SaConvert.ToDate(Math.Min(SADataProvider.Instance.SysLastQuarter, balanceDate));
            DateTime cpiQuarterDate = SaConvert.ToDate(Math.Min(SADataProvider.Instance.SysLastQuarter, cpiDate));
            DateTime displayQuarterDate = SaConvert.ToDate(Math.Min(SADataProvider.Instance.SysLastQuarter, this.LastQuarter));
            DateTime amortToQuarterDate = SaConvert.ToDate(Math.Min(SADataProvider.Instance.SysLastQuarter, fieldAmort));

            bool ignoreConvertToNis = false;
            // These market-value and rate fields skip the USD/CAD-to-shekel conversion step in
            // GetAmortMultiplier.
            if (dbField == "StkOnly_market_val" || dbField == "Na_market_val" ||
                dbField == "Main_correct_rate" || dbField == "Main_rate")
            {
                ignoreConvertToNis = true;
            }

            double f = GetAmortMultiplier(kalkala, reccordCurrency,
                baseQuarterDate,
                amortToQuarterDate,
                displayQuarterDate,
                cpiQuarterDate,
                transToDollar,
                ignoreConvertToNis);

            double db = GetDoubleValue();

            if (double.IsNaN(db) == false)
            {
                // Per-share fields keep their fraction. Every other field is truncated toward zero
                // to a long.
                if (dbField == "Eps" || dbField == "Eps_no_extra")
                {
                    CalculatedValue = db * f;
                    return;
                }
                CalculatedValue = (long)(db * f);
            }
        }

        /// <summary>
        /// Builds the multiplier in two steps. For methods other than Gross, the record currency
        /// first converts the value to shekels at fr_date: a CPI or dollar ratio between fr_date
        /// and cpi_date for NIS/SLD, or the USD or CAD rate for foreign currencies. Any other
        /// currency returns 0. Then the method's own from/to ratio is applied. Every path ends in
        /// the NominalShekel case, which divides by the dollar rate at last_date when dollars are
        /// shown.
        /// </summary>
        private double GetAmortMultiplier(Currency reccordCurrency, Currency compCurrency,
                                            DateTime fr_date, DateTime toDate,
                                            DateTime last_date, DateTime cpi_date,
                                            bool transToDollar, bool ignoreConvertToNis)
        {
            double rate = 1;

            // Gross keeps the rate at 1 before the method step.
            if (this.AmortMethod != AmortMethod.Gross)
            {
                if (reccordCurrency == Currency.NIS || reccordCurrency == Currency.SLD)
                {
                    if (cpi_date != fr_date)
                    {
                        // convert to comp currency
                        double fromrate, torate;
                        if (reccordCurrency == Currency.NIS)
                        {
                            fromrate = SADataProvider.Instance.GetQuarterLinkAssets(fr_date).Cpi;
                        }
                        else
                        {
                            fromrate = SADataProvider.Instance.GetQuarterLinkAssets(fr_date).DollarRate;
                        }
                        if (reccordCurrency == Currency.NIS)
                        {
                            torate = SADataProvider.Instance.GetQuarterLinkAssets(cpi_date).Cpi;
                        }
                        else
                        {
                            torate = SADataProvider.Instance.GetQuarterLinkAssets(cpi_date).DollarRate;
                        }

                        rate *= fromrate / torate;
                    }
                }
                else if (reccordCurrency == Currency.USD || reccordCurrency == Currency.CAD)
                {
                    if (ignoreConvertToNis) { }
                    else
                    {
                        double convrate;
                        if (reccordCurrency == Currency.USD)
                        {
                            convrate = SADataProvider.Instance.GetQuarterLinkAssets(fr_date).DollarRate;
                        }
                        else
                        {
                            convrate = SADataProvider.Instance.GetQuarterLinkAssets(fr_date).CADRate;
                        }
                        rate *= convrate;
                    }
                }
                else
                {
                    return 0;
                }
            }

            // Company is resolved to a concrete method from the company currency, so it never
            // reaches the default branch. An unknown currency throws.
            AmortMethod method = this.AmortMethod;
            if (method == AmortMethod.Company)
            {
                switch (compCurrency)
                {
                    case Currency.USD:
                    case Currency.SLD:
                        method = AmortMethod.Dollar;
                        break;
                    case Currency.CAD:
                        method = AmortMethod.CADDollar;
                        break;
                    case Currency.NIS:
                        method = AmortMethod.Cpi;
                        break;
                    default:
                        throw new ArgumentException(string.Format("error: SaValueCell.GetAmortMultiplier() - bad Currency value: {0}", compCurrency));
                }
            }

            switch (method)
            {
                case AmortMethod.NominalDollar:
                    // NominalDollar divides by the dollar rate at fr_date. Its shared final step
                    // does not divide by the dollar rate a second time.
                    double ddr = SADataProvider.Instance.GetQuarterLinkAssets(fr_date).DollarRate;
                    rate = rate / ddr;
                    goto case AmortMethod.NominalShekel;
                case AmortMethod.Cpi:
                    // For example, CPI 100 at fr_date and 110 at toDate multiplies the rate by
                    // 1.1.
                    double cpifr = SADataProvider.Instance.GetQuarterLinkAssets(fr_date).Cpi;
                    double cpito = SADataProvider.Instance.GetQuarterLinkAssets(toDate).Cpi;
                    rate *= cpito / cpifr;
                    goto case AmortMethod.NominalShekel;
                case AmortMethod.Dollar:
                    double ddfr = SADataProvider.Instance.GetQuarterLinkAssets(fr_date).DollarRate;
                    double ddto = SADataProvider.Instance.GetQuarterLinkAssets(toDate).DollarRate;
                    rate *= ddto / ddfr;
                    goto case AmortMethod.NominalShekel;
                case AmortMethod.CADDollar:
                    double cadfr = SADataProvider.Instance.GetQuarterLinkAssets(fr_date).CADRate;
                    double cadto = SADataProvider.Instance.GetQuarterLinkAssets(toDate).CADRate;
                    rate *= cadto / cadfr;
                    goto case AmortMethod.NominalShekel;
                default:
                    throw new Exception("error: SaValueCell.GetAmortMul() - Invalid AmortMethod value.");
                // Shared final step for every method. Gross and NominalShekel arrive here directly
                // with the rate unchanged by the method step.
                case AmortMethod.NominalShekel:
                case AmortMethod.Gross:
                    if (transToDollar && (method != AmortMethod.NominalDollar))
                    {
                        double d = SADataProvider.Instance.GetQuarterLinkAssets(last_date).DollarRate;
                        rate /= d;
                    }
                    return rate;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Value shown outside the default mode combination. Calc, the percent passes and
        /// CalcRelativeRatio all write it. It stays null until one of them runs.
        /// </summary>
        internal object CalculatedValue
        {
            get { return m_CalculatedValue; }
            set { m_CalculatedValue = value; }
        }

        /// <summary>
        /// The formatters and field metadata are read from hidden columns of the owning row, so
        /// every cell in a row shares them.
        /// </summary>
        internal Aoc.Core.Formatter ValFormatter { get { return (Aoc.Core.Formatter)OwningRow.Cells["ValFormatter"].Value; } }
        internal Aoc.Core.Formatter PercFormatter { get { return (Aoc.Core.Formatter)OwningRow.Cells["PercFormatter"].Value; } }
        private DPField FieldProperties { get { return this.OwningRow.Cells["FieldProperties"].Value as DPField; } }
        /// <summary>
        /// These read through to the owning grid with an unchecked cast, so the cell only works
        /// inside an SaGrid.
        /// </summary>
        private ReportKind ReportKind { get { return ((SaGrid)this.DataGridView).ReportKind; } }
        private DisplayMode DisplayMode { get { return ((SaGrid)this.DataGridView).DisplayMode; } }
        private AmortMethod AmortMethod { get { return ((SaGrid)this.DataGridView).AmortMethod; } }
        private int LastQuarter { get { return ((SaGrid)this.DataGridView).LastQuarter; } }
        private int CompanyId { get { return ((SaGrid)this.DataGridView).CompanyId; } }
        #endregion

        #region Helpers
        /// <summary>
        /// The result goes to Amort, which leaves CalculatedValue unchanged when it is NaN.
        /// </summary>
        private double GetDoubleValue()
        {
            return Aoc.Misc.Misc.ConvertToDouble(Value);
        }
        #endregion
    }
}
