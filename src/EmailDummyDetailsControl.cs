/*
 * Registers a permanent details control that works exactly like LTRTDetails but is listed with
 * usage None.
 */
using Aoc.Core;
using Aoc.CoreClient;

namespace Solvelin.Ace.UI
{
    [PermanentControl()]
    [MziControl("פרטים לנייר", "הצגת פרטים לנייר ", "__DetailsIcon.png", MziControlUsage.None, "מידע לנייר בודד")]
    public class EmailDummyDetailsControl : LTRTDetails
    {
        public EmailDummyDetailsControl()
            : base()
        {
        }
    }
}
