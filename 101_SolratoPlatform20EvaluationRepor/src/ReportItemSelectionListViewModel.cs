/*
 * A list of selectable report items with a tri-state select-all, laid out in a settable number of
 * columns. Setting SelectAll applies the value to every item and triggers the shared
 * ConnectedProperties. The callback registered on it re-raises SelectAll here and in every other
 * view model registered on the same instance.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportItemSelectionListViewModel : PropertyChangedNotifier
    {
        public bool IsLockable { get; }
        public bool IsLocked { get; }
        public object ExtraSettings { get; }
        private int _columnCount;
        private readonly ConnectedProperties _parentSelection;

        /// <summary>
        /// Same as the full constructor, with ExtraSettings null.
        /// </summary>
        public ReportItemSelectionListViewModel(List<ISelectable> items, ConnectedProperties parentSelection, int columnCount, bool isLockable, bool isLocked)
            : this(items, parentSelection, columnCount, isLockable, isLocked, null)
        {            
        }

        public ReportItemSelectionListViewModel(List<ISelectable> items, ConnectedProperties parentSelection, int columnCount, bool isLockable, bool isLocked, object extraSettings)
        {
            Items = items;
            _parentSelection = parentSelection;
            ColumnCount = columnCount;
            IsLockable = isLockable;
            IsLocked = isLocked;
            ExtraSettings = extraSettings;
            _parentSelection.RegisterUpdateAction(()=>RaisePropertyChanged(()=>SelectAll));
        }

        /// <summary>
        /// Raises a change notification on every set, so a new column count reaches bound views
        /// after construction.
        /// </summary>
        public int ColumnCount
        {
            get { return _columnCount; }
            set
            {
                _columnCount = value;
                RaisePropertyChanged(() => ColumnCount);
            }
        }

        public List<ISelectable> Items { get; }
        public bool? SelectAll
        {
            get
            {
                // True only when at least one item exists and all are selected; an empty list or
                // no selected items gives false; a mix, such as 2 of 3 selected, gives null.
                if ( Items.Any() && Items.All(i=>i.Selected ))
                    return true;
                if (!Items.Any() || Items.All(i => !i.Selected))
                    return false;
                return null;
            }
            set
            {
                // Null is ignored, so the mixed state is only ever read, never applied.
                if ( value == null)
                    return;

                Items.ForEach(i => i.Selected = value.Value);
                _parentSelection.TriggerUpdate();
            }
        }


    }
}
