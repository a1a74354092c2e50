/*
 * Asks the user to confirm deleting a list of orders. AddOrders stores the list and shows one row
 * per order. Yes cancels each order in turn through TradeHelper.CancelOrder, logs each result and
 * closes the dialog, while No just closes it. The dialog follows the application skin only while
 * it is shown: it subscribes when it becomes visible and unsubscribes when it is closed or
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Aoc;
using AceBase;

namespace Solvelin.Ace.UI
{
    public partial class DeleteOrdersDialog : Form
    {
        public List<DelOrderInfo> OrdersList;

        public DeleteOrdersDialog()
        {
            InitializeComponent();
            
            // The dialog is styled when it is shown, and again on every skin change while it is shown.
            FormClosed += (s, e) => MziGui.Application.CurrentSkinChanged -= HandleCurrentSkinChanged;
            Disposed += (s, e) => MziGui.Application.CurrentSkinChanged -= HandleCurrentSkinChanged;
            VisibleChanged += HandleVisibleChanged;
        }

        private void HandleVisibleChanged(object sender, EventArgs e)
        {
            // Hiding the form, or a form already disposed, gets no styling and no subscription.
            if (!Visible || IsDisposed)
                return;
            // Removing before adding keeps a single subscription when the form is shown more than
            // once.
            MziGui.Application.CurrentSkinChanged -= HandleCurrentSkinChanged;
            MziGui.Application.CurrentSkinChanged += HandleCurrentSkinChanged;
            OnSkinChanged();
        }

        private void HandleCurrentSkinChanged(object sender, EventArgs e)
        {
            OnSkinChanged();
        }

        private void OnSkinChanged()
        {
            // Every control takes the "MessageBox" draw style of the current skin.
            var style = MziGui.Application.GetDrawStyle("MessageBox");
            ApplyDrawStyle(this, style);
            ApplyDrawStyle(m_OrdersListView, style);
            foreach (Control child in Controls)
            {
                ApplyDrawStyle(child, style);
            }
        }

        private void ApplyDrawStyle(Control c, DrawStyle ds)
        {
            c.BackColor = ds.BackColor;
            c.ForeColor = ds.ForeColor;
            c.Font = ds.Font;

            // Recursion styles controls nested in the split container panels, such as the two
            // buttons.
            foreach (Control child in c.Controls)
            {
                ApplyDrawStyle(child, ds);
            }
        }

        private void m_NoBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void m_YesBtn_Click(object sender, EventArgs e)
        {
            // OrdersList must already be set, by AddOrders or by direct assignment. Orders are
            // cancelled one by one in list order, and a null result is logged as empty text.
            for (int i = 0; i < OrdersList.Count; i++)
            {
                var delOrderInfo = OrdersList[i];
                string res = TradeHelper.CancelOrder(delOrderInfo.accountId, delOrderInfo.orderId, delOrderInfo.symbol);
                Logger.WriteVerbose("del order: account={0}, id={1}, symbol={2} - {3}", delOrderInfo.accountId,
                                    delOrderInfo.orderId, delOrderInfo.symbol, res == null ? "" : res);
            }
            Close();
        }

        public void AddOrders(List<DelOrderInfo> list)
        {
            // A null list leaves OrdersList and the rows unchanged; new rows are added after any
            // rows already shown.
            if (list == null)
                return;

            OrdersList = list;
            
            for (int i = 0; i < OrdersList.Count; i++ )
            {
                m_OrdersListView.Items.Add(GetListViewItem(OrdersList[i]));
            }
        }

        private ListViewItem GetListViewItem(DelOrderInfo orderInfo)
        {
            // Cells follow the list view's column order: order id, symbol, name, order, suborder,
            // amount and rate.
            return new ListViewItem(new[]
                                   {
                                    orderInfo.orderId.ToString(),
                                    orderInfo.symbol,
                                    orderInfo.name,
                                    orderInfo.order,
                                    orderInfo.suborder,
                                    orderInfo.amount,
                                    orderInfo.rate
                                   });

        }
    }
}
