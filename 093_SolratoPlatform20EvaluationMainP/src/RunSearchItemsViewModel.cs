/*
 * Keeps three views of the run selection in step: the runs held in the shared
 * CreateNewEvaluationSelection, the pinned state of each folder item, and the grid's selected rows
 * in the current folder. When the grid selection changes,
 * SelectedItemsInCurrentFolderChangedHandler pins or unpins each run row and updates the shared
 * selection. When a single item's pin is toggled, IsPinnedChanged does the same for that item.
 * When the toggle did not come from the grid, IsPinnedChanged also rebuilds the grid selection
 * from the shared selection. Both paths end by telling the browse callback that the selected runs
 * changed.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    /// <summary>
    /// Handles runs in Browse mode in CreateNew screen
    /// </summary>
    internal class RunSearchItemsViewModel : SearchItemsViewModel, IFolderItemDeselectCallback
    {
        /// <summary>
        /// Shared with the rest of the create-new screen and handed to each added item as its
        /// MoveOrderCallback, so it can hold runs that are not in the folder shown now.
        /// </summary>
        private readonly CreateNewEvaluationSelection _selection;
        private readonly IEvaluationSearchCallback _evaluationSearchCallback;
        private readonly IRunBrowseViewModelCallback _callback;
        /// <summary>
        /// True only while the grid-selection handler is pinning items, so IsPinnedChanged knows
        /// the grid is already up to date and the handler will notify once at the end.
        /// </summary>
        private bool _isHandlingSelectedItemsInCurrentFolderChanged = false;

        /// <summary>
        /// Extended row selection lets the grid hold several selected runs at once, which the
        /// handlers below map onto pins.
        /// </summary>
        public RunSearchItemsViewModel(
            CreateNewEvaluationSelection selection,
            AssayManager assayManager,
            IDialogService dialogService,
            IProgressService progressService,
            SolratoSessionInfo session,
            SearchViewModel searchViewModel,
            FolderTreeViewModel folderTreeViewModel,
            IEvaluationSearchCallback evaluationSearchCallback,
            IRunBrowseViewModelCallback callback)
            : base(assayManager, dialogService, progressService, session, true, searchViewModel, folderTreeViewModel, RowSelectionMode.Extended)
        {
            _selection = selection;
            _evaluationSearchCallback = evaluationSearchCallback;
            _callback = callback;
        }

        /// <summary>
        /// Overridden reload method.
        /// 
        /// SelectionInCurrentFolder must be set before Search is reloaded.
        /// 
        /// Also if the selection is not a multiple folder run selection and the reloaded items contain runs,
        /// the run selection is cleared.
        /// </summary>
        public override void Reload(bool keepPage)
        {
            // Builds the grid selection from the runs held in the shared selection, using the
            // items present before base.Reload runs.
            UpdateSelectedItemsInCurrentfolder();
            base.Reload(keepPage);

            // With a multiple-folder selection, runs chosen in other folders survive a reload;
            // otherwise any reload that shows runs starts the run choice over.
            if (!_selection.IsMultipleFolderRunSelection)
            {
                if (FolderItemsGridViewModel.FolderItems.Any(item => item.IsRunDataItem))
                {
                    _selection.ClearSelectedRuns();
                    // Assigning null goes through the overriding setter, so the evaluation search
                    // callback is also told the selected item changed.
                    SelectedItem = null;
                    ClearSelection();
                }
            }
        }

        /// <summary>
        /// Clear selected items. Called when Run search mode has been changed.
        /// </summary>
        public void ClearSelection()
        {
            FolderItemsGridViewModel.SelectedItemsInCurrentFolder = new ObservableCollection<object>();
        }

        /// <summary>
        /// Called by items whose DeselectCallback is this object; a pinned item not yet held is
        /// wired to the selection and added, and an unpinned item still held is removed.
        /// </summary>
        void IFolderItemDeselectCallback.IsPinnedChanged(FolderItemViewModel folderItem)
        {
            if (folderItem.IsPinned)
            {
                if (!_selection.ContainsRun(folderItem))
                {
                    // The same wiring is done in the grid handler, so runs added by either path
                    // behave the same when later unpinned or reordered.
                    folderItem.DeselectCallback = this;
                    folderItem.MoveOrderCallback = _selection;
                    folderItem.InfoPanelItemSettings.IsPinsVisible = true;
                    _selection.AddRun(folderItem);
                }
            }
            else if (_selection.ContainsRun(folderItem))
            {
                _selection.RemoveRun(folderItem);

                // The unpin came from the item itself, such as its pin control, so the grid rows
                // must be rebuilt and the change reported here; inside the grid handler both are
                // left to that handler.
                if (!_isHandlingSelectedItemsInCurrentFolderChanged) // "Unselect" from grid view
                {
                    UpdateSelectedItemsInCurrentfolder();
                    _callback.SelectedRunsChanged();
                }
            }
        }

        /// <summary>
        /// Only items in the current folder can appear, so runs held from other folders are kept in
        /// the selection but not in the grid.
        /// </summary>
        private void UpdateSelectedItemsInCurrentfolder()
        {
            var selectedItemsInCurrentFolder = new ObservableCollection<object>();
            foreach (var item in FolderItems)
            {
                if (_selection.ContainsRun(item))
                {
                    selectedItemsInCurrentFolder.Add(item);
                }
            }
            // A fresh collection is assigned rather than the old one changed, and the change is
            // raised explicitly so bindings read the new instance.
            FolderItemsGridViewModel.SelectedItemsInCurrentFolder = selectedItemsInCurrentFolder;
            RaisePropertyChanged(() => FolderItemsGridViewModel.SelectedItemsInCurrentFolder);
        }

        protected override void SelectedItemsInCurrentFolderChangedHandler()
        {
            // Inactive instances ignore grid changes, so their pins and the shared selection are
            // left alone.
            if (!IsActive)
            {
                return;
            }

            _isHandlingSelectedItemsInCurrentFolderChanged = true;
            foreach (var f in FolderItems)
            {
                if (f.IsRunDataItem)
                {
                    // The grid is the source here: for example, with runs A and B shown and only A
                    // selected, A ends pinned and added, while B ends unpinned and removed.
                    f.IsPinned = FolderItemsGridViewModel.SelectedItemsInCurrentFolder.Contains(f);
                    if (!f.IsPinned)
                    {
                        _selection.RemoveRun(f);
                    }
                    else if (!_selection.ContainsRun(f))
                    {
                        f.MoveOrderCallback = _selection;
                        f.DeselectCallback = this;
                        f.InfoPanelItemSettings.IsPinsVisible = true;
                        _selection.AddRun(f);
                    }
                }
            }

            // Cleared before the notification so that later pin toggles are again treated as
            // coming from the items.
            _isHandlingSelectedItemsInCurrentFolderChanged = false;
            _callback.SelectedRunsChanged();
        }

        protected override void OpenSelectedItem()
        {
            // Opening is passed on only for run items; other rows do nothing.
            if (SelectedItem.IsRunDataItem)
            {
                _evaluationSearchCallback.OpenItem();
            }
        }

        public override FolderItemViewModel SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }

            set
            {
                // The callback is told on every assignment, even when the same item is set again.
                base.SelectedItem = value;
                _evaluationSearchCallback.SelectedItemChanged();
            }
        }
    }
}
