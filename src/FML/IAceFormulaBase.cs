/*
 * Read-only view of a formula's text, its editable and internal flags, and its dependency on
 * another item.
 */
namespace FML
{
    public interface IAceFormulaBase
    {
        bool IsDependOnMain { get; }
        //General properties
        int DependOnItemAtIndex { get; }
        bool IsEditable { get; }
        bool IsInternal { get; }
        string Text { get; }
    }
}
