/*
 * Scroller orientation, direction and alignment options; each member carries a Hebrew label
 * through EnumDisplayName.
 */
namespace Solvelin.Ace.UI
{
    public enum ScrollerOrientation
    {
        [EnumDisplayName("אופקי")]
        Horizontal,
        [EnumDisplayName("אנכי")]
        Vertical,
    }

    public enum ScrollerDirection
    {
        [EnumDisplayName("שמאלה")]        
        Left,
        [EnumDisplayName("ימינה")]
        Right,
    }

    public enum ScrollerAlignment
    {
        [EnumDisplayName("רגיל")]        
        Normal,
        /// <summary>
        /// Stairs and Parallel are alternatives to Normal; the enum itself applies no layout.
        /// </summary>
        [EnumDisplayName("מדורג")]
        Stairs,
        [EnumDisplayName("מקביל")]
        Parallel,
    }
}
