/*
 * Implements ISelectionHandler<T> as a stateless no-op: the selection is always empty, IsSelected
 * is false for every item, and every call that would change the selection is ignored.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Selection
{
    /// <summary>
    /// A selection handler for views where nothing can be selected: the selection stays empty.
    /// </summary>
    public sealed class NullSelectionHandler<T> : ISelectionHandler<T>
    {
        /// <summary>
        /// Holds one instance per closed type T, and the private constructor makes this the only
        /// way to get one.
        /// </summary>
        public static NullSelectionHandler<T> Instance { get; } = new NullSelectionHandler<T>();

        private NullSelectionHandler()
        {
        }

        public IEnumerable<T> CurrentSelection => Enumerable.Empty<T>();

        /// <summary>
        /// Subscriptions are discarded, so no listener is ever called.
        /// </summary>
        public event SelectionChangedListener<T> SelectionChanged
        {
            add { }
            remove { }
        }

        public bool IsSelected(T item) => false;

        public void SetSelection(IEnumerable<T> items)
        {
        }

        public void RefreshSelection()
        {
        }

        public void AddToSelection(IEnumerable<T> items)
        {
        }

        public void RemoveFromSelection(IEnumerable<T> items)
        {
        }

        public void ClearSelection()
        {
        }
    }
}
