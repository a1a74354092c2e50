/*
 * Declares the handler signature for events that carry StudyHelperArgs.
 */
namespace Solvelin.Ace
{
    public delegate void StudyHelperEventHandler(object sender, StudyHelperArgs e); 
}
