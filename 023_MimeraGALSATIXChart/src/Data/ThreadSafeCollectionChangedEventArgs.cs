namespace Mimera.GALSATIX.Chart.Data
{
    using System;

    /// <summary>
    /// Event data for changes of the thread safe collections
    /// </summary>
    /// <typeparam name="T">Data Type</typeparam>
    public class ThreadSafeCollectionChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// The _collection activity
        /// </summary>
        private readonly CollectionChangeActivity collectionActivity;

        /// <summary>
        /// The _data
        /// </summary>
        private readonly T data;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeCollectionChangedEventArgs{T}" /> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="changeActivity">The change activity.</param>
        public ThreadSafeCollectionChangedEventArgs(T data, CollectionChangeActivity changeActivity)
        {
            // Data carries the item added or removed; for activities without a single item the
            // other constructor leaves it at the default of T.
            this.collectionActivity = changeActivity;
            this.data = data;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeCollectionChangedEventArgs{T}" /> class.
        /// </summary>
        /// <param name="changeActivity">The change activity.</param>
        public ThreadSafeCollectionChangedEventArgs(CollectionChangeActivity changeActivity)
        {
            // Used for whole-collection changes such as clear or range add, where Data is the
            // default of T.
            this.collectionActivity = changeActivity;
        }

        /// <summary>
        /// Gets the collection activity.
        /// </summary>
        /// <value>The collection activity.</value>
        public CollectionChangeActivity CollectionActivity
        {
            get
            {
                return this.collectionActivity;
            }
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data.</value>
        public T Data
        {
            get
            {
                return this.data;
            }
        }
    }
}
