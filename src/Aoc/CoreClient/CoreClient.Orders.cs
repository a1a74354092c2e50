using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Aoc.CoreClient
{
	/// <summary>Order routing through the core: orders, changes, cancels ("ok:&lt;id&gt;" / "err:&lt;text&gt;"; null when the
	/// core can't be reached) and the trading accounts.</summary>
	public partial class CoreClient
	{
		public string OrderRequest(string op, string account, int orderId, string side, string subOp, string symbol, decimal amount, decimal rate, string jumbo)
		{
			JObject r = Request(new JObject
			{
				["op"] = op, ["account"] = account, ["orderid"] = orderId, ["orderop"] = side ?? "", ["subop"] = subOp,
				["symbol"] = symbol, ["amount"] = amount, ["rate"] = rate, ["jumbo"] = jumbo ?? "",
			});
			if (Err(r) != null) { Logger.WriteError("{0} {1}: {2}", op, symbol, Err(r)); return null; }
			return (string)r["result"];
		}

		/// <summary>The trading accounts: id and name.</summary>
		public List<Aoc.TorenAccount> GetAccounts()
		{
			JObject r = Request(new JObject { ["op"] = "accounts" });
			if (Err(r) != null || r["accounts"] == null) return new List<Aoc.TorenAccount>();
			return r["accounts"].Select(a => new Aoc.TorenAccount((string)a["account"], (string)a["name"])).ToList();
		}
	}
}
