/*
 * Ticker settings for statistics visibility, scroll direction, speed and when scrolling pauses;
 * most members carry Hebrew labels through EnumDisplayName.
 */
namespace Solvelin.Ace.UI
{
    public enum ShowStatisticType
    {
        Hide,
        Show,
        /// <summary>
        /// Default sits beside Hide and Show and leaves the choice to whatever reads this setting.
        /// </summary>
        Default
    }

    public enum TickerDirection
    {
        [EnumDisplayName("שמאלה")]
        Left,
        [EnumDisplayName("ימינה")]
        Right,
        [EnumDisplayName("למעלה")]
        Up,
        [EnumDisplayName("למטה")]
        Down,
        [EnumDisplayName("אוטומטי")]
        Auto
    }

    public enum TickerSpeed
    {
        [EnumDisplayName("אטי")]
        Slow,
        [EnumDisplayName("רגיל")]
        Normal,
        [EnumDisplayName("מהיר")]
        Fast
    }

    public enum TickerSuspendMode
    {
        [EnumDisplayName("ללא")]
        None,
        [EnumDisplayName("בקליק")]
        MouseDown,
        [EnumDisplayName("כשהסמן מעל הפסנוע")]
        Hover
    }
}
