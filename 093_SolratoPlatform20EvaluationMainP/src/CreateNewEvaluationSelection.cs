/*
 * Holds the runs and the single evaluation method a user picks when creating a new evaluation, and
 * calls the callback each time the method is set or cleared. Runs are matched by Id, and each add,
 * remove or move of a run refreshes the move state of every selected run so their up and down
 * controls stay correct. When multi-folder selection is off, adding a run drops runs from other
 * folders, and switching it off empties the list and unpins the removed runs. The GxP and
 * instrument checks read each run as RunBrowseData and throw if any selected item is of another
 * type.
 */
namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Common.AssayManagement.Models.BrowseData;
    using Common.AssayManagement.ViewModels;
    using Evaluation.EvaluationManagement.DataModels;
    using Evaluation.EvaluationManagement.PredefinedEvaluationMethod;

    public sealed class CreateNewEvaluationSelection : IFolderItemMoveOrderCallback
    {
        private readonly ObservableCollection<FolderItemViewModel> _selectedruns = new ObservableCollection<FolderItemViewModel>();
        private readonly ICreateNewSelectionCallback _callback;
        private bool _isMultipleFolderRunSelection;

        public ObservableCollection<FolderItemViewModel> SelectedRuns
        {
            get { return _selectedruns; }
        }

        /// <summary>
        /// Builds a new list on each read; throws InvalidOperationException when any selected item
        /// is not RunBrowseData, so the instrument and GxP properties below throw for such
        /// selections, and an empty selection gives an empty list.
        /// </summary>
        private List<RunBrowseData> SelectedRunBrowseDataItems
        {
            get
            {
                if (_selectedruns.All(r => r.BrowseDataItem is RunBrowseData) == false)
                {
                    throw new InvalidOperationException($"Selected runs may not contain items of other types than {nameof(RunBrowseData)}.");
                }

                return _selectedruns.Select(r => r.BrowseDataItem).Cast<RunBrowseData>().ToList();
            }
        }


        /// <summary>
        /// Is a FolderItemViewModel after SelectUserDefined, a PredefinedEvaluationMethodFile after
        /// SelectPredefined, or null after DeselectMethod, so readers must test its type.
        /// </summary>
        public object SelectedMethod { get; private set; }

        public bool IsMultipleFolderRunSelection
        {
            get
            {
                return _isMultipleFolderRunSelection;
            }

            set
            {
                // Setting the same value does nothing; turning it on keeps the current runs, and
                // turning it off clears and unpins them.
                if (_isMultipleFolderRunSelection == value)
                {
                    return;
                }

                _isMultipleFolderRunSelection = value;

                if (_isMultipleFolderRunSelection == false)
                {
                    ClearSelectedRuns();
                }
            }
        }

        public CreateNewEvaluationSelection(ICreateNewSelectionCallback callback)
        {
            _callback = callback;
        }

        public void SelectUserDefined(FolderItemViewModel method)
        {
            SelectedMethod = method;
            _callback.SelectedMethodChanged();
        }

        public void SelectPredefined(PredefinedEvaluationMethodFile evaluationMethod)
        {
            SelectedMethod = evaluationMethod;
            _callback.SelectedMethodChanged();
        }

        public void DeselectMethod()
        {
            SelectedMethod = null;
            _callback.SelectedMethodChanged();
        }

        public bool AreSelectedRunsFromSimilarInstrumentTypes
        {
            get
            {
                return InstrumentTypeChecker.AreInstrumentTypesSimilar(SelectedRunBrowseDataItems.Select(r => r.InstrumentType).ToList());
            }
        }

        public bool AreSelectedRunsFromSamePublishedProcedure
        {
            get
            {
                // Only an all-GxP selection can fail: all non-GxP returns true, and a mix of GxP
                // and non-GxP also reaches the final true, leaving that case to
                // AreSelectedRunsAllOrNoneGxPRuns.
                if (_selectedruns.Any() == false)
                {
                    return true;
                }

                List<RunBrowseData> selectedRunBrowseDataItems = SelectedRunBrowseDataItems;
                if (selectedRunBrowseDataItems.All(r => r.IsGxPRun == false))
                {
                    return true;
                }

                if (selectedRunBrowseDataItems.All(r => r.IsGxPRun == true))
                {
                    RunBrowseData firstScreeningRun = selectedRunBrowseDataItems.First();
                    Guid? firstScreeningPublishedProcedureId = firstScreeningRun.PublishedProcedureId;
                    int firstScreeningPublishedProcedureVersion = firstScreeningRun.PublishedProcedureVersion;
                    // Each run must match the first run's id and version, so two runs with the
                    // same id but versions 2 and 3 give false.
                    return selectedRunBrowseDataItems.All(r => Equals(r.PublishedProcedureId, firstScreeningPublishedProcedureId)
                                                               && Equals(r.PublishedProcedureVersion, firstScreeningPublishedProcedureVersion));
                }

                return true;
            }
        }

        public bool AreSelectedRunsAllGxPRuns
        {
            get
            {
                if (_selectedruns.Any() == false)
                {
                    return false;
                }

                return SelectedRunBrowseDataItems.All(r => r.IsGxPRun);
            }
        }

        public bool IsAnyGxPRunSelected
        {
            get
            {
                if (_selectedruns.Any() == false)
                {
                    return false;
                }

                return SelectedRunBrowseDataItems.Any(r => r.IsGxPRun);
            }
        }

        public bool AreSelectedRunsAllOrNoneGxPRuns
        {
            get
            {
                // Returns false only for a mix, such as one GxP and one non-GxP run; empty,
                // none-GxP and all-GxP selections return true.
                if (_selectedruns.Any() == false)
                {
                    return true;
                }
                
                if (IsAnyGxPRunSelected == false)
                {
                    return true;
                }

                if (AreSelectedRunsAllGxPRuns)
                {
                    return true;
                }

                return false;
            }
        }


        bool IFolderItemMoveOrderCallback.CanMoveUp(FolderItemViewModel folderItem)
        {
            // IndexOf gives -1 for an item not in the list, so such an item cannot move up.
            return SelectedRuns.IndexOf(folderItem) > 0;
        }

        bool IFolderItemMoveOrderCallback.CanMoveDown(FolderItemViewModel folderItem)
        {
            return SelectedRuns.IndexOf(folderItem) < SelectedRuns.Count - 1;
        }

        void IFolderItemMoveOrderCallback.MoveUpRequested(FolderItemViewModel folderItem)
        {
            if (folderItem == null) { return; }
            // ContainsRun matches by Id, while the index lookup below uses the collection's own
            // equality.
            if (!ContainsRun(folderItem)) { return; }

            int indexItem = SelectedRuns.IndexOf(folderItem);
            if (indexItem > 0)
            {
                SelectedRuns.Move(indexItem, indexItem - 1);
                // Moving one run changes which runs are first or last, so every run's move state
                // is refreshed, not only the moved one.
                RefreshCanMoveState();
            }
        }

        void IFolderItemMoveOrderCallback.MoveDownRequested(FolderItemViewModel folderItem)
        {
            if (folderItem == null) { return; }
            if (!ContainsRun(folderItem)) { return; }

            int indexItem = SelectedRuns.IndexOf(folderItem);
            if (indexItem < SelectedRuns.Count - 1)
            {
                SelectedRuns.Move(indexItem, indexItem + 1);
                RefreshCanMoveState();
            }
        }


        public void ClearAll()
        {
            ClearSelectedRuns();
            DeselectMethod();
        }

        public void ClearSelectedRuns()
        {
            // The runs are copied first so they can still be unpinned after the collection is
            // emptied.
            var runs = SelectedRuns.ToList();
            SelectedRuns.Clear();

            foreach (FolderItemViewModel run in runs)
            {
                run.IsPinned = false;
            }
        }

        public void AddRun(FolderItemViewModel run)
        {
            // Duplicates are found by Id, so a second view model with the same Id is ignored.
            if (ContainsRun(run)) { return; }

            SelectedRuns.Add(run);
            RefreshCanMoveState();
        }

        public void AddRunWithFolderCheck(FolderItemViewModel run)
        {
            if (!IsMultipleFolderRunSelection)
            {
                // ToList takes a snapshot before removal so the collection is not changed while it
                // is enumerated; with runs from folders A and B, adding a run from A removes those
                // from B.
                SelectedRuns.Where(item => item.FolderId != run.FolderId).ToList().ForEach(item => SelectedRuns.Remove(item));
            }

            AddRun(run);
        }

        public void RemoveRun(FolderItemViewModel run)
        {
            SelectedRuns.Remove(run);
            RefreshCanMoveState();
        }

        private void RefreshCanMoveState()
        {
            foreach (var run in SelectedRuns)
            {
                run.RefreshCanMoveState();
            }
        }

        public bool ContainsRun(FolderItemViewModel folderItem)
        {
            // Dereferences folderItem, so a null argument throws here.
            return SelectedRuns.Select(r => r.Id).Contains(folderItem.Id);
        }

        public bool AnyRunSelected()
        {
            return _selectedruns.Any();
        }
    }
}
