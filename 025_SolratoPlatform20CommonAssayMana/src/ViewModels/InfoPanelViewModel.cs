/*
 * Holds what the details panel shows: a title, a list of alerts and the selected folder items.
 * FolderItemsViewModelBase edits SelectedItems in place on each selection change, while
 * ReplaceSelectedItems swaps in a whole collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class InfoPanelViewModel : PropertyChangedNotifier
    {
        string _infoPanelTitle;
        public string InfoPanelTitle
        {
            get { return _infoPanelTitle; }
            set
            {
                if (_infoPanelTitle == value)
                {
                    return;
                }
                _infoPanelTitle = value;
                RaisePropertyChanged(() => InfoPanelTitle);
            }
        }
        
        /// <summary>
        /// List raises no change notifications, so bindings see alerts only when a new list is
        /// assigned; an Add on the current list stays unseen.
        /// </summary>
        public List<AlertPanelViewModel> Alerts
        {
            get => _alerts;
            set
            {
                _alerts = value;
                RaisePropertyChanged(() => Alerts);
            }
        }
        
        public ObservableCollection<FolderItemViewModel> SelectedItems
        {
            get => _selectedItems;
            private set
            {
                _selectedItems = value;
                RaisePropertyChanged(() => SelectedItems);
            }
        }
        
        private ObservableCollection<FolderItemViewModel> _selectedItems = new ObservableCollection<FolderItemViewModel>();
        private List<AlertPanelViewModel> _alerts = new List<AlertPanelViewModel>();

        public InfoPanelViewModel(string title)
        {
            InfoPanelTitle = title;
        }

        /// <summary>
        /// After a swap, later selection changes from FolderItemsViewModelBase edit the collection
        /// passed in here, because they go through SelectedItems.
        /// </summary>
        public void ReplaceSelectedItems(ObservableCollection<FolderItemViewModel> selectedItems)
        {
            SelectedItems = selectedItems;
        }
    }
}
