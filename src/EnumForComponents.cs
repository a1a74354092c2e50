/*
 * Defines the choices for chart data cycles, chart periods, grid grouping and rate types, each
 * UI-facing value carrying a localized description or display name.
 */
namespace Solvelin.Ace.UI
{
    /// <summary>
    /// Values run from TICK through YEAR by cycle length, with Custom last for a user-defined
    /// cycle.
    /// </summary>
    public enum ChartDataCycle
    {
        [GlobalizedDescription("טיק")]
        TICK,
        [GlobalizedDescription("דקה")]
        MINUTE,
        /// <summary>
        /// The leading U+200F right-to-left mark keeps a label that starts with a digit in
        /// right-to-left order when shown.
        /// </summary>
        [GlobalizedDescription("\u200F5 דקות")]
        MINUTE5,
        [GlobalizedDescription("\u200F10 דקות")]
        MINUTE10,
        [GlobalizedDescription("\u200F15 דקות")]
        MINUTE15,
        [GlobalizedDescription("\u200F30 דקות")]
        MINUTE30,
        [GlobalizedDescription("שעה")]
        HOUR,
        [GlobalizedDescription("יום")]
        DAY,
        [GlobalizedDescription("שבוע")]
        WEEK,
        [GlobalizedDescription("שבועיים")]
        WEEK2,
        [GlobalizedDescription("חודש")]
        MONTH,
        [GlobalizedDescription("\u200F3 חודשים")]
        MONTH3,
        [GlobalizedDescription("חצי שנה")]
        MONTH6,
        [GlobalizedDescription("שנה")]
        YEAR,
        [GlobalizedDescription("אישי")]
        Custom
    }

    /// <summary>
    /// Auto is last, so the default value of this enum is Hour rather than Auto.
    /// </summary>
    public enum ChartPeriodOption
    {
        [GlobalizedDescription("שעה")]
        Hour,
        [GlobalizedDescription("שעתיים")]
        Hour2,
        [GlobalizedDescription("\u200F4 שעות")]
        Hour4,
        [GlobalizedDescription("מתחילת יום")]
        StartDayToNow,
        [GlobalizedDescription("יום")]
        StartDayToTradeEnd,
        [GlobalizedDescription("\u200F3 ימים")]
        Days3,
        [GlobalizedDescription("\u200F5 ימים")]
        Days5,
        [GlobalizedDescription("\u200Fחודש")]
        Month,
        [GlobalizedDescription("\u200F3 חודשים")]
        Month3,
        [GlobalizedDescription("חצי שנה")]
        Month6,
        [GlobalizedDescription("מתחילת שנה")]
        YearStart,
        [GlobalizedDescription("שנה")]
        Year,
        [GlobalizedDescription("רב שנתי")]
        AllYear,
        [GlobalizedDescription("אוטומטי")]
        Auto
    }

    /// <summary>
    /// Explicit values 0 to 2 pair each grouping mode with an image resource and a display name.
    /// </summary>
    public enum GridGrouping
    {
        [AceObjectImage("Solvelin.Ace.UI.Resources.noBranch.png;Ixnelix")]
        [EnumDisplayName("ללא ענפים")]
        None = 0,
        [AceObjectImage("Solvelin.Ace.UI.Resources.noTopBranch.png;Ixnelix")]
        [EnumDisplayName("תתי ענפים בלבד")]
        NoTopLevel = 1,
        [AceObjectImage("Solvelin.Ace.UI.Resources.branch.png;Ixnelix")]
        [EnumDisplayName("הצג ענפים")]
        All = 2
    }

    /// <summary>
    /// No attributes, so these values carry no display text; Close is 0 and the default.
    /// </summary>
    public enum RateType
    {
        Close,
        Open,
        High,
        Low
    }
}
