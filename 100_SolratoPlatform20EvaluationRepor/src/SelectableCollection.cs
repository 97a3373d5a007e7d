using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
    /// <summary>
    /// A general list of selectable items.
    /// </summary>
    /// <typeparam name="T">The type of selectable item to collect.</typeparam>
    public class SelectableCollection<T> : IEnumerable<T> where T : ISelectableItem
    {
        private readonly List<T> _items;


        /// <summary>
        /// Construct a collection of selectable items.
        /// </summary>
        /// <param name="items">The items to be included in this collection.</param>
        public SelectableCollection(IEnumerable<T> items)
        {
            // Copies the source so later changes to the passed sequence do not alter this
            // collection; the source is enumerated once, here.
            _items = new List<T>(items);
        }

        /// <inheritdoc />
        public SelectionState CurrentSelectionState()
        {
            // All is tested before None, so an empty collection answers None (see
            // IsSelectionState), never All.
            if (IsSelectionState(SelectionState.All))
            {
                return SelectionState.All;
            }

            if (IsSelectionState(SelectionState.None))
            {
                return SelectionState.None;
            }

            // Some means the items disagree, or at least one nested item is itself only partly
            // selected.
            return SelectionState.Some;
        }


        private bool IsSelectionState(SelectionState state)
        {
            if (_items.Any())
            {
                // With items present, a state holds only if every item reports exactly that state,
                // so one nested Some makes both All and None false.
                return _items.Select(i => i.CurrentSelectionState()).All(v => v == state);
            }
            
            //If there's nothing in the view then it's not all selected.
            switch (state)
            {
                // An empty collection counts as fully deselected, so a tri-state check box shows
                // unchecked rather than checked.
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

        /// <inheritdoc />
        public void SelectAll()
        {
            //ToList so we have a copy of the enumerable in case the selection clears / reinitializes the collection.
            _items.ToList().ForEach(item => item.SelectAll());
        }

        /// <inheritdoc />
        public void DeselectAll()
        {
            //ToList so we have a copy of the enumerable in case the selection clears / reinitializes the collection.
            _items.ToList().ForEach(item => item.DeselectAll());
        }

        /// <summary>
        /// Get item by index.
        /// </summary>
        /// <param name="index"></param>
        public T this[int index] => _items[index];

        /// <inheritdoc />
        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
