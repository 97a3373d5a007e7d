/*
 * Edits how many columns an item's layout uses. The setter writes the count to the settings item,
 * raises its own change notification, and then triggers the shared ConnectedProperties so
 * connected views can refresh.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class SelectColumnCountViewModel : PropertyChangedNotifier
    {
        private readonly ReportToolSettingItem _item;
        private readonly ConnectedProperties _parentSelection;

        public bool IsLockable { get; }
        public bool IsLocked { get; }

        public int SelectedColumnCount
        {
            get => _item.ColumnCount;
            set
            {
                _item.ColumnCount = value;
                RaisePropertyChanged(() => SelectedColumnCount);
                _parentSelection.TriggerUpdate();
            }
        }
        
        public List<int> Options { get; }

        public SelectColumnCountViewModel(ReportToolSettingItem item, ConnectedProperties parentSelection, bool isLockable, bool isLocked)
        {
            // Detailed thumbnail items offer 1 to 4 columns and all other items offer 1 to 6. The
            // setter does not check that a value is one of these options.
            Options = item.IsDetailedThumbnailItem ? new List<int> {1, 2, 3, 4} : new List<int> {1, 2, 3, 4, 5, 6};
            IsLockable = isLockable;
            IsLocked = isLocked;
            _item = item;
            _parentSelection = parentSelection;
        }
    }
}
