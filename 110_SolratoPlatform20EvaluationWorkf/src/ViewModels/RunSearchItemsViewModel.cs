/*
 * Shows search results, which can include items that are not runs, and lets the user pin runs into
 * the shared CreateNewEvaluationSelection. A grid selection change pins or unpins each run row and
 * updates the selection directly. A pin change from a row adds or removes the run, re-syncing the
 * grid only on removal. A flag stops that re-sync while the grid handler is looping. Reload
 * re-syncs the grid from the selection first and may then clear everything if the results contain
 * runs.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Enums;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    internal class RunSearchItemsViewModel : SearchItemsViewModel, IFolderItemDeselectCallback
    {
        private readonly CreateNewEvaluationSelection _selection;
        private readonly IEvaluationSearchCallback _evaluationSearchCallback;
        private readonly IRunBrowseViewModelCallback _callback;
        /// <summary>
        /// True only while SelectedItemsInCurrentFolderChangedHandler loops over the rows.
        /// IsPinnedChanged then skips the re-sync and notification, which the handler raises once
        /// at the end.
        /// </summary>
        private bool _isHandlingSelectedItemsInCurrentFolderChanged;

        public RunSearchItemsViewModel(CreateNewEvaluationSelection selection, AssayManager assayManager,
                                       IDialogService dialogService, IProgressService progressService, SolratoSessionInfo securityHandler,
                                       SearchViewModel searchViewModel, FolderTreeViewModel folderTreeViewModel, IEvaluationSearchCallback evaluationSearchCallback, IRunBrowseViewModelCallback callback) :
            base(assayManager, dialogService, progressService, securityHandler, true, searchViewModel, folderTreeViewModel, RowSelectionMode.Extended)
        {
            _selection = selection;
            _evaluationSearchCallback = evaluationSearchCallback;
            _callback = callback;
        }

        public override void Reload(bool keepPage)
        {
            // The grid selection is rebuilt from the shared selection before the base reload.
            UpdateSelectedItemsInCurrentfolder();
            base.Reload(keepPage);

            // If the selection allows runs from several folders, or no result is a run, the
            // existing selection is kept. Otherwise the selected runs, SelectedItem and the grid
            // selection are all cleared.
            if (_selection.IsMultipleFolderRunSelection || !FolderItemsGridViewModel.FolderItems.Any(item => item.IsRunDataItem))
            {
                return;
            }

            _selection.ClearSelectedRuns();
            SelectedItem = null;
            ClearSelection();
        }

        public void ClearSelection()
        {
            // Assigns an empty collection without raising a property change, unlike
            // UpdateSelectedItemsInCurrentfolder.
            FolderItemsGridViewModel.SelectedItemsInCurrentFolder = new ObservableCollection<object>();
        }

        void IFolderItemDeselectCallback.IsPinnedChanged(FolderItemViewModel folderItem)
        {
            // Pinning only wires the row and adds it to the selection; it does not re-sync the
            // grid or notify. The unpin branch below does both.
            if (folderItem.IsPinned && !_selection.ContainsRun(folderItem))
            {
                folderItem.DeselectCallback = this;
                folderItem.MoveOrderCallback = _selection;
                folderItem.InfoPanelItemSettings.IsPinsVisible = true;
                _selection.AddRun(folderItem);
            }
            else if (!folderItem.IsPinned && _selection.ContainsRun(folderItem))
            {
                _selection.RemoveRun(folderItem);

                if (_isHandlingSelectedItemsInCurrentFolderChanged)
                {
                    return;
                }

                UpdateSelectedItemsInCurrentfolder();
                _callback.SelectedRunsChanged();
            }
        }
        private void UpdateSelectedItemsInCurrentfolder()
        {
            var selectedRuns = new ObservableCollection<object>();

            foreach (FolderItemViewModel run in FolderItems)
            {
                if (_selection.ContainsRun(run))
                {
                    selectedRuns.Add(run);
                }
            }

            FolderItemsGridViewModel.SelectedItemsInCurrentFolder = selectedRuns;
            RaisePropertyChanged(() => FolderItemsGridViewModel.SelectedItemsInCurrentFolder);
        }

        protected override void SelectedItemsInCurrentFolderChangedHandler()
        {
            if (!IsActive)
            {
                return;
            }

            _isHandlingSelectedItemsInCurrentFolderChanged = true;

            foreach (FolderItemViewModel folderItem in FolderItems)
            {
                // Rows that are not run items are skipped, so they are never pinned or added to
                // the selection.
                if (!folderItem.IsRunDataItem)
                {
                    continue;
                }

                folderItem.IsPinned = FolderItemsGridViewModel.SelectedItemsInCurrentFolder.Contains(folderItem);

                if (!folderItem.IsPinned)
                {
                    // Unpinned rows are always passed to RemoveRun, whether or not the selection
                    // holds them.
                    _selection.RemoveRun(folderItem);
                }
                else if (!_selection.ContainsRun(folderItem))
                {
                    folderItem.MoveOrderCallback = _selection;
                    folderItem.DeselectCallback = this;
                    folderItem.InfoPanelItemSettings.IsPinsVisible = true;
                    _selection.AddRun(folderItem);
                }
            }

            _isHandlingSelectedItemsInCurrentFolderChanged = false;

            // A single notification follows the whole loop, after the flag is cleared.
            _callback.SelectedRunsChanged();
        }

        protected override void OpenSelectedItem()
        {
            // Only run items open. This reads SelectedItem directly, so an item must be selected
            // when the command runs.
            if (SelectedItem.IsRunDataItem)
            {
                _evaluationSearchCallback.OpenItem();
            }
        }

        public override FolderItemViewModel SelectedItem
        {
            get { return base.SelectedItem; }

            set
            {
                base.SelectedItem = value;
                // The search callback is told after every assignment, once the base setter has
                // run.
                _evaluationSearchCallback.SelectedItemChanged();
            }
        }
    }
}
