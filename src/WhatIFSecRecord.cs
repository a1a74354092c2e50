/*
 * Reprices a security for what-if analysis, replacing feed prices with Black-Scholes results from
 * MarginsComputations. The inputs are the public nullable fields (underlying price, days, sigma,
 * rates, scenario amplitudes, delta multiplier), which callers set before reading the pricing
 * properties. Most of these fields are cast straight to double, so leaving one null makes those
 * getters throw InvalidOperationException. Strike, multiplier and the call/put flag are read from
 * CoreClient once and cached. Aggregate records sum their chain members for MarketValue,
 * ValueAtExpiration and the Greeks. Aggregate Scenarios instead return the position-weighted
 * totals cached by CalculateMargin(bool), so until that runs they read as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aoc.Core;
using Aoc.CoreClient;
using CodePlex;

namespace Solvelin.Ace.UI
{
    public class WhatIFSecRecord:SecRecord
    {
        private Field m_BSPreludeIsCallField;
        private Field m_ComodityMultField;
        private Field m_StrikePriceField;
        /// <summary>
        /// Null until the first read, then fixed for the life of the record; StrikePrice and Mult
        /// cache the same way.
        /// </summary>
        private double? m_StrikePrice = null;
        public double StrikePrice
        {
            get
            {
                if (m_StrikePrice == null)
                {
                    m_StrikePrice = PortfolioDataGridViewBase.GetDouble(this.SecItem, m_StrikePriceField.Symbol, null);
                }
                return (double)m_StrikePrice;
            }
        }
        private bool? m_IsCall = null;
        public bool IsCall
        {
            get
            {
                if (m_IsCall == null)
                {
                    bool res;
                    // The flag arrives as a string; an unparsable or null value returns false
                    // without caching, so the next read queries CoreClient again.
                    object ro = CoreClient.Instance.GetData(SecItem.Symbol, "IsCall", (string)null);
                    if (bool.TryParse((string)ro, out res))
                    {
                        m_IsCall = res;
                    }
                    else return false;
                }
                return (bool)m_IsCall;
            }
        }
        private double? m_Mult = null;
        public double Mult
        {
            get
            {
                if (m_Mult == null)
                {
                    m_Mult = PortfolioDataGridViewBase.GetDouble(this.SecItem, m_ComodityMultField.Symbol, null);
                }
                return (double)m_Mult;
            }
        }
        /// <summary>
        /// Pricing inputs supplied by the caller; all start null and are read on every pricing
        /// call, so changing them changes the next result.
        /// </summary>
        public double? m_Sigamp = null;
        public double? m_Idxamp = null;
        public double? m_UnderlyingAssetPrice = null;
        public double? m_Days = null;
        public double? m_Sigma = null;
        public double? m_Interest = null;
        public double? m_BaseCurrInterest = null;
        /// <summary>
        /// Scales Delta once and Gamma twice (squared); Vega is left unscaled.
        /// </summary>
        public double? m_DeltaMult = null;
        MarginsComputations m_MC = new MarginsComputations();
        /// <summary>
        /// Wraps the same holding as sr but starts with its own empty chain and no SecCode
        /// override, so SecCode falls back to the item symbol.
        /// </summary>
        public WhatIFSecRecord(SecRecord sr)
            :
            base(sr.AceHoldings)
        {
             m_ComodityMultField = CoreClient.Instance.GetField("underlying_mult");
            m_BSPreludeIsCallField = CoreClient.Instance.GetField("IsCall");
            m_StrikePriceField = CoreClient.Instance.GetField("exercise_price_nominal");
        }
        /// <summary>
        /// Position-weighted scenario totals for an aggregate record, filled only by
        /// CalculateMargin(bool).
        /// </summary>
        List<decimal> m_Scenarios = new List<decimal>();
        public override decimal TheoreticalPrice
        {
            get
            {
                if (ItemType == ItemType.Option || ItemType == ItemType.Future)
                {
                    // A NaN result is reported as 0 rather than being passed to Convert.ToDecimal.
                    double  val = m_MC.CalcBSPrice(
                        0, 0, 0, 0, StrikePrice, (double)m_Days,
                        (double)m_UnderlyingAssetPrice, Mult, IsCall,
                        (double)m_Sigma, (double)m_Interest, (double)m_BaseCurrInterest, SecItem.ItemType == ItemType.Future);
                    return Convert.ToDecimal(!double.IsNaN(val) ? val : 0);
                }
                else
                    return 0;
            }
        }
        public decimal PriceAtExpiration
        {
            get
            {
                // Options pay their intrinsic value times the multiplier: a call with strike 100,
                // underlying 110 and multiplier 50 gives (110 − 100) × 50 = 500, and a put with
                // the same inputs gives 0.
                if (ItemType == ItemType.Option)
                {
                    if (IsCall)
                    {
                        // A null underlying price makes the lifted comparison false, so this
                        // branch returns 0 instead of throwing.
                        if (m_UnderlyingAssetPrice > StrikePrice)
                            return Convert.ToDecimal(((double)m_UnderlyingAssetPrice - StrikePrice) * Mult);
                        else
                            return 0;
                    }
                    else//put
                    {
                        if (m_UnderlyingAssetPrice < StrikePrice)
                            return Convert.ToDecimal((StrikePrice - (double)m_UnderlyingAssetPrice) * Mult);
                        else
                            return 0;

                    }
                }
                else if (ItemType == ItemType.Future)
                {
                    // Futures return the Black-Scholes theoretical price unchanged, without the
                    // multiplier.
                    return TheoreticalPrice;
                }
                return 0;
            }
        }
        public decimal ValueAtExpiration
        {
            get
            {
                if (DerivativesChainForUnderlyingAsset.Count > 0)
                {
                    // The cast requires every chain member to be a WhatIFSecRecord.
                    return DerivativesChainForUnderlyingAsset.Sum(x => ((WhatIFSecRecord)(object)x).ValueAtExpiration);
                }
                else
                    return Position * PriceAtExpiration;
            }
        }
        /// <summary>
        /// Scratch outputs shared by the Greek getters; each getter recomputes all six and reports
        /// only one.
        /// </summary>
        double delta ;
        double theta;
        double omega;
        double gamma;
        double vega;
        double rho;
        public override decimal Delta
        {
            get
            {
                if (DerivativesChainForUnderlyingAsset.Count >0)
                {
                    return DerivativesChainForUnderlyingAsset.Sum(x => x.Delta);
                }
                else
                {
                    if (ItemType == ItemType.Option || ItemType == ItemType.Future)
                    {
                        
                        m_MC.CalcBSPriceAndGreeks(
                            0, 0, 0, 0, StrikePrice, (double)m_Days,
                            (double)m_UnderlyingAssetPrice, Mult, IsCall,
                            (double)m_Sigma, (double)m_Interest, (double)m_BaseCurrInterest, SecItem.ItemType == ItemType.Future,
                            out delta, out theta, out omega, out gamma, out vega, out rho);
                        double res = !double.IsNaN(delta) ?  delta  : 0;
                        // Scaled by the absolute position, so a short position does not flip the
                        // sign. Delta 0.4, multiplier 10 and position -5 give 20, and a null
                        // m_DeltaMult makes the product null, which converts to 0.
                        return Convert.ToDecimal(res * m_DeltaMult) * Math.Abs(Position);
                    }
                    else
                        return 0;
                }
            }
        }
        public override decimal Gamma
        {
            get
            {

                if (DerivativesChainForUnderlyingAsset.Count > 0)
                {
                    return DerivativesChainForUnderlyingAsset.Sum(x => x.Gamma);
                }
                else
                {

                    if (ItemType == ItemType.Option || ItemType == ItemType.Future)
                    {
                        m_MC.CalcBSPriceAndGreeks(
                            0, 0, 0, 0, StrikePrice, (double)m_Days,
                            (double)m_UnderlyingAssetPrice, Mult, IsCall,
                            (double)m_Sigma, (double)m_Interest, (double)m_BaseCurrInterest, SecItem.ItemType == ItemType.Future,
                            out delta, out theta, out omega, out gamma, out vega, out rho);
                        double res = !double.IsNaN(gamma) ? gamma : 0;
                        // Gamma takes the delta multiplier squared: 0.02 × 10 × 10 × |5| = 10.
                        return Convert.ToDecimal(res * m_DeltaMult * m_DeltaMult) * Math.Abs(Position);
                    }
                    else
                        return 0;
                }
            }
        }
        public override  decimal Vega
        {
            get
            {

                if (DerivativesChainForUnderlyingAsset.Count > 0)
                {
                    return DerivativesChainForUnderlyingAsset.Sum(x => x.Vega);
                }
                else
                {

                    if (ItemType == ItemType.Option || ItemType == ItemType.Future)
                    {

                        m_MC.CalcBSPriceAndGreeks(
                            0, 0, 0, 0, StrikePrice, (double)m_Days,
                            (double)m_UnderlyingAssetPrice, Mult, IsCall,
                            (double)m_Sigma, (double)m_Interest, (double)m_BaseCurrInterest, SecItem.ItemType == ItemType.Future,
                            out delta, out theta, out omega, out gamma, out vega, out rho);
                        double res = !double.IsNaN(vega) ? vega : 0;
                        // Uses the same absolute-position scaling as Delta and Gamma, with no
                        // delta multiplier.
                        return Convert.ToDecimal(res) * Math.Abs(Position);
                    }
                    else
                        return 0;
                }
            }
        }


        public override List<decimal> Scenarios
        {
            get
            {
                // An aggregate returns the cached totals rather than computing its own scenarios.
                if (DerivativesChainForUnderlyingAsset.Count > 0)
                {
                    return m_Scenarios;
                }
                if (ItemType == Aoc.Core.ItemType.Option || ItemType == Aoc.Core.ItemType.Future)
                {
                    // List slot k holds scenario k + 1, covering scenarios 1 through 44; scenarios
                    // 43 and 44 pass 0.35 as the final argument where all others pass 1.
                    List<decimal> list = new List<decimal>(45);
                    for (int scenario = 1; scenario <= 44; scenario++)
                    {
                        double val = m_MC.CalcScenario(scenario, (double)m_Sigamp, (double)m_Idxamp,
                            StrikePrice, 
                            (double)m_Days, (double)m_UnderlyingAssetPrice, 
                            Mult, 
                            IsCall, 
                            (double)m_Sigma, (double)m_Interest, (double)m_BaseCurrInterest, 
                            SecItem.ItemType == ItemType.Future,
                            scenario == 43 || scenario == 44 ? 0.35 : 1);
                        list.Add(Convert.ToDecimal(double.IsNaN(val) ? 0 : val));
                    }
                    return list;
                }
                else
                    return null;
            }
        }
        public void CalculateMargin(bool Ignore43_44)
        {
            List<decimal> sumScenarios = new List<decimal>(1000);
            for (int i = 0; i < 1000; i++)
                sumScenarios.Add(0);
            decimal marginWorstCase;
            decimal bruttoMargin;
            int max_size = 0;
            lock (((System.Collections.ICollection)DerivativesChainForUnderlyingAsset).SyncRoot)
            {
                foreach (WhatIFSecRecord sr in DerivativesChainForUnderlyingAsset)
                {
                    // Ignore43_44 keeps only scenarios 1–42; a member whose Scenarios is null
                    // makes ToList throw.
                    var scens = sr.Scenarios.ToList().Take(Ignore43_44 ? 42 : 44).ToList();
                    
                    max_size = scens.Count;
                    for (var i = 0; i < scens.Count; i++)
                    {
                        sumScenarios[i] += sr.Position * scens[i];
                    }
                    // Snapshot taken after each member, so once the loop ends it holds the full
                    // totals.
                    m_Scenarios = sumScenarios.ToList();
                }
                sumScenarios =new List<decimal>(sumScenarios.Take(max_size));
                m_Scenarios = new List<decimal>(m_Scenarios.Take(max_size));
                // Empty-chain guard: Margin becomes 0 instead of Min throwing. Returning here
                // still releases the lock, and unlike the base method this one raises no
                // PropertyChanged.
                if (sumScenarios.Count ==0){
                    Margin =0;
                    return;
                }
                // MarketValue here is the override, which sums the chain for an aggregate.
                bruttoMargin = Math.Min(0, MarketValue);
                marginWorstCase = sumScenarios.Min() < 0 ? sumScenarios.Min() : 0;
                Margin = Math.Max(Math.Abs(bruttoMargin), Math.Abs(marginWorstCase));
            }
        }
        public override decimal MarketValue
        {
            get
            {
                if (DerivativesChainForUnderlyingAsset.Count > 0)
                {
                    return DerivativesChainForUnderlyingAsset.Sum(x => x.MarketValue);
                }
                else
                    return base.MarketValue;
            }
        }
    }
}
