/*
 * Splits and rebuilds the symbols of core rows. Item separates "symbol{context}", and Item.FromRow
 * picks ItemHeader for the "$h." prefix, ItemFooter for "$f.", and ClientItem otherwise. ItemInfo
 * adds catalogue data taken from the core client, and Context parses an account/order "key:value"
 * string into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Aoc.Core
{
	/// <summary>A security (or any row) of the core, written "symbol" or "symbol{context}".</summary>
	public class Item
	{
		protected string m_Symbol, m_Context;

		public Item(string fullSymbol)
		{
			fullSymbol = fullSymbol ?? "";
			int b = fullSymbol.IndexOf('{');
			// b > 0 requires text before the brace, so "{x}" alone stays the whole symbol.
			// "TA35{acc:1}" gives symbol "TA35" and context "acc:1".
			if (b > 0 && fullSymbol.EndsWith("}"))
			{
				m_Symbol = fullSymbol.Substring(0, b);
				m_Context = fullSymbol.Substring(b + 1, fullSymbol.Length - b - 2);
			}
			else
				m_Symbol = fullSymbol;
		}

		public virtual string Symbol { get { return m_Symbol; } }
		/// <summary>
		/// ItemHeader overrides Symbol and has no context, so its FullSymbol is the encoded header
		/// symbol.
		/// </summary>
		public virtual string FullSymbol { get { return string.IsNullOrEmpty(m_Context) ? Symbol : Symbol + "{" + m_Context + "}"; } }
		public string NoContextSymbol { get { return Symbol; } }
		public string ViewType { get; set; }
		public string GetContextString() { return m_Context ?? ""; }

		/// <summary>The item of a cluster row: headers and footers get their own classes.</summary>
		public static Item FromRow(string symbol)
		{
			if (symbol.StartsWith(ItemHeader.Prefix)) return new ItemHeader(symbol);
			if (symbol.StartsWith(ItemFooter.Prefix)) return new ItemFooter(symbol);
			return new ClientItem(symbol);
		}

		/// <summary>
		/// Equality and hashing use only FullSymbol, so a ClientItem and an ItemInfo with the same
		/// symbol are equal and collide as dictionary keys. The object casts keep the null tests
		/// from re-entering operator ==.
		/// </summary>
		public override bool Equals(object obj) { var i = obj as Item; return (object)i != null && i.FullSymbol == FullSymbol; }
		public override int GetHashCode() { return FullSymbol.GetHashCode(); }
		public static bool operator ==(Item a, Item b) { return (object)a == null ? (object)b == null : a.Equals(b); }
		public static bool operator !=(Item a, Item b) { return !(a == b); }
		public override string ToString() { return FullSymbol; }
	}

	/// <summary>An item as a cluster row delivers it.</summary>
	public class ClientItem : Item
	{
		public ClientItem(string fullSymbol) : base(fullSymbol) { Count = 1; }
		public int BranchCount { get; set; }
		public int Count { get; set; }
	}

	/// <summary>A caption row of a cluster: symbol "$h.level.collapsed.type.caption as UTF-8 hex" (a plain CQL word).</summary>
	public class ItemHeader : Item
	{
		internal const string Prefix = "$h.";
		string m_Type = "user";

		/// <summary>
		/// Passes an empty symbol to the base because Symbol is rebuilt from Caption, Level,
		/// Collapsed and the type.
		/// </summary>
		public ItemHeader(string caption, string type, int level) : base("")
		{
			Caption = caption; m_Type = type; Level = level;
		}

		public ItemHeader(string symbol) : base("")
		{
			string[] p = (symbol ?? "").Split(new[] { '.' }, 5);
			int level;
			// Text not in the five-part "$h." form becomes the caption as written, at level 1.
			if (p.Length < 5 || p[0] + "." != Prefix || !int.TryParse(p[1], out level)) { Caption = symbol; Level = 1; return; }
			Level = level;
			Collapsed = p[2] == "1";
			m_Type = p[3];
			// Reads two hex digits per byte, so "4142" gives bytes 0x41 and 0x42, which decode to
			// "AB".
			var bytes = new byte[p[4].Length / 2];
			for (int i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToByte(p[4].Substring(2 * i, 2), 16);
			Caption = System.Text.Encoding.UTF8.GetString(bytes);
		}

		public string Caption { get; set; }
		public bool Collapsed { get; set; }
		public int Level { get; private set; }
		public override string Symbol
		{
			// Rebuilt on every read, so changing Collapsed or Caption changes the symbol and
			// therefore equality. Level 2, collapsed, type "user" and caption "AB" give
			// "$h.2.1.user.4142".
			get { return Prefix + Level + "." + (Collapsed ? "1" : "0") + "." + m_Type + "." + BitConverter.ToString(System.Text.Encoding.UTF8.GetBytes(Caption ?? "")).Replace("-", ""); }
		}
		public override string ToString() { return Caption; }
	}

	/// <summary>A totals row of a cluster: symbol "$f....".</summary>
	public class ItemFooter : Item
	{
		internal const string Prefix = "$f.";
		public ItemFooter(string symbol) : base(symbol) { }
		public override string ToString() { return "סה\"כ"; }
	}

	/// <summary>An item with its catalogue data.</summary>
	public class ItemInfo : Item
	{
		public ItemInfo(Item item) : base(item.FullSymbol)
		{
			ViewType = item.ViewType;
			// An ItemInfo copies its own data; any other item is looked up by its symbol without
			// context. Lists is never copied.
			var known = item as ItemInfo ?? global::Aoc.CoreClient.CoreClient.Instance.FindItem(item.Symbol);
			if (known != null) { Name = known.Name; ItemType = known.ItemType; IsChain = known.IsChain; Exchange = known.Exchange; Base = known.Base; Chain = known.Chain; }
			// The item's own ViewType wins, and the catalogue's is used only when it is empty.
			if (string.IsNullOrEmpty(ViewType) && known != null) ViewType = known.ViewType;
		}
		public ItemInfo(string symbol, string name) : base(symbol) { Name = name; ViewType = ""; }
		public ItemInfo(string symbol, string name, ItemType type) : this(symbol, name) { ItemType = type; }

		public string Name { get; set; }
		public ItemType ItemType { get; set; }
		public bool IsChain { get; set; }
		public string Exchange { get; set; }
		public string Base { get; set; }
		public string Chain { get; set; }
		public List<string> Lists { get; set; }
	}

	public class ItemInfoList : List<ItemInfo> { }

	/// <summary>A named option chain or list.</summary>
	public class ChainNode
	{
		[Solvelin.Ace.Saveable] public string Name { get; set; }
		[Solvelin.Ace.Saveable] public string Symbol { get; set; }
	}

	/// <summary>An account/order context: "key:value,key:value" (braces optional; a bare value is the account).</summary>
	public class Context
	{
		/// <summary>
		/// "{acc:12, side:buy}" gives acc=12 and side=buy. A part without a colon is stored under
		/// "account", and a repeated key overwrites the earlier value.
		/// </summary>
		public Context(string symbol)
		{
			Values = new Dictionary<string, string>();
			string s = (symbol ?? "").Trim();
			if (s.StartsWith("{") && s.EndsWith("}")) s = s.Substring(1, s.Length - 2);
			foreach (string part in s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int c = part.IndexOf(':');
				if (c < 0) Values["account"] = part.Trim();
				else Values[part.Substring(0, c).Trim()] = part.Substring(c + 1).Trim();
			}
		}

		public Dictionary<string, string> Values { get; private set; }
		/// <summary>
		/// Rebuilt from the dictionary without braces or spaces, so "{acc: 12}" comes back as
		/// "acc:12".
		/// </summary>
		public string Symbol { get { return string.Join(",", Values.Select(kv => kv.Key + ":" + kv.Value)); } }
		/// <summary>
		/// A missing key reads as null; assigning adds the key or replaces its value.
		/// </summary>
		public string this[string key] { get { string v; return Values.TryGetValue(key, out v) ? v : null; } set { Values[key] = value; } }
		public override string ToString() { return Symbol; }
	}
}
