using System;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;
using Solvelin.Ace.UI;

namespace AceBase
{
	/// <summary>Sends orders to the order-routing server (through the core client). Replies "ok:&lt;order id&gt;" or
	/// "err:&lt;reason&gt;"; null when there is no connection. Trading is an entitlement: without it (ApplicationOptions.TradingMode)
	/// nothing is sent.</summary>
	public class TradeHelper
	{
		protected TradeHelper() { }

		const string NotIncluded = "err:מסחר אינו כלול בהרשאות";

		public static bool Included { get { return ApplicationOptions.TradingMode != TradingModeOptions.NotIncluded; } }

		/// <summary>Orders can be sent: trading is included and the core is connected.</summary>
		public static bool Connected { get { return Included && CoreClient.Instance.GetConnectionStatus() == ConnectionStatus.ONLINE; } }

		static string Send(string op, string account, int orderId, string side, string subOp, string symbol, decimal amount, decimal rate, string jumbo)
		{
			if (!Included) return NotIncluded;
			Logger.WriteInfo("{0}: account {1} order {2} {3} {4} {5} {6}@{7} {8}", op, account, orderId, side, subOp, symbol, amount, rate, jumbo);
			return CoreClient.Instance.OrderRequest(op, account, orderId, side, subOp, symbol, amount, rate, jumbo);
		}

		public static string SubmitOrder(int accountId, string op, string subOp, string symbol, decimal amount, decimal rate, string jumbo)
		{
			return Send("order.submit", accountId.ToString(), 0, op, subOp, symbol, amount, rate, jumbo);
		}

		/// <summary>An order of the account in the context (or the order's own account).</summary>
		public static string SubmitOrder(Context context, ItemInfo item, OrderParams p)
		{
			string account = !string.IsNullOrEmpty(p.AccountId) ? p.AccountId : context == null ? null : context["account"];
			if (string.IsNullOrEmpty(account)) return "err:לא נבחר חשבון";
			return Send("order.submit", account, 0, p.Op, p.SubOp, item != null ? item.Symbol : p.ItemSymbol, p.Amount, p.Rate, p.IsJumbo ? "jumbo" : "");
		}

		public static string UpdateOrder(int accountId, int orderId, string op, string subOp, string symbol, decimal amount, decimal rate, string jumbo)
		{
			return Send("order.update", accountId.ToString(), orderId, op, subOp, symbol, amount, rate, jumbo);
		}

		public static string CancelOrder(object accountId, object orderId, object symbol)
		{
			return Send("order.cancel", Convert.ToString(accountId), Convert.ToInt32(orderId), "", "", Convert.ToString(symbol), 0, 0, "");
		}
	}
}

namespace Solvelin.Ace.UI
{
	/// <summary>AceBase.TradeHelper in the files is global AceBase.TradeHelper.</summary>
	public partial class AceBase
	{
		public class TradeHelper : global::AceBase.TradeHelper { }
	}
}
