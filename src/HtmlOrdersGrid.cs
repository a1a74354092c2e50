/*
 * Shows a browser-hosted grid of a trading account's orders and handles the actions the page sends
 * back. GetCql builds the cluster query from the chosen columns and account, and PerformWhere
 * narrows that query by a status filter picked on the page. browser__HTMLNotify routes page
 * notifications by URL pattern to the filter, edit, delete and cancel-all handlers. After each
 * cluster update, the list of still-open orders is sent to the page, which later returns it to
 * PerforCancellAllOrders. Deleting one order reads its details on a worker task and shows the
 * confirmation dialog back on the control's thread through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using Aoc.Core;

using fastJSON;
using Solvelin.AIEBrowser;

using Aoc.Misc;
using Solvelin.Ace.UI.DBBridge;
using System.Drawing;
using System.Threading.Tasks;

namespace Solvelin.Ace.UI
{
    [MziControl("טבלת הוראות", "טבלת הוראות", "__orders.png", MziControlUsage.Both, "מסחר")]
    [TypeConverter(typeof(MziControlTypeConverter))]
    [NeededTool("Solvelin.Ace.UI.AccountChooser")]
    public class HtmlOrdersGrid : HtmlGridBase
    {
        public HtmlOrdersGrid()
            : base(AceBase.ApplicationOptions.OrdersPage)
        {
            // m_HtmlTemplate must be set before navigation because GetCql and the open-orders
            // message use it as the template name.
            m_HtmlTemplate = "ordersgrid";
            IsAccountable = true;
            m_SupportAccount = true;
            m_SupportItems = false;
            SupportSetCodeJS = false;

            // Items are not supported here, so navigation starts with an empty symbol and the
            // content depends only on the account.
            DoItemNavigate(new Item(string.Empty));
        }


        protected override string GetCql()
        {
            // Uses the grid's configured columns when there are any; otherwise it falls back to
            // the default field list stored for this template, and it throws if neither yields
            // text.
            string sFields = (Cluster.Columns.Count > 0) ? Cluster.FieldInfoListTostring(Cluster.Columns, Cluster.Core) : ClustersFields[m_HtmlTemplate];
            if (String.IsNullOrEmpty(sFields))
            {
                throw (Aoc.E)("error - no cluster fields for " + m_HtmlTemplate);
            }
            string sAccount = null;
            if (null != Cluster && null != Cluster.Context)
            {
                sAccount = Cluster.Context["account"];
            }

            // The account falls back from the cluster context to the last account used, then to
            // the literal "none".
            if (string.IsNullOrEmpty(sAccount))
            {
                sAccount = string.IsNullOrEmpty(AceBase.LastAccountUsed) ? "none" : AceBase.LastAccountUsed;
            }
            // For fields "a,b" and account 12 the result is select a,b from
            // {order:all,account:12}# headers none,nototal sortby orderid desc Context '12'; with
            // "none" the Context suffix is left off.
            string cql = "select " + sFields + " from {order:all,account:" + sAccount + "}# headers none,nototal sortby orderid desc";
            if (sAccount != "none")
            {
                cql += string.Format(" Context '{0}'", sAccount);
            }
            return cql;

        }

        /// <summary>
        /// The page's "delete all" link sends back the open orders shown, as PerforCancellAllOrders takes them
        /// ({"cancelall":[{AccountId,OrderId,Symbol},...]}): they go to the page with the rows.
        /// </summary>
        public override void OnClusterUpdate(Aoc.CoreClient.ClusterUpdates updates)
        {
            // The base handles the update first, so the items and last values read below already
            // include it.
            base.OnClusterUpdate(updates);
            var open = new List<object>();
            foreach (Item it in Cluster.GetItems())
            {
                Context c = new Context(it.GetContextString());
                // An order with no external status yet is treated as accepted, so a freshly sent
                // order counts as open.
                string x = Cluster.GetLastUpdatedValue(it, "orderxstatus_internal") ?? "accepted";
                // An order counts as open only when its context has an id, it is not cancelled
                // internally, and its external status is accepted or partfill.
                if (c["id"] != null && Cluster.GetLastUpdatedValue(it, "orderstatus_internal") != "cancelled" && (x == "accepted" || x == "partfill"))
                    open.Add(new { AccountId = c["account"], OrderId = c["id"], Symbol = it.Symbol });
            }
            // The list is first serialized to a JSON string and then sent as the value of the
            // cancelall member.
            Send("orders.open", m_HtmlTemplate, new { cancelall = fastJSON.JSON.Instance.ToJSON(new { cancelall = open }, jsonParams) });
        }

        protected override void browser__HTMLNotify(aieBrowserEventArgs e)
        {
            
            string providerUrl = e.Url;
            // Each test matches the URL against an Aoc.rx pattern and, on a match, passes
            // Aoc.rx.Post from that match to the handler; notifications that match nothing go to
            // the base class.
            if(providerUrl == (Aoc.rx)@"toren.where:\s*")
            {
                PerformWhere(Aoc.rx.Post);
                return;
            }
            if(providerUrl == (Aoc.rx)@"^toren.editorder=")
            {
                NotifyEditOrder(Aoc.rx.Post);
                return;
            }
            if (providerUrl == (Aoc.rx)@"toren.delorder=")
            {
                NotifyDelOrder(Aoc.rx.Post);
                return;
            }
            if (providerUrl == (Aoc.rx)"cancelall")
            {
                PerforCancellAllOrders(providerUrl);
                return;
            }
            
            base.browser__HTMLNotify(e);
        }

        private void NotifyDelOrder(string orderJson)
        {
            Dictionary<string, object> param = fastJSON.JSON.Instance.Parse(orderJson) as Dictionary<string, object>;
            int accountId, orderId;
            // A non-numeric id leaves 0 here, since the TryParse results are not checked, while a
            // missing key in the dictionary throws.
            int.TryParse(Convert.ToString(param["AccountId"]), out accountId);
            int.TryParse(Convert.ToString(param["OrderId"]), out orderId);
            string symbol = Convert.ToString(param["Symbol"]);
            // The doubled braces yield literal braces: account 5 and order 77 give
            // {account:5,type:order,id:77}.
            string orderContext = string.Format("{{account:{0},type:order,id:{1}}}", accountId, orderId);
            // The field fetch runs on a worker task so the UI thread is not held while the core
            // answers.
            Task.Factory.StartNew(() =>
            {
                //get order sec fileds
                ArrayResponse ar  = CoreClient.GetManyFields(symbol, "name,orderop,ordersubop,orderrate,orderamount", orderContext);
                // No such order (none chosen, or not of the account): its fields are empty.
                if (ar.Error.Length > 0 || ar.Values.Count < 5 || ar.Values[4] == "")
                {
                    //error
                    AceMessageBox.Show(AceMessageBoxButtons.OK, AceMessageBoxResult.Ok, "מחיקת הוראה", "לא ניתן לאחזר פרטי הוראה");
                    return;
                }
                // BeginInvoke moves the dialog onto the control's thread, and the five values are
                // passed on in the order they were requested.
                BeginInvoke(new Action<int, int, string, ArrayResponse>(ShowDelPopup), accountId, orderId, symbol, ar); 
            });
        }

        private void ShowDelPopup(int accountId, int orderId, string symbol, ArrayResponse orderDetails)
        {
            // The indexes follow the field list requested in NotifyDelOrder: name, orderop,
            // ordersubop, orderrate, orderamount.
            StringArray strArr = orderDetails.Values;
            string name = strArr[0];
            string op = strArr[1];
            string subOp = strArr[2];
            string sRate = strArr[3];
            string sAmount = strArr[4];
            DelOrderDialog dlg = new DelOrderDialog() { OrderId = orderId.ToString(), Op = op, SubOp = subOp, Amount = Convert.ToDecimal(sAmount), Rate = Convert.ToDecimal(sRate) };
            
            dlg.SetSymbol(symbol, name);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                //call to del order
                string errString = AceBase.TradeHelper.CancelOrder(accountId, orderId, symbol);
                // The cancel result is checked case-insensitively for an err: prefix, and only
                // then is the text after it shown; any other result passes with no message.
                if (errString == (Aoc.rx)(Aoc.rx_i)"^err:")
                {
                    errString = Aoc.rx.Post;
                    //show err to user
                    AceMessageBox.Show("מחיקת הוראה נכשלה", errString);
                }
            }

        }

        private void NotifyEditOrder(string orderJson)
        {
            Dictionary<string, object> param = fastJSON.JSON.Instance.Parse(orderJson) as Dictionary<string, object>;
            string symbol = Convert.ToString(param["seccode"]);
            string account = Convert.ToString(param["account"]);
            object orderVal;
            // seccode, account and viewType are read with the indexer and throw if absent, while
            // order is optional; Convert.ToString of a missing value gives an empty string.
            param.TryGetValue("order", out orderVal);
            string order = Convert.ToString(orderVal);
            string viewType = Convert.ToString(param["viewType"]);
            if (string.IsNullOrEmpty(symbol) || string.IsNullOrEmpty(account) || string.IsNullOrEmpty(viewType))
            {
                Aoc.Logger.WriteError("Edit order - missing parameters");
                return;
            }
            // With no order id the context names only the account and type, e.g.
            // account:5,type:order; with order 77 it becomes account:5,type:order,id:77.
            string orderCtx = "account:"+account+",type:order";
            if(!string.IsNullOrEmpty(order))
                orderCtx+= ",id:"+order;

            Context ctx = new Context(orderCtx);
            Item item = new Item(symbol);
            item.ViewType = viewType;
            ItemInfo info = new ItemInfo(item);
            // Opens a floating HtmlOrderFeed window of 530 by 450 and hands it the context and the
            // item to edit.
            IMziControl control = MziControlHelper.OpenFloating(typeof(HtmlOrderFeed), new Size(530, 450), false);

            HtmlOrderFeed sender = control as HtmlOrderFeed;
            sender.Context = ctx;
            sender.SetItem(info, order); 
        }

        private string GetWhere(string wtype)
        {
            string sWhere = null;
            switch (wtype)
            {
                // Matches cancelled orders that had some fill, plus approved orders that are
                // accepted, partfill or filled.
                case "active_and_fill": sWhere = "(orderstatus_internal=\"cancelled\" and ordertotalfillamount> 0) or (orderstatus_internal=\"approved\" and (orderxstatus_internal=\"accepted\" or orderxstatus_internal=\"partfill\" or orderxstatus_internal=\"filled\"))"; break;
                case "active": sWhere = "orderstatus_internal=\"approved\" and (orderxstatus_internal=\"accepted\" or orderxstatus_internal=\"partfill\")"; break; 
                case "rejected": sWhere = "orderxstatus_internal=\"rejected\""; break;
                case "changed": sWhere = "orderstatus_internal=\"changed\""; break;
                // "all" gives an empty filter and an unknown type gives null; for either one,
                // PerformWhere adds no where clause.
                case "all": sWhere = ""; break; 
            }
            return sWhere;
        }

        private void PerformWhere(string wtype)
        {
            string sWhere = GetWhere(wtype);
            string cql = GetCql();
            if (!string.IsNullOrEmpty(sWhere))
            {
                // The clause is appended after the whole query from GetCql, including its Context
                // suffix when an account is set.
                cql += string.Format(" where {0}", sWhere);
            }
            SetHtmlCluster(cql);
        }

        private void PerforCancellAllOrders(string orderJson)
        {
            try
            {
                Dictionary<string, object> param = fastJSON.JSON.Instance.Parse(orderJson) as Dictionary<string, object>;
                // Empty input, a missing cancelall member, or a member that is not a list ends the
                // method without showing anything.
                if (param.Count == 0)
                    return;

                object p;
                if (!param.TryGetValue("cancelall", out p))
                    return;

                List<object> ordersIdList = p as List<object>;
                if (ordersIdList == null)
                    return;

                List<DelOrderInfo> param2Show = new List<DelOrderInfo>();
                for (int i = 0; i < ordersIdList.Count; i++)
                {

                    Dictionary<string, object> iOrder = ordersIdList[i] as Dictionary<string, object>;
                    // Unlike NotifyDelOrder, Convert.ToInt32 throws on a bad value; that
                    // exception, like any other here, is logged and reported by the catch below.
                    int accountId = Convert.ToInt32(iOrder["AccountId"]);
                    int orderId = Convert.ToInt32(iOrder["OrderId"]);
                    string symbol = Convert.ToString(iOrder["Symbol"]);
                    string orderContext = string.Format("{{account:{0},type:order,id:{1}}}", accountId, orderId);
                    // Details are fetched one order at a time on the calling thread, and an order
                    // whose fetch reports an error is left out of the dialog.
                    ArrayResponse arr = CoreClient.GetManyFields(symbol, "name,orderop,ordersubop,orderrate,orderamount", orderContext);

                    if (arr.Error.Length <= 0)
                    {
                        param2Show.Add(GetOrderInfo(accountId, orderId, symbol, arr));
                    }

                }

                if (param2Show.Count == 0)
                    return;

                DeleteOrdersDialog dlg = new DeleteOrdersDialog();
                dlg.AddOrders(param2Show);
                dlg.ShowDialog();

            }
            catch (Exception ex)
            {
                Aoc.Logger.WriteException(ex, "fail to delete all orders");
                AceMessageBoxResult bres = AceMessageBox.Show("מחיקת הוראות נכשלה", "מחיקת הוראות נכשלה");
            }
        }

        private DelOrderInfo GetOrderInfo(int account, int orderId, string symbol, ArrayResponse ar)
        {
            // Copies the five returned values by position, in the order of the field list its
            // callers request.
            DelOrderInfo arOrderInfo = new DelOrderInfo();
            arOrderInfo.accountId = account;
            arOrderInfo.orderId = orderId;
            arOrderInfo.symbol = symbol;
            
            // name of sec
            StringArray sa = ar.Values;
            arOrderInfo.name = sa[0];
            arOrderInfo.order = sa[1];
            arOrderInfo.suborder = sa[2];

            arOrderInfo.rate = sa[3];
            arOrderInfo.amount = sa[4];
            return arOrderInfo;
           
        }
    }
}
