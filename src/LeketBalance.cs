/*
 * Shows a single item's financial-statements page through HtmlDetailsBase and intercepts one
 * button. Clicking that button opens FinancialReportControl for the active item; every other
 * button goes to the base handler.
 */
using System.Web;
using System.Windows.Forms;
using Aoc.Core;
using AceBase = Solvelin.Ace.UI.AcePageBase;
using fastJSON;

namespace Solvelin.Ace.UI
{
    [MziControl("לקט דוחות כספים  "
          , "הצגת דוחות כספים לנייר והחברה "
          , "__LeketBalance.png"
          , MziControlUsage.Public
          , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class LeketBalance : HtmlDetailsBase
    {
        public LeketBalance() : base(ApplicationOptions.LeketBalancePageNew) { }

        protected override void OnButtonClick(string text)
        {

            // The comparison is an exact string match against the button text. If the page's label
            // changes even slightly, the click falls through to base.OnButtonClick instead of
            // opening the report.
            if (text == "פתח דוחות כספיים מלאים")
            {
                OpenSingleControl("Solvelin.Ace.UI.FinancialReportControl", GetActiveItem());
                return;
            }
            base.OnButtonClick(text);
        }

    }
}
