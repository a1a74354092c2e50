/*
 * Lists financial report sections with display names, using -1 for an undefined section.
 */
using System.Xml.Serialization;

using Aoc;
using Solvelin.Ace;
using Solvelin.Ace.UI.SuperAnalyst;
using System.Windows.Forms;

namespace Solvelin.Ace.UI
{
    public enum ReportSection
    {
        /// <summary>
        /// Undefined is -1, so default(ReportSection) is Balance (0), not Undefined.
        /// </summary>
        [EnumDisplayName("לא מוגדר")]
        Undefined = -1,
        [EnumDisplayName("מאזן")]
        Balance = 0,
        [EnumDisplayName("רוה\"ס")]
        ProfitAndLoss = 1,
        [EnumDisplayName("תזרים")]
        Cashflow = 2,
        [EnumDisplayName("הון")]
        Capital = 3,
        [EnumDisplayName("תמצית")]
        Summary = 4,
        [EnumDisplayName("יחסים")]
        Ratios = 5
    }
}
