namespace Mimera.GALSATIX.Chart.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    /// <summary>
    /// Class NotifyListCollection.
    /// </summary>
    /// <typeparam name="T">Data Type</typeparam>
    internal class NotifyListCollection<T> : IList<T>
    {
        /// <summary>
        /// The _inner list
        /// </summary>
        private readonly IList<T> innerList;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyListCollection{T}" /> class.
        /// </summary>
        public NotifyListCollection()
        {
            // This collection takes no lock; unlike the thread safe collections, callers must
            // synchronize access themselves.
            this.innerList = new List<T>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyListCollection{T}" /> class.
        /// </summary>
        /// <param name="capacity">The capacity.</param>
        public NotifyListCollection(int capacity)
        {
            this.innerList = new List<T>(capacity);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyListCollection{T}" /> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public NotifyListCollection(IEnumerable<T> collection)
        {
            this.innerList = new List<T>(collection);
        }

        /// <summary>
        /// Occurs when [data collection changed].
        /// </summary>
        private event EventHandler<NotifyListChangeEventArgs> DataCollectionChanged;

        #region IList<T> Members

        /// <summary>
        /// Occurs when [collection changed].
        /// </summary>
        public event EventHandler<NotifyListChangeEventArgs> CollectionChanged
        {
            add
            {
                this.DataCollectionChanged += value;
            }

            remove
            {
                this.DataCollectionChanged -= value;
            }
        }

        /// <summary>
        /// Called when [collection changed].
        /// </summary>
        /// <param name="e">The <see cref="NotifyListChangeEventArgs" /> instance containing the event data.</param>
        private void OnCollectionChanged(NotifyListChangeEventArgs e)
        {
            // The handler reference is read twice, so an unsubscribe from another thread between
            // the check and the call can leave it null.
            if (this.DataCollectionChanged != null)
            {
                this.DataCollectionChanged(this, e);
            }
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="T:System.Collections.Generic.IList`1" />.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.IList`1" />.</param>
        /// <returns>The index of <paramref name="item" /> if found in the IList;
        /// otherwise, -1.
        /// </returns>
        public int IndexOf(T item)
        {
            return this.innerList.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the <see cref="T:System.Collections.Generic.IList`1" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="item" /> should be inserted.</param>
        /// <param name="item">The object to insert into the IList.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">index is not a valid index in the <see cref="T:System.Collections.Generic.IList`1" />. </exception>
        /// <exception cref="T:System.NotSupportedException">The IList is read-only. </exception>
        public void Insert(int index, T item)
        {
            this.innerList.Insert(index, item);
            // Insert reports Add without the index or item, so listeners cannot tell an insert
            // from an append.
            this.OnCollectionChanged(new NotifyListChangeEventArgs(CollectionChangeActivity.Add));
        }

        /// <summary>
        /// Removes the <see cref="T:System.Collections.Generic.IList`1" /> item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">index is not a valid index in the <see cref="T:System.Collections.Generic.IList`1" />. </exception>
        /// <exception cref="T:System.NotSupportedException">The IList is read-only. </exception>
        public void RemoveAt(int index)
        {
            this.innerList.RemoveAt(index);
            this.OnCollectionChanged(new NotifyListChangeEventArgs(CollectionChangeActivity.Remove));
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>T.</returns>
        public T this[int index]
        {
            get
            {
                return this.innerList[index];
            }

            set
            {
                // Replacing an element raises no change event, so listeners are not told of it.
                this.innerList[index] = value;
            }
        }

        /// <summary>
        /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <param name="item">The object to add to the ICollection.</param>
        /// <exception cref="T:System.NotSupportedException">The ICollection is read-only. </exception>
        public void Add(T item)
        {
            this.innerList.Add(item);
            this.OnCollectionChanged(new NotifyListChangeEventArgs(CollectionChangeActivity.Add));
        }

        /// <summary>
        /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">The ICollection is read-only. </exception>
        public void Clear()
        {
            this.innerList.Clear();
            this.OnCollectionChanged(new NotifyListChangeEventArgs(CollectionChangeActivity.RemoveAll));
        }

        /// <summary>
        /// Determines whether this instance contains the object.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if [contains] [the specified item]; otherwise, <c>false</c>.</returns>
        public bool Contains(T item)
        {
            return this.innerList.Contains(item);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <exception cref="T:System.ArgumentNullException">array is null. </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">arrayIndex is less than 0. </exception>
        /// <exception cref="T:System.ArgumentException">array is multidimensional.-or- arrayIndex is equal to or greater than the length of array.-or-The number of elements in the source ICollection&lt;T&gt; is greater than the available space from arrayIndex to the end of the destination array.-or-Type T cannot be cast automatically to the type of the destination array.</exception>
        public void CopyTo(T[] array, int arrayIndex)
        {
            this.innerList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <returns>
        /// The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </returns>
        public int Count
        {
            get
            {
                return this.innerList.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        [SuppressMessage("Microsoft.Design", "CA1033: Interface methods should be callable by child types", Justification = "Don't want to test read-only based on this property check")]
        bool ICollection<T>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if [remove] [the specified item]; otherwise, <c>false</c>.</returns>
        public bool Remove(T item)
        {
            // The Remove event is raised even when the item was not found and success is false.
            var success = this.innerList.Remove(item);
            this.OnCollectionChanged(new NotifyListChangeEventArgs(CollectionChangeActivity.Remove));
            return success;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collections.Generic.IEnumerator`1 that can be used to iterate through the collection.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return this.innerList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region predicted calls
        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        public void CopyTo(T[] array)
        {
            this.innerList.CopyTo(array, 0);
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        /// <returns>List{T}.</returns>
        public List<T> Copy()
        {
            // Copy returns a new list, so later changes to this collection do not show in the
            // copy.
            var array = new T[this.innerList.Count];
            this.innerList.CopyTo(array, 0);
            return array.ToList();
        }

        /// <summary>
        /// Removes the specified items.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns>Always <c>true</c> once the items are removed from the list collection.</returns>
        public bool Remove(IList<T> items)
        {
            // Each item removes only its first match; items not present are skipped silently and
            // one Remove event is raised for the batch.
            foreach (var selectedItem in items)
            {
                this.innerList.Remove(selectedItem);
            }

            this.OnCollectionChanged(new NotifyListChangeEventArgs(CollectionChangeActivity.Remove));
            return true;
        }

        /// <summary>
        /// Adds the range.
        /// </summary>
        /// <param name="items">The items.</param>
        public void AddRange(IList<T> items)
        {
            // One AddRange event is raised for the whole batch, even when items is empty.
            foreach (var selectedItem in items)
            {
                this.innerList.Add(selectedItem);
            }

            this.OnCollectionChanged(new NotifyListChangeEventArgs(CollectionChangeActivity.AddRange));
        }

        #endregion
    }
}
