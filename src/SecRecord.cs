/*
 * Wraps one AceHolding as a bindable grid row, reading its item's market fields through CoreClient
 * and PortfolioDataGridViewBase.GetDouble, and derives position, market value, theoretical value
 * and margin scenarios for options and futures. A record whose DerivativesChainForUnderlyingAsset
 * is non-empty acts as an aggregate: MarketValue and TheoreticalValue sum the chain members
 * instead of pricing the record itself. CalculateMargin walks that chain under its SyncRoot, adds
 * up each member's scenario values weighted by position, and stores the result in Margin. It then
 * raises PropertyChanged with an empty name, which bound views treat as "all properties changed".
 * The virtual pricing members let a subclass substitute computed prices while reusing these
 * aggregation rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Aoc.Core;
using Aoc.CoreClient;
using CodePlex.KeyedList;

namespace Solvelin.Ace.UI
{
    public class SecRecord : INotifyPropertyChanged
    {
        /// <summary>
        /// Every data getter reads through this holding, so it must be non-null for the record to
        /// be usable.
        /// </summary>
        protected AceHolding m_AceHoldings;
        public SecRecord(AceHolding ah)
        {
            m_AceHoldings = ah;
        }
        public AceHolding AceHoldings { get { return m_AceHoldings; } }
        public ItemInfo SecItem { get { return m_AceHoldings.Item; } }
        [System.ComponentModel.Browsable(false)]
        public bool ShowHeaders { get; set; }
        
        /// <summary>
        /// For derivatives, we might return the Item of the underlyingAsset
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ItemInfo UnderlyingAssetItem
        {
            get
            {
                // Only options and futures resolve an underlying; the field holds a symbol that is
                // looked up as an ItemInfo, and any other type yields null, which the name and
                // number getters below turn into empty strings.
                if (ItemType == Aoc.Core.ItemType.Option || ItemType == Aoc.Core.ItemType.Future)
                {
                    string sec = CoreClient.Instance.GetData(m_AceHoldings.Item, CommonFields.m_UnderlyingAssetField, null) as String;
                    return CoreClient.Instance.GetItemInfo(sec, "");
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// When this chain is non-empty, MarketValue, TheoreticalValue and CalculateMargin treat
        /// this record as the total of its members rather than as a single security.
        /// </summary>
        protected KeyedList<string, SecRecord> m_DerivativesChainForUnderlyingAsset = new KeyedList<string, SecRecord>(x => x.SecCode);
        public virtual KeyedList<string, SecRecord> DerivativesChainForUnderlyingAsset
        {
            get { return m_DerivativesChainForUnderlyingAsset; }
        }
        [DisplayName("נכס בסיס")]
        [Browsable(false)]
        public string UnderlyingAssetName
        {
            get
            {
                // Each read of UnderlyingAssetItem repeats the CoreClient lookup, so this getter
                // can perform it twice.
                if (UnderlyingAssetItem != null)
                    return UnderlyingAssetItem.Name;
                return string.Empty;
            }
        }
        [Browsable(false)]
        public string UnderlyingAssetSecNo
        {
            get
            {
                if (UnderlyingAssetItem != null)
                    return UnderlyingAssetItem.Symbol;
                return string.Empty;
            }
        }
        public Aoc.Core.ItemType ItemType
        {
            get
            {
                return m_AceHoldings.Item.ItemType;
            }
        }
        [DisplayName("סוג נייר")]
        public string ItemTypeName
        {
            get
            {
                // Only options and futures get a label; every other item type shows an empty cell.
                switch (ItemType)
                {
                    case ItemType.Option: return "אופציה";
                    case ItemType.Future: return "חוזה";
                    default: return "";
                }
            }
        }
        private string m_SecCode = string.Empty;
        [DisplayName("מס נייר")]
        public string SecCode
        {
            get
            {
                // An empty override falls back to the item's symbol; setting it back to
                // string.Empty restores the fallback, while setting null makes the getter return
                // null.
                if (m_SecCode != string.Empty)
                    return m_SecCode;
                return m_AceHoldings.Item.Symbol;
            }
            set
            {
                m_SecCode = value;
            }
        }
        [DisplayName("שם נייר")]
        public string SecName
        {
            get
            {
                return m_AceHoldings.Item.Name;
            }
        }
        [DisplayName("כמות")]
        public decimal Position
        {
            get
            {
                // The holding's quantity: the filled position and the simulated one together.
                return Convert.ToDecimal(m_AceHoldings.CurrentParVal + m_AceHoldings.SimParVal);
            }
        }
        public decimal LastKnownPrice
        {
            get
            {
                // Convert.ToDecimal throws OverflowException if the field comes back as NaN or
                // infinity.
                double val =PortfolioDataGridViewBase.GetDouble(m_AceHoldings.Item,CommonFields.m_LastKnownTradeField.Symbol, null);
                return Convert.ToDecimal(val);
            }
        }
        public virtual decimal MarketValue
        {
            get
            {
                
                // Aggregate case: MarketValue is virtual, so each member's own override decides
                // its value.
                if (DerivativesChainForUnderlyingAsset.Count > 0)
                {
                    return DerivativesChainForUnderlyingAsset.Sum(x => x.MarketValue);
                }
                else
                {
                    switch (ItemType)
                    {
                        case Aoc.Core.ItemType.Option:
                            double bid = PortfolioDataGridViewBase.GetDouble(m_AceHoldings.Item, CommonFields.m_Bid1.Symbol, null);
                            double ask = PortfolioDataGridViewBase.GetDouble(m_AceHoldings.Item, CommonFields.m_Ask1.Symbol, null);
                            // An option is marked at its last price when that price lies inside
                            // the bid-ask spread or when there are no quotes at all. Otherwise
                            // shorts use the ask and longs use the bid: position -10, bid 1.9, ask
                            // 2.1, last 2.5 gives -10 × 2.1 = -21.
                            if ((Convert.ToDecimal(bid) <= LastKnownPrice && LastKnownPrice <= Convert.ToDecimal(ask)) ||
                                (bid == 0 && ask == 0))
                                return Position * LastKnownPrice;
                            else if (Math.Sign(Position) < 0)
                                return Position * Convert.ToDecimal(ask);
                            else
                                return Position * Convert.ToDecimal(bid);
                        case Aoc.Core.ItemType.Future:
                            // Futures are valued at the theoretical price, and every other type
                            // counts as zero.
                            return Position * TheoreticalPrice;
                        default:
                            return 0;
                    }
                }
            }
        }
        public virtual decimal TheoreticalPrice
        {
            get 
            {
                // Non-derivatives have no theoretical price and return 0, which zeroes the three
                // value properties below.
                if (ItemType == ItemType.Option || ItemType == ItemType.Future)
                {
                    double val =PortfolioDataGridViewBase.GetDouble(m_AceHoldings.Item, CommonFields.m_TheoreticalPriceField.Symbol, null);
                    return Convert.ToDecimal(val);

                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Together with SimulationsTheoreticalValue, this splits Position × TheoreticalPrice into
        /// its filled and simulated parts.
        /// </summary>
        public decimal FilledHoldingsTheoreticalValue
        {
            get
            {
                return Convert.ToDecimal(m_AceHoldings.CurrentParVal) * TheoreticalPrice;
            }
        }
        public decimal SimulationsTheoreticalValue
        {
            get
            {
                return Convert.ToDecimal(m_AceHoldings.SimParVal) * TheoreticalPrice;
            }
        }
        public decimal TheoreticalValue
        {
            get
            {
                if (DerivativesChainForUnderlyingAsset.Count > 0)
                {
                    return DerivativesChainForUnderlyingAsset.Sum(x => x.TheoreticalValue);
                }
                else
                    return Position * TheoreticalPrice;
            }
        }
        public virtual decimal Delta {get; set; }
        public virtual decimal Gamma {get; set; }
        public virtual decimal Vega { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name)); }
        public virtual void CalculateMargin()
        {
            // Accumulator with 1000 zero slots; any member with more scenarios than that would
            // index past the end and throw.
            List<decimal> sumScenarios = new List<decimal>(1000);
            for (int i = 0; i < 1000; i++)
                sumScenarios.Add(0);
            decimal marginWorstCase;
            decimal bruttoMargin;
            int max_size = 0;
            // Serializes with any other code that locks the same SyncRoot while the chain is
            // enumerated and the totals are computed.
            lock (((System.Collections.ICollection)DerivativesChainForUnderlyingAsset).SyncRoot)
            {
                foreach (SecRecord sr in DerivativesChainForUnderlyingAsset)
                {
                    // The base Scenarios returns null for anything other than an option or future,
                    // so every member must be one of those for Count to succeed.
                    var scens = sr.Scenarios;
                    // max_size ends up holding the count of the last member enumerated, and that
                    // count sets the trim length below.
                    max_size = scens.Count;
                    for (var i = 0; i < scens.Count; i++)
                    {
                        // Per-unit scenario values are weighted by position: positions 2 and -1
                        // with values 5 and 3 give 2×5 − 1×3 = 7 in slot i.
                        sumScenarios[i] += sr.Position * scens[i];
                    }
                    sr.OnPropertyChanged(string.Empty);
                }
                // The chain must be non-empty here, because an empty trimmed list makes Min below
                // throw InvalidOperationException.
                sumScenarios = new List<decimal>(sumScenarios.Take(max_size));
                // Margin is the larger of a negative market value's size and the worst negative
                // scenario's size: MarketValue -50 and worst scenario -80 give 80, and a positive
                // value with no negative scenario gives 0.
                bruttoMargin = Math.Min(0, MarketValue);
                marginWorstCase = sumScenarios.Min() < 0 ? sumScenarios.Min() : 0;
                Margin = Math.Max(Math.Abs(bruttoMargin), Math.Abs(marginWorstCase));
            }
            // Raised after the lock is released, so listeners refresh every bound property of the
            // aggregate.
            OnPropertyChanged(string.Empty);
        }
        /// <summary>
        /// Written only by CalculateMargin; it keeps its last value until that runs again.
        /// </summary>
        public decimal Margin {get; set; }
        public decimal WorstMargin
        {
            get
            {
                // Only short derivative positions carry this margin; long or flat positions return
                // 0.
                if (ItemType == ItemType.Option || ItemType == ItemType.Future)
                {
                    if (Position >= 0)
                        return 0;
                    // Largest per-unit scenario times the short size: max 4 with position -3 gives
                    // |4 × -3| = 12.
                    return  Math.Abs(Scenarios.Max() * Position);
                }
                return 0;
            }
        }
        public virtual List<decimal> Scenarios
        {
            get
            {
                if (ItemType == Aoc.Core.ItemType.Option || ItemType == Aoc.Core.ItemType.Future)
                {
                    // One entry per margin field in CommonFields.m_MarginFields order, so slot i
                    // means the same scenario for every chain member that CalculateMargin adds up.
                    List<decimal> list = new List<decimal>(CommonFields.m_MarginFields.Count);
                    for (int i = 0; i < CommonFields.m_MarginFields.Count; i++)
                    {
                        double val = PortfolioDataGridViewBase.GetDouble(m_AceHoldings.Item, CommonFields.m_MarginFields[i].Symbol, null);
                        list.Add(Convert.ToDecimal(val));
                    }
                    return list;
                }
                else
                    return null;
            }
        }
        public DateTime ExpirationDate
        {
            get
            {
                // The unboxing cast throws if the data is null or is not a DateTime.
                return (DateTime)CoreClient.Instance.GetData(m_AceHoldings.Item, CommonFields.m_ExpirationField, null);
            }
        }
    }
}
