using System;

namespace Aoc.Core
{
	/// <summary>Security types (a bit set: callers mask with it). The core's catalogue names the first nine.</summary>
	[Flags]
	public enum ItemType
	{
		None = 0,
		Stock = 1, Bond = 2, Options = 4, Indexes = 8, MutualFund = 16, Currencies = 32, StockForeign = 64, Warrants = 128,
		Future = 256, BondFutures = 512, CFD = 1024, AllOtherFuturesTypes = Future | BondFutures | CFD,
		ETF = 1 << 11, Goods = 1 << 12, MarketMaker = 1 << 13, ConvertibleBond = 1 << 14, BillsIndex = 1 << 15, Rt = 1 << 16,
		DELIVER = 1 << 17, FORWARD = 1 << 18, Instrument = 1 << 19,
		Share = Stock, Bonds = Bond, Option = Options, OptionMaof = Options, Index = Indexes, StockIndex = Indexes,
		IndexBills = BillsIndex, Fund = MutualFund, Currency = Currencies, Forex = Currencies, Warrant = Warrants,
	}

	/// <summary>Kinds of historical series (the "kind" of a hist request).</summary>
	public enum HistSqlDataKind
	{
		None, Unknown, NotHistData, Intraday, Price, Close, Amount, Volume, Change, ClosedBasis, DayHistoryRates, DayTradeRates,
		HistoryRates, General, Indexes, Options, OTC, Currency, Interest, GovIntRate, Yields, YieldRate, Duration, Sigma, IVRate,
		HistSpread, MarketValue, SecurityMarketValue, PERatio, PriceEarningsRatio, PBVRatio, NavRate, NAVx, RedempRate,
		RedemptionRate, DeemedRedeemRates, Dividend, OrgRating, ReliabilityRate, ShareAmount, ItemsExtraData, Bias, Range,
		Success, Value, Proportional,
	}

	/// <summary>Trading stages: the upper-case ones are request masks, the others a trade's stage.</summary>
	[Flags]
	public enum TradeStage
	{
		PRE_OPEN = 1, AUTO_OPEN = 2, AUTO_OPEN_QUOTE = 4, CONTINUOUS_TRADING = 8, CLOSED = 16,
		VolumeClose = 32, End = 64, Base = 128, ALL = 255,
		Open = AUTO_OPEN, Theoretic = AUTO_OPEN_QUOTE, Trade = CONTINUOUS_TRADING, Close = CLOSED,
	}

	public enum AggFunc { None, Sum, Average, Count, Maximum, Minimum, Stdev, WeightedAverage, WeightedSum }

	/// <summary>Grid grouping "none" as a constant 0, which converts to the grid's GridGrouping enum.</summary>
	public static class GridGrouping { public const int None = 0; }

	public enum ClusterElementKind { Item, Header, Footer }

	public delegate void VoidDelegateVoid();
}
