/*
 * Keeps an ordered, observable list of column choices for one part of the column chooser. A choice
 * is added only when no equal choice is already present. Moves are handed to a ListItemMover built
 * over the same collection, so reordering is reflected directly in Items. Equality comes from
 * CycleRunListColumnChoice, which compares heading and group name.
 */
using System.Collections.ObjectModel;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList
{
    /// <summary>
    /// A group of CycleRunListColumnChoice objects (upper or lower part of the column chooser)
    /// </summary>
    public class CycleRunListColumnChoiceGroup
    {
        public string Name { get; private set; }

        public ObservableCollection<CycleRunListColumnChoice> Items { get; private set; }

        private readonly ListItemMover<CycleRunListColumnChoice> _itemMover;

        public CycleRunListColumnChoiceGroup(string name)
        {
            Name = name;
            Items = new ObservableCollection<CycleRunListColumnChoice>();
            // The mover works on this exact Items instance, which is assigned only here, so the
            // mover and the list stay the same collection.
            _itemMover = new ListItemMover<CycleRunListColumnChoice>(Items);
        }

        public void AddAllNew(ObservableCollection<CycleRunListColumnChoice> items)
        {
            foreach (CycleRunListColumnChoice item in items)
            {
                AddIfNew(item);
            }
        }

        public void AddIfNew(CycleRunListColumnChoice item)
        {
            // Contains uses CycleRunListColumnChoice.Equals, so a different object with the same
            // heading and group name counts as present and is skipped.
            if(Items.Contains(item))
                return;

            Items.Add(item);
        }

        public bool CanMoveUp(CycleRunListColumnChoice item)
        {
            return _itemMover.CanMoveUp(item);
        }

        public bool CanMoveDown(CycleRunListColumnChoice item)
        {
            return _itemMover.CanMoveDown(item);
        }

        public void MoveUp(CycleRunListColumnChoice item)
        {
            _itemMover.MoveUp(item);
        }

        public void MoveDown(CycleRunListColumnChoice item)
        {
            _itemMover.MoveDown(item);
        }
    }
}
