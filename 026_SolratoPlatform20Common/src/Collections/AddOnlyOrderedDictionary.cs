using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Collections
{
	/// <summary>
	/// Keys are kept sorted by the comparer, and the linked list holds the pairs in the same order
	/// as KeyList.
	/// </summary>
	public sealed class AddOnlyOrderedDictionary<TKey, TValue>
	{

		public AddOnlyOrderedDictionary() :
			this(Enumerable.Empty<KeyValuePair<TKey, TValue>>())
		{ }

		public AddOnlyOrderedDictionary(IEnumerable<KeyValuePair<TKey, TValue>> values) :
			this(Comparer<TKey>.Default, EqualityComparer<TKey>.Default, values)
		{ }

		/// <summary>
		/// The comparer orders keys and the equality comparer maps them; the two must agree or
		/// lookups and order diverge.
		/// </summary>
		public AddOnlyOrderedDictionary(IComparer<TKey> comparer, IEqualityComparer<TKey> equalityComparer, IEnumerable<KeyValuePair<TKey, TValue>> values)
		{
			Comparer = comparer ?? throw new ArgumentNullException(nameof(comparer));
			KeyList = new List<TKey>();
			LinkedList = new LinkedList<KeyValuePair<TKey, TValue>>();
			KeyToNodeMap = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>(equalityComparer);
			foreach(var val in values)
			{
				Insert(val.Key, val.Value);
			}
		}

		private IComparer<TKey> Comparer { get; }

		private LinkedList<KeyValuePair<TKey, TValue>> LinkedList { get; }

		private List<TKey> KeyList { get; }

		public IEnumerable<TKey> Keys => KeyList;

		public IEnumerable<TValue> Values => LinkedList.Select(n => n.Value);

		/// <summary>
		/// KeyList and the map always hold the same keys, so either count would do.
		/// </summary>
		public int Count => KeyList.Count;

		private Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> KeyToNodeMap { get; }

		public bool Contains(TKey key)
		{
			return KeyToNodeMap.ContainsKey(key);
		}

		public TValue this[TKey key]
		{
			get
			{
				return KeyToNodeMap[key].Value.Value;
			}
		}

		public bool TryGet(TKey key, out TValue value)
		{
			if(KeyToNodeMap.TryGetValue(key, out var kv))
			{
				value = kv.Value.Value;
				return true;
			}
			else
			{
				value = default(TValue);
				return false;
			}
		}

		/// <summary>
		/// Returns the index of the given key or -1 if the key was not inside.
		/// </summary>
		public int GetIndexOfKey(TKey key)
		{
			int index;
			if(!TryGetIndexOrLargerThanIndex(key, out index))
			{
				return -1;
			}
			return index;
		}

		/// <summary>
		/// Returns the index of the given key or of the next larger key if the key was not inside.
		/// The value is not allowed to be greater than the number of keys.
		/// </summary>
		public int GetIndexOfKeyLargerThanOrEqualTo(TKey key)
		{
			int index;
			TryGetIndexOrLargerThanIndex(key, out index);
			return index;
		}

		/// <summary>
		/// Insert new key-value pair.
		/// Returns true if the insert succeeded; in case of a key collision, returns false.
		/// </summary>
		public bool Insert(TKey key, TValue value)
		{
			var newPair = new KeyValuePair<TKey, TValue>(key, value);

			int index;
			if(TryGetIndexOrLargerThanIndex(key, out index))
			{
				// Replaces the stored key as well, since equal-comparing keys may still differ as
				// objects.
				KeyList[index] = key;
				KeyToNodeMap[key].Value = newPair;

				return false;
			}
			else
			{
				if(KeyList.Count == 0)
				{
					//Just add it as the first node
					KeyToNodeMap[key] = LinkedList.AddLast(newPair);
				}
				else if(index == KeyList.Count)
				{
					//Put thte node after the last node as it the key is larger than any key so far.
					KeyToNodeMap[key] = LinkedList.AddAfter(KeyToNodeMap[KeyList[index - 1]], newPair);
				}
				else
				{
					//Put the node before the larger key
					KeyToNodeMap[key] = LinkedList.AddBefore(KeyToNodeMap[KeyList[index]], newPair);
				}

				// The key list is updated last because the branches above read the old neighbours
				// at index and index - 1.
				KeyList.Insert(index, key);

				return true;
			}
		}

		/// <summary>
		/// Returns the first key that is less than the given key.
		/// </summary>
		/// <param name="key">Key which given key is compared.</param>
		/// <param name="keyBefore">The key that is less than the given key.</param>
		/// <returns>True if a key less than the given key was found; false if no key was found.</returns>
		public bool TryGetFirstKeyLessThan(TKey key, out TKey keyBefore)
		{
			// The found or insertion index is one past the last smaller key, so index - 1 is the
			// nearest key below.
			TryGetIndexOrLargerThanIndex(key, out var index);
			return GetKeyIfInside(index - 1, out keyBefore);
		}

		/// <summary>
		/// Returns the first key that is greater than the given key.
		/// </summary>
		/// <param name="key">The key to which given key is compared.</param>
		/// <param name="keyAfter">The key that is greater than the given key.</param>
		/// <returns>True if a key greater than the given key if found; false otherwise.</returns>
		public bool TryGetFirstKeyGreaterThan(TKey key, out TKey keyAfter)
		{
			if(TryGetIndexOrLargerThanIndex(key, out var index))
			{
				//Match found
				return GetKeyIfInside(index + 1, out keyAfter);
			}
			
			//If key not found, TryGetIndexOrLargerThanIndex returns the index of the first larger key (if any)
			return GetKeyIfInside(index, out keyAfter);
		}

		private bool TryGetIndexOrLargerThanIndex(TKey key, out int index)
		{
			index = KeyList.BinarySearch(key, Comparer);
			if(index < 0)
			{
				//Bitwise complement of the index where an item should be inserted if the list is to remain min-sorted
				index = ~index;
				return false;
			}
			return true;
		}

		private bool GetKeyIfInside(int index, out TKey key)
		{
			// A non-short-circuit or is used, but both sides are plain comparisons so the result
			// is the same.
			if(index < 0 | index >= Count)
			{
				key = default(TKey);
				return false;
			}
			key = KeyList[index];
			return true;
		}
	}
}
