using System;
using System.Windows.Forms;
using Aoc;
using Aoc.Core;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
	/// <summary>
	/// The option chain's synthetic-contract strip: the synthetic buy (calls) and sell (puts) quotes of the shown chain, the
	/// largest amount a contract order may take, and the contract orders. Hidden unless the host says it is trading.
	/// </summary>
	public class SyntheticContractPanel : Panel
	{
		NumericUpDown m_Max = new NumericUpDown { Minimum = 1, Maximum = 10000, Value = 10, Dock = DockStyle.Right, Width = 70 };
		Label m_Status = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
		Context m_Context;

		public SyntheticContractPanel()
		{
			Visible = false;
			RightToLeft = RightToLeft.Yes;
			CallsCluster = new ContractHelperCluster(this);
			PutsCluster = new ContractHelperCluster(this);
			Controls.Add(m_Status);
			Controls.Add(m_Max);
			Controls.Add(new Label { Text = "כמות מירבית", Dock = DockStyle.Right, Width = 80, TextAlign = System.Drawing.ContentAlignment.MiddleRight });
		}

		public ContractHelperCluster CallsCluster { get; private set; }
		public ContractHelperCluster PutsCluster { get; private set; }

		public int MaxAmount { get { return (int)m_Max.Value; } }

		public void SetContext(Context context) { m_Context = context; }

		/// <summary>The synthetic buy quotes come from the calls, the sell quotes from their parity puts.</summary>
		public void SetItems(ItemList calls, ItemList puts)
		{
			if (calls.Count > 0) CallsCluster.SetItems(calls, "buy");
			if (puts.Count > 0) PutsCluster.SetItems(puts, "sell");
		}

		/// <summary>An option's name is its type letter, strike and expiry ("C 2100 JAN"); the contract is strike and expiry.</summary>
		public string GetContractName(string name)
		{
			if (string.IsNullOrEmpty(name)) return "";
			name = name.Trim();
			return name.Length > 2 && (name[0] == 'C' || name[0] == 'P') && name[1] == ' ' ? name.Substring(2) : name;
		}

		public void OnContractClusterUpdate(ClusterUpdates updates, ContractCluster contract)
		{
			if (contract.Call != null && contract.Put != null)
				m_Status.Text = contract.Call.Symbol + " / " + contract.Put.Symbol;
		}

		/// <summary>
		/// A synthetic contract is two legs, amount each: the clicked option bought at its ask, its partner sold at the bid
		/// (buying: the call and its put; selling: the put and its call). They go to the account in the Context.
		/// </summary>
		public void TransmitContractOrder(bool buy, Item call, decimal callRate, Item put, decimal putRate, int amount, int multiplier, string name, string synthetic, bool confirm)
		{
			string account = m_Context == null ? null : m_Context["account"];
			int accountId;
			if (!int.TryParse(account, out accountId))
			{
				AceMessageBox.Show("שידור הוראה", "לא נבחר חשבון");
				return;
			}
			string text = (buy ? "קניית" : "מכירת") + " חוזה סינתטי " + name + " (" + synthetic + "), כמות " + amount + " x " + multiplier;
			if (confirm && AceMessageBox.Show(AceMessageBoxButtons.OKCancel, AceMessageBoxResult.OK, "שידור הוראה", text) != AceMessageBoxResult.OK)
				return;
			string r1 = AceBase.TradeHelper.SubmitOrder(accountId, "buy", "", call.Symbol, amount, callRate, "");
			string r2 = AceBase.TradeHelper.SubmitOrder(accountId, "sell", "", put.Symbol, amount, putRate, "");
			m_Status.Text = text + ": " + r1 + " / " + r2;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) { CallsCluster.Dispose(); PutsCluster.Dispose(); }
			base.Dispose(disposing);
		}
	}
}
