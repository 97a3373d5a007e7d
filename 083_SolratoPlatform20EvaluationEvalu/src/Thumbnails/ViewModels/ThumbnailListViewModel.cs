using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    /// <summary>
    /// The Observable groups in the b.p. are pointers to the list in the ThumbnailGroups. 
    /// The WPF also uses this observable groups to generate the layout. If we sort this list the layout actually change and generate blank
    /// spaces in our customized gallery, break whole list. The solution here is: Keep a copy of your sorted list and replace old one with
    /// for WPF whenever you have new info to inform WPF. The idea behind this implementation is to overwrite the whole group list with
    /// new list and WPF generate whole layout from scratch but with correct (sorted) items
    /// </summary>
    public class ThumbnailListViewModel : ValidatingViewModel, IGroupSelectionUpdater
    {
        private object _lastSelectedItem;
        private readonly ThumbnailGroupsWithSelection _thumbnailGroups;

        public object LastSelectedItem
        {
            get => _lastSelectedItem;

            private set
            {
                if (value == _lastSelectedItem)
                {
                    return;
                }

                _lastSelectedItem = value;
                RaisePropertyChanged(() => LastSelectedItem);
            }
        }

        public List<IThumbnailViewModel> Groups => _thumbnailGroups.Groups;

        /// <summary>
        /// number of rows currently having in ui
        /// </summary>
        public int CurrentNoOfRows { get; set; } = 1;

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "See comment above.")]
        public ObservableCollection<IThumbnailViewModel> ObservableGroups
        {
            // Each get returns a new collection; raising ObservableGroups therefore makes WPF
            // rebuild the whole layout instead of applying incremental changes.
            get => new ObservableCollection<IThumbnailViewModel>(_thumbnailGroups.Groups);

            set
            {
                // A null value sets Groups to null through the ToList call.
                _thumbnailGroups.Groups = value?.ToList();
                RaisePropertyChanged(() => ObservableGroups);
            }
        }

        public ICommand SelectAllCommand => new DelegateCommand(_thumbnailGroups.SelectAllGroups);

        public ThumbnailListViewModel(ThumbnailGroupsWithSelection thumbnailGroups)
        {
            _thumbnailGroups = thumbnailGroups;
        }

        /// <summary>
        /// Selects the last group item if there are any
        /// </summary>
        public void KeyEnd()
        {
            var groups = Groups;
            if (groups.Any())
            {
                IThumbnailViewModel groupItemToSelect = groups[groups.Count - 1];
                _thumbnailGroups.SelectionRequested(groupItemToSelect);
            }
        }

        /// <summary>
        /// Selects the first item
        /// </summary>
        public void KeyHome()
        {
            var groups = Groups;
            if (groups.Any())
            {
                IThumbnailViewModel groupItemToSelect = groups[0];
                _thumbnailGroups.SelectionRequested(groupItemToSelect);
            }
        }

        /// <summary>
        /// The gallery is laid out column-major, so one column to the right lies CurrentNoOfRows
        /// items further on. With 3 rows, moving right from index 4 goes to 7.
        /// </summary>
        public void MoveSelectionRight()
        {
            MoveSelection(CurrentNoOfRows);
        }

        /// <summary>
        /// In a column-major layout, stepping down by one row means stepping to the next item.
        /// </summary>
        public void MoveSelectionDown()
        {
            MoveSelection(1);
        }

        public void MoveSelectionLeft()
        {
            MoveSelection(-CurrentNoOfRows);
        }

        public void MoveSelectionUp()
        {
            MoveSelection(-1);
        }

        /// <summary>
        /// Will try to move the selected group by steps of one in the group list
        /// </summary>
        /// <param name="stepLength">Step length, e.g. 1 for a forward step of 1</param>
        private void MoveSelection(int stepLength)
        {
            int selectedIndex = FindPrimarySelectedIndex();
            // With no primary selection there is nothing to move from, so the keys do nothing.
            if (selectedIndex < 0 || stepLength == 0)
            {
                return;
            }
            int stepIndex = selectedIndex + stepLength;
            var groups = Groups;

            // A step beyond either end is ignored; the selection does not wrap around.
            if (stepIndex < groups.Count && stepIndex >= 0)
            {
                _thumbnailGroups.SelectionRequested(groups[stepIndex]);
            }
        }

        /// <summary>
        /// Finds the currently primary selected index
        /// </summary>
        /// <returns>Index if found, -1 if none is selected</returns>
        private int FindPrimarySelectedIndex()
        {
            var groups = Groups;
            for (var i = 0; i < groups.Count; ++i)
            {
                if (groups[i].IsPrimarySelected)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Called whenever a new curve group manager has new content but uses the same view
        /// </summary>
        public virtual void HandleGroupsChanged()
        {
            RaisePropertyChanged(() => ObservableGroups);
        }

        /// <summary>
        /// Called through the IGroupSelectionUpdater interface. 
        /// We need to know when the normal 'logic' of updating selection is done to make sure our information is correct.
        /// </summary>
        public void UpdateSelectedGroup()
        {
            LastSelectedItem = _thumbnailGroups.PrimarySelectedGroup;
        }

        /// <summary>
        /// Scrolls the last selected item into view, used to update the scroll status of the view when layout has changed.
        /// </summary>
        public void ScrollLastSelectedItemIntoView()
        {
            // Clearing the value and setting it again raises PropertyChanged twice, because the
            // setter skips unchanged values. This makes the view scroll again even though the item
            // did not change.
            var oldIndex = LastSelectedItem;
            LastSelectedItem = null;
            LastSelectedItem = oldIndex;
        }
    }
}
