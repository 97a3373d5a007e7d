/*
 * Keeps a set of selected items and raises SelectionChanged with a copy of the set after changes,
 * with duplicates judged by the given comparer. Add, Remove, Clear and Set raise at most one event
 * per call, and Refresh always raises.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Selection
{
    public sealed class SelectionHandler<T> : ISelectionHandler<T>
    {
        public SelectionHandler() : this(Enumerable.Empty<T>(), EqualityComparer<T>.Default) { }

        public SelectionHandler(IEqualityComparer<T> comparer) : this(Enumerable.Empty<T>(), comparer) { }

        public SelectionHandler(IEnumerable<T> initialSelection) : this(initialSelection, EqualityComparer<T>.Default) { }

        public SelectionHandler(IEnumerable<T> initialSelection, IEqualityComparer<T> comparer)
        {
            if (comparer is null)
            {
                throw new ArgumentNullException(nameof(comparer));
            }

            // The comparer decides which items count as duplicates; the initial items are added
            // without raising an event.
            Selection = initialSelection?.ToHashSet(comparer) ?? throw new ArgumentNullException(nameof(initialSelection));
        }

        private HashSet<T> Selection { get; }

        public IEnumerable<T> CurrentSelection => Selection;

        public event SelectionChangedListener<T>? SelectionChanged;

        public bool IsSelected(T item) => Selection.Contains(item);

        public void RemoveFromSelection(IEnumerable<T> items)
        {
            // An empty input returns early with no event.
            if (!items.Any()) { return; }
            var changed = false;
            foreach (var item in items)
            {
                // The flags are combined so that one event follows the whole batch, and only if at
                // least one item was really removed.
                changed |= Selection.Remove(item);
            }
            if (changed)
            {
                RaiseSelectionChanged();
            }
        }

        public void AddToSelection(IEnumerable<T> items)
        {
            if (!items.Any()) { return; }
            var changed = false;
            foreach (var item in items)
            {
                changed |= Selection.Add(item);
            }
            if (changed)
            {
                RaiseSelectionChanged();
            }
        }

        public void ClearSelection()
        {
            // The count is taken before clearing so that clearing an already empty selection
            // raises nothing.
            var selectionCount = Selection.Count;
            Selection.Clear();
            if (selectionCount > 0)
            {
                RaiseSelectionChanged();
            }
        }

        public void SetSelection(IEnumerable<T> items)
        {
            // Materialised once because the sequence is read twice below.
            items = items.ToList();
            var selectionCount = Selection.Count;
            // Cleared silently; the event comes from AddToSelection, so setting a non-empty list
            // raises one event even when it matches the old selection.
            Selection.Clear();
            if (items.Any())
            {
                AddToSelection(items);
            }
            else if (selectionCount > 0)
            {
                // Raised only when a non-empty selection becomes empty.
                RaiseSelectionChanged();
            }
        }

        /// <summary>
        /// Raises even when nothing changed.
        /// </summary>
        public void RefreshSelection() => RaiseSelectionChanged();

        /// <summary>
        /// Handlers receive a copy, so they may change the selection while using the list.
        /// </summary>
        private void RaiseSelectionChanged() => SelectionChanged?.Invoke(Selection.ToList());
    }
}
