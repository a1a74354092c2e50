using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Aoc;
using Aoc.Core;

namespace Solvelin.Ace.UI
{
	/// <summary>Base of the order controls: the security chosen (m_SelectedItem), conversions between rate, percent
	/// change, quantity and value in shekels, and the checks an order must pass.</summary>
	public class OrderFeedBase : AceRTControlBase
	{
		protected ItemInfo m_SelectedItem;

		static double Num(string s)
		{
			double d;
			return double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d) || double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.NaN;
		}

		static string Text(double d, string format) { return double.IsNaN(d) || double.IsInfinity(d) ? "" : d.ToString(format); }

		static double BaseRate(ItemInfo item) { return item == null ? double.NaN : PortfolioDataGridViewBase.GetDouble(item, "base", null); }

		/// <summary>The rate's change from the day's base rate, in percent.</summary>
		public string GetPercentFromRate(string rate) { return GetPercentFromRate(m_SelectedItem, rate); }
		public static string GetPercentFromRate(ItemInfo item, string rate) { return Text((Num(rate) / BaseRate(item) - 1) * 100, "0.##"); }

		public string GetRateFromPercent(string percent) { return Text(BaseRate(m_SelectedItem) * (1 + Num(percent) / 100), "0.##"); }

		/// <summary>The value in shekels of a quantity at a rate (rates of shares and bonds are in agorot).</summary>
		public string GetValueFromQuantity(object quantity, string rate) { return GetValueFromQuantity(m_SelectedItem, quantity, rate); }
		public static string GetValueFromQuantity(ItemInfo item, object quantity, string rate)
		{
			return Text(Num(Convert.ToString(quantity)) * Num(rate) * (double)PortfolioDataGridViewBase.DisplayToNIS(item), "0.##");
		}

		/// <summary>The whole quantity a value in shekels buys at a rate.</summary>
		public string GetQuantityFromValue(string value, string rate)
		{
			return Text(Math.Floor(Num(value) / (Num(rate) * (double)PortfolioDataGridViewBase.DisplayToNIS(m_SelectedItem))), "0");
		}

		/// <summary>An order needs an account, a side, a quantity, and a rate unless it is a market order.</summary>
		public bool ValidateOrderParams(string accountId, object op, object subOp, int amount, object rate)
		{
			string o = Convert.ToString(op), s = Convert.ToString(subOp) ?? "";
			return !string.IsNullOrEmpty(accountId) && (o == "buy" || o == "sell" || o == "short" || o == "sellshort") && amount > 0
				&& (s == "market" || s == "mtfu" || Convert.ToDecimal(rate) > 0);
		}

		/// <summary>A double click on a price of the book: the quick-order service, for this control's account.</summary>
		public void OnBookDoubleClick(FieldInfo field)
		{
			if (field == null || m_SelectedItem == null || Context == null) return;
			FastOrder.Instance.Context = Context;
			// The book is the sender: an order form that hosts it is the one an order is opened in.
			FastOrder.Instance.ApplyOrder((object)Controls.OfType<LTRTBook>().FirstOrDefault() ?? this, field, m_SelectedItem, ModifierKeys == Keys.Shift);
		}
	}

	/// <summary>Base of the portfolio tables and the quick-order service: their account context and value helpers.</summary>
	public class PortfolioDataGridViewBase : DataGridView
	{
		public virtual Context Context { get; set; }
		public Aoc.CoreClient.CoreClient CoreClient { get { return Aoc.CoreClient.CoreClient.Instance; } }
		public FastOrderOptions FastOrderOptions { get { return ApplicationOptions.FastOrderOptions; } }

		/// <summary>A field's value as a number (0 when it has none).</summary>
		public static double GetDouble(object item, object field, object context)
		{
			object v = Aoc.CoreClient.CoreClient.Instance.GetData(item, field, context);
			if (v == null || CoreResult.IsCoreError(v)) return 0;
			try { return Convert.ToDouble(v, CultureInfo.InvariantCulture); }
			catch (FormatException) { return 0; }
		}

		/// <summary>Gives a control (and its children) the colours and font of a style.</summary>
		public static void MergeStyles(object control, DrawStyle style)
		{
			Control c = control as Control;
			if (c == null || style == null) return;
			c.BackColor = style.BackColor;
			c.ForeColor = style.ForeColor;
			if (style.Font != null) c.Font = style.Font;
			foreach (Control child in c.Controls) MergeStyles(child, style);
		}

		/// <summary>Shekels per unit of the displayed rate: agorot for shares, bonds, funds and warrants; the multiplier
		/// over 100 for options and futures; else 1.</summary>
		public static decimal DisplayToNIS(ItemInfo item)
		{
			if (item == null) return 1;
			if ((item.ItemType & (ItemType.Stock | ItemType.Bond | ItemType.MutualFund | ItemType.Warrants)) != 0) return 0.01m;
			if ((item.ItemType & (ItemType.Options | ItemType.AllOtherFuturesTypes)) != 0)
			{
				double m = GetDouble(item, "underlying_mult", null);
				return m > 0 ? (decimal)m / 100 : 1;
			}
			return 1;
		}

		public decimal SecurityDisplayToNIS(ItemInfo item) { return DisplayToNIS(item); }

		bool m_Adding;

		/// <summary>Mono's grid tells CellValueChanged for each value Rows.Add(values) puts in a new row; .NET's, which
		/// the tables' handlers are written for (they tag the row after adding it), does not: neither does this one.</summary>
		protected override void OnCellValueChanged(DataGridViewCellEventArgs e) { if (!m_Adding) base.OnCellValueChanged(e); }
		protected override DataGridViewRowCollection CreateRowsInstance() { return new RowCollection(this); }

		sealed class RowCollection : DataGridViewRowCollection
		{
			public RowCollection(PortfolioDataGridViewBase grid) : base(grid) { }

			public override int Add(params object[] values)
			{
				var g = (PortfolioDataGridViewBase)DataGridView;
				g.m_Adding = true;
				try { return base.Add(values); }
				finally { g.m_Adding = false; }
			}
		}
	}

	/// <summary>The order form: account, security, side and type, quantity and rate, the security's book (a double click
	/// on a price is the quick order); orders go to a basket (OrdersGrid) that sends them all.</summary>
	[MziControl("טופס הוראה", "טופס הוראה", "__orders.png", MziControlUsage.None, "מסחר")]
	public class OrderFeedBigControl : OrderFeedBase
	{
		readonly AccountEditControl m_Account = new AccountEditControl();
		readonly SecurityEditControl m_Security = new SecurityEditControl();
		readonly OrderTypeEditControl m_Type = new OrderTypeEditControl();
		readonly NumericUpDown m_Amount = new NumericUpDown { Maximum = 1000000000, Width = 90, RightToLeft = RightToLeft.No };
		readonly NumericUpDown m_Rate = new NumericUpDown { Maximum = 100000000, DecimalPlaces = 2, Width = 90, RightToLeft = RightToLeft.No };
		readonly OrdersGrid m_Basket = new OrdersGrid { Dock = DockStyle.Fill };
		readonly LTRTBook m_Book;

		public OrderFeedBigControl()
		{
			// Mono's FlowLayoutPanel does not mirror for RightToLeft: there it flows right to left itself
			var bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, RightToLeft = RightToLeft.Yes,
				FlowDirection = Aoc.Misc.Misc.IsMono ? FlowDirection.RightToLeft : FlowDirection.LeftToRight };
			var add = new Button { Text = "הוסף לסל", AutoSize = true };
			var send = new Button { Text = "שדר הכל", AutoSize = true };
			add.Click += delegate { AddToBasket(); };
			send.Click += delegate { m_Basket.Context = Context; m_Basket.TransmitAll(); };
			bar.Controls.AddRange(new Control[] { m_Account, m_Security, m_Type, new Label { Text = "כמות", AutoSize = true }, m_Amount,
				new Label { Text = "שער", AutoSize = true }, m_Rate, add, send });
			bar.SetFlowBreak(m_Type, true); // quantity and rate start their own row, each label beside its box
			m_Book = new LTRTBook(this) { Dock = DockStyle.Top };
			Controls.Add(m_Basket);
			Controls.Add(m_Book);
			Controls.Add(bar);
			Size = new Size(640, 460);
		}

		public bool ActiveStatus { get; set; }

		public override Context Context
		{
			get { return base.Context; }
			set
			{
				base.Context = value;
				string id = value == null ? null : value["account"];
				m_Account.TorenAccount = id == null ? null : CoreClient.GetAccounts().FirstOrDefault(a => a.Id == id) ?? new TorenAccount(id, "");
			}
		}

		/// <summary>Fills the form: security, quantity, rate, side and type.</summary>
		public void SetControlsParams(ItemInfo item, object amount, object rate, object op, object subOp, bool fromOwner)
		{
			m_SelectedItem = item;
			if (item != null)
			{
				m_Book.ActiveStatus = true;
				m_Book.Cluster = CoreClient.CreateCluster("select name from " + item.Symbol, m_Book);
			}
			decimal code;
			if (item != null && decimal.TryParse(item.Symbol, out code)) m_Security.m_SecCodeTextBox.Value = code;
			if (item != null) m_Type.SetControls(item);
			m_Type.Op = Convert.ToString(op);
			m_Type.SubOp = string.IsNullOrEmpty(Convert.ToString(subOp)) ? "limit" : Convert.ToString(subOp);
			m_Amount.Value = Math.Min(m_Amount.Maximum, Math.Max(0, Convert.ToDecimal(amount)));
			m_Rate.Value = Math.Min(m_Rate.Maximum, Math.Max(0, Convert.ToDecimal(rate)));
		}

		void AddToBasket()
		{
			ItemInfo item = CoreClient.GetItemInfo(m_Security.m_SecCodeTextBox.Value.ToString("0")) ?? m_SelectedItem;
			if (item == null || m_Account.TorenAccount == null)
			{
				AceMessageBox.Show("הוראה", item == null ? "נייר לא קיים" : "לא נבחר חשבון");
				return;
			}
			var p = new OrderParams { AccountId = m_Account.TorenAccount.Id, ItemSymbol = item.Symbol, Op = m_Type.Op, SubOp = m_Type.SubOp, Amount = m_Amount.Value, Rate = m_Rate.Value };
			m_Basket.AddNewOrderRow(p, m_Account.TorenAccount, item, p.Rate);
		}
	}

	/// <summary>Asks the user to confirm a new order (its details shown; the security by the name given, else the core's).</summary>
	public class AddOrderDialog
	{
		string m_Symbol, m_Name;
		public string Op { get; set; }
		public string SubOp { get; set; }
		public bool Jumbo { get; set; }
		public decimal Amount { get; set; }
		public decimal Rate { get; set; }
		public string ChangePct { get; set; }
		public double ValueNis { get; set; }
		public void SetSymbol(string symbol, string name) { m_Symbol = symbol; m_Name = string.IsNullOrEmpty(name) ? Aoc.CoreClient.CoreClient.Instance.GetItemName(symbol) : name; }

		public DialogResult ShowDialog()
		{
			string text = string.Format("{0} {1} ({2})\r\n{3} {4}{5}\r\nכמות: {6:N0}  שער: {7:0.##}  שינוי: {8}%\r\nשווי: {9:N2} ש\"ח",
				Op, m_Name, m_Symbol, SubOp, Jumbo ? "מתואמת" : "", "", Amount, Rate, ChangePct, ValueNis);
			return AceMessageBox.Show(AceMessageBoxButtons.OKCancel, AceMessageBoxResult.OK, "אישור הוראה", text) == AceMessageBoxResult.OK ? DialogResult.OK : DialogResult.Cancel;
		}
	}

	/// <summary>Asks the user to confirm cancelling an order (its details shown).</summary>
	public class DelOrderDialog
	{
		string m_Symbol, m_Name;
		public string OrderId { get; set; }
		public string Op { get; set; }
		public string SubOp { get; set; }
		public decimal Amount { get; set; }
		public decimal Rate { get; set; }
		public void SetSymbol(string symbol, string name) { m_Symbol = symbol; m_Name = name; }

		public DialogResult ShowDialog()
		{
			string text = string.Format("למחוק את הוראה {0}?\r\n{1} {2} {3} ({4})\r\nכמות: {5:N0}  שער: {6:0.##}", OrderId, Op, SubOp, m_Name, m_Symbol, Amount, Rate);
			return AceMessageBox.Show(AceMessageBoxButtons.YesNo, AceMessageBoxResult.No, "מחיקת הוראה", text) == AceMessageBoxResult.Yes ? DialogResult.OK : DialogResult.Cancel;
		}
	}
}
