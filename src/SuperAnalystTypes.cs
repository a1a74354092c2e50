/*
 * Defines the option sets for the financial analysis views, including adjustment method, currency
 * display, period kind, report kind and number formats. Most UI values carry a display name,
 * description and image resource. It also declares a listener interface for data-provider
 * notifications and a small struct that links a quarter to its index and exchange rates.
 */
using System.ComponentModel;

namespace Solvelin.Ace.UI
{
    public enum AmortMethod
    {
        [EnumDisplayName("נומינלי ש\"ח")]
        [Description("הצגת הנתונים הנומינלים בשקלים")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.amnnis.png;SuperAnalyst")]
        NominalShekel = 0,
        [EnumDisplayName("נומינלי דולר")]
        [Description("הצגת הנתונים הנומינלים בדולרים")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.amndol.png;AceControls")]
        NominalDollar = 1,
        [EnumDisplayName("מתואם למדד")]
        [Description("תאום למדד המחירים ביום המאזן האחרון")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.amcpi.png;AceControls")]
        Cpi = 2,
        [EnumDisplayName("מתואם לדולר")]
        [Description("תאום לדולר לפי שער הדולר ביום המאזן האחרון")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.amdollar.png;AceControls")]
        Dollar = 3,
        /// <summary>
        /// CADDollar has none of the display name, description or image attributes the other values
        /// carry.
        /// </summary>
        CADDollar = 4,
        [EnumDisplayName("מתואם לפי חברה")]
        [Description("תאום כמופיע בדוחות הכספיים של החברה")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.amcomp.png;AceControls")]
        Company = 5,
        [EnumDisplayName("גולמי")]
        [Description("הצגת הנתונים כפי שהוזנו ע\"י נתוני אלפא")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.amgross.png;AceControls")]
        Gross = 6
    }

    public enum DisplayMode
    {
        /// <summary>
        /// Every value has an empty Description, so only the display name and image distinguish
        /// them.
        /// </summary>
        [Description("")]
        [EnumDisplayName("מטבע הדוח")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.mzcoin.png;AceControls")]
        ReportCoin = 0,
        [Description("")]
        [EnumDisplayName("ש\"ח")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.mzshekel.png;AceControls")]
        Shekels = 1,
        [Description("")]
        [EnumDisplayName("דולרים")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.dollar.png;AceControls")]
        Dollars = 2,
        [Description("")]
        [EnumDisplayName("% פנימי")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.mzinter.png;AceControls")]
        InternalPercent = 3,
        [Description("")]
        [EnumDisplayName("% יחסי")]
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.mzrel.png;AceControls")]
        RelativePercent = 4
    }

    public enum DisplayType
    {
        [GlobalizedDescription("טבלה וגרפים")]
        Both = 0,
        [GlobalizedDescription("טבלה בלבד")]
        Text_Only = 1,
        [GlobalizedDescription("גרפים בלבד")]
        Graphics_Only = 2
    }

    public enum FilterDirection
    {
        [Description("מוביל")]
        Maximal = 0,
        [Description("אחרון")]
        Minimal = 1
    }

    /// <summary>
    /// Implicit values run 0 to 14, so inserting a member shifts the numbers of all later ones.
    /// </summary>
    public enum FormatType
    {
        FMT_VAL,
        FMT_VAL1DIGIT,
        FMT_VAL2DIGITS,
        FMT_VAL2DIGITS_N,
        FMT_PERC,
        FMT_PERC1DIGIT,
        FMT_PERC2DIGITS,
        FMT_PERC2DIGITS_N,
        FMT_VAL_SIGN,
        FMT_VAL1DIGIT_SIGN,
        FMT_STR,
        FMT_DATE,
        FMT_DEF_VAL,
        FMT_DEF_PERC,
        FMT_DEF_REL
    }

    public interface ISADataProviderListener
    {
        /// <summary>
        /// One call signals changed data; the other signals that initialization finished.
        /// </summary>
        void SAProviderDataChanged();

        void SAProviderFinishInitialize();
    }

    public enum InternalPercentRefType
    {
        IN_NONE,
        IN_TOT_BALANCE,
        IN_SALE
    }

    public enum PeriodKind
    {
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.mzacc.png;AceControls")]
        [Description("")]
        [EnumDisplayName("מצטבר")]
        Accumulated = 0,
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.mzqtr.png;AceControls")]
        [EnumDisplayName("רבעוני מחולץ")]
        [Description("")]
        CalcQuarter = 1,
        [AceObjectImage("Solvelin.Ace.UI.SuperAnalyst.Resources.mzyear.png;AceControls")]
        [EnumDisplayName("4 רבעונים")]
        [Description("")]
        CalcYearly = 2
    }

    /// <summary>
    /// A mutable value type with public fields, so assignment copies all four values.
    /// </summary>
    public struct QuarterLinkAssets
    {
        public int Quarter;
        public double Cpi;
        public double DollarRate;
        public double CADRate;
    }

    public enum ReportKind
    {
        /// <summary>
        /// Undefined is -1, so the default value of this enum is Regular (0).
        /// </summary>
        Undefined = -1,
        Regular = 0,
        RealEstate = 1,
        Investments = 2,
        Oil = 3,
        Bank = 4,
        Insurance = 5,
        Mutual = 6
    }

    public enum SaGridCollumnViewMode
    {
        /// <summary>
        /// Quarterly = 0 shows all quarters; values 1 to 4 select a single month.
        /// </summary>
        [Description("הכל")]
        Quarterly = 0,
        [Description("מרץ")]
        March = 1,
        [Description("יוני")]
        June = 2,
        [Description("ספטמבר")]
        September = 3,
        [Description("דצמבר")]
        December = 4
    }
}
