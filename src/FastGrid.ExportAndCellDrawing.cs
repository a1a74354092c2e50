/*
 * Handles three jobs for the grid: Excel and CSV export, the command and state flags that menus
 * and toolbars query, and custom painting of each cell. Export puts the cluster text, the control
 * and the active tab caption into a DataObject. It wraps that in DragEventArgs whose Effect marks
 * snapshot versus hot export, and passes it to AceBase.ExcelExport with an action picked from the
 * file name and the external flag. Cell painting picks a style element from selection, highlight,
 * marks, footer and branch state. It then fills the background, optionally outlines the cell, and
 * draws either text or a strip of trend glyphs. The three trend painters share one layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;

using Aoc;
using Aoc.Core;
using Aoc.CoreClient;

using Solvelin.Ace.AceDockManager;
using System.ComponentModel;
using Infragistics.Win.UltraWinTabControl;

namespace Solvelin.Ace.UI
{
	public partial class FastGrid : AceRTControlBase, IFieldObjPropertiesControl, IAutoSaveControl
	{
		/// <summary>
		/// Only double, decimal and int count as numeric; float, long and a null field all give
		/// false.
		/// </summary>
		bool IsFieldNumeric(FieldInfo f)
		{
			if (f == null) return false;
			return f.DataType == typeof(double) || f.DataType == typeof(decimal) || f.DataType == typeof(int);
		}


		/// <summary>
		/// Expects "index,func" or "index,func,wavgField", for example "3,X,Qty" to set column 3's
		/// weighted-average field to Qty. A wrong part count, a non-integer index, a name
		/// Enum.TryParse rejects or an out-of-range index returns with nothing changed.
		/// Enum.TryParse is case-sensitive here and also accepts numeric strings.
		/// </summary>
		protected void SetAggFunc(string parm)
		{
			string[] parms = parm.Split(',');
			if (parms.Length < 2 || parms.Length > 3) return;

			int nItem;
			if (!int.TryParse(parms[0], out nItem)) return;

			AggFunc func;
			if (!Enum.TryParse(parms[1], out func)) return;

			string wavgField = null;
			if (parms.Length == 3) wavgField = parms[2];

			// The range check comes after parsing, so a bad index is dropped only after the
			// earlier checks pass.
			if (nItem < 0 || nItem >= TabColumns.Count) return;

			FieldInfo fi = TabColumns[nItem];
			fi.AggFunc = func;
			// With two parts, any existing weighted-average field is cleared rather than kept.
			if (wavgField != null)
				fi.WavgField = new Field(wavgField);
			else
				fi.WavgField = null;

			// The cluster id is refreshed only when a change was actually applied.
			RefreshClusterId();
		}

		public void ExportToExcel(ExportMode exportMode, bool external)
		{
			ExportToExcel0(exportMode, external, null);
		}

		/// <summary>
		/// The action is chosen by priority: a file name means ToFile, else external means
		/// OpenExcel, else None. The file name travels as a one-element array even when it is null.
		/// </summary>
		private void ExportToExcel0(ExportMode exportMode, bool external, string fname)
		{
			var data = new DataObject(this);
			data.SetData("Cluster", Cluster.ToString());
			data.SetData(typeof(Control), this);
			if (TabsData != null && TabsData.SelectedTabData != null)
			{
				var activeTab = (MziObject)TabsData.SelectedTabData;
				data.SetData("TabName", activeTab.Caption);
			}

			// The Effect field carries the export mode to ExcelExport: None for HotFull and Scroll
			// for Snapshot.
			var allEffect = DragDropEffects.None;
			switch (exportMode)
			{
				case ExportMode.HotFull:
					break;

				case ExportMode.Snapshot:
					allEffect = DragDropEffects.Scroll;
					break;
			}
			var de = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, allEffect);

			var eaction = ExportToExcelAction.None;
			if (fname != null)
				eaction = ExportToExcelAction.ToFile;
			else if (external)
				eaction = ExportToExcelAction.OpenExcel;

			AceBase.ExcelExport(MziMesh.GetMesh(this), de, eaction, 
				new string[] { fname });
		}

		public bool SaveToCSVFile(string fname)
		{
			return AceBase.SaveToCSVFile(fname, Cluster);
		}

		/// <summary>
		/// Exports a snapshot to the named file and returns true once the export call returns
		/// without throwing.
		/// </summary>
		public bool SaveToXLSXFile(string fname)
		{
			ExportToExcel0(ExportMode.Snapshot, false, fname);
			return true;
		}

		/// <summary>
		/// Resets the linked-account option and the context, ahead of an auto-save.
		/// </summary>
		public void OnBeforeAutoSave()
		{
			LinkAccount = LinkAccountsOptions.None;
			Context = null;
		}

		/// <summary>
		/// Adds the export command only when the control is active and no caller is given;
		/// otherwise the base list is returned untouched. The command and its four sub-commands are
		/// built once and cached in m_ExportCommand. Each sub-command invokes ExportToExcel by name
		/// with a (mode, external) pair: hot and snapshot, then the same two as external after a
		/// separator.
		/// </summary>
		public override List<ICommand> GetCurrentCommands(object caller)
		{
			var list = base.GetCurrentCommands(caller);
			if (!ActiveStatus)
				return list;
			if (caller != null) return list;
			// The image is loaded on every call, and a cached command gets it assigned again.
			var excelImage = Util.ImageLoader.Load("Solvelin.Ace.UI.Resources.excel.png;Mzi");
			if (m_ExportCommand == null)
			{
				m_ExportCommand = new AceSimpleCommand(null, excelImage, null, string.Empty);
				m_ExportCommand.ToolbarName = "כללי";
				m_ExportCommand.AddSubCommand(new AceSimpleCommand("יצוא חם", null, this, "ExportToExcel",
					ExportMode.HotFull, false));
				m_ExportCommand.AddSubCommand(new AceSimpleCommand("תמונת מצב", null, this, "ExportToExcel",
					ExportMode.Snapshot, false));
				m_ExportCommand.AddSubCommand(AceSeparatorCommand.Instance);
				m_ExportCommand.AddSubCommand(new AceSimpleCommand("יצוא חם חיצוני", null, this, "ExportToExcel",
					ExportMode.HotFull, true));
				m_ExportCommand.AddSubCommand(new AceSimpleCommand("תמונת מצב חיצוני", null, this, "ExportToExcel",
					ExportMode.Snapshot, true));
			}
			else
			{
				m_ExportCommand.Image = excelImage;
			}

			list.Add(m_ExportCommand);
			return list;
		}

		public string SelectedColumnName
		{
			get
			{
				var c = SelectedColumn;
				if (c == null) return "";
				return c.Name;
			}
		}

		/// <summary>
		/// Pasting needs clipboard text shaped as a Column XML element with Cluster and ColumnIndex
		/// children, whose index is in range for the parsed cluster. Any failure returns false: a
		/// missing child throws on .Value, a bad integer throws in int.Parse, or the cluster parse
		/// throws.
		/// </summary>
		public bool CanPasteColumn
		{
			get
			{
				string txt = (string)Clipboard.GetData(DataFormats.Text);
				if (string.IsNullOrEmpty(txt))
					return false;
				if (!txt.StartsWith("<"))
					return false;
				try
				{
					XElement xe = XElement.Parse(txt);
					if (xe.Name != "Column")
						return false;
					string clust = xe.Element("Cluster").Value;
					var c = new Cluster(CoreClient);
					c.Parse(clust);
					int nc = int.Parse(xe.Element("ColumnIndex").Value);
					return nc >= 0 && nc < c.Columns.Count;
				}
				catch (Exception)
				{
					return false;
				}
			}
		}

		public bool HasSelectedColumn
		{
			get
			{
				return m_SelectedColumnIndex >= 0;
			}
		}

		/// <summary>
		/// Headers can be added only to an unlocked, grouped grid whose last row isn't already a
		/// header.
		/// </summary>
		public bool CanAddHeader
		{
			get
			{
				return !Locked && Grouping != 0 && !IsLastRowHeader();
			}
		}

		public bool IsSelectedItemHeader
		{
			get
			{
				return SelectedItem is ItemHeader;
			}
		}

		public bool HasFilter
		{
			get
			{
				return Cluster.Filter != null;
			}
		}

		/// <summary>
		/// Is false when there is no selected column or no sort. Otherwise it is true when the
		/// first sort field differs from the selected column's symbol.
		/// </summary>
		public bool HasOtherPrimarySortField
		{
			get
			{
				return SelectedColumn != null && Cluster.SortFields.Count > 0 && Cluster.SortFields[0] != SelectedColumn.Symbol;
			}
		}

		/// <summary>
		/// Orders need a context and a live trade connection, plus at least one tab column in the
		/// "trade" namespace.
		/// </summary>
		public bool CanTransmitOrder
		{
			get
			{
				if (Context == null || !AceBase.TradeHelper.Connected) return false;
				var tabCols = TabColumns.Clone() as FieldInfoList;
				foreach (var @field in tabCols)
				{
					if (@field.NameSpace == "trade")
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Headers can be deleted, but footers can't, and a missing selection can't.
		/// </summary>
		public override bool CanDeleteItem
		{
			get
			{
				if (SelectedItem == null || SelectedItem is ItemFooter)
					return false;
				return true;
			}
		}


		/// <summary>
		/// GetMarkItem returns 0 for an unmarked item, so any positive value counts as marked. The
		/// next six properties test for marks 1 through 6 one at a time.
		/// </summary>
		public bool SelectedItemHasMark
		{
			get
			{
				return GetMarkItem(m_SelectedItem) > 0;
			}
		}

		public bool SelectedItemIsMark1
		{
			get
			{
				return GetMarkItem(m_SelectedItem) == 1;
			}
		}

		public bool SelectedItemIsMark2
		{
			get
			{
				return GetMarkItem(m_SelectedItem) == 2;
			}
		}

		public bool SelectedItemIsMark3
		{
			get
			{
				return GetMarkItem(m_SelectedItem) == 3;
			}
		}

		public bool SelectedItemIsMark4
		{
			get
			{
				return GetMarkItem(m_SelectedItem) == 4;
			}
		}

		public bool SelectedItemIsMark5
		{
			get
			{
				return GetMarkItem(m_SelectedItem) == 5;
			}
		}

		public bool SelectedItemIsMark6
		{
			get
			{
				return GetMarkItem(m_SelectedItem) == 6;
			}
		}

		/// <summary>
		/// Applies the same scheme to the selected column: positive means marked, and 1 through 6
		/// name the specific mark.
		/// </summary>
		public bool SelectedColumnHasMark
		{
			get
			{
				return GetMarkColumn(SelectedColumn) > 0;
			}
		}

		public bool SelectedColumnIsMark1
		{
			get
			{
				return GetMarkColumn(SelectedColumn) == 1;
			}
		}

		public bool SelectedColumnIsMark2
		{
			get
			{
				return GetMarkColumn(SelectedColumn) == 2;
			}
		}

		public bool SelectedColumnIsMark3
		{
			get
			{
				return GetMarkColumn(SelectedColumn) == 3;
			}
		}

		public bool SelectedColumnIsMark4
		{
			get
			{
				return GetMarkColumn(SelectedColumn) == 4;
			}
		}

		public bool SelectedColumnIsMark5
		{
			get
			{
				return GetMarkColumn(SelectedColumn) == 5;
			}
		}

		public bool SelectedColumnIsMark6
		{
			get
			{
				return GetMarkColumn(SelectedColumn) == 6;
			}
		}
	
		/// <summary>
		/// Ignores a null field and a format string equal to the current one. Otherwise it installs
		/// a new Formatter and requests a new cluster id, so a real change reaches the data.
		/// </summary>
		public void SetFormat(FieldInfo fi, string format)
		{
			if (fi == null || (fi.Formatter != null && fi.Formatter.FormatString == format))
				return;
			fi.Formatter = new Formatter(format);
			Cluster.GetNewClusterId(true);
		}

		/// <summary>
		/// After the base call, columns are flagged for rebuild when the header compares equal
		/// under the braced-segment pattern.
		/// </summary>
		public override void SetContext(FieldInfo fi, string context)
		{
			base.SetContext(fi, context);
			if (fi.Header != null && fi.Header == (rx)@"\{[^}]*\}")
				m_NeedRebuildColumns = true;
		}

		/// <summary>
		/// A right-click on a column header reports "ColumnHeader", so the header gets its own menu
		/// component. Every other point defers to the base class.
		/// </summary>
		protected override string GetMenuComponent(Point at)
		{
			if (m_DataGridView != null)
			{
				var t = m_DataGridView.HitTest(at.X, at.Y);
				if (t.Type == DataGridViewHitTestType.ColumnHeader)
					return "ColumnHeader";
			}
			return base.GetMenuComponent(at);
		}

		/// <summary>
		/// Only a single context is handled: a value with a comma, or one that fails the ":"
		/// comparison, is ignored.
		/// </summary>
		protected override void SetTemplateContext(string context)
		{
			if (context.Contains(',')) return;
			if (context != (rx)":") return;

			string context1 = rx.Pre;
			string context2 = rx.Post;
			// The context value is set only when the cluster's context already has a key for
			// context1.
			if(Cluster.Context != null && Cluster.Context.Values.ContainsKey(context1))
				Cluster.SetContextValue(context1, context2);

			string c = Cluster.ToString();
			// Pairs the pattern for a {context1:...} segment with the replacement
			// {context1:context2}. The resulting cluster text is applied through base.SetCluster.
			c += (rx)(@"\{" + context1 + ":([^}]+)\\}") / ("{" + context1 + ":" + context2 + "}");
			base.SetCluster(c);
		}

		private void HandleDrawGridCell(CellData cd, DataGridViewCellPaintingEventArgs e)
		{
			Item row = cd.Item;
			FieldInfo column = cd.Column;

			bool isSelected = false;
			// Ordinary rows match by Symbol, so any row carrying the selected symbol paints as
			// selected.
			if ((m_SelectType & SelectedType.Row) != 0 && m_SelectedItem != null && row != null)
			{
				// For header/footer rows we compare the item references.
				bool derived = !(row is ItemHeader) && !(row is ItemFooter);
				if ((derived && m_SelectedItem.Symbol == row.Symbol)
					|| (!derived && Object.ReferenceEquals(m_SelectedItem, row)))
					isSelected = true;
			}
			// Column selection compares the grid's column index with m_SelectedColumnIndex.
			if ((m_SelectType & SelectedType.Column) != 0 && m_SelectedColumnIndex >= 0 && m_SelectedColumnIndex == e.ColumnIndex)
				isSelected = true;

			string value = cd.Value;

			var c = m_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

			// The recency flag is stored on the cell data before the frozen-column option can
			// clear the local copy. The cell data keeps true even when the highlight is
			// suppressed.
			bool hilite = cd.RecentlyUpdated = cd.IsRecentlyUpdated(HighlightTime);
			if (hilite && AceBase.ApplicationOptions.NoHighlightForFrozenColumns && e.ColumnIndex < FrozenColumnsCount)
				hilite = false;

			int mi = GetMarkItem(row), mc = GetMarkColumn(column);

			string element = GetElement(isSelected, hilite, mi, mc);
			bool isMark = element == (rx)@"^Mark";
			// Only an unselected, unmarked, unhighlighted footer becomes Total. The last grid row
			// becomes GrandTotal when GrandTotal is on.
			if (row is ItemFooter && element == "RTData")
			{
				element = "Total";
				if (GrandTotal && e.RowIndex == m_DataGridView.RowCount - 1)
					element = "GrandTotal";
			}

			// For better branch visuals
			var r = row as ClientItem;
			bool isBranch = r != null && r.BranchCount % 2 == 1;			// For records, odd nesting greater than 0 indicates a branch
			// A branch row gets a "2" suffix unless a mark element applies: Highlight becomes
			// Highlight2, while MarkItem1 stays as it is.
			if (isBranch && !isMark) element += "2";

			string stances = cd.Stance.StyleString();
			var ds = ControlToStyle.GetDrawStyle(element, column, stances);

			if (cd is LinkCellData)
				ds = new DrawStyle(ds.ForeColor, ds.BackColor, new Font(ds.Font, FontStyle.Underline));

			// Compares the branch row's back color with the generic unmarked style. If the two
			// match, it tries the "2" variant of that element and adopts its back color only when
			// that actually differs.
			if (isBranch)
			{
				var ele = GetElement(isSelected, hilite, 0, 0);
				var f = new Field("generic");
				var ds2 = ControlToStyle.GetDrawStyle(ele, f, stances);
				if (ds.BackColor == ds2.BackColor)				// Make sure we have different back color for branch row
				{
					ele += "2";
					ds2 = ControlToStyle.GetDrawStyle(ele, f, stances);
					if (ds.BackColor != ds2.BackColor)
						ds = new DrawStyle(ds.ForeColor, ds2.BackColor, ds.Font);
				}
			}

			// An ArgumentException from drawing is swallowed, which leaves the cell as painted so
			// far.
			try
			{
				using (var b = new SolidBrush(ds.BackColor))
					e.Graphics.FillRectangle(b, e.CellBounds);

				Rectangle cb = e.CellBounds;
				Rectangle r2 = new Rectangle(cb.Location, e.CellBounds.Size);
				// DrawRectangle strokes through the Bottom coordinate, one pixel past the cell.
				// The outline on the last grid row is pulled up one pixel so it stays inside the
				// grid.
				if (e.RowIndex == m_DataGridView.RowCount - 1)
					r2.Height -= 1;

				if (AceBase.ApplicationOptions.ShowGridLines())
				{
					var ds2 = ControlToStyle.GetDrawStyle("GridLines");
					var lnc = ds2.ForeColor;
					using (Pen outlinePen = new Pen(lnc))
						e.Graphics.DrawRectangle(outlinePen, r2);
				}

				// Shrinks the content area by one pixel on every side, so text and glyphs don't
				// cover the outline.
				r2.Inflate(-1, -1);

				RightToLeft dir = (column != null && column.RightToLeft ? RightToLeft.Yes : RightToLeft.No);
				StringAlignment align = column != null ? column.StringAlign : StringAlignment.Near;

				int px = 0;

				string symbol = "";
				if (column != null)
					symbol = column.Symbol;

				bool trendSymbol = false;
				// A column whose symbol starts with "trend_" gets glyphs. An unrecognised trend
				// symbol makes DrawTrend return false, and the value is drawn as text.
				if (symbol != null && symbol.StartsWith("trend_", StringComparison.Ordinal))
				{
					trendSymbol = DrawTrend(symbol, e.Graphics, value, r2, ds, element, column);
				}

				if (!trendSymbol)
				{
					px = AceSkinManager.DrawTextWithStyle(e.Graphics, value, r2, null, ds, dir, align, StringAlignment.Center);
				}

				// A positive return from DrawTextWithStyle sets the full value as the tooltip.
				// Trend cells leave px at 0, so their tooltip is cleared.
				if (px > 0 && value != null)
				{
					c.ToolTipText = value;
				}
				else
					c.ToolTipText = string.Empty;
			}
			catch (ArgumentException)
			{
			}
		}


		/// <summary>
		/// Checks in priority order: selection beats an item mark, an item mark beats a column
		/// mark, and a column mark beats highlight. For example mi=2 with hilite true gives
		/// "MarkItem2", and nothing set gives "RTData".
		/// </summary>
		private string GetElement(bool selected, bool hilite, int mi, int mc)
		{
			string elem = "RTData";
			if (selected)
				elem = "Selected";
			else if (mi > 0)
				elem = "MarkItem" + mi;
			else if (mc > 0)
				elem = "MarkColumn" + mc;
			else if (hilite)
				elem = "Highlight";
			return elem;
		}


		/// <summary>
		/// Returns false for any symbol it doesn't know, so the caller falls back to text.
		/// </summary>
		private bool DrawTrend(string field, Graphics graphics, string value, Rectangle bounds, DrawStyle ds, string element, FieldInfo col)
		{
			if (field == @"trend_book")
				DrawBookTrend(graphics, value, bounds, ds, element, col);
			else if (field == @"trend_rate")
				DrawRateTrend(graphics, value, bounds, ds, element, col);
			else if (field == @"trend_rate_vs_book")
				DrawRateVsBookTrend(graphics, value, bounds, ds, element, col);
			else return false;
			return true;
		}


		/// <summary>
		/// Uses the Ask, Bid and Last fore colors as up, down and neutral. Each character draws two
		/// stacked squares, with the top one set by x and the bottom one by y. Each square is h
		/// pixels, where h is half the height minus one. For a 20-high cell at top 0, h is 9 and
		/// each character takes 10 pixels.
		/// </summary>
		private void DrawBookTrend(Graphics graphics, string value, Rectangle bounds, DrawStyle ds, string element, FieldInfo field)
		{
			graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			var c1 = ControlToStyle.GetDrawStyle(element, field, StanceValue.Ask.StyleString()).ForeColor;
			var c2 = ControlToStyle.GetDrawStyle(element, field, StanceValue.Bid.StyleString()).ForeColor;
			var c3 = ControlToStyle.GetDrawStyle(element, field, StanceValue.Last.StyleString()).ForeColor;
			using (var b = new SolidBrush(ds.BackColor))
				graphics.FillRectangle(b, bounds);

			if (value == null) return;

			var left = bounds.Left + 1;
			int wd = TextRenderer.MeasureText(".", ds.Font).Width;

			var ytop1 = bounds.Top + 1;
			var ybot = bounds.Bottom;

			var ycenter = bounds.Top + bounds.Height / 2;
			var h = ycenter - ytop1;
			// When the strip is wider than the cell it is right-aligned. For example five
			// characters need 50 pixels, so in a 40-wide cell the start moves 10 pixels left of
			// the cell edge. The leading squares are clamped to Left and overlap.
			int maxlen = (h + 1) * value.Length;
			if (maxlen > bounds.Width)
				left = bounds.Right - maxlen;

			for (int i = 0; i < value.Length; i++)
			{
				var cc = value[i];
				int x = 0, y = 0;
				// Any character not listed keeps x and y at 0, so both squares use the neutral
				// color.
				switch (cc)
				{
					case 'U':
						y = 1;
						x = 1;
						break;
					case 'C':
						y = 1;
						x = -1;
						break;
					case 'B':
						y = 1;
						x = 0;
						break;
					case 'E':
						y = -1;
						x = 1;
						break;
					case 'D':
						y = -1;
						x = -1;
						break;
					case 'b':
						y = -1;
						x = 0;
						break;
					case 'A':
						y = 0;
						x = 1;
						break;
					case 'a':
						y = 0;
						x = -1;
						break;
				}

				Rectangle r3 = new Rectangle(left, ytop1, h, h);
				Rectangle r2 = new Rectangle(left, ycenter + 1, h, h);
				if (r3.X < bounds.Left) r3.X = bounds.Left;
				if (r2.X < bounds.Left) r2.X = bounds.Left;
				DrawBookTrendRectangle(graphics, x, c1, c2, c3, r3);
				DrawBookTrendRectangle(graphics, y, c1, c2, c3, r2);
				left += h + 1;
			}

		}

		/// <summary>
		/// The sign of v picks the color: positive is up, negative is down, and zero is neutral.
		/// </summary>
		private void DrawBookTrendRectangle(Graphics graphics, int v, Color cup, Color cdown, Color cnone, Rectangle rect)
		{
			Color c = cnone;
			if (v > 0)
				c = cup;
			else if (v < 0)
				c = cdown;
			using (var b = new SolidBrush(c))
				graphics.FillRectangle(b, rect);
		}

		/// <summary>
		/// Uses the same layout as the book trend, with one slot per character. '^' draws an up
		/// triangle and 'v' a down triangle, each spanning the full height. '-' draws a neutral
		/// line at mid-height. Other characters leave the slot blank but still advance.
		/// </summary>
		private void DrawRateTrend(Graphics graphics, string value, Rectangle bounds, DrawStyle ds, string element, FieldInfo field)
		{
			graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			var cUp = ControlToStyle.GetDrawStyle(element, field, StanceValue.Ask.StyleString()).ForeColor;
			var cDown = ControlToStyle.GetDrawStyle(element, field, StanceValue.Bid.StyleString()).ForeColor;
			var cNone = ControlToStyle.GetDrawStyle(element, field, StanceValue.Last.StyleString()).ForeColor;
			using (var b = new SolidBrush(ds.BackColor))
				graphics.FillRectangle(b, bounds);

			if (value == null) return;

			var left = bounds.Left + 1;
			int wd = TextRenderer.MeasureText(".", ds.Font).Width;

			var ytop1 = bounds.Top + 1;
			var ybot = bounds.Bottom - 1;

			var ycenter = bounds.Top + bounds.Height / 2;
			var h = ycenter - ytop1;
			int maxlen = (h + 1) * value.Length;
			if (maxlen > bounds.Width)
				left = bounds.Right - maxlen;

			for (int i = 0; i < value.Length; i++)
			{
				var cc = value[i];

				Rectangle r3 = new Rectangle(left, ytop1, h, h);
				Rectangle r2 = new Rectangle(left, ycenter + 1, h, h);

				if (cc == '^') DrawTriangle(graphics, 1, cUp, left, ytop1, h, ybot);
				else if (cc == 'v') DrawTriangle(graphics, -1, cDown, left, ytop1, h, ybot);
				else if (cc == '-')
				{
					using (var p = new Pen(cNone))
						graphics.DrawLine(p, new Point(left, ycenter), new Point(left + h, ycenter));
				}
				left += h + 1;
			}
		}

		/// <summary>
		/// A letter may set white, which fills the top square, or black, which fills the bottom
		/// square. Otherwise a nonzero change draws a triangle and zero draws a mid-height line.
		/// The color always follows the change sign.
		/// </summary>
		private void DrawRateVsBookTrend(Graphics graphics, string value, Rectangle bounds, DrawStyle ds, string element, FieldInfo field)
		{
			graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			var cUp = ControlToStyle.GetDrawStyle(element, field, StanceValue.Ask.StyleString()).ForeColor;
			var cDown = ControlToStyle.GetDrawStyle(element, field, StanceValue.Bid.StyleString()).ForeColor;
			var cNone = ControlToStyle.GetDrawStyle(element, field, StanceValue.Last.StyleString()).ForeColor;
			using (var b = new SolidBrush(ds.BackColor))
				graphics.FillRectangle(b, bounds);

			if (value == null) return;

			var left = bounds.Left + 1;
			int wd = TextRenderer.MeasureText(".", ds.Font).Width;

			var ytop1 = bounds.Top + 1;
			var ybot = bounds.Bottom - 1;

			var ycenter = bounds.Top + bounds.Height / 2;
			var h = ycenter - ytop1;
			int maxlen = (h + 1) * value.Length;
			if (maxlen > bounds.Width)
				left = bounds.Right - maxlen;

			for (int i = 0; i < value.Length; i++)
			{
				var cc = value[i];
				bool black = false;
				bool white = false;
				int chg = 0;

				// An unlisted character keeps chg 0 with no flag, so it draws the neutral line
				// just as 'N' does.
				switch (cc)
				{
					case 'A': white = true; chg = 1; break;
					case 'B': black = true; chg = 1; break;
					case 'D': chg = -1; break;
					case 'N': chg = 0; break;
					case 'b': black = true; chg = -1; break;
					case 'k': black = true; chg = 0; break;
					case 'a': white = true; chg = -1; break;
					case 'm': white = true; chg = 0; break;
					case 'U': chg = 1; break;
				}

				Rectangle r3 = new Rectangle(left, ytop1, h, h);
				Rectangle r2 = new Rectangle(left, ycenter + 1, h, h);
				if (r3.X < bounds.Left) r3.X = bounds.Left;
				if (r2.X < bounds.Left) r2.X = bounds.Left;

				Color c = cNone;
				if (chg > 0) c = cUp;
				else if (chg < 0) c = cDown;

				if (white)
				{
					using (var f = new SolidBrush(c))
						graphics.FillRectangle(f, r3);
				}
				else if (black)
				{
					using (var f = new SolidBrush(c))
						graphics.FillRectangle(f, r2);
				}
				else if (chg != 0)
					DrawTriangle(graphics, chg, c, left, ytop1, h, ybot);
				else
				{
					using (var p = new Pen(c))
						graphics.DrawLine(p, new Point(left, ycenter), new Point(left + h, ycenter));
				}

				left += h + 1;
			}
		}

		/// <summary>
		/// Insets the triangle by a third of its width at the top and bottom. For left 0, top 1,
		/// width 9 and bottom 19, an up triangle is (0,16),(4,4),(9,16) and a down one is
		/// (0,5),(4,16),(9,5).
		/// </summary>
		private void DrawTriangle(Graphics graphics, int chg, Color color, int left, int top, int width, int bottom)
		{
			var halfWidth = left + width / 2;
			Point[] plist;
			if (chg > 0)
			{

				plist = new Point[] {
					new Point(left, (bottom - width / 3)),
					new Point(halfWidth, (top+width/3)),
					new Point(left + width, (bottom - width/3))
				};
			}
			else
			{
				plist = new Point[] {
					new Point(left, (top+width/3+1)),
					new Point(halfWidth, (bottom - width / 3)),
					new Point(left+width, (top+width/3+1))
				};
			}
			// Using PolyGon-method 
			using (SolidBrush solidBrush = new SolidBrush(color))
				graphics.FillPolygon(solidBrush, plist);
		}
	}
}
