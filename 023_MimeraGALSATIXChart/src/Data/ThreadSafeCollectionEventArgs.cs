#region Using directives


#endregion

namespace Mimera.GALSATIX.Chart.Data
{
    /// <summary>
    /// The ThreadSafeCollectionChanged has been implemented to keep track of activities done on the collection.
    /// E.g.: Add, AddRange, Remove, RemoveRange etc.
    /// </summary>
    public delegate void ThreadSafeCollectionChanged<T>
        (object sender, ThreadSafeCollectionChangedEventArgs<T> e);
}
