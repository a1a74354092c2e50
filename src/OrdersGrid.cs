/*
 * Hosts an editable grid of pending orders, one row per order, and sends them in one batch.
 * AddNewOrderRow fills a row and stores its OrderParams in the row Tag, with the account and item
 * in the first two cells' Tags. User edits to quantity, rate, percent or amount are checked in
 * CellValidating, spread to the linked cells in CellValueChanged and written back into that
 * OrderParams. TransmitAll validates every row, submits the valid ones and then empties the grid.
 * Several handlers find columns by position, so the column order set in InitializeComponent must
 * stay fixed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aoc;
using Aoc.Core;
using Aoc.Core.AceSimple;
using AceBase;
using Solvelin.Ace;
using Solvelin.Ace.UI;
using Mzi;


namespace Solvelin.Ace.UI
{
	[MziControl(true)]
	public class OrdersGrid : OrderFeedBase
	{
		private IContainer components;
		/// <summary>
		/// Built as a PortfolioDataGridViewBase in InitializeComponent; every other member reaches
		/// the rows through this field.
		/// </summary>
		private DataGridView m_OrdersGrid;
		private DataGridViewTextBoxColumn AccountColumn;
		private DataGridViewTextBoxColumn SecurityColumn;
		private DataGridViewTextBoxColumn OrderType;
		private DataGridViewTextBoxColumn QuantityColumn;
		private DataGridViewTextBoxColumn RateColumn;
		private DataGridViewTextBoxColumn PercentColumn;
		private DataGridViewTextBoxColumn AmountColumn;
		private DataGridViewCheckBoxColumn Short;
		private DataGridViewCheckBoxColumn Jambo;
		private DataGridViewTextBoxColumn Nostro;
		private DataGridViewTextBoxColumn Code;
		private DataGridViewTextBoxColumn TorenOrder;

		public OrdersGrid() : base()
		{
			InitializeComponent();

			// This replaces the row template set by InitializeComponent. Row headers are turned
			// back on here, even though the designer hides them. A row is as high as its text
			// (a row shorter than the text shows none of it under Mono).
			DataGridViewRow template = new DataGridViewRow(); 
			// Example: if the sample text measures 13 pixels high in the grid font, rows are 19
			// pixels; any result under 9 falls back to 15.
			template.Height = Math.Max(15, TextRenderer.MeasureText("כמות", m_OrdersGrid.Font).Height + 6);
			m_OrdersGrid.RowTemplate = template;
			m_OrdersGrid.RowHeadersVisible = true;

			m_OrdersGrid.CellValidating += new DataGridViewCellValidatingEventHandler(m_OrdersGrid_CellValidating);
			m_OrdersGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(m_OrdersGrid_EditingControlShowing);
			m_OrdersGrid.CellValueChanged += new DataGridViewCellEventHandler(m_OrdersGrid_CellValueChanged);
			m_OrdersGrid.SelectionChanged += new EventHandler(m_OrdersGrid_SelectionChanged);
			m_OrdersGrid.CellMouseDown += new DataGridViewCellMouseEventHandler(m_OrdersGrid_CellMouseDown);
			
			// Handlers are attached before this check, so the designer still gets them; only the
			// skin styling is skipped there.
			if (this.InDesignMode)
				return;
			OnSkinChanged();
		}

		void m_OrdersGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Clicks on headers arrive with index -1 and are ignored. A right click on a cell
			// makes its row current, so DeleteRow removes the row under the mouse.
			if (e.Button == System.Windows.Forms.MouseButtons.Right && e.RowIndex >= 0
				&& e.ColumnIndex >= 0)
			{
				m_OrdersGrid.CurrentCell = m_OrdersGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
				m_OrdersGrid.Rows[e.RowIndex].Selected = true;
			}
		}

		void m_OrdersGrid_SelectionChanged(object sender, EventArgs e)
		{
			if (m_OrdersGrid.Rows.Count == 0)
				return;
			OrderParams op = m_OrdersGrid.CurrentRow.Tag as OrderParams;
		}

		void m_OrdersGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Every row added by AddNewOrderRow carries its OrderParams here; a row without one
			// stops the handler with an exception.
			OrderParams op = m_OrdersGrid.Rows[e.RowIndex].Tag as OrderParams;
			if (op == null)
				throw new AceException("no OrderParams for row {0} (account {1} item {2}) in OrdersGrid",
					e.RowIndex, m_OrdersGrid.Rows[e.RowIndex].Cells["AccountColumn"].Value, m_OrdersGrid.Rows[e.RowIndex].Cells["SecurityColumn"].Value);
			
			ItemInfo item = CoreClient.GetItemInfo(op.ItemSymbol, "");
			if (item == null)
				throw new AceException("OrdersGrid_CellValueChanged: item {0} is null", op.ItemSymbol);
			
			// Writing to a sibling cell below raises CellValueChanged again for that column, so
			// these branches feed into one another.
			if (m_OrdersGrid.Columns[e.ColumnIndex].Name == "QuantityColumn")
			{
				string rate = m_OrdersGrid.Rows[e.RowIndex].Cells["RateColumn"].Value.ToString();
				string quantity = m_OrdersGrid.Rows[e.RowIndex].Cells["QuantityColumn"].Value.ToString();
				m_OrdersGrid.Rows[e.RowIndex].Cells["AmountColumn"].Value = GetValueFromQuantity(quantity, rate);
				
				// The typed quantity text must convert to a decimal. CellValidating
				// guarantees this and rejects emptied input.
				op.Amount = Convert.ToDecimal(quantity);
			}
			
			if (m_OrdersGrid.Columns[e.ColumnIndex].Name == "RateColumn")
			{
				string rate = m_OrdersGrid.Rows[e.RowIndex].Cells["RateColumn"].Value.ToString();
				string quantity = m_OrdersGrid.Rows[e.RowIndex].Cells["QuantityColumn"].Value.ToString();
				m_OrdersGrid.Rows[e.RowIndex].Cells["PercentColumn"].Value = GetPercentFromRate(rate);
				m_OrdersGrid.Rows[e.RowIndex].Cells["AmountColumn"].Value = GetValueFromQuantity(quantity, rate);
				
				op.Rate = Convert.ToDecimal(rate);
			}
			
			if (m_OrdersGrid.Columns[e.ColumnIndex].Name == "PercentColumn")
			{
				string percent = m_OrdersGrid.Rows[e.RowIndex].Cells["PercentColumn"].Value.ToString();
				string quantity = m_OrdersGrid.Rows[e.RowIndex].Cells["QuantityColumn"].Value.ToString();
				// A percent edit is turned back into a rate first, and the amount is then priced
				// from that rate.
				string rate = GetRateFromPercent(percent);
				m_OrdersGrid.Rows[e.RowIndex].Cells["RateColumn"].Value = rate;
				m_OrdersGrid.Rows[e.RowIndex].Cells["AmountColumn"].Value = GetValueFromQuantity(quantity, rate);
				
				op.Rate = Convert.ToDecimal(rate);
			}
			
			if (m_OrdersGrid.Columns[e.ColumnIndex].Name == "AmountColumn")
			{
				string amount = m_OrdersGrid.Rows[e.RowIndex].Cells["AmountColumn"].Value.ToString();
				string rate = m_OrdersGrid.Rows[e.RowIndex].Cells["RateColumn"].Value.ToString();
				
				// An amount edit keeps the rate and works out the quantity that gives that amount.
				string quantity = GetQuantityFromValue(amount, rate);
				m_OrdersGrid.Rows[e.RowIndex].Cells["QuantityColumn"].Value = quantity;
				op.Amount = Convert.ToDecimal(quantity);
			}
		}

		private void m_OrdersGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (e.Control is TextBox)
			{
				TextBox tb = e.Control as TextBox;
				// A handler is added each time an editing TextBox is shown, so the same key filter
				// applies to every text column.
				tb.KeyPress += new KeyPressEventHandler(RestrictNumericKeyPress);
			}

		}

		private void RestrictNumericKeyPress(object sender, KeyPressEventArgs e)
		{
			// Lets through digits, backspace (character 8) and the decimal point. A minus sign or
			// a thousands comma is dropped, so negative values cannot be typed. Column 2, the
			// read-only order type, is not filtered.
			if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8 && e.KeyChar != '.' && m_OrdersGrid.CurrentCell.ColumnIndex != 2)
				e.Handled = true;
		}

		void m_OrdersGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// Uses the current cell's column rather than e.ColumnIndex, so it depends on the fixed
			// column order from InitializeComponent.
			int colIndex = m_OrdersGrid.CurrentCell.ColumnIndex;
			// Skips the text columns (0-2) and the check-box columns (7-9). Only columns 3 to 6,
			// quantity, rate, percent and amount, must parse as a decimal; a value the user
			// empties is rejected.
			if (colIndex == 0 || colIndex == 1 || colIndex == 2 || colIndex == 7 || colIndex == 8 || colIndex == 9)
				return;
			if (e.FormattedValue.ToString() == String.Empty)
			{
				// A cell left as it was passes: a rate of 0 shows empty.
				if (m_OrdersGrid.IsCurrentCellDirty)
				{
					// CancelEdit puts back the value from before editing. e.Cancel keeps focus in
					// the cell.
					m_OrdersGrid.CancelEdit();
					e.Cancel = true;
				}
				return;
			}
			if (m_OrdersGrid.Rows[e.RowIndex].IsNewRow)
				return;
			decimal temp;
			if (!decimal.TryParse(e.FormattedValue.ToString(), out temp))
			{
				m_OrdersGrid.CancelEdit();
				e.Cancel = true;
			}
		}

		protected override void OnSkinChanged()
		{
			base.OnSkinChanged();
			
			// Copies the control's skin colours and font to the grid. A font change here does not
			// resize existing rows.
			m_OrdersGrid.BackgroundColor = this.BackColor;
			m_OrdersGrid.ForeColor = this.ForeColor;
			m_OrdersGrid.Font = this.Font;
		}

		private void SetStyle(int rowIndex, string op)
		{
			string styleName = string.Empty;
			// Any other op, such as "short" from AddNewOrderRow, asks the skin for an empty style
			// name. If that returns null, the row keeps the grid defaults.
			if (op == "buy")
				styleName = "BuyStyle";
			else if (op == "sell")
				styleName = "SellStyle";
			else if (op == "sellshort")
				styleName = "SellShortStyle";


			DrawStyle ds = AceSkinManager.Instance.CurrentSkin.TypeGetDrawStyle(typeof(OrderFeedBigControl), styleName);
			if (ds != null)
			{
				if (m_OrdersGrid.Rows.Count > 0)
				{
					m_OrdersGrid.Rows[rowIndex].DefaultCellStyle.BackColor = ds.BackColor;
					m_OrdersGrid.Rows[rowIndex].DefaultCellStyle.ForeColor = ds.ForeColor;
					m_OrdersGrid.Rows[rowIndex].DefaultCellStyle.Font = ds.Font;
					// A row only grows to fit the style font and never shrinks below its current
					// height.
					m_OrdersGrid.Rows[rowIndex].Height = Math.Max(m_OrdersGrid.Rows[rowIndex].Height, TextRenderer.MeasureText("כמות", ds.Font ?? m_OrdersGrid.Font).Height + 6);
					
					// Only the account and security cells keep the buy or sell colours when the
					// row is selected.
					m_OrdersGrid.Rows[rowIndex].Cells["AccountColumn"].Style.SelectionBackColor = ds.BackColor;
					m_OrdersGrid.Rows[rowIndex].Cells["AccountColumn"].Style.SelectionForeColor = ds.ForeColor;
					m_OrdersGrid.Rows[rowIndex].Cells["SecurityColumn"].Style.SelectionBackColor = ds.BackColor;
					m_OrdersGrid.Rows[rowIndex].Cells["SecurityColumn"].Style.SelectionForeColor = ds.ForeColor;
				}
			}
		}

		public void AddNewOrderRow(OrderParams p, TorenAccount account, Aoc.Core.Item item, decimal rate)
		{
			m_SelectedItem = CoreClient.GetItemInfo(item.Symbol, "");
			string percent = GetPercentFromRate(rate.ToString());
			// The amount cell is derived from the order's quantity and the given rate;
			// m_SelectedItem is set first for these helpers.
			string amount = GetValueFromQuantity(p.Amount.ToString(),rate.ToString());
			bool @short = false;
			if (p.Op == "short")
				@short = true;
			// The nine values fill columns 0 to 8 in order; Nostro, Code and TorenOrder stay
			// empty.
			int rowIndex = m_OrdersGrid.Rows.Add(account.AccountName, m_SelectedItem.Name, p.SubOp, p.Amount, rate, percent, amount, @short, p.IsJumbo);

			m_OrdersGrid.Rows[rowIndex].Cells["AccountColumn"].Tag = account;
			m_OrdersGrid.Rows[rowIndex].Cells["SecurityColumn"].Tag = m_SelectedItem;
			m_OrdersGrid.Rows[rowIndex].Tag = p;
			SetStyle(rowIndex, p.Op);
		}

		public void ClearAll()
		{
			m_OrdersGrid.Rows.Clear();
		}

		public void TransmitAll()
		{
			List<Tuple<Context, ItemInfo, OrderParams>> validOrders = new List<Tuple<Context, ItemInfo, OrderParams>>();

			foreach (DataGridViewRow row in m_OrdersGrid.Rows)
			{
				m_SelectedItem = row.Cells["SecurityColumn"].Tag as ItemInfo;
				OrderParams op = row.Tag as OrderParams;
				// An order with no account id falls back to the "account" entry of the control's
				// Context, if there is one.
				string accountId = op.AccountId;
				if (string.IsNullOrEmpty(accountId) && this.Context != null)
					accountId = this.Context["account"];
				// Convert.ToInt32 rounds the decimal quantity half to even, so 2.5 is checked as
				// 2. A quantity beyond the Int32 range throws.
				bool validOrder = ValidateOrderParams(accountId, op.Op, op.SubOp, Convert.ToInt32(op.Amount), op.Rate);
				if (validOrder)
				{
					validOrders.Add(Tuple.Create(this.Context,m_SelectedItem,op));
				}
			}
			// Example: with 5 rows and 2 invalid, the user is asked about 2 of 5. Any answer but
			// Yes returns and leaves all rows in place.
			if (validOrders.Count != m_OrdersGrid.RowCount)
			{
				string question = (m_OrdersGrid.RowCount - validOrders.Count).ToString() + " הוראות מתוך " + m_OrdersGrid.RowCount + " אינן חוקיות. האם להמשיך ולשדר את ההוראות התקינות בלבד?";
				if (AceMessageBox.Show(AceMessageBoxButtons.YesNo, AceMessageBoxResult.No, "שידור הוראות", question) != AceMessageBoxResult.Yes)
					return;
			}
			int count = 0;
			foreach (Tuple<Context, ItemInfo, OrderParams> t in validOrders)
			{
				string result = TradeHelper.SubmitOrder(t.Item1, t.Item2, t.Item3);
				if(result == rx.ok)
					count++;
			}
			// Example: if 3 valid orders are sent and 1 fails, the message reports 2 of 3. If none
			// succeed, a shorter message is shown.
			if (count != validOrders.Count)
			{
				string msg = "שגיאה בשליחת הוראות. נשלחו " + count + " מתוך " + validOrders.Count;
				if (count == 0)
					msg = "שגיאה בשליחת הוראות";
				AceMessageBox.Show("שידור הוראות", msg);
			}
			
			// Reached after any submission, so orders that failed to send are removed too.
			ClearAll();
		}

		public override List<Solvelin.Ace.ICommand> GetCurrentCommands(object caller)
		{
			List<Solvelin.Ace.ICommand> commands = base.GetCurrentCommands(caller);
			if (commands == null)
				commands = new List<Solvelin.Ace.ICommand>();
			
			// The delete command is offered only while the grid has rows. It is built once with
			// this control and the method name, and later calls only refresh its image.
			if (m_OrdersGrid.Rows.Count > 0)
			{
				if (deleteRowCommand == null)
				{
					deleteRowCommand = new AceSimpleCommand("מחק הוראה", "Solvelin.Ace.UI.Resources.delete.png;AceGui", this, "DeleteRow");
				}
				else
				{
					deleteRowCommand.RefreshImage();
				}
				commands.Add(deleteRowCommand);
			}
			return commands;
		}

		AceSimpleCommand deleteRowCommand;
		void DeleteRow()
		{
			if (m_OrdersGrid.CurrentRow != null)
			{
				// Removes the current row, which a right click in CellMouseDown sets to the
				// clicked row.
				m_OrdersGrid.Rows.RemoveAt(m_OrdersGrid.CurrentRow.Index);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the grid and its twelve columns in a fixed order, indexes 0 to 11, that the index
		/// checks in the key filter and validation rely on. Quantity, rate, percent and amount are
		/// editable and formatted for display. The other columns are read-only, and the last three
		/// are hidden.
		/// </summary>
		private void InitializeComponent()
		{
			DataGridViewCellStyle quantityStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle rateStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle percentStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle amountStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle shortStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle jamboStyle = new DataGridViewCellStyle();
			this.m_OrdersGrid = new PortfolioDataGridViewBase();
			this.AccountColumn = new DataGridViewTextBoxColumn();
			this.SecurityColumn = new DataGridViewTextBoxColumn();
			this.OrderType = new DataGridViewTextBoxColumn();
			this.QuantityColumn = new DataGridViewTextBoxColumn();
			this.RateColumn = new DataGridViewTextBoxColumn();
			this.PercentColumn = new DataGridViewTextBoxColumn();
			this.AmountColumn = new DataGridViewTextBoxColumn();
			this.Short = new DataGridViewCheckBoxColumn();
			this.Jambo = new DataGridViewCheckBoxColumn();
			this.Nostro = new DataGridViewTextBoxColumn();
			this.Code = new DataGridViewTextBoxColumn();
			this.TorenOrder = new DataGridViewTextBoxColumn();
			((ISupportInitialize)(this.m_OrdersGrid)).BeginInit();
			this.SuspendLayout();

			this.m_OrdersGrid.AllowUserToAddRows = false;
			this.m_OrdersGrid.AllowUserToOrderColumns = true;
			this.m_OrdersGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.m_OrdersGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.m_OrdersGrid.Columns.AddRange(new DataGridViewColumn[] {
				this.AccountColumn,
				this.SecurityColumn,
				this.OrderType,
				this.QuantityColumn,
				this.RateColumn,
				this.PercentColumn,
				this.AmountColumn,
				this.Short,
				this.Jambo,
				this.Nostro,
				this.Code,
				this.TorenOrder});
			this.m_OrdersGrid.Dock = DockStyle.Fill;
			this.m_OrdersGrid.Location = new Point(0, 0);
			this.m_OrdersGrid.Margin = new Padding(0);
			this.m_OrdersGrid.MultiSelect = false;
			this.m_OrdersGrid.Name = "m_OrdersGrid";
			this.m_OrdersGrid.RightToLeft = RightToLeft.Yes;
			this.m_OrdersGrid.RowHeadersVisible = false;
			this.m_OrdersGrid.RowHeadersWidth = 21;
			this.m_OrdersGrid.RowTemplate.Height = 15;
			this.m_OrdersGrid.RowTemplate.Resizable = DataGridViewTriState.True;
			this.m_OrdersGrid.ScrollBars = ScrollBars.Vertical;
			this.m_OrdersGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.m_OrdersGrid.Size = new Size(510, 150);
			this.m_OrdersGrid.TabIndex = 1;

			this.AccountColumn.HeaderText = "חשבון";
			this.AccountColumn.Name = "AccountColumn";
			this.AccountColumn.ReadOnly = true;
			this.AccountColumn.Resizable = DataGridViewTriState.True;
			this.AccountColumn.Width = 60;

			this.SecurityColumn.HeaderText = "נייר";
			this.SecurityColumn.Name = "SecurityColumn";
			this.SecurityColumn.ReadOnly = true;
			this.SecurityColumn.Width = 60;

			this.OrderType.HeaderText = "סוג";
			this.OrderType.Name = "OrderType";
			this.OrderType.ReadOnly = true;
			this.OrderType.Width = 40;

			quantityStyle.Format = "N0";
			quantityStyle.NullValue = null;
			this.QuantityColumn.DefaultCellStyle = quantityStyle;
			this.QuantityColumn.HeaderText = "כמות";
			this.QuantityColumn.Name = "QuantityColumn";
			this.QuantityColumn.Resizable = DataGridViewTriState.True;
			this.QuantityColumn.Width = 70;

			rateStyle.Format = "###.##";
			rateStyle.NullValue = null;
			this.RateColumn.DefaultCellStyle = rateStyle;
			this.RateColumn.HeaderText = "שער";
			this.RateColumn.Name = "RateColumn";
			this.RateColumn.Resizable = DataGridViewTriState.True;
			this.RateColumn.Width = 50;

			percentStyle.Format = "###.##";
			percentStyle.NullValue = null;
			this.PercentColumn.DefaultCellStyle = percentStyle;
			this.PercentColumn.HeaderText = "אחוז";
			this.PercentColumn.Name = "PercentColumn";
			this.PercentColumn.Resizable = DataGridViewTriState.True;
			this.PercentColumn.Width = 45;

			amountStyle.Format = "#,###.##";
			amountStyle.NullValue = null;
			this.AmountColumn.DefaultCellStyle = amountStyle;
			this.AmountColumn.HeaderText = "שווי בש\"ח";
			this.AmountColumn.Name = "AmountColumn";
			this.AmountColumn.Resizable = DataGridViewTriState.True;
			this.AmountColumn.Width = 88;

			shortStyle.Alignment = DataGridViewContentAlignment.TopCenter;
			shortStyle.NullValue = false;
			this.Short.DefaultCellStyle = shortStyle;
			this.Short.HeaderText = "שורט";
			this.Short.Name = "Short";
			this.Short.ReadOnly = true;
			this.Short.SortMode = DataGridViewColumnSortMode.Automatic;
			this.Short.Width = 37;

			jamboStyle.Alignment = DataGridViewContentAlignment.TopCenter;
			jamboStyle.NullValue = false;
			this.Jambo.DefaultCellStyle = jamboStyle;
			this.Jambo.HeaderText = "מתואמת";
			this.Jambo.Name = "Jambo";
			this.Jambo.ReadOnly = true;
			this.Jambo.Resizable = DataGridViewTriState.True;
			this.Jambo.SortMode = DataGridViewColumnSortMode.Automatic;
			this.Jambo.Width = 50;

			this.Nostro.HeaderText = "נוסטרו";
			this.Nostro.Name = "Nostro";
			this.Nostro.ReadOnly = true;
			this.Nostro.Visible = false;

			this.Code.HeaderText = "קוד";
			this.Code.Name = "Code";
			this.Code.ReadOnly = true;
			this.Code.Visible = false;

			this.TorenOrder.HeaderText = "ק/מ";
			this.TorenOrder.Name = "TorenOrder";
			this.TorenOrder.ReadOnly = true;
			this.TorenOrder.Visible = false;

			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.m_OrdersGrid);
			this.Name = "OrdersGrid";
			this.Size = new Size(510, 150);
			((ISupportInitialize)(this.m_OrdersGrid)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
