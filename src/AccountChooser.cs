using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Aoc.Core;

namespace Solvelin.Ace.UI
{
	/// <summary>The trading accounts (from the order-routing server), to pick one.</summary>
	public class AccountChooser : ChooserForm
	{
		public AccountChooser() : base("בחירת חשבון", false, new[] { "חשבון", "שם" },
			Aoc.CoreClient.CoreClient.Instance.GetAccounts().Select(a => new KeyValuePair<object, string[]>(a.Id, new[] { a.Id, a.AccountName }))) { }

		/// <summary>The chosen account's context ("account:N"), or null.</summary>
		public static Context Choose(IWin32Window owner)
		{
			string id = Show(owner, new AccountChooser(), AceBase.LastAccountUsed).Cast<string>().FirstOrDefault();
			if (id == null) return null;
			AceBase.LastAccountUsed = id;
			return new Context("account:" + id);
		}
	}
}
