using System;
using System.Reflection;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Threading;
using Solvelin.Ace.UI;

namespace CodePlex.KeyedList
{

    /// <summary>
    /// The key class provide an internal structure for an 2X-tuple identifed as IKeyedItem 
    /// </summary>
    /// <typeparam name="T1">Key type of the first dimension.</typeparam>
    /// <typeparam name="T2">Key type of the second dimension.</typeparam>
    public struct Key<T1, T2> : IEquatable<Key<T1, T2>>
    {

        /// <summary>
        /// Represents the default comparer instance for the specific constructed generic
        /// type.
        /// </summary>
        private static KeyEqualityComparer<T1, T2> _comparer = new KeyEqualityComparer<T1, T2>();

        /// <summary>
        /// Represents the first dimension of the key.
        /// </summary>
        private T1 _keyValue1;

        /// <summary>
        /// Represents the second dimension of the key.
        /// </summary>
        private T2 _keyValue2;

        /// <summary>
        /// Gets the default comparer.
        /// </summary>
        /// <value>The comparer.</value>
        public static KeyEqualityComparer<T1, T2> Comparer
        {
            get
            {
                return _comparer;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="Key&lt;T1, T2&gt;"/> struct.
        /// </summary>
        /// <param name="keyValue1">The key value1.</param>
        /// <param name="keyValue2">The key value2.</param>
        public Key(T1 keyValue1, T2 keyValue2)
        {
            _keyValue1 = keyValue1;
            _keyValue2 = keyValue2;
        }

        /// <summary>
        /// Gets the value1.
        /// </summary>
        /// <value>The value1.</value>
        public T1 Value1
        {
            get { return _keyValue1; }
        }

        /// <summary>
        /// Gets the value2.
        /// </summary>
        /// <value>The value2.</value>
        public T2 Value2
        {
            get { return _keyValue2; }
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
        public override int GetHashCode()
        {
            // Hashing and equality both go through the one shared comparer, so a Key and
            // KeyEqualityComparer always agree.
            return _comparer.GetHashCode(this);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="other">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public override bool Equals(object other)
        {
            // A null or a boxed value of another type returns false instead of throwing.
            return other is Key<T1, T2> && _comparer.Equals(this, (Key<T1, T2>)other);
        }

        #region IEquatable<Key<F1,F2>> Members

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="other">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        public bool Equals(Key<T1, T2> other)
        {
            return _comparer.Equals(this, other);
        }

        bool IEquatable<Key<T1, T2>>.Equals(Key<T1, T2> other)
        {
            return _comparer.Equals(this, other);
        }

        #endregion

    }

    /// <summary>
    /// Represents a list of IKeyedItem objects that can be accessed by index, an ICollection of Items (having compareable(generic) only one key 
    /// or an index as a value pointer.)
    /// </summary>
    /// <typeparam name="TKey">The type of the collection key.</typeparam>
    /// <typeparam name="TItem">The type of the collection Items.</typeparam>
    [DebuggerDisplay("Count = {Count}")]
    [Serializable, ComVisible(false)]
    public class KeyedList<TKey, TItem> : KeyedCollection<TKey, TItem>, IList<TItem>, ICollection<TItem>, IEnumerable<TItem>, IEnumerable, INotifyCollectionChanged, INotifyPropertyChanged
        where TItem : SecRecord
    {
        /// <summary>
        /// Represents an exception that occur during the default key delaget initialization.
        /// </summary>
        private static Exception s_initializerKeyDelegateException;

        /// <summary>
        /// Represents the default delegate used to access a key in an item type.
        /// </summary>
        private static GetKeyForItemDelegate<TKey, TItem> s_getKeyForItemDelegate;

        /// <summary>
        /// The key accessor is resolved once per closed generic type. A failure is stored rather
        /// than thrown, and surfaces only when an instance is built without its own delegate.
        /// </summary>
        static KeyedList()
        {
            InitializeKeyForItemDelegate();
        }

        /// <summary>
        /// Gets or sets the delegate used to access the item's key.
        /// </summary>
        private GetKeyForItemDelegate<TKey, TItem> _getKeyForItemDelegate;


        /// <summary>
        /// Throws an exception of the key delegate initialization is corrupted.
        /// </summary>
        private void CheckRepressedKeyDelegateException()
        {
            // Every such constructor rethrows the same stored exception object.
            if (s_initializerKeyDelegateException != null)
            {
                throw s_initializerKeyDelegateException;
            }
        }

        /// <summary>
        /// Initializes the key delegate.
        /// </summary>
        private static void InitializeKeyForItemDelegate()
        {
            // Lookup order: an IKeyedItem<TKey> implementation wins first. Otherwise there must be
            // exactly one public, readable, non-indexed property whose type is exactly TKey and
            // which is marked as a DataObjectField primary key. No such property, or two of them,
            // is a failure.
            try
            {
                Type itemType = typeof(TItem);
                Type keyType = typeof(TKey);

                // first, check if the item implements IKeyedItem<>
                foreach (Type interfaceType in itemType.GetInterfaces())
                {
                    if (interfaceType.Equals(typeof(IKeyedItem<TKey>)))
                    {
                        s_getKeyForItemDelegate = new GetKeyForItemDelegate<TKey, TItem>(delegate(TItem obj)
                        {
                            return ((IKeyedItem<TKey>)obj).Key;
                        }); //
                        return; //success
                    }
                }

                // then looking for a data object key property

                PropertyInfo[] properties = itemType.GetProperties(BindingFlags.Instance | BindingFlags.Public);

                bool primaryKeyFound = false;
                PropertyInfo keyProperty = null;

                foreach (PropertyInfo tempProperty in properties)
                {
                    // ignore irrelevant properties
                    if (!tempProperty.CanRead || tempProperty.GetIndexParameters().Length > 0
                        || keyType != tempProperty.PropertyType)
                    {
                        continue;
                    }

                    // Inherited attributes count as well, because inherit is true.
                    foreach (DataObjectFieldAttribute attribute in tempProperty.GetCustomAttributes(typeof(DataObjectFieldAttribute), true))
                    {
                        if (attribute != null && attribute.PrimaryKey)
                        {
                            if (primaryKeyFound)
                            {
                                string message = SR.Error_TooManyPrimaryKeyProperties(itemType, keyType);
                                s_initializerKeyDelegateException = new ApplicationException(message); //failure
                                return;
                            }

                            primaryKeyFound = true;
                            keyProperty = tempProperty;
                        }
                    }
                }

                if (primaryKeyFound && keyProperty != null)
                {
                    GetKeyForItemDelegate<TKey, TItem> genericDelegate = delegate(TItem obj)
                    {
                        // Every key read goes through reflection. An exception thrown by the
                        // getter arrives wrapped in a TargetInvocationException.
                        return (TKey)keyProperty.GetValue(obj, null);
                    };

                    s_getKeyForItemDelegate = genericDelegate;
                    return; // success
                }
                else
                {
                    // fail
                    string message = SR.Error_ItemNotValidAsKeyedItemByDefault(itemType, keyType);
                    s_initializerKeyDelegateException = new ApplicationException(message);
                }



            }
            catch (Exception exception)
            {
                // fail
                s_initializerKeyDelegateException = exception;
            }
        }

        /// <summary>
        /// Extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>The key for the specified element.</returns>
        protected sealed override TKey GetKeyForItem(TItem item)
        {

            // Sealed, so a different key source has to come through a constructor delegate. The
            // base class calls this on every add, insert and replace.
            return _getKeyForItemDelegate(item);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyedList&lt;TKey, TItem&gt;"/> class.
        /// </summary>
        public KeyedList()
            : this(null, null, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyedList&lt;TKey, TItem&gt;"/> class.
        /// </summary>
        /// <param name="keyForItemDelegate">The key for item delegate used to access an item's key.</param>
        public KeyedList(GetKeyForItemDelegate<TKey, TItem> keyForItemDelegate)
            : this(null, keyForItemDelegate, 0)
        {

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="KeyedList&lt;TKey, TItem&gt;"/> class.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        public KeyedList(IEqualityComparer<TKey> comparer)
            : this(comparer, null, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyedList&lt;TKey, TItem&gt;"/> class.
        /// </summary>
        /// <param name="dictionaryCreationThreshold">The dictionary creation threshold.</param>
        public KeyedList(int dictionaryCreationThreshold)
            : this(null, null, dictionaryCreationThreshold)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyedList&lt;TKey, TItem&gt;"/> class.
        /// </summary>
        /// <param name="comparer">The comparer used to compare keys.</param>
        /// <param name="keyForItemDelegate">The key for item delegate used to access an item's key.</param>
        public KeyedList(IEqualityComparer<TKey> comparer, GetKeyForItemDelegate<TKey, TItem> keyForItemDelegate)
            : this(comparer, keyForItemDelegate, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyedList&lt;TKey, TItem&gt;"/> class.
        /// </summary>
        /// <param name="comparer">The comparer used to compare keys.</param>
        /// <param name="keyForItemDelegate">The key for item delegate used to access an item's key.</param>
        /// <param name="dictionaryCreationThreshold">The dictionary creation threshold.</param>
        public KeyedList(IEqualityComparer<TKey> comparer, GetKeyForItemDelegate<TKey, TItem> keyForItemDelegate,
            int dictionaryCreationThreshold)
            : base(comparer, dictionaryCreationThreshold)
        {
            // A supplied delegate bypasses any failure of the static initialization entirely.
            if (keyForItemDelegate != null)
            {
                _getKeyForItemDelegate = keyForItemDelegate;
            }
            else
            {
                CheckRepressedKeyDelegateException(); // throws an exception if initialization has failed

                _getKeyForItemDelegate = s_getKeyForItemDelegate;
            }
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// True if removal was successful, false otherwise.
        /// </returns>
        public new bool Remove(TItem item)
        {
            // A null item returns false without calling the key accessor. Otherwise removal is by
            // key, so a different instance with the same key removes the stored item.
            return (!object.Equals(item, default(TItem))) && Remove(GetKeyForItem(item));
        }

        #region ICollection<TItem> Members


        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// True if removal was successful, false otherwise.
        /// </returns>
        bool ICollection<TItem>.Remove(TItem item)
        {
            return Remove(item);
        }

        /// <summary>
        /// Check if the value exists in the base class
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// True if the item exists, false otherwise.
        /// </returns>
        public bool Contains(TItem item)
        {
            // As with Remove, this tests the key, not the instance.
            return (!object.Equals(item, default(TItem))) && Contains(GetKeyForItem(item));
        }


        /// <summary>
        /// Check if the value exists in the base class
        /// </summary>
        bool ICollection<TItem>.Contains(TItem item)
        {
            return Contains(item);
        }


        #endregion


        #region IList<TItem> Members

        /// <summary>
        /// base[key] throws KeyNotFoundException when the key is absent; it does not return -1.
        /// </summary>
        public int IndexOf(TKey key)
        {
            return base.IndexOf(base[key]);
        }

        /// <summary>
        /// Gets the item associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the item to get.</param>
        /// <param name="value">The item associated to the specified key.</param>
        /// <returns></returns>
        public bool TryGetValue(TKey key, out TItem value)
        {
            // Takes two lookups, one for the test and one for the read.
            if (base.Contains(key))
            {
                value = base[key];
                return true;
            }
            value = default(TItem);
            return false;
        }

        /// <summary>
        /// Adds a range of items.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public void AddRange(IEnumerable<TItem> collection)
        {
            // A duplicate key throws partway through, and the items added before it stay in the
            // list. Adding raises no CollectionChanged in this class.
            lock (((ICollection)this).SyncRoot)
            {
                foreach (TItem item in collection)
                    Add(item);
            }
        }

        /// <summary>
        /// Hides the base Clear, so a call through a Collection&lt;TItem&gt; reference clears
        /// without notifications.
        /// </summary>
        public new void Clear()
        {
            lock (((ICollection)this).SyncRoot) { base.Clear(); }
            // Raised after the lock is released. Handlers run synchronously on other threads, and
            // one that touched the lock while it was held would block this caller forever.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            // A null property name tells bindings that every property may have changed.
            OnPropertyChanged(null);
        }

        public bool Exists(Predicate<TItem> match)
        {
            // Items is the List<TItem> that Collection<T> creates by default. This and the helpers
            // below scan it linearly without taking the lock.
            return ((List<TItem>)Items).Exists(match);
        }

        public TItem Find(Predicate<TItem> match)
        {
            return ((List<TItem>)Items).Find(match);
        }

        public List<TItem> FindAll(Predicate<TItem> match)
        {
            return ((List<TItem>)Items).FindAll(match);
        }

        public List<TOutput> ConvertAll<TOutput>(Converter<TItem, TOutput> converter)
        {
            return ((List<TItem>)Items).ConvertAll<TOutput>(converter);
        }

        public TItem[] ToArray()
        {
            return ((List<TItem>)Items).ToArray();
        }

        public bool TrueForAll(Predicate<TItem> match)
        {
            return ((List<TItem>)Items).TrueForAll(match);
        }
        #endregion

        #region INotifyCollectionChanged Members

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Each handler runs on its own thread. Dispatcher-owned targets are called through a
        /// synchronous Dispatcher.Invoke, and their exceptions are dropped. ISynchronizeInvoke
        /// targets are called through a blocking Invoke. Any other target, including a static
        /// handler whose Target is null, is called directly on the caller's thread. On those last
        /// two paths an exception stops the remaining handlers.
        /// </summary>
        public void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
                foreach (Delegate handler in CollectionChanged.GetInvocationList())
                {
                    // Creates a delegate for our greate flexbility in the processed items.
                    ThreadStart ts = null;
                    NotifyCollectionChangedEventHandler h = (NotifyCollectionChangedEventHandler)handler;
                    DispatcherObject dispatcherObject = handler.Target as DispatcherObject;
                    ISynchronizeInvoke synchronizeInvoke = handler.Target as ISynchronizeInvoke;

                    if (dispatcherObject != null) dispatcherObject.Dispatcher.Invoke(DispatcherPriority.Normal, ts ?? (ts = delegate
                    {
                        try { h(this, e); }
                        catch (Exception) { }
                    }));
                    else if (synchronizeInvoke != null) synchronizeInvoke.Invoke(handler, new object[] { this, e });
                    else h(this, e);
                }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // Unlike CollectionChanged, this is raised on the caller's thread.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }

    /// <summary>
    /// The default equality comparer for a given key defined by a key class and default comparing set( Items for key simrity check)
    /// </summary>
    /// <typeparam name="T1">Key type of the first dimension.</typeparam>
    /// <typeparam name="T2">Key type of the second dimension.</typeparam>
    public class KeyEqualityComparer<T1, T2> : EqualityComparer<Key<T1, T2>>
    {
        /// <summary>
        /// Default comparers captured once per closed type, so null parts compare equal to each
        /// other without throwing.
        /// </summary>
        private static IEqualityComparer<T1> _comparer1;
        private static IEqualityComparer<T2> _comparer2;

        static KeyEqualityComparer()
        {
            _comparer1 = EqualityComparer<T1>.Default;
            _comparer2 = EqualityComparer<T2>.Default;
        }

        /// <summary>
        /// When overridden in a derived class, returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        /// A hash code for the specified object.
        /// </returns>
        public override int GetHashCode(Key<T1, T2> obj)
        {
            // Example: part hashes 5 and 3 give 5 ^ 3 = 6. Swapped parts of the same type hash
            // alike, and so do two equal parts (both give 0); Equals still tells such keys apart.
            return _comparer1.GetHashCode(obj.Value1) ^ _comparer2.GetHashCode(obj.Value2);
        }


        /// <summary>
        /// When overridden in a derived class, determines whether two objects of type <paramref name="T"/> are equal.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        public override bool Equals(Key<T1, T2> x, Key<T1, T2> y)
        {
            // Both parts must match.
            return _comparer1.Equals(x.Value1, y.Value1) && _comparer2.Equals(x.Value2, y.Value2);
        }
    }

}
