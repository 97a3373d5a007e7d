/*
 * Presents a list of selectable report items with a tri-state "select all" flag kept in step
 * through a shared ConnectedProperties object. The constructor registers a refresh of SelectAll
 * with that object. Setting SelectAll writes every item's Selected and then triggers the shared
 * update, so this list and the other registered views re-read their state.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ReportItemSelectionListViewModel : PropertyChangedNotifier
    {
        private readonly ConnectedProperties _parentSelection;
        private int _columnCount;

        public ReportItemSelectionListViewModel(List<ISelectable> items, ConnectedProperties parentSelection, int columnCount, bool isLockable, bool isLocked) : this(items, parentSelection, columnCount, isLockable, isLocked, null)
        { }

        public ReportItemSelectionListViewModel(List<ISelectable> items, ConnectedProperties parentSelection, int columnCount, bool isLockable, bool isLocked, object extraSettings)
        {
            Items = items;
            _parentSelection = parentSelection;
            ColumnCount = columnCount;
            IsLockable = isLockable;
            IsLocked = isLocked;
            ExtraSettings = extraSettings;

            // Without this registration, toggling a single item elsewhere would leave the
            // SelectAll checkbox stale.
            _parentSelection.RegisterUpdateAction(() => RaisePropertyChanged(() => SelectAll));
        }

        public bool IsLockable { get; }
        public bool IsLocked { get; }
        public object ExtraSettings { get; }
        public int ColumnCount
        {
            get => _columnCount;
            set
            {
                _columnCount = value;
                RaisePropertyChanged(() => ColumnCount);
            }
        }

        public List<ISelectable> Items { get; }

        /// <summary>
        /// Tri-state result: true when the list is non-empty and every item is selected; false when
        /// the list is empty or no item is selected; null when mixed, for example 2 of 3 items
        /// selected.
        /// </summary>
        public bool? SelectAll
        {
            get
            {
                if (Items.Any() && Items.All(i => i.Selected))
                {
                    return true;
                }

                if (!Items.Any() || Items.All(i => !i.Selected))
                {
                    return false;
                }

                return default;
            }

            set
            {
                // A null value carries no target state (a checkbox cycling to indeterminate), so
                // it changes nothing.
                if (!value.HasValue)
                {
                    return;
                }

                Items.ForEach(i => i.Selected = value.Value);
                // Called after all items are written, on the same ConnectedProperties instance
                // whose update action refreshes SelectAll.
                _parentSelection.TriggerUpdate();
            }
        }
    }
}
