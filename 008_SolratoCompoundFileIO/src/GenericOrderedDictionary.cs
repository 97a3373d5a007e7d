using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.CompoundFile.IO
{
	/// <summary>
	/// A dictionary that keeps its entries in insertion order and can be read and changed by
	/// position as well as by key.
	/// </summary>
	public class GenericOrderedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
	{
		private readonly Dictionary<TKey, TValue> _dictionary;
		private readonly List<TKey> _keys;

		public GenericOrderedDictionary(IEqualityComparer<TKey> comparer)
		{
			_dictionary = new Dictionary<TKey, TValue>(comparer);
			_keys = new List<TKey>();
		}

		public GenericOrderedDictionary(int capacity)
		{
			_dictionary = new Dictionary<TKey, TValue>(capacity);
			_keys = new List<TKey>(capacity);
		}

		public int Count
		{
			get { return _keys.Count; }
		}

		public List<TValue> Values
		{
			get { return _keys.Select(k => _dictionary[k]).ToList(); }
		}

		/// <summary>
		/// Setting a new key appends it; setting an existing key keeps its position.
		/// </summary>
		public TValue this[TKey key]
		{
			get { return _dictionary[key]; }
			set
			{
				if (!_dictionary.ContainsKey(key))
					_keys.Add(key);
				_dictionary[key] = value;
			}
		}

		public TValue this[int index]
		{
			get { return _dictionary[_keys[index]]; }
		}

		public void Add(TKey key, TValue value)
		{
			_dictionary.Add(key, value);
			_keys.Add(key);
		}

		public void Insert(int index, TKey key, TValue value)
		{
			_dictionary.Add(key, value);
			_keys.Insert(index, key);
		}

		public bool ContainsKey(TKey key)
		{
			return _dictionary.ContainsKey(key);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return _dictionary.TryGetValue(key, out value);
		}

		/// <summary>
		/// Position of the key by the dictionary's comparer, or -1.
		/// </summary>
		public int IndexOfKey(TKey key)
		{
			return _keys.FindIndex(k => _dictionary.Comparer.Equals(k, key));
		}

		public bool Remove(TKey key)
		{
			int index = IndexOfKey(key);
			if (index < 0)
				return false;
			RemoveAt(index);
			return true;
		}

		public void RemoveAt(int index)
		{
			_dictionary.Remove(_keys[index]);
			_keys.RemoveAt(index);
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return _keys.Select(k => new KeyValuePair<TKey, TValue>(k, _dictionary[k])).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
