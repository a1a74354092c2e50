/*
 * Search criteria over rate and volume, each labelled with a Hebrew description through
 * GlobalizedDescription. The first four members take a high or low over a chosen range. The
 * members after them use fixed spans of three, six and twelve months and from the start of the
 * year. Values are implicit, so inserting a member renumbers every member after it, which matters
 * wherever these numbers are stored.
 */
namespace Solvelin.Ace.UI
{
    public enum SearchStudyOperation
    {
        [GlobalizedDescription("שער גבוה בתחום")]
        RateHigh,
        [GlobalizedDescription("שער נמוך בתחום")]
        RateLow,
        [GlobalizedDescription("מחזור גבוה בתחום")]
        VolHigh,
        [GlobalizedDescription("מחזור נמוך בתחום")]
        VolLow,
        /// <summary>
        /// From here on, rate highs, rate lows, volume highs and volume lows each repeat the same
        /// 3M, 6M, 12M, StartY order.
        /// </summary>
        [GlobalizedDescription("שער גבוה ל-3 חודשים")]
        RateHigh3M,
        [GlobalizedDescription("שער גבוה ל-6 חודשים")]
        RateHigh6M,
        [GlobalizedDescription("שער גבוה ל-12 חודשים")]
        RateHigh12M,
        [GlobalizedDescription("שער גבוה מתחילת שנה")]
        RateHighStartY,
        [GlobalizedDescription("שער נמוך ל-3 חודשים")]
        RateLow3M,
        [GlobalizedDescription("שער נמוך ל-6 חודשים")]        
        RateLow6M,
        [GlobalizedDescription("שער נמוך ל-12 חודשים")]
        RateLow12M,
        [GlobalizedDescription("שער נמוך מתחילת שנה")]
        RateLowStartY,
        /// <summary>
        /// The volume groups mirror the rate groups above, in the same order.
        /// </summary>
        [GlobalizedDescription("מחזור גבוה ל-3 חודשים")]
        VolHigh3M,
        [GlobalizedDescription("מחזור גבוה ל-6 חודשים")]
        VolHigh6M,
        [GlobalizedDescription("מחזור גבוה ל-12 חודשים")]
        VolHigh12M,
        [GlobalizedDescription("מחזור גבוה מתחילת שנה")]
        VolHighStartY,
        [GlobalizedDescription("מחזור נמוך ל-3 חודשים")]
        VolLow3M,
        [GlobalizedDescription("מחזור נמוך ל-6 חודשים")]
        VolLow6M,
        [GlobalizedDescription("מחזור נמוך ל-12 חודשים")]
        VolLow12M,
        [GlobalizedDescription("מחזור נמוך מתחילת שנה")]
        VolLowStartY
    }
}
