/*
 * A read-only, indexable view of instrument activities that raises CollectionChanged through
 * INotifyCollectionChanged.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Solrato.Platform20.Control.Interfaces
{
	public interface IInstrumentActivityList : INotifyCollectionChanged
    {
        int Count { get; }

        IInstrumentActivity this[int index] { get; } 

        IEnumerator<IInstrumentActivity> GetEnumerator();
        bool Contains(IInstrumentActivity item);
    }
}
