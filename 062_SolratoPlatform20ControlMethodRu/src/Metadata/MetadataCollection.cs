using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Control.MethodRun.Metadata
{
    /// <summary>
    /// Holds user/instrument defined metadata for one injection.
    /// </summary>
    /// <remarks>
    /// Have put this into its own class to both 1) implement ICollection while keeping the same
    /// name (see MSDN documentation for "collection classes" - it's inherently weird to come up with a
    /// collection type with a custom name: adding ICollection implementation hurt too much and the alternate
    /// class names (InjectionDataMetadataCollection, or something) were too verbose. 2) allow this to be
    /// used for EBR data (where the inherited base class used to be FileWriterThread).
    /// </remarks>
    public class MetadataCollection : ICollection<MetadataItem>, ICloneable
    {
        public Dictionary<string, MetadataItem> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Item names are unique keys, compared ignoring case, so "Conc" and "conc" refer to the
        /// same item.
        /// </summary>
        private Dictionary<string, MetadataItem> _items = new Dictionary<string, MetadataItem>(StringComparer.OrdinalIgnoreCase);
        internal void AddOrReplace(MetadataItem item)
        {
            _items[item.Name] = item;
        }

        internal void AddOrReplace(string name, string text)
        {
            _items[name] = new MetadataItem(name, text);
        }

        internal void AddOrReplace(string name, double number)
        {
            _items[name] = new MetadataItem(name, number);
        }

        internal void AddOrReplaceRange(IEnumerable<MetadataItem> collection)
        {
            foreach (var item in collection)
            {
                _items[item.Name] = item;
            }
        }

        /// <summary>
        /// Existing entries are kept. Only names not already present are added, so the first value
        /// seen for a name wins.
        /// </summary>
        internal void AddNewItemsFromRange(IEnumerable<MetadataItem> collection)
        {
            foreach (var item in collection)
            {
                if (!_items.ContainsKey(item.Name))
                {
                    _items.Add(item.Name, item);
                }
            }
        }

        public bool ContainsKey(String name)
        {
            return _items.ContainsKey(name);
        }

        public bool TryGetValue(string name, out MetadataItem item)
        {
            return _items.TryGetValue(name, out item);
        }

        /// <summary>
        /// Reads and removes the item in one call, so each item can be taken only once.
        /// </summary>
        public bool TryExtractValue(string name, out MetadataItem item)
        {
            if (_items.TryGetValue(name, out item))
            {
                _items.Remove(name);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Items are copied one by one into a new dictionary so that the clone shares neither the
        /// dictionary nor the items. The comparer is set again so lookups still ignore case.
        /// </summary>
        public virtual object Clone()
        {
            var result = (MetadataCollection)MemberwiseClone();
            result._items = new Dictionary<string, MetadataItem>(StringComparer.OrdinalIgnoreCase);
            foreach (MetadataItem item in _items.Values)
            {
                result.AddOrReplace((MetadataItem)item.Clone());
            }
            return result;
        }

        #region ICollection<MetadataItem> implementation
        public void Add(MetadataItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // will throw an ArgumentException if Key == item.Key.
            // This seems more desirable than just calling AddOrReplace, so that errors in the instrument command dysplay as early as possible.
            _items.Add(item.Name, item);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public bool Contains(MetadataItem item)
        {
            // Compares by value across all items, not by name. This is a linear scan.
            return _items.ContainsValue(item);
        }

        public void CopyTo(MetadataItem[] array, int arrayIndex)
        {
            _items.Values.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(MetadataItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // Removes by name only after the same value has been found, so an item with a matching
            // name but a different value is not removed.
            if (_items.ContainsValue(item))
            {
                _items.Remove(item.Name);
                return true;
            }
            return false;
        }

        public IEnumerator<MetadataItem> GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion ICollection<MetadataItem> implementation

        /// <summary>
        /// Used by unit testing, mostly (maybe debugging too).
        /// </summary>
        /// <returns>String with all available information: "Name=Value(^), Name=Value(^)"</returns>
        public override string ToString()
        {
            var returnedString = new StringBuilder();
            var itemsArray = _items.Values.ToArray();
            // Sorted by name so that the output does not depend on insertion order.
            Array.Sort(itemsArray, MetadataItem.CaseInsensitiveCompare);
            foreach (var metadataItem in itemsArray)
            {
                if (returnedString.Length > 0)
                {
                    returnedString.Append(", ");
                }
                returnedString.Append(metadataItem);
            }
            return returnedString.ToString();
        }
    }
}
