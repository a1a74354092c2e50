/*
 * Lists the kinds of historical data a view can show; values run 0 to 12.
 */
using Solvelin.Ace;
using Aoc;
using Solvelin.Ace.UI;

namespace Solvelin.Ace.UI
{
    public enum HistDataKindDisplay
    {
        /// <summary>
        /// Auto is 0, so an unset field defaults to Auto.
        /// </summary>
        Auto,
        Rates,
        Yields,
        Sigma,
        OriginalRates,
        Duration,
        HistSpread,
        MarketValue,
        PERatio,
        PBVRatio,
        NavRate,
        RedemptionRate,
        NotHistData
    }
}
