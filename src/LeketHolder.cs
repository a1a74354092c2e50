/*
 * Registers a single-item page of interested-party holdings. Its constructor passes
 * LeketHolderPageNew to HtmlDetailsBase, which is the same page value HoldersTrans uses.
 */
using System.Web;
using System.Windows.Forms;
using Aoc.Core;
using AceBase = Solvelin.Ace.UI.AcePageBase;
using fastJSON;

namespace Solvelin.Ace.UI
{
    [MziControl("לקט אחזקות בעלי עניין"
          , "אחזקות בעלי עניין בנייר"
          , "__LeketHolder.png"
          , MziControlUsage.Public
          , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class LeketHolder : HtmlDetailsBase
    {
        public LeketHolder() : base(ApplicationOptions.LeketHolderPageNew) { }
    }
}
