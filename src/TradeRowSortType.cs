/*
 * Keys by which trade rows can be sorted; values are implicit, so their order defines the numbers.
 */
namespace Solvelin.Ace.UI
{
    public enum TradeRowSortType
    {        
        LastTrade,
        TradeTime,
        Rate,        
        TradeVolume,
        TradeExVolume,        
        RateChange,
        RateChangePoints,
        PrevRateChange,
        PrevRateChangePoints,        
        Trades,
        TradeStage,
        Jumbo
    }
}
