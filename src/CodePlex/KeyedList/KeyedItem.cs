/*
 * Two ways to get a key from an item: a delegate or an interface.
 */
namespace CodePlex.KeyedList
{
    public delegate TKey GetKeyForItemDelegate<TKey, TItem>(TItem item);

    public interface IKeyedItem<TKey>
    {
        TKey Key { get; }
    }
}
