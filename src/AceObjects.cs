/*
 * Provides the saveable base types: objects with a caption that announce changes, and a
 * collection, list and ordered dictionary that can copy themselves. Every Clone here makes the
 * copy with Activator.CreateInstance on the runtime type. A derived class therefore keeps its type
 * in the copy, but it needs a parameterless constructor, public or not. The copies are shallow:
 * elements and values are shared with the source. SaveableDictionary pairs a hash map for lookup
 * with a key list for order, and every change must update both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Solvelin.Ace.UI
{
	/// <summary>An object the framework shows and saves: a caption and a change notification.</summary>
	public interface IMziObject
	{
		string Caption { get; }
		event EventHandler PropertyChanged;
	}

	/// <summary>The Ixnelix name of IMziObject.</summary>
	public interface IIxnelixObject : IMziObject { }

	/// <summary>Base of the saveable value objects (colors, curves, base lines); saved through MziSaver.</summary>
	[Serializable]
	public class MziObjectNoId : IIxnelixObject, ICloneable
	{
		private string m_Caption = string.Empty;

		public virtual string Caption
		{
			get { return m_Caption; }
			// Raises PropertyChanged on every set, even when the value is unchanged.
			set { m_Caption = value; OnPropertyChanged(); }
		}

		/// <summary>
		/// Keeps subscribers out of the serialized data, so a deserialized object starts with no
		/// handlers.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler PropertyChanged;

		protected void OnPropertyChanged()
		{
			if (PropertyChanged != null)
				PropertyChanged(this, EventArgs.Empty);
		}

		public virtual object Clone()
		{
			// Shallow: reference fields, including the PropertyChanged handler list, are shared
			// with the clone.
			return MemberwiseClone();
		}
	}

	/// <summary>The Ixnelix name of MziObjectNoId.</summary>
	[Serializable]
	public class IxnelixObjectNoId : MziObjectNoId { }

	/// <summary>A saveable collection (saved as &lt;Item&gt; elements) whose changes go through the
	/// overridable InsertItem/SetItem/RemoveItem/ClearItems.</summary>
	[Serializable]
	public class AceCollection<T> : Collection<T>
	{
		public virtual AceCollection<T> Clone()
		{
			AceCollection<T> copy = (AceCollection<T>)Activator.CreateInstance(GetType(), true);
			// Add goes through InsertItem, so a derived class's overrides run for each copied
			// element.
			foreach (T item in this)
				copy.Add(item);
			return copy;
		}
	}

	/// <summary>A saveable list.</summary>
	[Serializable]
	public class AceList<T> : List<T>, ICloneable
	{
		public virtual object Clone()
		{
			AceList<T> copy = (AceList<T>)Activator.CreateInstance(GetType(), true);
			copy.AddRange(this);
			return copy;
		}
	}

	/// <summary>A saveable dictionary that keeps its keys in insertion order.</summary>
	[Serializable]
	public class SaveableDictionary<TKey, TValue> : IDictionary, ICloneable
	{
		/// <summary>
		/// Holds the values, while m_Keys holds the same keys in insertion order and drives Count,
		/// enumeration and Clone.
		/// </summary>
		private readonly Dictionary<TKey, TValue> m_Map = new Dictionary<TKey, TValue>();
		private readonly List<TKey> m_Keys = new List<TKey>();

		public int Count { get { return m_Keys.Count; } }
		/// <summary>
		/// Returns a copy, so callers can't reorder or change the stored keys.
		/// </summary>
		public List<TKey> Keys { get { return new List<TKey>(m_Keys); } }
		public bool ContainsKey(TKey key) { return m_Map.ContainsKey(key); }
		public bool TryGetValue(TKey key, out TValue value) { return m_Map.TryGetValue(key, out value); }

		public TValue this[TKey key]
		{
			get { return m_Map[key]; }
			// Appends only a new key, so replacing a value keeps the key in its place: with keys
			// a, b, setting this[a] still enumerates a, b.
			set { if (!m_Map.ContainsKey(key)) m_Keys.Add(key); m_Map[key] = value; }
		}

		public void Add(TKey key, TValue value)
		{
			// Updates the map first, so a duplicate key throws here before the key list is
			// touched, which keeps both in step.
			m_Map.Add(key, value);
			m_Keys.Add(key);
		}

		public bool Remove(TKey key)
		{
			m_Keys.Remove(key);
			return m_Map.Remove(key);
		}

		public void Clear() { m_Map.Clear(); m_Keys.Clear(); }

		public virtual object Clone()
		{
			var copy = (SaveableDictionary<TKey, TValue>)Activator.CreateInstance(GetType(), true);
			foreach (TKey k in m_Keys)
				copy.Add(k, m_Map[k]);
			return copy;
		}

		// IDictionary, for the saver.
		object IDictionary.this[object key] { get { return m_Map[(TKey)key]; } set { this[(TKey)key] = (TValue)value; } }
		/// <summary>
		/// Unlike the public Keys, this is the live list, not a copy.
		/// </summary>
		ICollection IDictionary.Keys { get { return m_Keys; } }
		/// <summary>
		/// Lists the values in key order.
		/// </summary>
		ICollection IDictionary.Values { get { return m_Keys.ConvertAll(k => m_Map[k]); } }
		bool IDictionary.IsReadOnly { get { return false; } }
		bool IDictionary.IsFixedSize { get { return false; } }
		void IDictionary.Add(object key, object value) { Add((TKey)key, (TValue)value); }
		/// <summary>
		/// A key of another type answers false instead of failing the cast.
		/// </summary>
		bool IDictionary.Contains(object key) { return key is TKey && m_Map.ContainsKey((TKey)key); }
		void IDictionary.Remove(object key) { Remove((TKey)key); }
		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			var list = new List<DictionaryEntry>();
			foreach (TKey k in m_Keys) list.Add(new DictionaryEntry(k, m_Map[k]));
			// Enumerates a snapshot taken now, so changing the dictionary while enumerating does
			// not affect it.
			return new EntryEnumerator(list);
		}
		IEnumerator IEnumerable.GetEnumerator() { return ((IDictionary)this).GetEnumerator(); }
		void ICollection.CopyTo(Array array, int index) { foreach (TKey k in m_Keys) array.SetValue(new DictionaryEntry(k, m_Map[k]), index++); }
		object ICollection.SyncRoot { get { return m_Map; } }
		bool ICollection.IsSynchronized { get { return false; } }

		private class EntryEnumerator : IDictionaryEnumerator
		{
			private readonly List<DictionaryEntry> m_List;
			private int m_Pos = -1;
			public EntryEnumerator(List<DictionaryEntry> list) { m_List = list; }
			public DictionaryEntry Entry { get { return m_List[m_Pos]; } }
			public object Key { get { return Entry.Key; } }
			public object Value { get { return Entry.Value; } }
			public object Current { get { return Entry; } }
			/// <summary>
			/// Entry is valid only after MoveNext has returned true, because m_Pos starts at -1.
			/// </summary>
			public bool MoveNext() { return ++m_Pos < m_List.Count; }
			public void Reset() { m_Pos = -1; }
		}
	}

	/// <summary>A set of distinct values.</summary>
	public class Set<T> : HashSet<T> { }
}
