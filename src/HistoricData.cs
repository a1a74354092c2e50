/*
 * Registers a historic-data page for a single item: a HtmlDetailsBase subclass whose constructor
 * only passes HistoricDataPageNew to the base, with attributes giving its caption, icon, group and
 * the ItemChooser tool.
 */
using System.Web;
using System.Windows.Forms;
using Aoc.Core;
using AceBase = Solvelin.Ace.UI.AcePageBase;

namespace Solvelin.Ace.UI
{
    [MziControl("פרטים היסטוריים"
          , "הצגת פרטים היסטוריים לנייר "
          , "__History.png"
          , MziControlUsage.Public
          , "מידע לנייר בודד")]
    [NeededTool("Solvelin.Ace.UI.ItemChooser")]
    [System.ComponentModel.TypeConverter(typeof(MziControlTypeConverter))]
    [AceBridge(AceBridgeType.ExternalOnly)]
    public class HistoricData : HtmlDetailsBase
    {
        public HistoricData() : base(ApplicationOptions.HistoricDataPageNew) { }
    }
}
