namespace Mimera.GALSATIX.Chart.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Generic Thread safe dyctionary collection
    /// </summary>
    /// <typeparam name="TKey">Key</typeparam>
    /// <typeparam name="TValue">Value</typeparam>
    public class ThreadSafeDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IDisposable
    {
        /// <summary>
        /// The _inner dictionary
        /// </summary>
        private readonly Dictionary<TKey, TValue> innerDictionary;

        /// <summary>
        /// if set to <c>true</c> [disposed].
        /// </summary>
        private bool disposed;

        /// <summary>
        /// The _inner lock
        /// </summary>
        private ReaderWriterLockSlim innerDataLock;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeDictionary{TKey,TValue}" /> class.
        /// </summary>
        public ThreadSafeDictionary()
        {
            this.innerDictionary = new Dictionary<TKey, TValue>();
            // Only this constructor allows recursive locking; instances from the other
            // constructors throw if a thread re-enters the lock, for example from enumeration.
            this.innerDataLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeDictionary{TKey,TValue}" /> class.
        /// </summary>
        /// <param name="capacity">The capacity.</param>
        public ThreadSafeDictionary(int capacity)
        {
            this.innerDictionary = new Dictionary<TKey, TValue>(capacity);
            // No recursion is allowed here, so a handler or enumerator that takes the lock again
            // on the same thread throws.
            this.innerDataLock = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeDictionary{TKey,TValue}" /> class.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="comparer">The comparer.</param>
        public ThreadSafeDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer)
        {
            this.innerDictionary = new Dictionary<TKey, TValue>(dictionary, comparer);
            this.innerDataLock = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeDictionary{TKey,TValue}" /> class.
        /// </summary>
        /// <param name="capacity">The capacity.</param>
        /// <param name="comparer">The comparer.</param>
        public ThreadSafeDictionary(int capacity, IEqualityComparer<TKey> comparer)
        {
            this.innerDictionary = new Dictionary<TKey, TValue>(capacity, comparer);
            this.innerDataLock = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// Occurs when [collection changed].
        /// </summary>
        private event ThreadSafeCollectionChanged<KeyValuePair<TKey, TValue>> ThreadSafeCollectionChanged;

        #region Thread safe accsess members
        /// <summary>
        /// Occurs when [collection changed].
        /// </summary>
        public event ThreadSafeCollectionChanged<KeyValuePair<TKey, TValue>> CollectionChanged
        {
            add
            {
                this.ThreadSafeCollectionChanged += value;
            }

            remove
            {
                this.ThreadSafeCollectionChanged -= value;
            }
        }

        /// <summary>
        /// Called when [collection changed].
        /// </summary>
        /// <param name="e">The <see cref="ThreadSafeCollectionChangedEventArgs{KeyValuePair{TKey, TValue}}" /> instance containing the event data.</param>
        private void OnCollectionChanged(ThreadSafeCollectionChangedEventArgs<KeyValuePair<TKey, TValue>> e)
        {
            if (this.ThreadSafeCollectionChanged != null)
            {
                this.ThreadSafeCollectionChanged(this, e);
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
                // Goes through the explicit interface member, which briefly takes the read lock
                // and always yields false.
                return ((ICollection<KeyValuePair<TKey, TValue>>)this).IsReadOnly;
            }
        }

        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Add(TKey key, TValue value)
        {
            // The write lock is released before the event is raised so handlers can read the
            // dictionary without deadlocking.
            this.innerDataLock.EnterWriteLock();
            try
            {
                // A duplicate key throws here; the finally still releases the lock and no Add
                // event is raised.
                this.innerDictionary.Add(key, value);
            }
            finally
            {
                this.innerDataLock.ExitWriteLock();
            }

            this.OnCollectionChanged(new ThreadSafeCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>(new KeyValuePair<TKey, TValue>(key, value), CollectionChangeActivity.Add));
        }

        /// <summary>
        /// Determines whether [contains key] [the specified key].
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns><c>true</c> if [contains key] [the specified key]; otherwise, <c>false</c>.</returns>
        public bool ContainsKey(TKey key)
        {
            this.innerDataLock.EnterReadLock();
            try
            {
                return this.innerDictionary.ContainsKey(key);
            }
            finally
            {
                this.innerDataLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        /// <value>The keys.</value>
        public ICollection<TKey> Keys
        {
            get
            {
                this.innerDataLock.EnterReadLock();
                try
                {
                    // The returned key collection is a snapshot copied while the lock is held.
                    return new List<TKey>(this.innerDictionary.Keys);
                }
                finally
                {
                    this.innerDataLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns><c>true</c> if [remove] [the specified key]; otherwise, <c>false</c>.</returns>
        public bool Remove(TKey key)
        {
            this.innerDataLock.EnterWriteLock();
            bool success;
            KeyValuePair<TKey, TValue> oldValue;
            try
            {
                // check what we are about to remove
                oldValue = !this.innerDictionary.ContainsKey(key)
                               ? new KeyValuePair<TKey, TValue>()
                               : new KeyValuePair<TKey, TValue>(key, this.innerDictionary[key]);
                success = this.innerDictionary.Remove(key);
            }
            finally
            {
                this.innerDataLock.ExitWriteLock();
            }

            // The Remove event is raised even when the key was missing, with a default pair and
            // success false.
            this.OnCollectionChanged(new ThreadSafeCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>(oldValue, CollectionChangeActivity.Remove));
            return success;
        }

        /// <summary>
        /// Tries the get value.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if [contains key] [the specified key]; otherwise, <c>false</c>.</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            this.innerDataLock.EnterReadLock();
            try
            {
                return this.innerDictionary.TryGetValue(key, out value);
            }
            finally
            {
                this.innerDataLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>The values.</value>
        public ICollection<TValue> Values
        {
            get
            {
                this.innerDataLock.EnterReadLock();
                try
                {
                    // Like Keys, a snapshot copied while the lock is held.
                    return new List<TValue>(this.innerDictionary.Values);
                }
                finally
                {
                    this.innerDataLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value. With specified key,
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>TValue.</returns>
        public TValue this[TKey key]
        {
            get
            {
                this.innerDataLock.EnterReadLock();
                try
                {
                    return this.innerDictionary[key];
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
                    // Setting by key adds or replaces silently; unlike Add, no change event is
                    // raised.
                    this.innerDictionary[key] = value;
                }
                finally
                {
                    this.innerDataLock.ExitWriteLock();
                }
            }
        }
        #endregion

        #region ICollection<KeyValuePair<TKey,TValue>> Members
        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            // Same order as the keyed Add: lock, insert, release, then notify.
            this.innerDataLock.EnterWriteLock();
            try
            {
                this.innerDictionary.Add(item.Key, item.Value);
            }
            finally
            {
                this.innerDataLock.ExitWriteLock();
            }

            this.OnCollectionChanged(new ThreadSafeCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>(item, CollectionChangeActivity.Add));
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            this.innerDataLock.EnterWriteLock();
            try
            {
                this.innerDictionary.Clear();
            }
            finally
            {
                this.innerDataLock.ExitWriteLock();
            }

            // The clear event carries no items, so listeners get no record of what was removed.
            this.OnCollectionChanged(new ThreadSafeCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>(CollectionChangeActivity.RemoveAll));
        }

        /// <summary>
        /// Determines whether this instance contains the object.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if [contains] [the specified item]; otherwise, <c>false</c>.</returns>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            this.innerDataLock.EnterReadLock();
            try
            {
                return this.innerDictionary.Contains(item);
            }
            finally
            {
                this.innerDataLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Copies the key value pairs to the array, starting at the given index.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        [SuppressMessage("Microsoft.Design", "CA1033: Interface methods should be callable by child types", Justification = "Dictonary does not support CopyTo")]
        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            this.innerDataLock.EnterReadLock();
            try
            {
                ((ICollection<KeyValuePair<TKey, TValue>>)this.innerDictionary).CopyTo(array, arrayIndex);
            }
            finally
            {
                this.innerDataLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the number of elements contained in the System.Collections.Generic.ICollection`1.
        /// </summary>
        public int Count
        {
            get
            {
                this.innerDataLock.EnterReadLock();
                try
                {
                    return this.innerDictionary.Count;
                }
                finally
                {
                    this.innerDataLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.  There many system calls to this flag
        /// What coule slow downs performans.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        [SuppressMessage("Microsoft.Design", "CA1033: Interface methods should be callable by child types", Justification = "Dont want to test readonly based on this property check")]
        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
        {
            get
            {
                // The empty locked block only waits for any writer to finish; the answer is always
                // false.
                this.innerDataLock.EnterReadLock();
                try
                {
                }
                finally
                {
                    this.innerDataLock.ExitReadLock();
                }

                return false;
            }
        }

        /// <summary>
        /// Removing a key value pair is not supported; always returns <c>false</c>.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Always <c>false</c>.</returns>
        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            // Nothing is removed even if the pair is present; the write lock is taken and released
            // with no change, and no event is raised.
            this.innerDataLock.EnterWriteLock();
            try
            {
            }
            finally
            {
                this.innerDataLock.ExitWriteLock();
            }

            return false;
        }
        #endregion

        #region IEnumerable Members
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collections.Generic.IEnumerator`1 that can be used to iterate through the collection.</returns>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Enumeration hands the lock to the enumerator so the dictionary can be guarded for
            // the whole iteration; the enumerator must be disposed to release it.
            return new ThreadSafeEnumerator<KeyValuePair<TKey, TValue>>(this.innerDictionary.GetEnumerator(), this.innerDataLock);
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
        /// Dispose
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
                        // The lock is disposed before the dictionary is cleared, so a thread still
                        // holding it at this point will fail on its next lock call.
                        this.innerDataLock.Dispose();
                    }

                    if (this.innerDictionary != null)
                    {
                        // use clear instead of dispose
                        this.innerDictionary.Clear();
                    }
                }

                // Release unmanaged resources here
                this.innerDataLock = null;

                // Mark that we've disposed everything we need to
                this.disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        protected virtual void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)this).CopyTo(array, arrayIndex);
        }
    }
}
