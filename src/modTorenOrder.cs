/*
 * Turns a double-clicked grid field on an item into a trading action, and defines three HTML
 * account views. FastOrder is a singleton that reads per-field order definitions (operation,
 * quantity fields, rate field) from a user XML file once, at construction. Its ApplyOrder
 * overloads resolve the full item and field, then, depending on the application's double-click
 * behaviour, either submit a limit order directly or prefill a large or small order form. The
 * large-value flag set by ApplyOrder is shared state that the quantity fallback reads later.
 * AccountStatus, HtmlGreeksControl and HtmlTradesGrid are browser controls that rebuild their
 * context or query from the selected account.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Aoc;
using Aoc.Core;
using Aoc.Eod;
using Aoc.Trade;
using Solvelin.AIEBrowser;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Handles/maps double-click behavior to different actions (open explanatory window, pop up new order window, transmit order)
    /// </summary>
    [MziControl("העברת פקודות מהיר", "העברת פקודות מהיר", "__Orders.png", MziControlUsage.None, "מסחר")]
    public sealed class FastOrder : PortfolioDataGridViewBase
    {
        /// <summary>
        /// Built during static initialisation, so the definitions file is read once for the life of
        /// the process and is not reloaded if it changes.
        /// </summary>
        private static readonly FastOrder m_Instance = new FastOrder();
        /// <summary>
        /// Stays empty with no document element when loading fails; GetNode then returns null for
        /// every field.
        /// </summary>
        XmlDocument m_XMLDocument = null;
        private string m_path;
        /// <summary>
        /// Set by each field-based or explicit-value ApplyOrder call before it dispatches, and read
        /// by GetQuantity's fallback to pick the large or normal default amount.
        /// </summary>
        private bool m_LargeValue;
        /// <summary>
        /// Singleton
        /// </summary>
        public static FastOrder Instance { get { return m_Instance; } }
        private FastOrder()
        {
            // The path is relative and is resolved by AceFile as a user XML file.
            m_path = "FastOrderFields.xml";
            LoadFastOrderFields();
        }
        private void LoadFastOrderFields()
        {
            // A fresh document is created before the read, so a failed read leaves an empty
            // document rather than a null one.
            m_XMLDocument = new XmlDocument();
            if (AceFile.Instance.TryReadUserXmlFile(null, m_XMLDocument, m_path))
            {
                Logger.WriteVerbose("loaded FastOrder definitions file '{0}'", m_path);
                return;
            }
            Logger.WriteWarning("Failed to load FastOrder definitnios file '{0}'", m_path);
        }
        private XmlNode GetNode(string symbol)
        {
            //multiple fields could be tied here to the same toren op
            //for example 'TA_BondOffers' or 'TA_StockOffers'
            //in this case, only the proper quantity field/symbol should work
            string xPath = "//Field[@Symbol = '" + symbol + "']";
            // If the definitions file failed to load, there is no node for any field.
            if (m_XMLDocument.DocumentElement == null)
                return null;
            // Only the first matching Field element in the whole document is used; later
            // duplicates with the same Symbol are ignored.
            XmlNode node = m_XMLDocument.DocumentElement.SelectSingleNode(xPath);
            return node;
        }
        /// <summary>
        /// GetTorenOp - from file , where if folllowing value exist
        /// 0 - default , K - buy , M - sell
        /// </summary>
        /// <param name="node">field node for which to find op</param>
        /// <returns></returns>
        private string GetTorenOp(XmlNode node)
        {
            // An empty op is not an error here; ValidateOrder rejects it later for direct orders,
            // while the order forms accept it as a blank operation.
            if (node == null)
                return "";
            // The "Op" attribute takes precedence; "TorenOrders" is consulted only when "Op" is
            // absent.
            XmlAttribute xaToren = node.Attributes["Op"];
            if (xaToren == null)
                xaToren = node.Attributes["TorenOrders"];
            if (xaToren == null)
                return "";
            return xaToren.Value;
        }
        /// <summary>
        /// Gets the order amount by summing the item's values for the fields listed in the node's
        /// Quantity attribute, falling back to a configured default when the sum is zero.
        /// </summary>
        private decimal GetQuantity(XmlNode node, ItemInfo item)
        {
            if (node == null)
                return 0;
            XmlAttribute xaQuantity = node.Attributes["Quantity"];
            // The attribute is a comma-separated list of field symbols, e.g. "A, B"; each name is
            // trimmed and its value for the item added, so 30 and 10 give 40.
            string[] Quantities = xaQuantity.Value.Split(',');
            decimal quantity = 0;
            foreach (string q in Quantities)
            {
                object res = CoreClient.GetData(item, new Field(q.Trim()), Context);
                // Fields that return a core error are skipped, so one bad field name does not
                // cancel the others.
                if (!CoreResult.IsCoreError(res))
                {
                    quantity += Convert.ToDecimal(res);
                }
            }
            // Zero also covers every listed field failing, so the default below applies in that
            // case too.
            if (quantity == 0)
            {
                // A null item is treated as ItemType.None and therefore takes the default (shekel
                // value) branch.
                ItemType type = ItemType.None;
                if (item != null)
                    type = item.ItemType;
                FastOrderOptions FastOrderOptions = AceBase.ApplicationOptions.FastOrderOptions;
                switch (type)
                {
                    case ItemType.Bond:
                    case ItemType.BondFutures:
                        // Bonds and bond futures get a value budget that is converted into a unit
                        // count from the current rate.
                        if (m_LargeValue)
                            return GetQuantityFromValue(node, item, (decimal)FastOrderOptions.BondLargeValue);
                        return GetQuantityFromValue(node, item, (decimal)FastOrderOptions.BondValue);
                    case ItemType.OptionMaof:
                        // Maof options use a fixed contract count from the options, with no rate
                        // conversion.
                        return (decimal)(m_LargeValue ? FastOrderOptions.MaofOptionsLargeQuantity : FastOrderOptions.MaofOptionsQuantity);
                    case ItemType.Index:
                    case ItemType.Share:
                    default:
                        if (m_LargeValue)
                            return GetQuantityFromValue(node, item, (decimal)FastOrderOptions.ILSLargeValue);
                        return GetQuantityFromValue(node, item, (decimal)FastOrderOptions.ILSValue);
                }
            }
            return quantity;
        }
        private decimal GetQuantityFromValue(XmlNode node, ItemInfo item, decimal value)
        {
            decimal rate = GetRateLimit(node, item);
            if (rate == 0)
                return 0;
            // Quantity is the whole number of units the value buys; e.g. a value of 10000 at rate
            // 250, when SecurityDisplayToNIS gives 1, is Math.Floor(10000 / 250) = 40 units.
            int result = (int)Math.Floor(value / (rate * SecurityDisplayToNIS(item)));
            return result;
        }
        /// <summary>
        /// Reads the Rate attribute as a field symbol and returns that field's current value for
        /// the item, or 0 when it is null or a core error.
        /// </summary>
        private decimal GetRateLimit(XmlNode node, ItemInfo item)
        {
            if (node == null)
                return 0;
            decimal rate = 0;
            XmlAttribute xaRateLimit = node.Attributes["Rate"];
            Field fld = CoreClient.GetField(xaRateLimit.Value);
            // Unlike GetQuantity, this lookup passes a null context.
            object obj = CoreClient.GetData(item, fld, null);
            if (obj == null || CoreResult.IsCoreError(obj))
                return 0;
            rate = Convert.ToDecimal(obj);
            return rate;
        }
        /// <summary>
        /// main method to pass on to process instances
        /// </summary>
        /// <param name="field">field used to look for 'TorenOp' and 'Amount' in the settings file</param>
        /// <param name="item">item sent to process instances</param>
        internal OrderParams GetOrderParams(FieldInfo field, ItemInfo item)
        {
            // Lookup here uses FullSymbol, while the form-opening paths look the node up by
            // InternalId.
            XmlNode node = GetNode(field.FullSymbol);
            // A field with no definition yields no order, and TransmitFastOrder then returns
            // false.
            if (node == null)
                return null;
            decimal quantity = GetQuantity(node, item);
            string op = GetTorenOp(node);
            decimal limit = GetRateLimit(node, item);
            return GetOrderParams(quantity, limit, op, item);
        }
        /// <summary>
        /// Every order built here is a limit order at the given rate.
        /// </summary>
        private OrderParams GetOrderParams(decimal quantity, decimal limit, string op, ItemInfo item)
        {
            return new OrderParams
            {
                ItemSymbol = item.Symbol,
                Amount = quantity,
                Op = op,
                SubOp = "limit",
                Rate = limit
            };
        }
        /// <summary>
        /// Entry point for a double-click on a grid cell: the clicked field selects the XML
        /// definition, and the current DoubleClickBehavior decides whether to submit, open the full
        /// form or open the small form.
        /// </summary>
        public bool ApplyOrder(object sender, Field field, Item item, bool useLargeValue)
        {
            Logger.WriteVerbose("FastOrder called: sender={0}, Field={1}, Item={2}", sender, field.FullSymbol, item.Symbol);
            //obtain the full item object from CoreClient as it contains all the information related 
            //to the item (exchange, maoftype, stguganleshcm, skiratamsh etc) these details are that are used
            //when composing an order
            ItemInfo fullItem = item as ItemInfo;
            // A plain Item lacks the details needed to compose an order, so its full info is
            // fetched by symbol.
            if (fullItem == null)
                fullItem = CoreClient.GetItemInfo(item.Symbol, "");
            FieldInfo fullField = field as FieldInfo;
            if (fullField == null)
                fullField = CoreClient.GetFieldInfo(field.FullSymbol, "");
            if (fullItem == null || fullField == null)
            {
                Logger.WriteError("FastOrder.ApplyOrder() field or item missing?");
                return false;
            }
            // Must be set before the dispatch below, because GetQuantity reads it while building
            // the amount.
            m_LargeValue = useLargeValue;
            switch (AceRTControlBase.DoubleClickBehavior)
            {
                case FastOrderOptions.DoubleClickBehavior.QuickOrdeR:
                    if (!TransmitFastOrder(fullField, fullItem))
                        return false;
                    break;
                case FastOrderOptions.DoubleClickBehavior.OrderForm:
                    if (!OpenOrderFeedControl(sender, fullField, fullItem))
                        return false;
                    break;
                case FastOrderOptions.DoubleClickBehavior.OrderFormSmall:
                    if (!OpenOrderFeedSmallControl(fullField, fullItem))
                        return false;
                    break;
                case FastOrderOptions.DoubleClickBehavior.None:
                    // No action is configured, so the double-click is reported as not handled.
                    return false;
                default:
                    return false;
            }
            return true;
        }
        /// <summary>
        /// API function to programatically create an order.. 
        /// </summary>
        /// <param name="sender">sender to pass to the order feed control</param>
        /// <param name="item">item to add to order less to the order feed window</param>
        /// <param name="amount">amount  to pass to the order feed window</param>
        /// <param name="rate">limit  to pass to the order feed window</param>
        /// <param name="op">bizness to pass to the order feed window</param>
        /// <param name="subop">subbizness to pass to the order feed window</param>
        /// <returns>if opened successfuly</returns>
        public bool ApplyOrder(object sender, Item item, decimal amount, decimal rate, string op, string subop, bool useLargeValue)
        {
            Logger.WriteVerbose("FastOrder called: sender={0}, Item={1}", sender, item.Symbol);
            //obtain the full item object from CoreClient as it contains all the information related 
            //to the item (exchange, maoftype, stguganleshcm, skiratamsh etc) these details are that are used
            //when composing an order
            ItemInfo fullItem = item as ItemInfo;
            if (fullItem == null)
                fullItem = CoreClient.GetItemInfo(item.Symbol, "");
            if (fullItem == null)
            {
                Logger.WriteError("FastOrder.ApplyOrder() item missing?");
                return false;
            }
            m_LargeValue = useLargeValue;
            switch (AceRTControlBase.DoubleClickBehavior)
            {
                // Under the quick order behaviour this overload returns false without submitting
                // or opening anything.
                case FastOrderOptions.DoubleClickBehavior.QuickOrdeR:
                    return false;
                case FastOrderOptions.DoubleClickBehavior.OrderForm:
                    if (OpenOrderFeedControl(sender, fullItem, amount, rate, op, subop))
                        return true;
                    break;
                case FastOrderOptions.DoubleClickBehavior.OrderFormSmall:
                    if (OpenOrderFeedSmallControl(fullItem, amount, rate))
                        return true;
                    break;
                case FastOrderOptions.DoubleClickBehavior.None:
                    return false;
            }
            return false;
        }

        /// <summary>
        /// API function to programatically create a quick toren order.. 
        /// </summary>
        /// <param name="item">item to add to order less to the order feed window</param>
        /// <param name="quantity">amount to pass to the fast order</param>
        /// <param name="limit">limit to pass to the fast order</param>
        /// <param name="op">bizness to pass to the fast order</param>
        /// <param name="showMessage">true if show tell succeed or failed</param>
        /// <returns>if send succeed</returns>
        public bool ApplyOrder(Item item, int quantity, decimal limit, string op, bool showMessage)
        {
            ItemInfo fullItem = item as ItemInfo;
            if (fullItem == null)
                fullItem = CoreClient.GetItemInfo(item.Symbol, "");
            if (fullItem == null)
            {
                Logger.WriteError("FastOrder.ApplyOrder(full inf) item missing?");
                return false;
            }
            OrderParams order = GetOrderParams(quantity, limit, op, fullItem);
            // Validation failures show their own message boxes whether or not showMessage is set.
            if (!ValidateOrder(order))
                return false;
            string result = AceBase.TradeHelper.SubmitOrder(Context, fullItem, order);
            // A null result from SubmitOrder is treated as a failure, and the message box appears
            // only when showMessage is set.
            if (result == null)
            {
                if (showMessage)
                    AceMessageBox.Show("שגיאה בהעברת הוראה", "אין תקשורת לשרת מסחר");
                return false;
            }
            if (result == (rx)(rx_i)"^ok:")
            {
                String order_info = rx.Post;
                if(showMessage)
                {
                    String msgStr = "הוראה " + order_info + " הועברה לשרת";
                    AceMessageBox.ShowAnnoying(AceMessageBoxButtons.OK, AceMessageBoxResult.OK, "העברת הוראה", msgStr);
                }
                return true;
            }
            // Any non-null reply that does not match the success pattern is shown as part of the
            // failure message.
            if(showMessage)
                AceMessageBox.Show(AceMessageBoxButtons.OK, AceMessageBoxResult.OK, "העברת הוראה", "שליחת הוראה נכשלה: " + result);
            return false;
        }

        private bool TransmitFastOrder(FieldInfo field, ItemInfo item)
        {
            Logger.WriteVerbose("FastOrder::TransmitFastOrder({0},{1})", field.FullSymbol, item.Symbol);
            OrderParams order = GetOrderParams(field, item);
            if (order == null)
                return false;
            // The cast drops any fractional part of the amount, e.g. a summed quantity of 12.7
            // becomes 12.
            return ApplyOrder(item, (int)order.Amount, order.Rate, order.Op, true);
        }
        /// <summary>
        /// Checks run in order (account context, amount, operation, rate) and stop at the first
        /// failure with a message box; e.g. an order with both zero amount and zero rate reports
        /// only the amount.
        /// </summary>
        private bool ValidateOrder(OrderParams p)
        {
            if (Context == null)
            {
                AceMessageBox.Show(AceMessageBoxButtons.OK, AceMessageBoxResult.OK, "פקודה נכשלה", "לא נבחר חשבון");
                return false;
            }
            if (p.Amount == 0)
            {
                AceMessageBox.Show(AceMessageBoxButtons.OK, AceMessageBoxResult.OK, "פקודה נכשלה", "לא הוגדרה כמות (לפקודה מהירה הגדר ב:הרחבות - באזר - פקודה מהירה)");
                return false;
            }
            if (string.IsNullOrEmpty(p.Op))
            {
                AceMessageBox.Show(AceMessageBoxButtons.OK, AceMessageBoxResult.OK, "פקודה נכשלה", "לא הוגדרה קניה/מכירה");
                return false;
            }
            if (p.Rate == 0)
            {
                AceMessageBox.Show(AceMessageBoxButtons.OK, AceMessageBoxResult.OK, "פקודה נכשלה", "לא צוין מחיר עבור פקודת לימיט");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Needs an account context; opens the small HtmlOrderFeed as a floating window and hands
        /// it the item and the account.
        /// </summary>
        private bool OpenOrderFeedSmallControl(ItemInfo item, decimal amount, decimal rate)
        {
            if (Context == null)
            {
                AceMessageBox.Show(AceMessageBoxButtons.OK, AceMessageBoxResult.OK, "פתיחת מסך העברת פקודה מצומצם נכשלה", "לא נבחר חשבון מוביל");
                return false;
            }
            Logger.WriteVerbose("FastOrder::OpenOrderFeedSmallControl({0},{1},{2})", item.Symbol, amount, rate);
            Logger.WriteVerbose("FastOrder::OpenOrderFeedSmallControl() opening floating control");

            MziControlDescription mziCtrlDef = AceBase.Application.AceControlsManager.GetMziControlDescription(typeof(HtmlOrderFeed));
            if (mziCtrlDef == null)
                return false;
            // The constructor arguments are passed as rate then amount, and their order must match
            // what the control expects.
            IMziControl ctrl = mziCtrlDef.CreateControl(new object[] { rate, amount });
            if (ctrl == null)
                return false;
            if (mziCtrlDef.ToolStripVisible)
                MziControlHelper.SetToolStripVisible(ctrl);

            // The small form always opens at 530 by 450.
            IMziControl floating = MziControlHelper.OpenFloatingControl(ctrl, new Size(530, 450), false);
            if (floating == null)
                return false;
            HtmlOrderFeed smallBidAsk = floating as HtmlOrderFeed;
            smallBidAsk.Context = Context;
            smallBidAsk.SetItem(item, null);
            return true;
        }
        /// <summary>
        /// When the field has no definition node, GetQuantity and GetRateLimit both return 0, so
        /// the form opens with no amount or price.
        /// </summary>
        private bool OpenOrderFeedSmallControl(FieldInfo field, ItemInfo item)
        {
            Logger.WriteVerbose("FastOrder::OpenOrderFeedSmallControl({0},{1})", field.FullSymbol, item.Symbol);
            XmlNode node = GetNode(field.InternalId);
            return OpenOrderFeedSmallControl(item, GetQuantity(node, item), GetRateLimit(node, item));
        }
        private bool OpenOrderFeedControl(object sender, ItemInfo item, decimal amount, decimal rate, string op, string subop)
        {
            if (item == null)
            {
                Logger.WriteError("FastOrder::OpenOrderFeedControl - null item");
                return false;
            }
            OrderParams p = new OrderParams();
            p.ItemSymbol = item.Symbol;
            p.Amount = amount;
            p.Rate = rate;
            p.Op = op;
            p.SubOp = subop;
            return OpenOrderFeedControl(sender, p, item);
        }
        /// <summary>
        /// Fills the full form from the field's definition, with an empty op when no node is found
        /// and the sub-operation fixed to "limit".
        /// </summary>
        private bool OpenOrderFeedControl(object sender, FieldInfo field, ItemInfo item)
        {
            if (field == null || item == null)
            {
                Logger.WriteError("FastOrder::OpenOrderFeedControl - null item/field");
                return false;
            }
            Logger.WriteVerbose("FastOrder::OpenOrderFeedControl({0},{1})", field.FullSymbol, item.Symbol);
            XmlNode node = GetNode(field.InternalId);
            return OpenOrderFeedControl(sender, item, GetQuantity(node, item), GetRateLimit(node, item), GetTorenOp(node), "limit");
        }
        /// <summary>
        /// Picks which order form to fill, in this order: the form that contains the sender, then
        /// the selected form on the sender's page, then a newly opened floating form.
        /// </summary>
        private bool OpenOrderFeedControl(object sender, OrderParams order, ItemInfo item)
        {
            if (Context == null)
            {
                AceMessageBox.Show(AceMessageBoxButtons.OK, AceMessageBoxResult.OK, "פתיחת מסך העברת פקודה נכשלה", "לא נבחר חשבון מוביל");
                return false;
            }
            if (order == null)
            {
                Logger.WriteError("FastOrder::OpenOrderFeedControl - null order");
                return false;
            }

            OrderFeedBigControl orderFeedCtrl = null;
            LTRTDetailsBase c = sender as LTRTDetailsBase;
            // Kept separate from orderFeedCtrl so the final argument of SetControlsParams can tell
            // whether the sender sits inside the form itself.
            OrderFeedBigControl o = null;
            //if sender is contained in an order feed, then open the transaction feed from that control
            if (c != null && c.Parent != null)
            {
                o = c.Parent as OrderFeedBigControl;
                if (o != null)
                    orderFeedCtrl = o;
            }
            if (orderFeedCtrl == null)
            {
                MziPage page = MziPage.GetPage(sender as Control);
                if (page != null)
                    orderFeedCtrl = GetOrderFeedBigControl(page);
            }
            if (orderFeedCtrl == null)
            {
                // Size.Empty is passed for a new floating form, unlike the fixed 530 by 450 used
                // for the small form.
                IMziControl ctrl = MziControlHelper.OpenFloating(typeof(OrderFeedBigControl), Size.Empty, true);
                orderFeedCtrl = ctrl as OrderFeedBigControl;
            }
            if (orderFeedCtrl == null)
                return false;
            orderFeedCtrl.Context = Context;
            orderFeedCtrl.SetControlsParams(item, order.Amount, order.Rate, order.Op, order.SubOp, o != null);
            //set active status for paging controls (add to mesh aspects)
            orderFeedCtrl.ActiveStatus = true;
            // The frame window holding the form is made visible and brought to the front, so a
            // reused form that was hidden also appears.
            MziFrameWin w = MziFrameWin.GetAceFrameWin(orderFeedCtrl);
            if (w != null)
            {
                w.Visible = true;
                w.BringToFrontGently();
            }
            return true;
        }

        /// <summary>
        /// Returns the first frame window on the page whose article currently has an
        /// OrderFeedBigControl selected, or null when there is none.
        /// </summary>
        private static OrderFeedBigControl GetOrderFeedBigControl(MziPage page)
        {
            foreach (MziFrameWin w in page.MziMesh.AceFrameWinCollection)
            {
                MziArticle a = w.MziSplitterPanel.Control as MziArticle;
                if (a != null)
                {
                    OrderFeedBigControl ctrl = a.GetSelectedControl() as OrderFeedBigControl;
                    if( ctrl != null)
                        return ctrl;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Browser view of the selected account's status, loaded from the page configured in the
    /// application options.
    /// </summary>
    [MziControl(@"מצב חשבון", @"מצב חשבון", "__Account.png", MziControlUsage.Everywhere, "מצב חשבון")]
    [NeededTool("Solvelin.Ace.UI.AccountChooser")]
    [TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.Acquaintance)]
    public class AccountStatus : HtmlDetailsBase
    {
        public AccountStatus()
            : base(AceBase.ApplicationOptions.AccountStatusPage)
        {
            IsAccountable = true;
            m_SupportAccount = true;//multiple accounts; 
            m_SupportItems = false;//but no items
            SupportSetCodeJS = false;
            // An empty item starts the first navigation, because this control does not work with
            // items.
            DoItemNavigate(new Item(string.Empty));//navigating first time
        }
        protected override void browser__HTMLNotify(aieBrowserEventArgs e)
        {
            // Account-change notifications from the page are handled here; all other notifications
            // go to the base handler.
            if (e.Url == (rx)@"^account.changed=")
                NotifyAccountChanged(rx.Post);
            else
                base.browser__HTMLNotify(e);
        }
        private void NotifyAccountChanged(string newAccount)
        {
            // Marked not ready before the context changes, so the page is treated as loading
            // again.
            m_HtmlReady = false;

            // The new context names only the account, e.g. "account:123".
            Context = new Context(string.Format("account:{0}", newAccount));
        }
    }

    /// <summary>
    /// Browser view of the Greeks for the selected account's option positions, rendered through the
    /// "greeks" HTML template.
    /// </summary>
    [MziControl(@"יווניות", @"יווניות", "__Greeks.png", MziControlUsage.Everywhere, "מצב חשבון")]
    [NeededTool("Solvelin.Ace.UI.AccountChooser")]
    [TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.Acquaintance)]
    public class HtmlGreeksControl : HtmlClusterBase
    {
        public HtmlGreeksControl()
            : base(AceBase.ApplicationOptions.GreeksPage)
        {
            m_HtmlTemplate = "greeks";
            IsAccountable = true;
            m_SupportAccount = true;//multiple accounts; 
            m_SupportItems = false;//but no items
            SupportSetCodeJS = false;
            HasOptionToolbar = true;
            DoItemNavigate(new Item(string.Empty));//navigating first time
        }

        protected override void browser__HTMLNotify(aieBrowserEventArgs e)
        {
            if (e.Url == (rx)@"^account.changed=")
                NotifyAccountChanged(rx.Post);
            else
                base.browser__HTMLNotify(e);
        }
        private void NotifyAccountChanged(string newAccount)
        {
            m_HtmlReady = false;

            Context = new Context(string.Format("account:{0}", newAccount));
        }
        protected override void OnHtmlReady()
        {
            // After the base handling, the template is pushed before the cluster is set, so the
            // page has its layout when the data arrives.
            base.OnHtmlReady();
            TrySendTemplate("greeks");
            TrySetHtmlCluster();
        }
        /// <summary>The page shows the account: a new one loads it again.</summary>
        protected override void OnContextChanged(Context newContext)
        {
            base.OnContextChanged(newContext);
            DoItemNavigate(new Item(string.Empty));
        }
        /// <summary>The account's option positions (its holdings with a strike): each one's quantity and Greeks.</summary>
        protected override string GetCql()
        {
            // With no account in the context there is no query; otherwise, e.g. for account A1,
            // the query reads "... from {holding:all,account:A1}# where exercise_price_nominal > 0
            // headers none,nototal Context 'A1'".
            string account = Context == null ? null : Context["account"];
            if (string.IsNullOrEmpty(account))
                return null;
            return "select " + ClustersFields[m_HtmlTemplate] + " from {holding:all,account:" + account + "}# where exercise_price_nominal > 0 headers none,nototal Context '" + account + "'";
        }
        protected override void TrySendTemplate(string template)
        {
            string html = null;
            // The template name is recorded once, however many times it is sent.
            if (!m_ppdPushed.Contains(template))
                m_ppdPushed.Add(template);
            // Throws when no HTML source is registered for the template, instead of sending an
            // empty page.
            if (!m_htmlSources.TryGetValue(template, out html))
                throw (E)("missing html source " + template);
            Send("ppd.load", template, html);
        }
    }

    /// <summary>
    /// Browser grid of trades for an account, which can also start editing an order from a row.
    /// </summary>
    [MziControl(@"טבלת ביצועים", @"טבלת ביצועים", "__executions.png", MziControlUsage.Everywhere, "מסחר")]
    [NeededTool("Solvelin.Ace.UI.AccountChooser")]
    [TypeConverter(typeof(MziControlTypeConverter))]

    public class HtmlTradesGrid : HtmlGridBase
    {
        public HtmlTradesGrid()
            : base(AceBase.ApplicationOptions.TradesPage)
        {
            m_HtmlTemplate = "tradesgrid";
            IsAccountable = true;
            m_SupportAccount = true;//multiple accounts; 
            m_SupportItems = true;
            SupportSetCodeJS = false;
            DoItemNavigate(new Item(string.Empty));//navigating first time
        }
        protected override string GetCql()
        {
            // An empty field list for the template is thrown as an error rather than producing an
            // empty select.
            string fldString = ClustersFields[m_HtmlTemplate];
            if (string.IsNullOrEmpty(fldString))
                throw (E)("error - no cluster fields for " + m_HtmlTemplate);
            string account = null;
            if (Cluster != null && Cluster.Context != null)
                account = Cluster.Context["account"];
            if (String.IsNullOrEmpty(account))
            {
                // Falls back to the last account used, then to the literal "none"; e.g. with no
                // cluster account and no last account, the query is "select <fields> from
                // {trade:all,account:none}# headers none,nototal".
                account = string.IsNullOrEmpty(AceBase.LastAccountUsed) ? "none" : AceBase.LastAccountUsed;
            }
            string sql = "select " + fldString + " from {trade:all,account:" + account + "}# headers none,nototal";
            // The Context clause is added only for a real account, so the "none" query carries
            // none.
            if (account != "none")
                sql += String.Format(" Context '{0}'", account);

            return sql;
        }
        protected override void browser__HTMLNotify(aieBrowserEventArgs e)
        {
            string url = e.Url;
            if (url == (rx)@"^toren.neworder=")
                NotifyNewOrder(rx.Post);
            else
                base.browser__HTMLNotify(e);
        }

        /// <summary>
        /// Opens a small order form for the security in the page's JSON request (seccode, account,
        /// viewType), with a context that marks it as an order for that account.
        /// </summary>
        private void NotifyNewOrder(string orderJson)
        {
            IDictionary<string, object> p = fastJSON.JSON.Instance.Parse(orderJson) as IDictionary<string, object>;
            string seccode = Convert.ToString(p["seccode"]);
            string account = Convert.ToString(p["account"]);
            string viewType = Convert.ToString(p["viewType"]);
            // All three values are required; if any is empty, the request is logged and dropped.
            if (string.IsNullOrEmpty(seccode) || string.IsNullOrEmpty(account) || string.IsNullOrEmpty(viewType))
            {
                Logger.WriteError("Edit order - missing parameters");
                return;
            }
            // E.g. account 123 gives the context "account:123,type:order".
            string contextSymbol = string.Format("account:{0},type:order", account);
            Context ctx = new Context(contextSymbol);
            Item item = new Item(seccode) { ViewType = viewType };
            ItemInfo info = new ItemInfo(item);
            // The form opens at the same 530 by 450 floating size as the small order form in
            // FastOrder.
            IMziControl uiControl = MziControlHelper.OpenFloating(typeof(HtmlOrderFeed), new Size(530, 450), false);
            HtmlOrderFeed smallBidAsk = uiControl as HtmlOrderFeed;
            smallBidAsk.Context = ctx;
            smallBidAsk.SetItem(info, "");
        }
    }
}
