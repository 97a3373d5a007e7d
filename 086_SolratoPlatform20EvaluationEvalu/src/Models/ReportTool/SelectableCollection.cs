/*
 * Wraps a list of selectable items and reports their combined selection state, or selects or
 * deselects all of them at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    public class SelectableCollection<T> : IEnumerable<T> where T : ISelectableItem
    {
        private readonly List<T> _items;

        public SelectableCollection(IEnumerable<T> items)
        {
            // Copies the input into a new list, so later changes to the source sequence do not
            // show here.
            _items = new List<T>(items);
        }

        public SelectionState CurrentSelectionState()
        {
            // All and None each require every item to report that state. Any mix, such as one All
            // and one None, or any item in Some, gives Some.
            if (IsSelectionState(SelectionState.All))
            {
                return SelectionState.All;
            }
            if (IsSelectionState(SelectionState.None))
            {
                return SelectionState.None;
            }
            return SelectionState.Some;
        }

        private bool IsSelectionState(SelectionState state)
        {
            if (_items.Any())
            {
                return _items.Select(i => i.CurrentSelectionState()).All(v => v == state);
            }
            // An empty collection counts as None, never All or Some.
            switch (state)
            {
                case SelectionState.None:
                    return true;
                case SelectionState.Some:
                    return false;
                case SelectionState.All:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state), state, null);
            }
        }

        public void SelectAll()
        {
            // ForEach runs over a copy made by ToList.
            _items.ToList().ForEach(item => item.SelectAll());
        }

        public void DeselectAll()
        {
            _items.ToList().ForEach(item => item.DeselectAll());
        }

        public T this[int index] => _items[index];

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
