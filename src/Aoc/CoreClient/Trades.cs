/*
 * Holds the trades of one security and turns them into sortable table rows.
 * LanralinTradeClient.Add appends each incoming TradeInfoEx to Values. It fills in the trade's
 * change against the base entry and against the previous entry, its sequence number, and the
 * running totals in TotalTrade. TradeRowList wraps trades as TradeRow objects numbered by arrival,
 * and Sort reorders them by a chosen column.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Aoc.Core;
using Aoc.Misc;

namespace Aoc.Misc
{
	/// <summary>Totals of a security's trades (and the base of TradeInfoEx).</summary>
	public class TradeInfo
	{
		public double Volume { get; set; }      // amount
		public double ExVolume { get; set; }    // turnover
		public double RateChange { get; set; }  // fraction, against the base rate
		public int Trades { get; set; }
	}

	/// <summary>One trade: Trades is its sequence number, PrevRateChange its change from the previous trade.</summary>
	public class TradeInfoEx : TradeInfo
	{
		public DateTime Time { get; set; }
		public double Rate { get; set; }
		public double PrevRateChange { get; set; }
		public bool Jumbo { get; set; }
		public TradeStage TradeStage { get; set; }
		/// <summary>
		/// Base and Theoretic entries are not real trades, so Add leaves them out of the volume
		/// totals.
		/// </summary>
		public bool IsRealTrade() { return TradeStage != TradeStage.Base && TradeStage != TradeStage.Theoretic; }
	}

	public class TradeInfoExList : List<TradeInfoEx> { }

	/// <summary>A row of the trades table.</summary>
	public class TradeRow
	{
		public TradeRow(TradeInfoEx ti, int lastTrade) { TradeInfo = ti; LastTrade = lastTrade; }
		public TradeInfoEx TradeInfo { get; private set; }
		public int LastTrade { get; private set; }
		public DateTime TradeTime { get { return TradeInfo.Time; } }
		public double Rate { get { return TradeInfo.Rate; } }
		public double TradeVolume { get { return TradeInfo.Volume; } }
		public double TradeExVolume { get { return TradeInfo.ExVolume; } }
		public double RateChange { get { return TradeInfo.RateChange; } }
		public double PrevRateChange { get { return TradeInfo.PrevRateChange; } }
		public int Trades { get { return TradeInfo.Trades; } }
		public TradeStage TradeStage { get { return TradeInfo.TradeStage; } }
		public bool Jumbo { get { return TradeInfo.Jumbo; } }
	}

	public class TradeRowList : List<TradeRow>
	{
		/// <summary>
		/// LastTrade is the count after appending, so the first row gets 1; it records arrival
		/// order, which Sort uses to break ties and as its default key.
		/// </summary>
		public void AddTrade(TradeInfoEx ti) { Add(new TradeRow(ti, Count + 1)); }

		public void Sort(SortOrder order, Solvelin.Ace.UI.TradeRowSortType by)
		{
			// Keys are boxed as IComparable, so a bool compares false before true and TradeStage
			// compares by its numeric value.
			Func<TradeRow, IComparable> key;
			switch (by)
			{
				case Solvelin.Ace.UI.TradeRowSortType.TradeTime: key = r => r.TradeTime; break;
				case Solvelin.Ace.UI.TradeRowSortType.Rate: key = r => r.Rate; break;
				case Solvelin.Ace.UI.TradeRowSortType.TradeVolume: key = r => r.TradeVolume; break;
				case Solvelin.Ace.UI.TradeRowSortType.TradeExVolume: key = r => r.TradeExVolume; break;
				// The percent and points columns both sort by the same fraction.
				case Solvelin.Ace.UI.TradeRowSortType.RateChange: case Solvelin.Ace.UI.TradeRowSortType.RateChangePoints: key = r => r.RateChange; break;
				case Solvelin.Ace.UI.TradeRowSortType.PrevRateChange: case Solvelin.Ace.UI.TradeRowSortType.PrevRateChangePoints: key = r => r.PrevRateChange; break;
				case Solvelin.Ace.UI.TradeRowSortType.Trades: key = r => r.Trades; break;
				case Solvelin.Ace.UI.TradeRowSortType.TradeStage: key = r => (int)r.TradeStage; break;
				case Solvelin.Ace.UI.TradeRowSortType.Jumbo: key = r => r.Jumbo; break;
				default: key = r => r.LastTrade; break;
			}
			int sign = order == SortOrder.Descending ? -1 : 1;
			// ties by arrival, in the sort's direction (descending is ascending reversed: newest first)
			var sorted = new List<TradeRow>(this);
			// Sign flips both the key and the tie comparison. With equal rates and LastTrade 3 and
			// 5, ascending gives 3 then 5 and descending gives 5 then 3. List.Sort is not stable,
			// so this tie-break is what fixes the order of equal keys. Clearing and refilling
			// keeps this same list instance.
			sorted.Sort((a, b) => { int c = key(a).CompareTo(key(b)); return sign * (c != 0 ? c : a.LastTrade.CompareTo(b.LastTrade)); });
			Clear();
			AddRange(sorted);
		}
	}
}

namespace Aoc.CoreClient
{
	public interface ILanralinTradeUser
	{
		void OnDataUpdate(TradeInfoExList updates, bool totalRefresh);
	}

	/// <summary>The trades of one security (op "trades.open" and "trade" pushes); the first entry is the base rate.</summary>
	public class LanralinTradeClient
	{
		public LanralinTradeClient(Item item, ILanralinTradeUser user)
		{
			Item = item; User = user; Values = new TradeInfoExList(); TotalTrade = new TradeInfo();
		}

		public Item Item { get; private set; }
		public ILanralinTradeUser User { get; private set; }
		public bool Active { get; set; }
		public TradeInfo TotalTrade { get; private set; }
		public TradeInfoExList Values { get; private set; }
		internal int Tid;
		internal System.Threading.SynchronizationContext Sync;

		/// <summary>Appends a trade (on the user's thread) and updates the totals.</summary>
		internal void Add(TradeInfoEx ti)
		{
			// The first entry counts as the base only when its stage is Base.
			TradeInfoEx b = Values.Count > 0 && Values[0].TradeStage == TradeStage.Base ? Values[0] : null;
			TradeInfoEx prev = Values.Count > 0 ? Values[Values.Count - 1] : null;
			// Base 100 and rate 103 give 0.03. With no base, or a base rate of 0, the value the
			// trade arrived with is left as it is.
			if (b != null && b.Rate != 0) ti.RateChange = ti.Rate / b.Rate - 1;
			// Previous 103 and rate 101 give about -0.0194. This change is not set for a Base
			// entry.
			if (prev != null && prev.Rate != 0 && ti.TradeStage != TradeStage.Base) ti.PrevRateChange = ti.Rate / prev.Rate - 1;
			Values.Add(ti);
			// With a base and two trades already present, a third trade makes Count 4 and gets
			// number 3. Without a base it would get Count.
			ti.Trades = ti.TradeStage == TradeStage.Base ? 0 : b != null ? Values.Count - 1 : Values.Count;   // the base row is no trade
			// The total's RateChange is that of the latest real trade.
			if (ti.IsRealTrade()) { TotalTrade.Volume += ti.Volume; TotalTrade.ExVolume += ti.ExVolume; TotalTrade.RateChange = ti.RateChange; }
			// This counts every entry in Values, including base and theoretic ones.
			TotalTrade.Trades = Values.Count;
		}

		/// <summary>
		/// New instances replace the old ones, so references taken earlier to Values or TotalTrade
		/// keep the old data.
		/// </summary>
		internal void Reset() { Values = new TradeInfoExList(); TotalTrade = new TradeInfo(); }
	}
}
