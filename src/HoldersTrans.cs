/*
 * Registers a single-item page of interested-party transactions. Its constructor passes
 * LeketHolderPageNew, the same page value LeketHolder passes, so the two differ only in their
 * attributes.
 */
using System.Web;
using System.Windows.Forms;
using Aoc.Core;
using AceBase = Solvelin.Ace.UI.AcePageBase;
using fastJSON;

namespace Solvelin.Ace.UI
{
    [MziControl("תנועות בעלי עניין"
          , "תנועות בעלי עניין בחברה"
          , "__LeketHolder.png"
          , MziControlUsage.Public
          , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class HoldersTrans : HtmlDetailsBase
    {
        public HoldersTrans() : base(ApplicationOptions.LeketHolderPageNew) { }
    }
}
