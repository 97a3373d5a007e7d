/*
 * Reorders items of a collection the caller owns, one step at a time, so bound views see a single
 * Move change. The CanMove checks also guard MoveUp and MoveDown. IndexOf finds the first equal
 * item, so among duplicates only that one moves.
 */
using System.Collections.ObjectModel;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList
{
    /// <summary>
    /// Moves an item one place up or down within the collection it was given.
    /// </summary>
    public class ListItemMover<T>
    {
        private readonly ObservableCollection<T> _items;

        public ListItemMover(ObservableCollection<T> items)
        {
            _items = items;
        }

        public bool CanMoveUp(T item)
        {
            return _items.IndexOf(item) > 0;
        }

        public bool CanMoveDown(T item)
        {
            var index = _items.IndexOf(item);
            // An absent item gives -1 and fails the first test; the last item fails the second.
            return index >= 0 && index < _items.Count - 1;
        }

        public void MoveUp(T item)
        {
            if (CanMoveUp(item))
            {
                var index = _items.IndexOf(item);
                // Example: [a, b, c] with MoveUp(c) moves index 2 to 1, giving [a, c, b].
                _items.Move(index, index - 1);
            }
        }

        public void MoveDown(T item)
        {
            if (CanMoveDown(item))
            {
                var index = _items.IndexOf(item);
                _items.Move(index, index + 1);
            }
        }
    }
}
