/*
 * Handler delegates for study events, and the choices of where a newly opened study is placed
 * among areas.
 */
namespace Solvelin.Ace.UI
{
    public delegate void StudyEventHandler(object sender, StudyEventArgs e);
    public delegate void StudyParamEventHandler(object sender, StudyParamEventArgs e);

    public enum StudyOpenMode
    {
        [GlobalizedDescription("פתח אזור חדש")]
        NewArea,
        [GlobalizedDescription("פתח בתוך אזור עיקרי")]
        MainArea,
        /// <summary>
        /// The two AfterMain options differ: one creates a new area, the other inserts into the
        /// area already there.
        /// </summary>
        [GlobalizedDescription("פתח אזור חדש אחרי עיקרי")]
        NewAreaAfterMain,
        [GlobalizedDescription("פתח בתוך האזור אחרי העיקרי")]
        InsertAtAreaAfterMain,
        [GlobalizedDescription("פתח בתוך האזור האחרון")]
        TnsertAtLastArea
    }
}
