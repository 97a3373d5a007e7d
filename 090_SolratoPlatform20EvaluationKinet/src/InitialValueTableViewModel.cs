/*
 * Holds the rows of the initial-value table, copies the given row sequence once, and gives every
 * row the same callback, so an edit in any row reports through it. The whole table counts as OK
 * only when every row's start value validates.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class InitialValueTableViewModel : PropertyChangedNotifier
    {
        private readonly IGxPFeature _isGxPLocked;
        private readonly List<InitialValueTableRowViewModel> _items;

        public bool IsLocked { get { return _isGxPLocked.IsLocked; } }

        public IReadOnlyCollection<InitialValueTableRowViewModel> Items
        {
            // Callers get a read-only wrapper over the internal list and cannot add or remove
            // rows.
            get { return _items.AsReadOnly(); }
        }

        public InitialValueTableViewModel(IEnumerable<InitialValueTableRowViewModel> viewModels, IGxPFeature isGxPLocked, IInitialValueCallback callback)
        {
            _isGxPLocked = isGxPLocked;
            _items = viewModels.ToList();

            foreach (var item in _items)
            {
                item.Callback = callback;
            }
        }

        public bool CheckIfAllInitialValuesOk()
        {
            // Every row is validated again on each call; an empty table returns true.
            return _items.All(i => i.IsInitialValueOK());
        }
    }
}
