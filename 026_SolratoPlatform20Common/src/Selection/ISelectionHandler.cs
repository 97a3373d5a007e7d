using System.Collections.Generic;

namespace Solrato.Platform20.Common.Selection
{
    /// <summary>
    /// Implemented by items that store their own selection state.
    /// </summary>
    public interface ISelectable
    {
        /// <remarks>Please observe this should be settable as well</remarks>
        bool IsSelected { get; set; }
    }

    /// <summary>
    /// Setting IsSelected asks the handler to act; it does not necessarily store the value given.
    /// </summary>
    public interface ISelection
    {
        /// <remarks>
        /// <para>An imperative action that selects, unselects or toggles, depending on what
        /// the selection handler are programmed to do.</para>
        /// <para>This action is skipped when the element does not support selection.</para>
        /// </remarks>
        bool IsSelected { get; set; }
    }

    /// <summary>
    /// Holds a set of selected items and raises SelectionChanged with the resulting selection after
    /// each change.
    /// </summary>
    public interface ISelectionHandler<T>
    {
        IEnumerable<T> CurrentSelection { get; }
        event SelectionChangedListener<T> SelectionChanged;

        bool IsSelected(T item);

        void SetSelection(IEnumerable<T> items);
        void RefreshSelection();
        void AddToSelection(IEnumerable<T> items);
        void RemoveFromSelection(IEnumerable<T> items);
        void ClearSelection();
    }

    /// <summary>
    /// Receives the whole current selection, not just the items that changed.
    /// </summary>
    public delegate void SelectionChangedListener<T>(IEnumerable<T> selection);
}
