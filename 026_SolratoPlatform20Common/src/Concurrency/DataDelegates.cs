using System.IO;

namespace Solrato.Platform20.Common.Concurrency
{
    /// <summary>
    /// Delegate specifying a method used by SynchronizedAccess to read data from stream
    /// </summary>
    /// <typeparam name="TData">type of the data stored</typeparam>
    /// <param name="stream">to read data from</param>
    /// <returns>the read data</returns>
    public delegate TData DataRead<TData>(Stream stream);

    /// <summary>
    /// Delegate specifying a method used by SynchronizedAccess to write data to stream
    /// </summary>
    /// <typeparam name="TData">type of the data stored</typeparam>
    /// <param name="stream">to write data to</param>
    /// <param name="data">the data to write</param>
    public delegate void DataWrite<TData>(Stream stream, TData data);
}
