/*
 * Declares nine single-item information pages that have no logic of their own. Each is a
 * HtmlDetailsBase subclass whose only code is a constructor that passes one ApplicationOptions
 * page value to the base class. Its attributes supply the catalogue caption, description, icon
 * file, usage, group text, the ItemChooser tool it needs and an external-only bridge type. All
 * nine use the same icon file and group text. They differ only in their captions and in the page
 * value they pass to the base.
 */
using System.Web;
using System.Windows.Forms;
using Aoc.Core;
using AceBase = Solvelin.Ace.UI.AcePageBase;

namespace Solvelin.Ace.UI
{
    /// <summary>
    /// FundComposition and FundCompositionExt carry identical attributes and both pass
    /// FundCompositionPageNew. The two types therefore differ only in their type name, so a change
    /// made to one that should also apply to the other has to be made in both.
    /// </summary>
    [MziControl("הרכב קרן נאמנות"
         , "הרכב קרן נאמנות"
         , "__FundComposition.png"
         , MziControlUsage.Public
         , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class FundComposition : HtmlDetailsBase
    {
        /// <summary>
        /// HtmlDetailsBase receives nothing but this ApplicationOptions value. Every class in this
        /// file follows the same pattern, so a new page of this kind needs only new attributes and
        /// a different page value.
        /// </summary>
        public FundComposition() : base(ApplicationOptions.FundCompositionPageNew) { }
    }

    [MziControl("הרכב קרן נאמנות"
         , "הרכב קרן נאמנות"
         , "__FundComposition.png"
         , MziControlUsage.Public
         , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class FundCompositionExt : HtmlDetailsBase
    {
        public FundCompositionExt() : base(ApplicationOptions.FundCompositionPageNew) { }
    }

    /// <summary>
    /// Unlike the two composition classes above it, this one passes its own page value,
    /// FundGeneralPageNew.
    /// </summary>
    [MziControl("מידע כללי לקרן"
         , "מידע כללי לקרן"
         , "__FundComposition.png"
         , MziControlUsage.Public
         , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class FundGeneral : HtmlDetailsBase
    {
        public FundGeneral() : base(ApplicationOptions.FundGeneralPageNew) { }
    }

    [MziControl("קופות המחזיקות בנייר"
         , "קופות המחזיקות בנייר"
         , "__FundComposition.png"
         , MziControlUsage.Public
         , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class AssetProvidentFunds : HtmlDetailsBase
    {
        /// <summary>
        /// Each class from here down passes a separate page value. The provident-fund pair, the
        /// fund-manager pair, the fund-holder class and the disclosure class therefore do not share
        /// a page the way the two composition classes do.
        /// </summary>
        public AssetProvidentFunds() : base(ApplicationOptions.AssetProvidentFundsPageNew) { }
    }

    [MziControl("מנהלי קופות המחזיקים בנייר"
         , "מנהלי קופות המחזיקים בנייר"
         , "__FundComposition.png"
         , MziControlUsage.Public
         , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class AssetProvidentFundsManagers : HtmlDetailsBase
    {
        public AssetProvidentFundsManagers() : base(ApplicationOptions.AssetProvidentFundsManagersPageNew) { }
    }

    [MziControl("הרכב קופה"
         , "הרכב קופה"
         , "__FundComposition.png"
         , MziControlUsage.Public
         , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class ProvidentFundComposition : HtmlDetailsBase
    {
        public ProvidentFundComposition() : base(ApplicationOptions.ProvidentFundCompositionPageNew) { }
    }

    [MziControl("מנהלי קרנות המחזיקים בנייר"
         , "מנהלי קרנות המחזיקים בנייר"
         , "__FundComposition.png"
         , MziControlUsage.Public
         , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class AssetFundsManagers : HtmlDetailsBase
    {
        public AssetFundsManagers() : base(ApplicationOptions.AssetFundsManagersPageNew) { }
    }

    [MziControl("קרנות המחזיקות בנייר"
         , "קרנות המחזיקות בנייר"
         , "__FundComposition.png"
         , MziControlUsage.Public
         , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class AssetFunds : HtmlDetailsBase
    {
        public AssetFunds() : base(ApplicationOptions.AssetFundsPageNew) { }
    }

    [MziControl("גילוי נאות קרן נאמנות"
         , "גילוי נאות קרן נאמנות"
         , "__FundComposition.png"
         , MziControlUsage.Public
         , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class FundDisclosure : HtmlDetailsBase
    {
        public FundDisclosure() : base(ApplicationOptions.FundDisclosurePageNew) { }
    }
}
