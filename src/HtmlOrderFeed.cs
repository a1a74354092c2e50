/*
 * Hosts an order-entry web page for one security and turns the page's actions into trading calls.
 * The page reports each action through a notify URL, which browser__HTMLNotify routes by pattern
 * to an account change, a new order, an order update, closing the window or a message box; any
 * other URL goes to the base class. New and updated orders are read from JSON, checked, and sent
 * through TradeHelper, and the results are shown in message boxes. A change of context clears
 * m_HtmlReady so the next navigation re-initializes, and OnNavigate then sends the account, the
 * holding and the templates to the page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Aoc;
using Aoc.Core;
using AceBase;
using Solvelin.AIEBrowser;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
    [MziControl("העברת פקודות", "העברת פקודות", "__orders.png", MziControlUsage.ALL, "מסחר")]
    [NeededTool("Solvelin.Ace.UI.AccountChooser")]
    public class HtmlOrderFeed : HtmlDetailsBase
    {
        protected string m_OrderId = null;

        public class OrderData
        {
            public decimal Price;
            public decimal Amount;

            public override string ToString()
            {
                return string.Format("price:{0},amount:{1}", Price, Amount);
            }
        }

        /// <summary>
        /// Optional price and amount set by the second constructor; when present, GetUrl appends
        /// them to the page URL.
        /// </summary>
        OrderData m_OrderData = null;

        public HtmlOrderFeed()
            : base(ApplicationOptions.TorenOrderPageNew)
        {
            IsAccountable = true;
            IsSingleItem = true;
            m_SupportAccount = true;
        }

        public HtmlOrderFeed(decimal price, decimal amount)
            : this()
        {
            m_OrderData = new OrderData {Price = price, Amount = amount};
        }

        protected override string GetItemHtmlTemplate(string type = null)
        {
            return base.GetItemHtmlTemplate("HtmlDetails");
        }

        protected override string GetCql()
        {
            // The fields for the current template replace the $PPD$ placeholder in the orderfeed
            // field list; for instance, a list a,$PPD$ with template fields b yields "select a,b
            // from " followed by the symbol and " headers none , nototal".
            string ppd = HtmlClusterBase.ClustersFields[m_HtmlTemplate];
            string fields = HtmlClusterBase.ClustersFields["orderfeed"];
            string fields2 = fields.Replace("$PPD$", ppd);
            string cql = "select " + fields2 + " from " + m_HtmlSymbol+ " headers none , nototal";
            return cql;
        }

		protected override string GetUrl(Item it)
		{
			string url = base.GetUrl(it);
			// A null base URL is returned as is, so order data is only ever appended to a real
			// URL, in the form "&orderdata=price:…,amount:…" given by OrderData.ToString.
			if (url == null)
				return null;

			if (m_OrderData != null)
				url += "&orderdata=" + m_OrderData.ToString();

			return url;
		}

		public override void SetItem(Item item, string orderId = null)
		{
			// The order id is kept here, and null is passed to the base in its place.
			m_OrderId = orderId;
			base.SetItem(item, null);
		}

    	protected override void ReplaceContext(Context ctx)
        {
            // Sets the cluster context, then navigates again to the same symbol so the page
            // reloads under the new context.
            Cluster.Context = ctx;
            DoItemNavigate(new Item(m_HtmlSymbol)); 
        }

		protected override void OnNavigate()
		{
			// Clearing the pending messages and pushed fields and sending the page data all happen
			// within one hold of m_SyncObj.
			lock (m_SyncObj)
			{
				m_PendingMessages.Clear();
				m_ppdPushed.Clear();
				// The account and the order (none: empty) and the account's holding of the security, which the
				// order form shows and sends.
				string account = Context == null ? null : Context["account"];
				// The holding is requested only when an account is set; a missing response, or one
				// with errors, is sent as "0".
				ArrayResponse held = string.IsNullOrEmpty(account) ? null : CoreClient.GetManyFields(m_HtmlSymbol, "simamount", Context.Symbol);
				Send("order.account", "", new { account = account ?? "", id = Context == null ? "" : Context["id"] ?? "", held = held == null || held.Error.Length > 0 ? "0" : held.Values[0] });
				// The templates go after the account data, stock first and then order.
				TrySendTemplate("stock");
				TrySendTemplate("order");
			}
		}

		protected override void OnContextChanged(Context newContext)
		{
			m_HtmlReady = false;	// Force re-initialization at navigate
		}

        protected override void browser__HTMLNotify(aieBrowserEventArgs e)
        {
            // The URL is compared with each pattern in turn. The first match picks the handler,
            // and a URL that matches none falls through to the base class.
            if (e.Url == (rx)@"^account.changed=")
            {
                NotifyAccountChanged(rx.Post);
            }
            else if (e.Url == (rx)@"^toren.addorder=")
            {
                AddOrder(rx.Post);
            }
            else if (e.Url == (rx)@"^toren.updateorder=")
            {
                UpdateOrder(rx.Post);
            }
            else if (e.Url == (rx)@"^toren.exitorder$")
            {
                CloseOrder();
            }
			else if (e.Url == (rx)(rx_i)"msgbox")
			{
				ShowMsgBox(e.Url);
			}
            else
                base.browser__HTMLNotify(e);
        }

        private void NotifyAccountChanged(string newAccount)
        {
            m_HtmlReady = false;	// Force re-initialization at navigate
			
			// This will load the new account data and then navigate the page
        	Context = new Context("account:"+newAccount);
        }

		private void ShowMsgBox(string sjson)
		{
			try
			{
				// A failure to parse the text or to find the title and msg keys is caught and
				// logged, so it never leaves the notify handler. An empty object, or one with no
				// msgbox key, is ignored without a message.
				var obj = fastJSON.JSON.Instance.Parse(sjson) as Dictionary<string, object>;
				if (obj.Count == 0)
					return;
				object msgbox;
				if (!obj.TryGetValue("msgbox", out msgbox))
					return;

				var msgboxobj = msgbox as Dictionary<string, object>;
				string title = msgboxobj["title"].ToString();
				string msg = msgboxobj["msg"].ToString();

				AceMessageBox.Show(title, msg);
			}
			catch (Exception)
			{
				Logger.WriteError("orderfeed: fail to show msgbox: {0}", sjson);
			}
		}

        private void CloseOrder()
        {
            // Closes the frame window that hosts this view; if there is no such window, only an
            // error is logged.
            var p = MziFrameWin.GetAceFrameWin(this);
            if (p == null)
            {
                Logger.WriteError("Cannot close toren order window");
                return;
            }
            p.Close();
        }

        /// <summary>A number the page sent: 0 when its box was left empty or holds no number.</summary>
        static decimal Number(Dictionary<string, object> obj, string key)
        {
            object v;
            decimal d;
            // Convert.ToString with the invariant culture turns a boxed number or a string into
            // text, and NumberStyles.Number accepts thousands separators. So 12.5 gives 12.5 and
            // "1,000" gives 1000, while a missing key or "abc" gives 0.
            return obj.TryGetValue(key, out v) && decimal.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        private void AddOrder(string orderJson)
        {
            // The text keys read below must be present. The numbers are 0 when left empty, and the
            // checks below tell what is missing.
            var obj = fastJSON.JSON.Instance.Parse(orderJson) as Dictionary<string, object>;
            // The cast drops any fraction, so 3.9 becomes account 3.
            int accountId = (int)Number(obj, "AccountId");
            string op = Convert.ToString(obj["Op"]);
            string opDesc = Convert.ToString(obj["OpDesc"]);
            string subOp = Convert.ToString(obj["SubOp"]);
		    string symbol = Convert.ToString(obj["Symbol"]);
            bool isJumbo = Convert.ToBoolean(obj["Jumbo"]);
		    decimal amount = Number(obj, "Amount");
		    decimal rate = Number(obj, "Rate");
            string sellState = Convert.ToString(obj["SellState"]);
            string buyState = Convert.ToString(obj["BuyState"]);
            int buyAmount = (int)Number(obj, "BuyAmount");
		    string name = Convert.ToString(obj["Name"]);
		    // The change from the base rate and the value in shekels of what was typed.
		    ItemInfo info = CoreClient.GetItemInfo(symbol);
		    // The change and the value are worked out before any check, from the parsed rate;
		    // value text that does not parse leaves valueNis at 0.
		    string changePct = OrderFeedBase.GetPercentFromRate(info, rate.ToString());
		    double valueNis;
		    double.TryParse(OrderFeedBase.GetValueFromQuantity(info, amount, rate.ToString()), out valueNis);

			// A missing account is reported on its own first; ValidateOrder then reports all other
			// errors together.
			if (accountId <= 0)
			{
				AceMessageBox.Show("לא נבחר חשבון", "הוראה לא חוקית", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (!ValidateOrder(op, subOp, symbol, isJumbo, amount, rate, sellState, buyState, buyAmount))
				return;

            // The user confirms in AddOrderDialog, and nothing is submitted unless it returns OK.
            var form = new AddOrderDialog
            {
                Op = opDesc,
                SubOp = subOp,
                Jumbo = isJumbo,
                Amount = amount,
                Rate = rate,
                ChangePct = changePct,
                ValueNis = valueNis
            };
            form.SetSymbol(symbol, name);
            var dr = form.ShowDialog();
            if (dr == DialogResult.OK)
            {
                string jumbo = "";
                if (isJumbo)
                    jumbo = "jumbo";
                string addResult = TradeHelper.SubmitOrder(accountId, op, subOp, symbol, amount, rate, jumbo);
                // Only a result matching the ok or err pattern is shown. On ok the user sees a
                // confirmation and the order window closes; on err the error is shown and the
                // window stays open. Any other result shows nothing.
                if (addResult == (rx)(rx_i)@"^(ok|err):")
                {
                    if (rx.D1 == "ok")
                    {
                        var okMsg = "הוראה " + rx.Post + " הועברה לשרת";
                        AceMessageBox.Show(okMsg, "הוראה נשלחה בהצלחה", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        CloseOrder();
                    }
                    else
                    {
                        var errMsg = "שגיאה: " + rx.Post;
                        AceMessageBox.Show(errMsg, "הוראה נכשלה", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void UpdateOrder(string orderJson)
        {
            var obj = fastJSON.JSON.Instance.Parse(orderJson) as Dictionary<string, object>;
            int accountId = (int)Number(obj, "AccountId");
            int orderId = (int)Number(obj, "OrderId");
            string op = Convert.ToString(obj["Op"]);
            string subOp = Convert.ToString(obj["SubOp"]);
            string symbol = Convert.ToString(obj["Symbol"]);
            bool isJumbo = Convert.ToBoolean(obj["Jumbo"]);
            decimal amount = Number(obj, "Amount");
            decimal rate = Number(obj, "Rate");

            string jumbo = isJumbo ? "jumbo" : "";

			// A failed check leaves the window open; otherwise the update is sent, and the window
			// closes whether or not an error was shown first.
			if (!ValidateUpdateOrder(subOp, amount, rate))
				return;
										 
            string updateResult = TradeHelper.UpdateOrder(accountId, orderId, op, subOp, symbol, amount, rate, jumbo);

			if (updateResult == (rx)(rx_i)@"^err:")
			{
				var errMsg = "שגיאה: " + rx.Post;
				AceMessageBox.Show(errMsg, "עדכון נכשל", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

            CloseOrder();
        }

		private bool ValidateOrder(string op, string subop, string symbol, bool isJumbo, decimal amount, decimal rate, string sellState,
			string buyState, int buyAmount)
		{
			List<string> errors = new List<string>();

			// Every check runs, so all problems are listed at once, one per line.
			if (amount <= 0)
				errors.Add("חובה לרשום כמות גדולה מאפס");

			// buyAmount caps the amount: a sell in the standard state may not exceed it, and a buy
			// in the short state may not exceed its absolute value, so with -300 a buy of 400
			// fails.
			if (op == "sell" && sellState == "standard" && amount > buyAmount)
				errors.Add("לא ניתן למכור יותר מהכמות בתיק");

			if (op == "buy" && buyState == "short" && amount > Math.Abs(buyAmount))
				errors.Add("כמות גדולה מכיסוי מקסימלי");

			// A null subop becomes empty before the match; the rate must be above zero unless
			// subop matches the market|mtfu pattern.
			subop = subop ?? "";
			if (subop != (rx)(rx_i)@"market|mtfu" && rate <= 0)
				errors.Add("חובה לרשום שער גדול מאפס");

			if (errors.Count > 0)
			{
				string errMsg = string.Join("\r\n", errors);
				AceMessageBox.Show(errMsg, "הוראה לא חוקית", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return errors.Count == 0;
		}

		private bool ValidateUpdateOrder(string subop, decimal amount, decimal rate)
		{
			List<string> errors = new List<string>();

			if (amount <= 0)
				errors.Add("חובה לרשום כמות גדולה מאפס");

			subop = subop ?? "";
			// Unlike a new order, only the mtfu pattern is exempt from the rate check here.
			if (subop != (rx)(rx_i)@"mtfu" && rate <= 0)
				errors.Add("חובה לרשום שער גדול  מאפס");

			if (errors.Count > 0)
			{
				string errMsg = string.Join("\r\n", errors);
				AceMessageBox.Show(errMsg, "עדכון הוראה נכשל", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return errors.Count == 0;
		}

		public override bool DoSave
		{
			get { return false; }
		}

		public override bool AllowInSplitter
		{
			get { return false; }
		}
	}
}
