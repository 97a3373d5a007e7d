namespace Mimera.GALSATIX.Chart.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Thread safe list collection class
    /// </summary>
    /// <typeparam name="T">Data Type</typeparam>
    public class ThreadSafeListCollection<T> : IList<T>, IDisposable
    {
        /// <summary>
        /// The _inner list
        /// </summary>
        private readonly IList<T> innerList;

        /// <summary>
        /// if set to <c>true</c> [disposed].
        /// </summary>
        private bool disposed;

        /// <summary>
        /// The _lock
        /// </summary>
        private ReaderWriterLockSlim innerDataLock;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeListCollection{T}" /> class.
        /// </summary>
        public ThreadSafeListCollection()
        {
            this.innerList = new List<T>();
            // This lock does not allow recursion, so an event handler or enumerator that re-enters
            // on the same thread throws.
            this.innerDataLock = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeListCollection{T}" /> class.
        /// </summary>
        /// <param name="capacity">The capacity.</param>
        public ThreadSafeListCollection(int capacity)
        {
            this.innerList = new List<T>(capacity);
            this.innerDataLock = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeListCollection{T}" /> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public ThreadSafeListCollection(IEnumerable<T> collection)
        {
            this.innerList = new List<T>(collection);
            this.innerDataLock = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// Occurs when [collection changed].
        /// </summary>
        private event ThreadSafeCollectionChanged<T> ListCollectionChanged;

        #region Thread safe accsess members
        /// <summary>
        /// Occurs when [collection changed].
        /// </summary>
        public event ThreadSafeCollectionChanged<T> CollectionChanged
        {
            add
            {
                this.ListCollectionChanged += value;
            }

            remove
            {
                this.ListCollectionChanged -= value;
            }
        }

        /// <summary>
        /// Called when [collection changed].
        /// </summary>
        /// <param name="e">The <see cref="ThreadSafeCollectionChangedEventArgs{T}" /> instance containing the event data.</param>
        private void OnCollectionChanged(ThreadSafeCollectionChangedEventArgs<T> e)
        {
            // Events are raised after the lock is released, so handlers run outside the lock and
            // may call back into the list.
            if (this.ListCollectionChanged != null)
            {
                this.ListCollectionChanged(this, e);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        protected virtual bool IsReadOnly
        {
            get
            {
                // Goes through the explicit interface member, which always returns false.
                return ((ICollection<T>)this).IsReadOnly;
            }
        }

        #endregion

        #region IList<T> Members

        /// <summary>
        /// Determines the index of a specific item in the <see cref="T:System.Collections.Generic.IList`1" />.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.IList`1" />.</param>
        /// <returns>The index of <paramref name="item" /> if found in the IList;
        /// otherwise, -1.
        /// </returns>
        public int IndexOf(T item)
        {
            this.innerDataLock.EnterReadLock();
            try
            {
                return this.innerList.IndexOf(item);
            }
            finally
            {
                this.innerDataLock.ExitReadLock();
            }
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
            this.innerDataLock.EnterWriteLock();
            try
            {
                this.innerList.Insert(index, item);
            }
            finally
            {
                this.innerDataLock.ExitWriteLock();
            }

            // Insert reports the item but not its index, the same as Add.
            this.OnCollectionChanged(new ThreadSafeCollectionChangedEventArgs<T>(item, CollectionChangeActivity.Add));
        }

        /// <summary>
        /// Removes the <see cref="T:System.Collections.Generic.IList`1" /> item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        /// <exception cref="T:System.ArgumentOutOfRangeException">index is not a valid index in the <see cref="T:System.Collections.Generic.IList`1" />. </exception>
        /// <exception cref="T:System.NotSupportedException">The IList is read-only. </exception>
        public void RemoveAt(int index)
        {
            T oldListItem;
            this.innerDataLock.EnterWriteLock();
            try
            {
                // The item is read under the same write lock as the removal so the event carries
                // the removed value; an invalid index throws before any event.
                oldListItem = this.innerList[index];
                this.innerList.RemoveAt(index);
            }
            finally
            {
                this.innerDataLock.ExitWriteLock();
            }

            this.OnCollectionChanged(new ThreadSafeCollectionChangedEventArgs<T>(oldListItem, CollectionChangeActivity.Remove));
        }
        #endregion

        #region thread safe methods
        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>T.</returns>
        public T this[int index]
        {
            get
            {
                this.innerDataLock.EnterReadLock();
                try
                {
                    return this.innerList[index];
                }
                finally
                {
                    this.innerDataLock.ExitReadLock();
                }
            }

            set
            {
                this.innerDataLock.EnterWriteLock();
                try
                {
                    // Replacing an element raises no change event.
                    this.innerList[index] = value;
                }
                finally
                {
                    this.innerDataLock.ExitWriteLock();
                }
            }
        }
        #endregion

        #region ICollection<T> Members
        /// <summary>
        /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <param name="item">The object to add to the ICollection.</param>
        /// <exception cref="T:System.NotSupportedException">The ICollection is read-only. </exception>
        public void Add(T item)
        {
            this.innerDataLock.EnterWriteLock();
            try
            {
                this.innerList.Add(item);
            }
            finally
            {
                this.innerDataLock.ExitWriteLock();
            }

            this.OnCollectionChanged(new ThreadSafeCollectionChangedEventArgs<T>(item, CollectionChangeActivity.Add));
        }

        /// <summary>
        /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">The ICollection is read-only. </exception>
        public void Clear()
        {
            this.innerDataLock.EnterWriteLock();
            try
            {
                this.innerList.Clear();
            }
            finally
            {
                this.innerDataLock.ExitWriteLock();
            }

            this.OnCollectionChanged(new ThreadSafeCollectionChangedEventArgs<T>(CollectionChangeActivity.RemoveAll));
        }

        /// <summary>
        /// Determines whether this instance contains the object.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if [contains] [the specified item]; otherwise, <c>false</c>.</returns>
        public bool Contains(T item)
        {
            this.innerDataLock.EnterReadLock();
            try
            {
                return this.innerList.Contains(item);
            }
            finally
            {
                this.innerDataLock.ExitReadLock();
            }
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
            this.innerDataLock.EnterReadLock();
            try
            {
                this.innerList.CopyTo(array, arrayIndex);
            }
            finally
            {
                this.innerDataLock.ExitReadLock();
            }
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
                // Count is read without the lock, so it may be stale relative to a concurrent
                // write.
                return this.innerList.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        [SuppressMessage("Microsoft.Design", "CA1033: Interface methods should be callable by child types", Justification = "Dont want to test readonly based on this property check")]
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
            bool success;
            this.innerDataLock.EnterWriteLock();
            try
            {
               success = this.innerList.Remove(item);
            }
            finally
            {
                this.innerDataLock.ExitWriteLock();
            }

            // The Remove event is raised even when the item was absent and success is false.
            this.OnCollectionChanged(new ThreadSafeCollectionChangedEventArgs<T>(item, CollectionChangeActivity.Remove));
            return success;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collections.Generic.IEnumerator`1 that can be used to iterate through the collection.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The enumerator shares this lock; it must be disposed or the lock it holds is never
            // released.
            return new ThreadSafeEnumerator<T>(this.innerList.GetEnumerator(), this.innerDataLock);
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

        #region pridected calls
        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        public void CopyTo(T[] array)
        {
            this.innerDataLock.EnterReadLock();
            try
            {
                this.innerList.CopyTo(array, 0);
            }
            finally
            {
                this.innerDataLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        /// <returns>List{T}.</returns>
        public List<T> Copy()
        {
            this.innerDataLock.EnterReadLock();
            try
            {
                // The array is sized and filled under one read lock, so Count cannot change
                // between the two steps.
                var array = new T[this.innerList.Count];
                this.innerList.CopyTo(array, 0);
                return array.ToList();
            }
            finally
            {
                this.innerDataLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Adds the range.
        /// </summary>
        /// <param name="items">The items.</param>
        public void AddRange(IList<T> items)
        {
            this.innerDataLock.EnterWriteLock();
            try
            {
                // The null check is inside the write lock so the finally still releases it when
                // the exception is thrown.
                if (items == null)
                {
                    throw new ArgumentNullException("items");
                }

                foreach (var item in items)
                {
                    this.innerList.Add(item);
                }
            }
            finally
            {
                this.innerDataLock.ExitWriteLock();
            }

            // One AddRange event without items is raised for the batch, even when items is empty.
            this.OnCollectionChanged(new ThreadSafeCollectionChangedEventArgs<T>(CollectionChangeActivity.AddRange));
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overrideable display method.
        /// </summary>
        /// <param name="disposing">true when Dispose called by the owner</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                   if (this.innerDataLock != null)
                   {
                       // The lock is disposed before the list is cleared, so the clear itself is
                       // not guarded.
                       this.innerDataLock.Dispose();
                   }

                    if (this.innerList != null)
                    {
                        this.innerList.Clear();
                    }
                }

                // Release unmanaged resources here
                this.innerDataLock = null;

                // Mark that we've disposed everything we need to
                this.disposed = true;
            }
        }
        #endregion
    }
}
