/*
 * A WinForms grid control that shows live cluster data in a DataGridView, with settings saved as
 * attributed properties and sent on to the cluster. Most property setters store the new value and
 * then either rebuild at once or only set m_NeedRebuildRows / m_NeedRebuildColumns. While
 * IsLoading is true, the rebuild step is skipped. On each GUI timer tick, the control applies
 * pending rebuilds, tells the cluster which rows and columns are on screen, and clears expired
 * cell highlights. Mouse clicks, SelectFoundItem and SetSelectedRow all go through the same path:
 * clear the old selection, set m_SelectedItem, repaint that item's rows, and possibly start
 * editing.
 */
using Aoc.Core;
using System.Collections.Concurrent;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Solvelin.Web;
using System.Windows.Forms;
using System.Drawing;
namespace Solvelin.Ace.UI
{
	[MziControl("טבלה", "מציג נתוני זמן אמת בטבלה הניתנת למיון וחיתוך", "__grid.png", MziControlUsage.AllTools, "כלים")]
	[MultiTab]
	[NeededTool("Solvelin.Ace.UI.FieldChooser")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [NeededTool("Solvelin.Ace.UI.ParamChooser")]
    [NeededTool("Solvelin.Ace.UI.AccountChooser")]
    [AceBridge(AceBridgeType.UseFunction)]
    [ToolBarLayout("עמודה", true, Edge.Left)]
	[TypeConverter(typeof(MziControlTypeConverter))]	
	public partial class FastGrid : AceRTControlBase, IFieldObjPropertiesControl, IAutoSaveControl
	{
		/// <summary>
		/// Row header widths in pixels. Grouping adds the branch width, row numbering adds the
		/// numbering width, and the none width is the base when neither applies.
		/// </summary>
		private const int m_RowHeaderBranchWidth = 18;
		private const int m_RowHeaderNumberingWidth = 39;
		private const int m_RowHeaderNoneWidth = 8;

		private const string buyAmountField = "buyquantity@trade";
		private const string buyLimitField = "buylimit@trade";
		private const string sellAmountField = "sellquantity@trade";
		private const string sellLimitField = "selllimit@trade";

		private const string balanceField = "buyamount";
		private const string balanceFreeField = "nonblocked_balance";

		/// <summary>
		/// -1 means no column was clicked; SetSelectedRow then falls back to the current cell's
		/// column, or to column 0.
		/// </summary>
		int m_SelectedColumnIndex = -1;

		//column settings
		private FieldInfoList m_DefaultColumns = null;

		/// <summary>
		/// The setter ignores an unchanged value. While loading it only stores the value; otherwise
		/// it re-fixes the cluster for the new context type.
		/// </summary>
		[DefaultValue(ContextClusterType.Portfolio)]
		[GlobalizedCategory("Properties")]
		[SaveableAttribute]
		[GlobalizedDisplayName("הצגת אחזקות")]
		[MziProperty(@"Solvelin.Ace.UI.Resources.NoAccount.png;Mzi")]
		[GlobalizedDescription("הצג את הניירות שבחשבון")]
		public virtual ContextClusterType ContextClusterType
		{
			get { return m_ContextClusterType; }
			set
			{
				if (value == m_ContextClusterType)
					return;

				m_ContextClusterType = value;

				if (IsLoading)
					return;

				FixClusterFromContextType(m_ContextClusterType);
			}
		}
		protected ContextClusterType m_ContextClusterType = ContextClusterType.Portfolio;

		ConcurrentDictionary<string, int> m_MarkItems = new ConcurrentDictionary<string, int>();
		ConcurrentDictionary<string, int> m_MarkColumns = new ConcurrentDictionary<string, int>();

		/// <summary>
		/// Double buffering is set before the designer code runs. In design mode the constructor
		/// returns early, so the designer gets no event handlers and no columns.
		/// </summary>
		public FastGrid()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
						
			InitializeComponent();
			if (InDesignMode)
				return;

			m_DataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			// Starts at the branch width, which matches the default NoTopLevel grouping without
			// row numbers.
			m_DataGridView.RowHeadersWidth = m_RowHeaderBranchWidth;
			m_DataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
			m_DataGridView.AllowUserToResizeRows = true;
			// Row height depends on the font, so it is computed before the row template takes it.
			SetActualRowsHeight();

			DataGridViewRow rowTemplate = m_DataGridView.RowTemplate;
			rowTemplate.Height = m_ActualRowsHeight;
			rowTemplate.MinimumHeight = 10;

			m_SupportAccount = true;

			// DataGridView raises CellValueNeeded and CellValuePushed only in virtual mode. Cell
			// values are therefore served and written back through these handlers instead of being
			// stored in the cells.
			m_DataGridView.CellValuePushed += new DataGridViewCellValueEventHandler(m_DataGridView_CellValuePushed);
			m_DataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(m_DataGridView_CellValidating);
			m_DataGridView.CellEndEdit += new DataGridViewCellEventHandler(m_DataGridView_CellEndEdit);
			m_DataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(m_DataGridView_CellBeginEdit);

			m_DataGridView.CellValueNeeded += new DataGridViewCellValueEventHandler(DataGridView_CellValueNeeded);
			m_DataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(m_DataGridView_EditingControlShowing);
			m_DataGridView.CellPainting += new DataGridViewCellPaintingEventHandler(DataGridView_CellPainting);
			m_DataGridView.RowPrePaint += new DataGridViewRowPrePaintEventHandler(m_DataGridView_RowPrePaint);
			m_DataGridView.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(DataGridView_ColumnHeaderMouseClick);
			m_DataGridView.MouseDown += new MouseEventHandler(DataGridView_MouseDown);
			m_DataGridView.DoubleClick += new EventHandler(HandleDoubleClick);
			m_DataGridView.MouseMove += new MouseEventHandler(HandleGridMouseMove);
			m_DataGridView.CellMouseEnter += new DataGridViewCellEventHandler(m_DataGridView_CellMouseEnter);
			m_DataGridView.CellMouseLeave += new DataGridViewCellEventHandler(m_DataGridView_CellMouseLeave);
			m_DataGridView.Scroll += new ScrollEventHandler(DataGridView_Scroll);
			m_DataGridView.ColumnWidthChanged += new DataGridViewColumnEventHandler(DataGridView_ColumnWidthChanged);

			m_DataGridView.SelectionChanged += new EventHandler(m_DataGridView_SelectionChanged);
			m_DataGridView.SizeChanged += new EventHandler(DataGridView_SizeChanged);

			m_DataGridView.KeyUp += new KeyEventHandler(HandleKeyUp);
			m_DataGridView.KeyDown += new KeyEventHandler(HandleKeyDown);

			m_DataGridView.ColumnDisplayIndexChanged += new DataGridViewColumnEventHandler(HandleColumnDisplayIndexChanged);
			m_DataGridView.RowHeightChanged += new DataGridViewRowEventHandler(HandleRowHeightChanged);

			// Tab switching is only subscribed to when the control is multi-tab.
			if (IsMultiTab)
				TabsData.SelectedIndexChanged += new EventHandler(TabsData_SelectedIndexChanged);

			m_DragSourceHelper = new DragSourceHelper(this);
			m_DragSourceHelper.BeforeStartDrag += new DragSourceHelperEventHandler(HandleBeforeStartDrag);

			CreateDefaultColumns();
			// The active tab's column list starts from a clone of the defaults rather than the
			// default list object itself.
			TabColumns = m_DefaultColumns.Clone() as FieldInfoList;
		}

		protected override void HandleGuiTimer(object sender, EventArgs e)
		{
			// Columns are rebuilt when flagged or when the grid's column count no longer matches
			// TabColumns. Rows are rebuilt when flagged or when a row is waiting to be made
			// visible (int.MinValue means none). Bounds and highlight fading follow, so they see
			// the rebuilt layout.
			base.HandleGuiTimer(sender, e);

			if (m_NeedRebuildColumns || m_DataGridView.ColumnCount != TabColumns.Count)
				RebuildColumns();

			if (m_NeedRebuildRows || m_RowToMakeVisible != int.MinValue)
				RebuildRows();

			SetViewableBounds(false);
			UnHighlightCells();
		}

		protected override bool HandleOptionPropertyChanged(string name, object value)
		{
			if (!base.HandleOptionPropertyChanged(name, value))
				return false;

			if (name == "GridLines")
			{
				m_DataGridView.Invalidate();
			}

			return true;
		}

		/// <summary>
		/// Does nothing without a cluster, a live grid, an active status or any columns. When
		/// forceUpd is true, LastUpdate is reset to DateTime.MinValue, and only after the new
		/// bounds are set and the cluster is enabled is an immediate update forced.
		/// </summary>
		void SetViewableBounds(bool forceUpd)
		{
			if (Cluster == null)
				return;

			if (m_DataGridView == null || m_DataGridView.IsDisposed)
				return;

			if (!ActiveStatus)
				return;

			if (m_DataGridView.Columns.Count == 0)
				return;

			if (forceUpd)
				Cluster.LastUpdate = DateTime.MinValue;

			SetClusterUpdatesBounds();

			Cluster.Enabled = true;

			if (forceUpd)
				CoreClient.ForceClustersUpdatesNow(false);
		}

		protected virtual void SetClusterUpdatesBounds()
		{
			// Row bounds cover the displayed rows. When nothing is displayed, -1 + 0 gives -1, and
			// the bottom row is estimated from the height instead. For example, height 200, header
			// 20 and row height 18 give (200 - 20) / 18 = 10.
			int topRow = m_DataGridView.FirstDisplayedScrollingRowIndex;
			int bottomRow = m_DataGridView.FirstDisplayedScrollingRowIndex + m_DataGridView.DisplayedRowCount(true);
			if (bottomRow < 0)
				bottomRow = (m_DataGridView.Height - m_DataGridView.ColumnHeadersHeight) / m_ActualRowsHeight;

			int leftCol = 0;
			int columnCount = m_DataGridView.ColumnCount;
			int rightCol = columnCount;

			DataGridViewColumn lastCol = m_DataGridView.Columns.GetLastColumn(DataGridViewElementStates.Displayed, DataGridViewElementStates.None);
			if (lastCol != null)
				rightCol = lastCol.Index + 1;

			// Narrow grids, and grids with fewer than 5 columns past the last displayed one,
			// request all columns. Example: 30 columns with last displayed index 12 gives rightCol
			// 13 (17 hidden, kept). With last displayed index 26, rightCol is 27; only 3 are
			// hidden, so rightCol becomes 30.
			if (columnCount < 20 || columnCount - rightCol < 5)
				rightCol = columnCount;

			// A right bound equal to the column count is sent as 0, so every "all columns" request
			// reaches the cluster as 0.
			if (rightCol >= columnCount)
				rightCol = 0;

			// Row indexes are shifted up by one, so top 0 with 15 displayed rows sends rows 1 to
			// 16.
			Cluster.SetBounds(topRow + 1, bottomRow + 1,leftCol, rightCol);
		}

		/// <summary>
		/// Walks only the displayed rows. A cell whose RecentlyUpdated flag is older than
		/// HighlightTime loses the flag and is invalidated, so it repaints without the highlight.
		/// With no displayed rows the loop does not run.
		/// </summary>
		void UnHighlightCells()
		{
			int startRow = m_DataGridView.FirstDisplayedScrollingRowIndex;
			int endRow = m_DataGridView.FirstDisplayedScrollingRowIndex + m_DataGridView.DisplayedRowCount(true);

			for (int iRow = startRow; iRow < endRow; iRow++)
			{
				DataGridViewRow row = m_DataGridView.Rows[iRow];

				foreach (DataGridViewCell cell in row.Cells)
				{
					CellData cd = cell.Tag as CellData;
					if (cd == null)
						continue;

					if (cd.RecentlyUpdated && !cd.IsRecentlyUpdated(HighlightTime))
					{
						cd.RecentlyUpdated = false;
						m_DataGridView.InvalidateCell(cell);
					}
				}
			}
		}
		
		protected override void OnSkinChanged()
		{
			base.OnSkinChanged();
			
			m_DataGridView.BackgroundColor = BackColor;
			m_DataGridView.ForeColor = ForeColor;
			m_DataGridView.Font = this.Font;

			// The skin's font changes the character height, so the row height is recomputed.
			// Existing rows and columns are only flagged, and the next timer tick rebuilds them.
			SetActualRowsHeight();
			m_DataGridView.RowTemplate.Height = m_ActualRowsHeight;

			m_NeedRebuildRows = true;
			m_NeedRebuildColumns = true;

			m_DataGridView.Invalidate();
		}

		public DataGridView DataGrid
		{
			get { return m_DataGridView; }
		}

		int m_FrozenColumnsCount = 2;
		[DefaultValue(2)]
		[GlobalizedCategory("Properties")]
		[SaveableAttribute]
		[GlobalizedDisplayName("עמודות קפואות")]
		[GlobalizedDescription("מספר העמודות מימין שהן קבועות ולא ניתנות להזזה")]
		public int FrozenColumnsCount
		{
			get { return m_FrozenColumnsCount; }
			set
			{
				if (m_FrozenColumnsCount == value)
					return;

				m_FrozenColumnsCount = value;

				if (IsLoading)
					return;

				// Unlike RowsHeight, this rebuilds columns immediately rather than waiting for the
				// timer.
				RebuildColumns();
			}
		}

		bool m_AllowSort = true;
		[DefaultValue(true)]
		[GlobalizedCategory("Properties")]
		[SaveableAttribute]
		[GlobalizedDisplayName("אפשר מיון עמודות")]
		public bool AllowSort
		{
			get { return m_AllowSort; }
			set
			{
				if (m_AllowSort == value)
					return;

				m_AllowSort = value;

				// Enabling only stores the flag. Disabling clears sorting and repaints any column
				// that showed a sort direction. This relies on grid column indexes matching
				// positions in TabColumns.
				if (m_AllowSort)
					return;

				foreach (DataGridViewColumn col in m_DataGridView.Columns)
				{
					FieldInfo fi = TabColumns[col.Index];
					SortOrder so = GetSortDirection(fi);
					if (so != SortOrder.None)
					{
						so = SortOrder.None;
						m_DataGridView.InvalidateColumn(col.Index);
					}

					ClearSort();
				}
			}
		}

		FastGrid.RowNumbering m_ShowRowNumbers = FastGrid.RowNumbering.None;
		[DefaultValue(FastGrid.RowNumbering.None)]
		[GlobalizedCategory("Properties")]
		[SaveableAttribute]
		[GlobalizedDisplayName("מספרי שורות")]
		[GlobalizedDescription("הצג את מספרי השורות בכותרות השורות")]
		public FastGrid.RowNumbering ShowRowNumbers
		{
			get { return m_ShowRowNumbers; }
			set
			{
				if (m_ShowRowNumbers == value)
					return;

				m_ShowRowNumbers = value;

				// Width examples: numbers on with a grouping other than None gives 39 + 18 = 57;
				// numbers off with grouping None gives 8.
				int width = m_RowHeaderNoneWidth;
				if (m_ShowRowNumbers != RowNumbering.None)
					width = FastGrid.m_RowHeaderNumberingWidth;

				if (Grouping != GridGrouping.None)
					width += FastGrid.m_RowHeaderBranchWidth;

				if (width == 0)
				{
					m_DataGridView.RowHeadersVisible = false;
				}
				else
				{
					m_DataGridView.RowHeadersWidth = width;
					m_DataGridView.RowHeadersVisible = true;
				}
				m_DataGridView.Invalidate();
			}
		}

		[GlobalizedCategory("Properties")]
		[SaveableAttribute]
		[DefaultValue(MultiTabMziControlOrientation.Right)]
		[GlobalizedDisplayName("מיקום הלשוניות")]
		public override MultiTabMziControlOrientation Orientation
		{
			get { return base.Orientation; }
			set { base.Orientation = value; }
		}

		GridGrouping m_Grouping = GridGrouping.NoTopLevel;
		[SaveableAttribute]
		[DefaultValue(GridGrouping.NoTopLevel)]
		[GlobalizedCategory("Properties")]
		[GlobalizedDisplayName("הצג ענפים")]
		[GlobalizedDescription("קבץ את הניירות לענפים")]
		[MziProperty(typeof(AceToolStripEnumDropDownButton), null, @"Solvelin.Ace.UI.FastGrid.Resources.group.png;AceControls")]
		public GridGrouping Grouping
		{
			get { return m_Grouping; }
			set
			{
				if (m_Grouping == value)
					return;

				// The header width is computed before m_Grouping is stored, because it reads the
				// new value. NoTopLevel without numbers gives 18, and with numbers gives 18 + 39 =
				// 57; None without numbers gives 8.
				int width = m_RowHeaderNoneWidth;
				if (value != GridGrouping.None)
					width = FastGrid.m_RowHeaderBranchWidth;

				if (m_ShowRowNumbers != RowNumbering.None)
					width += FastGrid.m_RowHeaderNumberingWidth;

				if (width == 0)
				{
					m_DataGridView.RowHeadersVisible = false;
				}
				else
				{
					m_DataGridView.RowHeadersWidth = width;
					m_DataGridView.RowHeadersVisible = true;
				}
				
				m_Grouping = value;
				
				if (IsLoading)
					return;

				// The cluster's header options must change before the rows are rebuilt from it.
				SetClusterGrouping();
				RebuildRows();
			}
		}

		/// <summary>
		/// Rebuilds the cluster's header option list from scratch, so options never pile up.
		/// Example: NoTopLevel with totals on and grand total off gives "onelevel", "footer",
		/// "nototal". Grouping values other than None and NoTopLevel add no header type. The
		/// cluster id is refreshed afterwards.
		/// </summary>
		void SetClusterGrouping()
		{
			if (Cluster == null)
				return;

			if (!ActiveStatus)
				return;

			string headerType = "";
			switch (m_Grouping)
			{
				case GridGrouping.None:
					headerType = "none";
					break;

				case GridGrouping.NoTopLevel:
					headerType = "onelevel";
					break;
			}

			Cluster.HeadersOption.Clear();

			if (headerType != "")
				Cluster.HeadersOption.Add(headerType);
			
			if (m_ShowTotals)
				Cluster.HeadersOption.Add("footer");
			
			if (!m_GrandTotal)
				Cluster.HeadersOption.Add("nototal");

			RefreshClusterId();
		}

		bool m_GrandTotal = true;
		[DefaultValue(true)]
		[GlobalizedCategory("Properties")]
		[GlobalizedDisplayName("שורת סיכום כללית")]
		[GlobalizedDescription("הצג שורת סיכום לטבלה כולה")]
		[SaveableAttribute]
		public bool GrandTotal
		{
			get { return m_GrandTotal; }
			set
			{
				if (m_GrandTotal == value)
					return;

				// No IsLoading check here; SetClusterGrouping returns by itself when there is no
				// cluster or the control is inactive.
				m_GrandTotal = value;
				SetClusterGrouping();
				RebuildRows();
			}
		}

		bool m_ShowTotals = true;
		[DefaultValue(true)]
		[GlobalizedCategory("Properties")]
		[GlobalizedDisplayName("שורות סיכום ענפיות")]
		[GlobalizedDescription("הצג שורות סיכום לכל ענף")]
		[SaveableAttribute]
		public bool ShowTotals
		{
			get { return m_ShowTotals; }
			set
			{
				if (m_ShowTotals == value)
					return;

				m_ShowTotals = value;
				SetClusterGrouping();
				RebuildRows();
			}
		}

		[DefaultValue(0)]
		[GlobalizedCategory("Properties")]
		[SaveableAttribute]
		[GlobalizedDisplayName("לשונית פעילה")]
		public override int SelectedIndex
		{
			get { return base.SelectedIndex; }
			set { base.SelectedIndex = value; }
		}

		/// <summary>
		/// m_ActualRowsHeight is the height applied to rows. m_RowsHeight is a one-shot absolute
		/// height that SetActualRowsHeight turns into m_RowsHeightAdjust.
		/// </summary>
		int m_ActualRowsHeight = 16;
		int m_RowsHeight = 0;
		int m_RowsHeightAdjust = 0;

		[DefaultValue(0)]
		public int RowsHeight
		{
			get { return m_RowsHeight; }
			set
			{
				if (m_RowsHeight == value)
					return;

				m_RowsHeight = value;
				SetActualRowsHeight();

				m_DataGridView.RowTemplate.Height = m_ActualRowsHeight;
				m_NeedRebuildRows = true;
				m_DataGridView.Invalidate();
			}
		}

		[DefaultValue(0)]
		[GlobalizedCategory("Properties")]
		[SaveableAttribute]
		[GlobalizedDisplayName("תוספת מרווח לשורות")]
		[GlobalizedDescription("תוספת בפיקסלים לכל שורה מעבר לגובה המחושב")]
		public int RowsHeightAdjust
		{
			get { return m_RowsHeightAdjust; }
			set
			{
				if (m_RowsHeightAdjust == value)
					return;

				m_RowsHeightAdjust = value;
				SetActualRowsHeight();

				m_DataGridView.RowTemplate.Height = m_ActualRowsHeight;
				m_NeedRebuildRows = true;
				m_DataGridView.Invalidate();
			}
		}

		void SetActualRowsHeight()
		{
			// The height of the "0" glyph is the base for every row. The result is glyph height +
			// adjust + the application's row spacing, with a floor of 4 pixels.
			int avgHeight = GetAvgCharSize("0").Height;

			// An absolute RowsHeight is converted into an adjustment and then reset to 0, so it is
			// applied only once. Example: glyph 13, spacing 3, RowsHeight 20 gives adjust 4 and
			// actual height 13 + 4 + 3 = 20.
			if (m_RowsHeight > 0)
			{
				m_RowsHeightAdjust = m_RowsHeight - avgHeight - AceBase.ApplicationOptions.GridRowsSpacing;
				m_RowsHeight = 0;
			}

			m_ActualRowsHeight = avgHeight + m_RowsHeightAdjust;

			m_ActualRowsHeight += AceBase.ApplicationOptions.GridRowsSpacing;

			if (m_ActualRowsHeight < 4)
				m_ActualRowsHeight = 4;
		}

		int m_MinimumColumnWidth = 12;
		[SaveableAttribute]
		[DefaultValue(12)]
		[GlobalizedCategory("Properties")]
		[GlobalizedDisplayName("רוחב עמודה מינימלי")]
		public int MinimumColumnWidth
		{
			get { return m_MinimumColumnWidth; }
			set
			{
				if (m_MinimumColumnWidth == value)
					return;

				// Values below 4 are dropped silently, and the old width stays.
				if (value < 4)
					return;

				m_MinimumColumnWidth = value;

				if (IsLoading)
					return;
				
				RebuildColumns();
			}
		}

		[DefaultValue(ScrollBars.Both)]
		[GlobalizedCategory("Properties")]
		[SaveableAttribute]
		[GlobalizedDisplayName("פסי גלילה")]
		public ScrollBars ScrollBars
		{
			get
			{
				// Before the grid exists, the getter reports Both and the setter does nothing.
				if (m_DataGridView == null)
					return ScrollBars.Both;

				return m_DataGridView.ScrollBars;
			}
			set
			{
				if (ScrollBars == value)
					return;

				if (m_DataGridView == null)
					return;

				m_DataGridView.ScrollBars = value;

				if (IsLoading)
					return;

				m_DataGridView.Invalidate();
			}
		}

		bool m_DisplayColumnHeaders = true;
		[DefaultValue(true)]
		[GlobalizedCategory("Properties")]
		[GlobalizedDisplayName("הצג כותרות עמודות")]
		[SaveableAttribute]
		public bool DisplayColumnHeaders
		{
			get { return m_DisplayColumnHeaders; }
			set
			{
				if (m_DisplayColumnHeaders == value)
					return;

				m_DisplayColumnHeaders = value;

				if (IsLoading)
					return;

				RebuildColumns();
			}
		}

		string m_PendingVertPos = null;
		[SaveableAttribute]
		public string VertScrollPos
		{
			// Saved as "firstRow:rowCount", for example "40:200". While a loaded value is still
			// pending, the getter returns that string instead of the live grid position.
			get
			{
				if (m_PendingVertPos != null)
					return m_PendingVertPos;
				
				if (m_DataGridView == null)
					return "";
				
				return string.Format("{0}:{1}", 
					m_DataGridView.FirstDisplayedScrollingRowIndex, 
					m_DataGridView.RowCount);
			}
			set
			{
				// Setting only stores the string and flags a row rebuild; the grid is not scrolled
				// here.
				m_PendingVertPos = value;
				m_NeedRebuildRows = true;
			}
		}

		/// <summary>
		/// A deferred selection, kept when the wanted row is not yet in the grid or does not hold
		/// the wanted item.
		/// </summary>
		int m_RowToSelect = -1;
		Item m_ItemToSelect = null;
		Item m_SelectedItem = null;

		/// <summary>
		/// These always return null; only their attributes carry information.
		/// </summary>
		[DisplayName("")]
		[MziProperty(typeof(TopFilterToolStripItem))]
		public object TopFilter
		{
			get { return null; }
		}

		[DisplayName("")]
		[MziProperty(typeof(GridFilterToolStrip))]
		public object ColumnFilter
		{
			get { return null; }
		}
		
		[MziProperty(typeof(FormatToolStripItem))]
		[DisplayName("")]
		public object ColumnFormat
		{
			get { return null; }
		}
		
		/// <summary>
		/// Negative rows and null items are ignored. If the row is beyond the current row count, or
		/// its first cell does not hold an item with the same Symbol, the request is stored for
		/// later. Otherwise the row is scrolled to the top and selected.
		/// </summary>
		public void SelectFoundItem(int rowIndex, Item item)
		{
			if (rowIndex < 0)
				return;

			if (item == null)
				return;

			if (rowIndex >= m_DataGridView.RowCount)
			{
				m_RowToSelect = rowIndex;
				m_ItemToSelect = item;
				return;
			}

			m_DataGridView.Focus();
			m_DataGridView.FirstDisplayedScrollingRowIndex = rowIndex;
			
			CellData cd = m_DataGridView.Rows[rowIndex].Cells[0].Tag as CellData;
			if (cd == null || cd.Item == null || cd.Item.Symbol != item.Symbol)
			{
				m_RowToSelect = rowIndex;
				m_ItemToSelect = item;
				return;
			}

			ClearPrevSelection(item, -1);
			m_SelectedItem = cd.Item;
			SetSelectedRow(rowIndex);
		}

		public Item SelectedItem
		{
			get { return m_SelectedItem; }
		}

		/// <summary>
		/// Rows out of range, or whose first cell has no CellData, are ignored. Header and footer
		/// rows still become m_SelectedItem but do not move the current cell or start editing.
		/// </summary>
		public void SetSelectedRow(int index)
		{
			if (index < 0)
				return;

			if (index >= m_DataGridView.Rows.Count)
				return;

			DataGridViewCell cell = m_DataGridView.Rows[index].Cells[0];
			CellData cd = cell.Tag as CellData;
			if (cd == null)
				return;

			ClearPrevSelection(cd.Item, -1);
			m_SelectType = SelectedType.Row;
			bool bRow = cd != null && cd.Item != null && !(cd.Item is ItemHeader) && !(cd.Item is ItemFooter);
			
			if (bRow)
			{
				int iCol = 0;
				// The column is chosen in this order: the last clicked column, then the current
				// cell's column, then 0.
				if (m_SelectedColumnIndex >= 0)
					iCol = m_SelectedColumnIndex;
				else
					if (m_DataGridView.CurrentCell != null)
						iCol = m_DataGridView.CurrentCell.ColumnIndex;

				if (iCol < 0)
					iCol = 0;

				m_DataGridView.CurrentCell = m_DataGridView.Rows[index].Cells[iCol];
				m_DataGridView.Rows[index].Selected = true;
			}

			m_SelectedItem = cd.Item;

			// One item can fill several visible rows, so each of them is repainted.
			foreach (int rowIdx in GetVisibleRowsByItem(cd.Item))
				m_DataGridView.InvalidateRow(rowIdx);

			CellData curr = m_DataGridView.CurrentCell != null ? m_DataGridView.CurrentCell.Tag as CellData : null;
			if (curr != null)
			{
				// Editing starts automatically only on an editable, non-link cell in a real item
				// row.
				if (IsEditableField(curr.Column))
				{
					if (bRow && !curr.Column.Formatter.IsLink)
					{
						m_EditingCell = curr;
						m_DataGridView.BeginEdit(true);
					}
				}
			}

			SetPageLeadingItem();

			OnPropertyChanged();
		}

		public event EventHandler SelectedRowChanged;

		/// <summary>
		/// int.MinValue means no row is waiting to be made visible; HandleGuiTimer checks this
		/// value.
		/// </summary>
		int m_RowToMakeVisible = int.MinValue;
		
		ToolTip m_ToolTip = new ToolTip();
		Timer m_OpenLinkTimer;

		bool m_EnableSelectionChangedEvent = true;

		bool m_EditCellFromDoubleClick = false;

		int m_ColumnIndexToMakeVisible = -1;
		
		string m_MesgsField = "itemmesgscount";
		Dictionary<int, int> m_ColumnWidths = new Dictionary<int, int>();
		Dictionary<int, int> m_ColumnWidthAdjust = new Dictionary<int, int>();
		Set<int> m_VisibleColumnIndexes = new Set<int>();

		bool m_NeedBuildVisibleColumnIndexes = false;
		bool m_HandleTabColumnsChanged = true;
		FastGrid.SelectedType m_SelectType = SelectedType.Row;
		VoidDelegateVoid m_BuildColumnsDelegate = null;

		CellData m_EditingCell;
		bool m_NeedRebuildRows;
		IContainer components;
		AceDataGridView m_DataGridView;
		DragSourceHelper m_DragSourceHelper;
		bool m_NeedRebuildColumns;
		bool m_IgnoreColumnsReordering;
		bool m_IgnoreColumnSizing;
		int m_BatchModeStack;
		bool m_NeedRefreshCluster;
		int[] _columnIndeces;
		bool m_InternalRowHeightChange;

		/// <summary>
		/// Left clicks on a column header return before any selection change. SelectedColumnIndex
		/// takes the hit column, which is -1 on row headers.
		/// </summary>
		private void DataGridView_MouseDown(object sender, MouseEventArgs e)
		{
			DataGridView.HitTestInfo hit = m_DataGridView.HitTest(e.X, e.Y);
			
			if (hit.Type == DataGridViewHitTestType.ColumnHeader && e.Button == MouseButtons.Left)
				return;
			
			SelectedColumnIndex = hit.ColumnIndex;
			
			// Clicks outside any row clear the selection and set the selection type to None.
			if (hit.RowIndex < 0)
			{
				ClearPrevSelection(null, -1);
				m_SelectType = SelectedType.None;
				return;
			}
			
			bool bFireEvent = true;
			try
			{
				if (hit.ColumnIndex >= 0)
				{
					// A Ctrl+click neither selects the row nor raises SelectedRowChanged.
					bool ctrlClick = (Control.ModifierKeys & Keys.Control) != 0;
					bFireEvent = !ctrlClick;

					if (!ctrlClick)
					{
						SetSelectedRow(hit.RowIndex);

						LinkCellData lcd = m_DataGridView.Rows[hit.RowIndex].Cells[hit.ColumnIndex].Tag as LinkCellData;
						// A link cell opens only after the row is selected, and only if that
						// selection did not put the current cell into edit mode.
						if (lcd != null && !m_DataGridView.CurrentCell.IsInEditMode)
							OpenLink(lcd);
					}
				}
				else
				{
					// With no column hit, a click on a group header row toggles its collapsed
					// state, and the cluster is told the new state for that header symbol.
					DataGridViewCell cell = m_DataGridView.Rows[hit.RowIndex].Cells[0];
					CellData cd = cell.Tag as CellData;
					if (cd != null)
					{
						ItemHeader ih = cd.Item as ItemHeader;
						if (ih != null)
						{
							ih.Collapsed = !ih.Collapsed;
							Cluster.SetCollapsedHeader(ih.Symbol, ih.Collapsed);
						}
					}
				}

				// Raised for plain clicks and for header toggles; an InvalidOperationException
				// from the grid in these steps is caught, which ends handling of the click.
				if (bFireEvent && SelectedRowChanged != null)
					SelectedRowChanged(this, EventArgs.Empty);
			}
			catch (InvalidOperationException)
			{ }
		}

		Solvelin.Ace.AceSimpleCommand m_ExportCommand = null;

		/// <summary>
		/// Opening is delayed by 200 ms. Any earlier pending timer is stopped first, so only the
		/// latest click's link fires. The link data travels in the timer's Tag.
		/// </summary>
		void OpenLink(LinkCellData lcd)
		{
			if (m_OpenLinkTimer != null)
				m_OpenLinkTimer.Stop();

			m_OpenLinkTimer = new Timer();
			m_OpenLinkTimer.Tick += new EventHandler(m_OpenLinkTimer_Tick);
			m_OpenLinkTimer.Interval = 200;
			m_OpenLinkTimer.Tag = lcd;
			m_OpenLinkTimer.Start();
		}
	}
}
