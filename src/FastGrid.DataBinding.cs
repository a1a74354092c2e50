/*
 * Keeps the grid part of FastGrid in step with the core: cluster updates set the row count and put
 * a CellData in each visible cell's Tag, and the virtual-mode DataGridView draws from those tags.
 * Edits in a cell go back to the core through UpdateEditableField, and Ctrl or Shift double-clicks
 * step price and quantity cells by a pips value. Saved layouts are loaded and older tab-column
 * formats converted. The buy/sell columns can be sent as fast orders. Several methods share the
 * flags m_NeedRebuildRows and m_NeedRebuildColumns, the pending scroll position m_PendingVertPos
 * and the pending selection m_RowToSelect: one method sets them and a later rebuild or update uses
 * them and clears them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;

using Aoc;
using Aoc.Core;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
	#region FastGrid
	
	//
	// class FastGrid
	// an AceControl to view core data in a grid
	//
	public partial class FastGrid : AceRTControlBase, IFieldObjPropertiesControl, IAutoSaveControl
	{
        #region Implementation of Cell Editting

        /// <summary>
        /// Writes one edited cell back to the core. A null context or null value goes to the core
        /// as a null string. A non-empty result from UpdateData is an error text and is shown to
        /// the user. Exceptions are logged and not rethrown, so a failed edit never leaves the
        /// grid's event handler.
        /// </summary>
        private void UpdateEditableField(Item item, Field field, Context context, object value)
        {
            try
            {
                string ctx = context == null ? null : context.Symbol;

                string strVal = value == null ? null : value.ToString();

                string error = CoreClient.UpdateData(item.Symbol, field.FullSymbol, ctx, strVal);

                if (!string.IsNullOrEmpty(error))
                {
                    // The core's error for a context-dependent field with no context is replaced
                    // by a fixed localized message. Every other error text is published as it is.
                    if (error.StartsWith("!error!context invalid for field"))
                        error = "לא ניתן להכניס ערך לשדה תלוי חשבון כאשר לא מוגדר חשבון";

                    SystemMessage.PublishError("עריכת שדה", error);
                }
            }
            catch (Exception ex)
            {
                Aoc.Logger.WriteException(ex);
            }
        }

        private void m_DataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses its editing control, so the handler is removed before it is added.
            // Without the removal, each edit would attach it once more and one double-click would
            // step the value several times.
            e.Control.MouseDoubleClick -= this.HandleEditingControlDoubleClick;
            e.Control.MouseDoubleClick += this.HandleEditingControlDoubleClick;

            // The editing control always gets black on white, whatever colours the cell style
            // gives the cell.
            e.CellStyle.BackColor = Color.White;
            e.CellStyle.ForeColor = Color.Black;
        }

        /// <summary>
        /// Steps the value in the cell being edited by one pips unit when the user double-clicks
        /// with Ctrl or Shift held. Only the limit and quantity columns react, and only when the
        /// editing control is a TextBox.
        /// </summary>
        private void HandleEditingControlDoubleClick(object sender, MouseEventArgs e)
        {
            if (m_EditingCell == null || m_EditingCell.Item == null || m_EditingCell.Column == null)
                return ;

            TextBox tb = sender as TextBox;

            if (tb == null)
                return ;

            bool control = Control.ModifierKeys.HasFlag(Keys.Control);
            bool shift = Control.ModifierKeys.HasFlag(Keys.Shift);

            // Exactly one modifier must be held. control == shift covers both the case where both
            // are held and the case where neither is.
            if (control == shift)
                return;

            switch(m_EditingCell.Column.Symbol)
            {
                case "selllimit":
                case "buylimit":
                    this.ModifyEditableCellByPips(tb, control, shift, "trade_price_pips");
                    break;

                case "sellquantity":
                case "buyquantity":
                    this.ModifyEditableCellByPips(tb, control, shift, "trade_amount_pips");
                    break;
            }
        }

        /// <summary>
        /// Ctrl subtracts and Shift adds one step. The step size is read from the core field
        /// pipsField for the edited item. For example, text 1.2345 with a step of 0.0001 and Shift
        /// held becomes 1.2346.
        /// </summary>
        private void ModifyEditableCellByPips(TextBox tb, bool control, bool shift, string pipsField)
        {
            try
            {
                    // Get the value of the pipsField for comparison...
                double pips = Convert.ToDouble(this.CoreClient.GetData(m_EditingCell.Item.FullSymbol, pipsField, null));

                // double.Parse uses the current culture. Text that does not parse throws, the
                // exception is logged below, and the text stays unchanged.
                double value = double.Parse(tb.Text);

                if (control)
                {
                    value -= pips;
                }
                else if (shift)
                {
                    value += pips;
                }

                // Only the editor text changes here. The value reaches the core when the edit is
                // committed.
                tb.Text = value.ToString();
            }
            catch (Exception ex)
            {
                Aoc.Logger.WriteException(ex, "Exception in modifying an editable cell value by pips");
            }
        }
        #endregion

        #region Overrides

		public override void OnClusterItemsChanged()
		{

		}


		#region Implementation of IDataControl

        /// <summary>
        /// The cluster is switched off on every activation. On the first activation, grouping is
        /// set up and rows are built from the current TotalRowsCount.
        /// </summary>
        protected override void OnControlActivate(bool firstTime)
        {
            base.OnControlActivate(firstTime);

            // the next line causes no cluter request before connection has been made
            Cluster.Enabled = false;

            if (firstTime)
            {
                SetClusterGrouping();
                RebuildRows();
            }
        }

        protected override void OnControlActivateDone()
        {
            base.OnControlActivateDone();
            this.SetToolStripItems();
        }

        protected override void OnContextChanged(Context newContext)
        {
            base.OnContextChanged(newContext);
            this.SetToolStripItems();

            // An account given to an empty grid shows its holdings (Portfolio).
            if (!IsLoading && this.IsItemClusterEmpty())
                this.OnClusterChanged();
        }

		/// <summary>
		/// Default columns are created before the base connection runs, so they exist even when the
		/// connection fails and false is returned.
		/// </summary>
		protected override bool OnConnectToCore()
		{
			CreateDefaultColumns(); 

			if (!base.OnConnectToCore())
				return false;

			if (Cluster != null)
				Cluster.Enabled = false;

			// Both rebuild flags are set so that columns and rows are rebuilt once the connection
			// is in use.
			m_NeedRebuildColumns  = true;
			m_NeedRebuildRows = true;

			return true;
		}

        public override void OnPermissions()
        {
            base.OnPermissions();
            // A change of permissions can change which columns may be shown, so the columns are
            // marked for a rebuild.
            m_NeedRebuildColumns = true;
        }
        protected override bool SetItemChooserData(Item previousItem, Item newItem)
        {
			// Batch mode is ended on every path, including when the base call fails.
			this.StartBatchMode();

				// Emptiness is captured before the base call. Default tabs are added only when
				// this call moves the cluster from empty to non-empty.
				bool containerEmpty = this.IsItemClusterEmpty();
			
				if (!base.SetItemChooserData(previousItem, newItem))
				{
					this.EndBatchMode();
					return false;
				}

				if (containerEmpty && !this.IsItemClusterEmpty() && this.ContainsOnlyDefaultTabsAndFields())
				{
					this.AddTabs(this.GetDefaultFields());
				}

			this.EndBatchMode();

			return true;
        }

		#endregion

		#region Implementation of ISaveable

		/// <summary>
		/// Loads the saved state and then brings each tab's properties to the current form. Missing
		/// properties are added with defaults: SelectedColumnIndex gets -1, and ColumnWidths and
		/// ColumnWidthAdjust get an empty string. A FieldInfoList stored under TabColumns is
		/// converted into the string property TabColumnsAsString. A grid without tabs throws.
		/// </summary>
		protected override bool InternalLoadFromElement()
		{
			// The element is read before the base load and used afterwards for the old-layout
			// conversion.
			XmlElement el = XmlElement;
			if (!base.InternalLoadFromElement())
				return false;

			if (TabsData == null)
				throw new AceException("TabsData is null. FastGrid must contain tabs");

			const string m_SelectedColumnIndexPropName = "SelectedColumnIndex";
			const string m_TabColumnsPropName = "TabColumns";
			const string m_TabColumnsAsStringPropName = "TabColumnsAsString";
			const string m_ColumnWidthsPropName = "ColumnWidths";
            const string m_ColumnWidthAdjustPropName = "ColumnWidthAdjust";

			foreach (MziControlTabData tabData in TabsData)
			{
				bool selIndexExist = false;
				NamedProperty tabColumns = null;
				bool tabColumnsAsStringExist = false;
				bool columnWidthsExist = false;
				bool columnWidthAdjustExist = false;
				foreach (NamedProperty prop in tabData.Properties)
				{
					if (prop.Name == m_SelectedColumnIndexPropName)
						selIndexExist = true;
					else if (prop.Name == m_TabColumnsPropName)
						tabColumns = prop;
					else if (prop.Name == m_TabColumnsAsStringPropName)
						tabColumnsAsStringExist = true;
                    else if (prop.Name == m_ColumnWidthsPropName)
                        columnWidthsExist = true;
                    else if (prop.Name == m_ColumnWidthAdjustPropName)
                        columnWidthAdjustExist = true;
				}

				if (!selIndexExist)
				{
					tabData.Properties.Add(new NamedProperty(m_SelectedColumnIndexPropName, this.SelectedColumnIndex.GetType(), -1));
				}

                if (!columnWidthsExist)
                {
                    tabData.Properties.Add(new NamedProperty(m_ColumnWidthsPropName, typeof(string), ""));
                }

                if (!columnWidthAdjustExist)
                {
                    tabData.Properties.Add(new NamedProperty(m_ColumnWidthAdjustPropName, typeof(string), ""));
                }

				// If both forms exist, the string form wins and the TabColumns property is
				// dropped.
				if (tabColumnsAsStringExist)
				{
					if (tabColumns != null)
						tabData.Properties.Remove(tabColumns);
				}
				else if (tabColumns != null)
				{
					// Only the list form exists, so it is renamed in place and its value is turned
					// into the string form. A value that is not a FieldInfoList keeps its value
					// under the new name.
					tabColumns.Name = m_TabColumnsAsStringPropName;
					tabColumns.Type = typeof(string);
					FieldInfoList fieldInfoLst = tabColumns.Value as FieldInfoList;
					if (fieldInfoLst != null)
						tabColumns.Value = Aoc.Core.Cluster.FieldInfoListTostring(fieldInfoLst, CoreClient);
				}
			}

			if (el == null)
				return true;

			// convert tabdata.
			LoadTabsDataFromOldLayout(el);

            // A TabColumns node at the top level of an old layout gives the cluster's columns. The
            // cluster id is then refreshed so that it matches the new columns.
            FieldInfoList columns = GetColumnsFromOldLayout(el.SelectSingleNode("TabColumns") as XmlElement);
			
			if( columns != null )
			{
				Cluster.SetColumns(columns);
				RefreshClusterId();
			}
			
			return true;
		}

		/// <summary>
		/// Reads per-tab columns from an old XML layout. Tabs are matched by their Caption
		/// attribute. Nodes that are not elements, captions with no matching tab, and tabs with no
		/// parsable columns are skipped. Both TabColumns and TabColumnsAsString on the matching tab
		/// are set from the same column list.
		/// </summary>
		private void LoadTabsDataFromOldLayout(XmlElement xmlElement)
		{
			XmlNodeList nodeList = xmlElement.SelectNodes("TabsData/Solvelin.Ace.UI.MziControlTabDataCollection/Solvelin.Ace.UI.MziControlTabData");
			
			if( nodeList == null )
				return;
			
			foreach(XmlNode node in nodeList)
			{
				XmlElement el = node as XmlElement;
				if (el == null)
					continue;
				MziControlTabData mcTabData = this.GetTabData(el.GetAttribute("Caption"));
				if (mcTabData == null)
					continue;

                FieldInfoList columns = GetColumnsFromOldLayout(el.SelectSingleNode("Properties/Solvelin.Ace.NamedPropertyCollection/Solvelin.Ace.NamedProperty[@Name='TabColumns']/Value") as XmlElement);
				
				if( columns == null )
					continue;
				
				foreach(NamedProperty prop in mcTabData.Properties)
				{
					if (prop.Name == "TabColumns")
					{
						prop.Type = columns.GetType();
						prop.Value = columns;
					}
					else if (prop.Name == "TabColumnsAsString")
					{
						prop.Value = Aoc.Core.Cluster.FieldInfoListTostring(columns, CoreClient);
					}
				}
			}
		}

		/// <summary>
		/// Returns the first tab whose caption equals cap, or null when no tab matches.
		/// </summary>
		private MziControlTabData GetTabData(string cap)
		{
			foreach(MziControlTabData tabData in this.TabsData)
				if (tabData.Caption == cap)
					return tabData;
			return null;
		}
		#endregion

		#endregion	
	
		#region Public Mothods & Properties

		public int StartRowIndex
		{
			get { return m_DataGridView.FirstDisplayedScrollingRowIndex; }
			// An index outside 0..Rows.Count-1 is ignored silently, so scrolling is never
			// attempted on an empty or shorter grid.
			set
			{
				using (TimedLock.Lock(this))
				{
					if (value < 0 || value >= m_DataGridView.Rows.Count)
						return;
					m_DataGridView.FirstDisplayedScrollingRowIndex = value;
				}
			}
		}

		/// <summary>
		/// Row count reported by the latest cluster update. RebuildRows uses it to recreate the
		/// rows.
		/// </summary>
		public int TotalRowsCount
		{
			get;
			set;
		}

		#endregion

		#region Private Methodes

		private void HandleRowHeightChanged(object sender, DataGridViewRowEventArgs e)
		{
			// Height changes made by the control itself are flagged by m_InternalRowHeightChange.
			// They must not overwrite the user's row height stored in RowsHeight.
			if (m_InternalRowHeightChange)
				return;

			RowsHeight = e.Row.Height;
		}

		/// <summary>
		/// Recreates all rows from TotalRowsCount. The grid is in virtual mode, so only the count
		/// is added here and the cells are filled later through tags. Selection-changed events are
		/// off during the rebuild. The first visible row and the selected column are restored
		/// afterwards. Any pending row to reveal and any pending scroll position are applied, and
		/// then the rebuild flag is cleared.
		/// </summary>
		private void RebuildRows()
		{
			if (m_DataGridView == null)
				return;

            if (m_DataGridView.Columns.Count == 0)
                return;

            FieldInfo selectedFieldColumn = this.SelectedColumn;

			m_EnableSelectionChangedEvent = false;

			{
				using (TimedLock.Lock(this))
				{
					int firstRow = m_DataGridView.FirstDisplayedScrollingRowIndex;

					m_DataGridView.Rows.Clear();

					int rowsCount = TotalRowsCount;
					
					// With no rows, the column selection is still restored and the flags are reset
					// before the early return. Without this, selection events would stay disabled.
					if (rowsCount <= 0)
					{
                        if (selectedFieldColumn != null)
                            this.SelectedColumn = selectedFieldColumn;

						m_EnableSelectionChangedEvent = true;
						m_NeedRebuildRows = false;
						return;
					}

					int rowHeight = m_DataGridView.RowTemplate.Height;
					m_DataGridView.Rows.Add(rowsCount);
			
					if( firstRow >= 0 && firstRow < m_DataGridView.RowCount )
						m_DataGridView.FirstDisplayedScrollingRowIndex = firstRow;
			
					// int.MinValue in m_RowToMakeVisible means nothing is pending, and -1 means
					// the last row. The request is cleared once it has been applied.
					if (m_RowToMakeVisible != int.MinValue)
					{
						int rowToScrollInto = m_RowToMakeVisible;
						if (rowToScrollInto == -1)
							rowToScrollInto = m_DataGridView.Rows.Count - 1;
						MakeRowVisible(rowToScrollInto);
						m_RowToMakeVisible = int.MinValue;
					}
				}
			}

            if (selectedFieldColumn != null)
                this.SelectedColumn = selectedFieldColumn;

			m_EnableSelectionChangedEvent = true;

			m_NeedRebuildRows = false;

			if (m_PendingVertPos != null)
			{
				SetVertScrollPos(m_PendingVertPos);
				m_PendingVertPos = null;
			}

			OnPropertyChanged();
		}

        /// <summary>
        /// Applies a saved position of the form "row:total". When the grid has the same row count,
        /// the row is used directly. Otherwise it is scaled in proportion: "30:100" on a grid of 50
        /// rows scrolls to 30*50/100 = 15. Malformed text and out-of-range results are logged and
        /// ignored. A total of zero or less is ignored without a log.
        /// </summary>
        private void SetVertScrollPos(string vertPos)
        {
            if (vertPos == null)
                return;

            string[] parts = vertPos.Split(new char[] { ':' });

            if (parts.Length != 2)
            {
                Aoc.Logger.WriteWarning("Cant set vertical scroll position of grid {0} to '{1}'", base.Id, vertPos);
                return;
            }

            int posInAll = 0;
            int totalRows = 0;
            if (!int.TryParse(parts[0], out posInAll) || !int.TryParse(parts[1], out totalRows))
            {
                Aoc.Logger.WriteWarning("Cant set vertical scroll position of grid {0} to '{1}' - bad values", base.Id, vertPos);
                return;
            }

            if (totalRows == m_DataGridView.RowCount)
            {
                if( posInAll >= 0 && posInAll < totalRows )
                {
                    m_DataGridView.FirstDisplayedScrollingRowIndex = posInAll;
                    return;
                }

                Aoc.Logger.WriteWarning("Cant set vertical scroll position of grid {0} to '{1}' - bad pos {2}", base.Id, vertPos, posInAll);
                return;
            }
            else if (totalRows <= 0)
                return;

            // compare with new rows count
            int curRow = (posInAll * m_DataGridView.RowCount) / totalRows;

            if (curRow >= 0 && curRow < m_DataGridView.RowCount)
                m_DataGridView.FirstDisplayedScrollingRowIndex = curRow;
            else
                Aoc.Logger.WriteWarning("Cant set vertical scroll position of grid {0} to '{1}' - bad new pos {2} of {3}",
                    base.Id, vertPos, curRow, m_DataGridView.RowCount);
        }

		#endregion

		#region Private Implementation of Commands

        /// <summary>
        /// Shortcut to the shared FastOrder instance used by TransmitOrder and TransmitSingleOrder.
        /// </summary>
        static FastOrder FastOrder
        {
            get { return Solvelin.Ace.UI.FastOrder.Instance; }
        }

        /// <summary>
        /// The caption in this attribute is the one SetToolStripItems searches for, so the two must
        /// stay equal.
        /// </summary>
        [Aoc.AceCommand("שדר הוראה", "Solvelin.Ace.UI.Portfolio.Resources.transmit.png;AceControls", "כללי")]
        protected void TransmitOrder()
        {

            // This selects another cell so that a pending edit is taken out of edit mode before
            // the values are read. A grid with no rows or no columns has nothing to send.
            if (DataGrid.Rows.Count == 0 || DataGrid.Columns.Count == 0)
                return;

            DataGrid.Rows[0].Cells[0].Selected = true;

            // collect data for transmitting
            Dictionary<string, Dictionary<string, double>> fastOrderData = new Dictionary<string, Dictionary<string, double>>();

            for (int rowIndex = 0; rowIndex < DataGrid.RowCount; rowIndex++)
            {
                DataGridViewRow viewRow = DataGrid.Rows[rowIndex];
                for (int columnIndex = 0; columnIndex < viewRow.Cells.Count; columnIndex++)
                {
                    DataGridViewCell viewCell = viewRow.Cells[columnIndex];

                    CellData tag = viewCell.Tag as CellData;

                    if (tag == null || tag.Item == null || tag.Column == null || tag.Item is ItemHeader || tag.Item is ItemFooter)
                        continue;

                    Dictionary<string, double> fields;

                    if (!fastOrderData.TryGetValue(tag.Item.Symbol, out fields))
                    {
                        fields = new Dictionary<string, double>();
                        fastOrderData.Add(tag.Item.Symbol, fields);
                    }

                    switch (tag.Column.SymbolWithNamSpace)
                    {
                        case buyAmountField:
                        case buyLimitField:
                        case sellAmountField:
                        case sellLimitField:
                        case balanceField:
                        case balanceFreeField:
                            break;
                        default:
                            continue;
                    }

                    double value;

                    if (!double.TryParse(tag.Value, out value))
                        value = 0;

                    fields[tag.Column.SymbolWithNamSpace] = value;
                }
            }

            // lets transmit
            MziArticle article = MziArticle.GetArticle(this);
            FastOrder.Context = Context;
            int ok = 0;
            int sendCount = 0;
            foreach (string symbol in fastOrderData.Keys )
            {
                var fields = fastOrderData[symbol];

                try
                {
                    double buyAmount;
                    double buyLimit;
                    double sellAmount;
                    double sellLimit;
                    double balance;

                    if (!fields.TryGetValue(buyAmountField, out buyAmount))
                        buyAmount = 0;

                    if (!fields.TryGetValue(buyLimitField, out buyLimit))
                        buyLimit = 0;

                    if (!fields.TryGetValue(sellAmountField, out sellAmount))
                        sellAmount = 0;

                    if (!fields.TryGetValue(sellLimitField, out sellLimit))
                        sellLimit = 0;

                    // The free balance is preferred. The plain balance is used only when no free
                    // balance column was found, and 0 when neither was.
                    if (!fields.TryGetValue(balanceFreeField, out balance))
                        if (!fields.TryGetValue(balanceField, out balance))
                            balance = 0;

                    if (buyAmount != 0 && buyLimit != 0)
                    {
                        string buyOp = "buy";
                        // A buy that does not take the position above zero covers a short. For
                        // example, a balance of -100 and a buy of 50 give -50, so the order
                        // becomes coverbuy.
                        if (buyAmount + balance <= 0)
                            buyOp = "coverbuy";
                        // Convert.ToInt32 rounds the amount to the nearest integer, with halves
                        // going to the even integer, before it is sent.
                        if (TransmitSingleOrder(new ClientItem(symbol), buyOp, Convert.ToInt32(buyAmount), Convert.ToDecimal(buyLimit)))
                            ok += 1;

                        ++sendCount;
                    }

                    if (sellAmount != 0 && sellLimit != 0)
                    { 
                        string sellOp = "sell";
                        // Selling more than the balance goes short. For example, a balance of 100
                        // and a sell of 150 give -50, so the order becomes sellshort.
                        if (balance - sellAmount < 0)
                            sellOp = "sellshort";
                        if (TransmitSingleOrder(new ClientItem(symbol), sellOp, Convert.ToInt32(sellAmount), Convert.ToDecimal(sellLimit)))
                            ok += 1;

                        ++sendCount;
                    }

                    if (ok > 0)
                        article.UseOkBusyIndicator = true;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, "error transmitting fast order from grid");
                }
            }

            // The busy indicators are cleared through BeginInvoke on the application bar, so the
            // change runs on that control's UI thread.
            Action clearBusy = () => ClearBusyIndicator(article);
            XMziBar aceBar = MziGui.Application.AceBar;
            if (aceBar != null)
                aceBar.BeginInvoke(clearBusy);

            DisplayFastOrderSendMessage(ok, sendCount);
        }

        private void ClearBusyIndicator(MziArticle article)
        {
            article.UseOkBusyIndicator = false;
            article.BusyIndicator = false;
        }

        /// <summary>
        /// Shows nothing when no order was attempted. Otherwise it picks one of three messages: all
        /// orders failed, all succeeded, or some succeeded. Each message has a singular form for a
        /// count of one. In the partial case, the total is appended to the message, so ok=2 and
        /// total=3 report 2 sent out of 3.
        /// </summary>
        private void DisplayFastOrderSendMessage(int ok, int total)
        {
            if (total == 0)
                return;

            string msg;
            if (ok == 0)
            {
                if (total == 1)
                    msg = "הפקודה נכשלה";
                else
                    msg = string.Format("{0} פקודות נכשלו", total);
            }
            else if (ok == total)
            {
                if (ok == 1)
                    msg = "הפקודה נשלחה בהצלחה";
                else
                    msg = string.Format("{0} פקודות נשלחו בהצלחה", ok);
            }
            else
            {
                if (ok == 1)
                    msg = "פקודה אחת נשלחה בהצלחה";
                else
                    msg = string.Format("{0} פקודות נשלחו בהצלחה", ok);
                msg += string.Format(" מתוך {0} פקודות", total);
            }

            AceMessageBox.Show("שליחת פקודות מהירות", msg);
        }

        /// <summary>
        /// After the core accepts an order, the amount and limit cells for that side are cleared in
        /// the current context. The next transmit then reads them as 0 and skips that side. When
        /// the order is rejected, the cells keep their values.
        /// </summary>
        private bool TransmitSingleOrder(Item item, string op, int quantity, decimal limit)
        {
            if (!FastOrder.ApplyOrder(item, quantity, limit, op, false))
                return false;

            if (op == "buy" || op == "coverbuy")
            {
                CoreClient.UpdateData(item.Symbol, buyAmountField, Context.Symbol, null);
                CoreClient.UpdateData(item.Symbol, buyLimitField, Context.Symbol, null);
            }
            else if (op == "sell" || op == "sellshort")
            {
                CoreClient.UpdateData(item.Symbol, sellAmountField, Context.Symbol, null);
                CoreClient.UpdateData(item.Symbol, sellLimitField, Context.Symbol, null);
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Finds the transmit command by its caption. The button is shown only when there is a
        /// context and trading mode is included, and it is enabled according to CanTransmitOrder.
        /// If the command or its tool-strip item is not found, nothing changes.
        /// </summary>
        protected void SetToolStripItems()
        {
            ICommand cmd = MziControlHelper.GetCommandByCaption(this, "שדר הוראה");

            if (cmd == null)
            return ;

            ToolStripItem tsi = MziControlHelper.GetToolStripItem(this, cmd);

            if (tsi == null)
                return;

            tsi.Visible = this.Context != null && AceBase.ApplicationOptions.TradingMode != TradingModeOptions.NotIncluded;
            tsi.Enabled = this.CanTransmitOrder;
        }

        /// <summary>
        /// Starts from the base clone and copies this grid's display and grouping settings onto it.
        /// The row heights are copied through their fields, not their properties.
        /// </summary>
        public override object Clone()
        {
            FastGrid fgClone = base.Clone() as FastGrid;

            fgClone.AllowSort = this.AllowSort;
            fgClone.FrozenColumnsCount = this.FrozenColumnsCount;
            fgClone.GrandTotal = this.GrandTotal;
            fgClone.Grouping = this.Grouping;
            fgClone.MinimumColumnWidth = this.MinimumColumnWidth;
            fgClone.Orientation = this.Orientation;
            fgClone.m_RowsHeight = m_RowsHeight;
            fgClone.m_ActualRowsHeight = m_ActualRowsHeight;
            fgClone.SelectedColumnIndex = this.SelectedColumnIndex;
            fgClone.ShowRowNumbers = this.ShowRowNumbers;
            fgClone.ShowTotals = this.ShowTotals;
            fgClone.ContextClusterType = this.ContextClusterType;

            return fgClone;
        }

        protected override void OnClusterChanged()
        {
            base.OnClusterChanged();

            // The cluster is adjusted to the grid's context cluster type after every cluster
            // change.
            base.FixClusterFromContextType(m_ContextClusterType);

            // A grid with no tab yet takes the default fields with its first securities, however they
            // come (the choosers, a drop, a link, an account's holdings).
            if (TabCount == 0 && !IsLoading && !this.IsItemClusterEmpty() && this.ContainsOnlyDefaultTabsAndFields())
                this.AddTabs(this.GetDefaultFields());
        }

        /// <summary>
        /// Copies one batch of cluster updates into the grid. Updates that arrive off the UI thread
        /// are re-posted to it. Row 0 of an update is the header, and the grid row is RowIndex-1.
        /// Column 0 carries the row's item, and any other column maps to grid column ColumnIndex-1.
        /// When an update refers to a row or column beyond the grid, a rebuild is flagged and the
        /// rest of the batch is dropped.
        /// </summary>
        public override void OnClusterUpdate(ClusterUpdates updates)
        {
            base.OnClusterUpdate(updates);

            // grid can be disposed but still receive update
            if (m_DataGridView == null || m_DataGridView.IsDisposed)
                return;

            // A negative row count or a missing cell list marks an update with nothing to show.
            if (updates.RowsCount < 0 || updates.Cells == null)
            {
                    return;
            }

            if (MziGui.Application.AceBar.InvokeRequired)
            {
                MziGui.Application.AceBar.BeginInvoke((Action)(() => OnClusterUpdate(updates)));
                         
                return;
            }

			using (TimedLock.Lock(this))
			{
				// The count is stored before the rows are resized, so a later RebuildRows
				// recreates the same number of rows.
				this.TotalRowsCount = updates.RowsCount;

                SetRowsCount(updates.RowsCount);

                if (updates.RowsCount == 0)
                    return;

				foreach(ClusterCellUpdate cell in updates.Cells)
				{
					if (cell.RowIndex == 0)
						continue;	// header

					int rowIndex = cell.RowIndex;
					
					if (rowIndex > m_DataGridView.RowCount)
					{
						m_NeedRebuildRows = true;
						return;
					}
					
					int columnIndex = cell.ColumnIndex;
					
					if (columnIndex == 0)
					{
						SetRowData(rowIndex -1, cell);
						continue;
					}
					else if (columnIndex > 0)
					{
						if (columnIndex > m_DataGridView.Columns.Count)
						{
							m_NeedRebuildColumns = true;
							return;
						}
                        
						// assumes that column index in cell matches position of column in associated grid
						DataGridViewCell vCell = m_DataGridView.Rows[rowIndex -1].Cells[columnIndex - 1];

					
						CellData existingData = vCell.Tag as CellData;

						CellData newData = new CellData();
						newData.Value = cell.Value;
						newData.Item = cell.Item;
						newData.Column = cell.Field as FieldInfo;
                        if (cell.Field != null && newData.Column == null)
                        {
                            newData.Column = new FieldInfo(cell.Field.Symbol, cell.Field.NameSpace, cell.Field.Symbol, null, null, null, null);
                            newData.Column.SetMissingProps();
                        }
						newData.Stance = cell.Stance;

						// LastUpdate is stamped now only when the value really changed and neither
						// value is a core error. The old stamp is kept while the cell still shows
						// the same item. In every other case it is reset to DateTime.MinValue.
						if (cell.PrevValue != null && cell.Value != cell.PrevValue && !CoreResult.IsCoreError(cell.PrevValue) && !CoreResult.IsCoreError(cell.Value))
							newData.LastUpdate = DateTime.Now;
						else if (existingData != null && existingData.Item != null && existingData.Item.Equals(newData.Item))
							newData.LastUpdate = existingData.LastUpdate;
						else
							newData.LastUpdate = DateTime.MinValue;

						// In link columns a value that parses as a link replaces the data with a
						// LinkCellData that keeps the same fields. A value that does not parse
						// stays plain CellData.
						if (IsLink(newData.Column))
						{
							string text;
							string url;

							if (LinkCellData.TryParseLink(cell.Value, out text, out url))
								newData = new LinkCellData(newData) { Text = text, Url = url };
						}

						vCell.Tag = newData;

						// there can be a race condition if the column was loaded after we received the update
						if (cell.ColumnIndex != 0)
							m_DataGridView.InvalidateCell(cell.ColumnIndex - 1, cell.RowIndex - 1);
					}
					else
					{
						throw new AceException("bad column index: {0}", cell.ColumnIndex);
					}
				}
			}
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||. A field is a link when its formatter says so, or when
		/// its symbol is m_MesgsField, even with no formatter.
		/// </summary>
		private bool IsLink(FieldInfo field)
		{
			return field.Formatter != null && field.Formatter.IsLink || field.Symbol == m_MesgsField;
		}

		/// <summary>
		/// Puts the row's item on every cell of the row. The existing CellData is copied, so values
		/// already present are kept. The row is redrawn only when at least one cell changed. A
		/// selection waiting for this row is applied here.
		/// </summary>
		private void SetRowData(int row, ClusterCellUpdate cell)
		{
			DataGridViewRow viewRow = m_DataGridView.Rows[row];
			bool changed = false;
			for(int i = 0; i < m_DataGridView.Columns.Count; i++)
			{
				DataGridViewCell viewCell = viewRow.Cells[i];

				CellData data = viewCell.Tag as CellData;
				if (data == null || data.Item == null || !data.Item.Equals(cell.Item))
				{
					changed = true;
					CellData newData = null;

					if (data != null)
						newData = new CellData(data);
					else
						newData = new CellData();

					newData.Item = cell.Item;

					viewCell.Tag = newData;
				}
			}
			if (changed)
				m_DataGridView.InvalidateRow(row);

			if (m_RowToSelect != -1 && m_RowToSelect == row)
			{
				m_RowToSelect = -1;
				SelectFoundItem(row, m_ItemToSelect);
			}
		}

		/// <summary>
		/// Grows or shrinks the grid to newCount rows, adding or removing rows only at the end.
		/// Called off the UI thread, it changes nothing and only refreshes the cluster id and flags
		/// a full rebuild. After a resize, any pending selection and scroll position are applied.
		/// </summary>
		private void SetRowsCount(int newCount)
		{
			Trace.Assert(newCount >= 0, "FastGrid SetRowsCount() bad rows count " + newCount);

			int currentCount = m_DataGridView.RowCount;

			if (newCount == currentCount)
				return;

			if (m_DataGridView.InvokeRequired)
			{
				RefreshClusterId();
				m_NeedRebuildColumns = m_NeedRebuildRows = true;
				return;
			}

			if (newCount > currentCount)
			{
				m_DataGridView.Rows.Add(newCount - currentCount);

				if (m_RowToSelect != -1)
				{
					int row = m_RowToSelect;
					m_RowToSelect = -1;
					SelectFoundItem(row, m_ItemToSelect);
				}
			}
			else
			{
				while (m_DataGridView.RowCount > newCount)
					m_DataGridView.Rows.RemoveAt(m_DataGridView.RowCount - 1);
			}

			if (m_PendingVertPos != null)
			{
				SetVertScrollPos(m_PendingVertPos);
				m_PendingVertPos = null;
			}
		}

		/// <summary>
		/// Returns the item shown in a row, read from the tag of its first cell. A missing tag is
		/// filled in from GetCelldata and stored, so the next call reads it directly. Null is
		/// returned for out-of-range rows, for a grid with no columns, and when no data is found.
		/// </summary>
		public Item GetItemByRow(int row)
		{
			if (row < 0 || row >= m_DataGridView.RowCount)
				return null;

            if (m_DataGridView.Columns.Count == 0)
                return null;

			DataGridViewCell vCell = m_DataGridView.Rows[row].Cells[0];

			CellData cellData = vCell.Tag as CellData;

			if (cellData == null)
			{
				cellData = this.GetCelldata(row, 0);
				m_DataGridView.Rows[row].Cells[0].Tag = cellData;
			}

			if (cellData == null)
				return null;
			else
				return cellData.Item;
		}

		/// <summary>
		/// Linear search that compares items by Symbol. It returns the first matching row, or -1
		/// when item is null or no row matches.
		/// </summary>
		private int GetRowByItem(Item item)
		{
			if (item == null)
				return -1;
			for (int i = 0; i < m_DataGridView.RowCount; i++)
			{
				DataGridViewCell vCell = m_DataGridView.Rows[i].Cells[0];
				CellData cellData = vCell.Tag as CellData;
				if (cellData != null && cellData.Item != null && cellData.Item.Symbol == item.Symbol)
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Collects the rows in view that show the item, matched by Symbol.
		/// </summary>
		private List<int> GetVisibleRowsByItem(Item item)
		{
			List<int> rows = new List<int>();

			if (item == null)
				return rows;

			int firstRow = m_DataGridView.FirstDisplayedScrollingRowIndex;
			// The end of the range is exclusive. When no row is displayed and the sum is negative,
			// the end is estimated from the height. For example, a height of 415, a header of 23
			// and rows of 20 give 392/20 = 19 rows.
			int lastRow = m_DataGridView.FirstDisplayedScrollingRowIndex + m_DataGridView.DisplayedRowCount(true);
			if (lastRow < 0)
				lastRow = (m_DataGridView.Height - m_DataGridView.ColumnHeadersHeight) / m_ActualRowsHeight;
			if (firstRow < 0)
				firstRow = 0;

			for (int i = firstRow; i < lastRow && i < m_DataGridView.RowCount; i++)
			{
				DataGridViewCell vCell = m_DataGridView.Rows[i].Cells[0];
				CellData cellData = vCell.Tag as CellData;
				if (cellData != null && cellData.Item != null && cellData.Item.Symbol == item.Symbol)
					rows.Add(i);
			}

			return rows;
		}

		#region Windows Forms designer

		/// <summary>
		/// The grid runs in virtual mode, so it holds no cell values of its own. The user cannot
		/// add or delete rows, only one cell can be selected at a time, and the layout is
		/// right-to-left.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_DataGridView = new Solvelin.Ace.UI.AceDataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // m_DataGridView
            // 
            this.m_DataGridView.AllowUserToAddRows = false;
            this.m_DataGridView.AllowUserToDeleteRows = false;
            this.m_DataGridView.AllowUserToOrderColumns = true;
            this.m_DataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridView.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridView.MultiSelect = false;
            this.m_DataGridView.Name = "m_DataGridView";
            this.m_DataGridView.ReadOnly = false;
            this.m_DataGridView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.m_DataGridView.ShowCellToolTips = false;
            this.m_DataGridView.ShowEditingIcon = false;
            this.m_DataGridView.Size = new System.Drawing.Size(622, 415);
            this.m_DataGridView.TabIndex = 0;
            this.m_DataGridView.VirtualMode = true;
            // 
            // FastGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_DataGridView);
            this.Name = "FastGrid";
            this.Size = new System.Drawing.Size(622, 415);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

	}

	#endregion

}
