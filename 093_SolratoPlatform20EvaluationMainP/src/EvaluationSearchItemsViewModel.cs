/*
 * A search results view that reports selection changes and open requests to an evaluation search
 * callback. Opening acts only when the selected row's browse-data kind matches the type given in
 * the constructor. ClearSelection empties the grid selection while a flag keeps that change from
 * being reported.
 */
using System;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    internal class EvaluationSearchItemsViewModel : SearchItemsViewModel
    {
        private readonly SearchItemType _typeToOpen;
        private readonly IEvaluationSearchCallback _evaluationSearchCallback;
        /// <summary>
        /// Set only while ClearSelection runs, so that clearing does not call SelectedItemChanged.
        /// </summary>
        private bool _clearing = false;
        public EvaluationSearchItemsViewModel(AssayManager assayManager, 
            IDialogService dialogService, 
            IProgressService progressService, 
            SolratoSessionInfo session,
            SearchViewModel searchViewModel,
            FolderTreeViewModel folderTreeViewModel,
            SearchItemType typeToOpen,
            IEvaluationSearchCallback evaluationSearchCallback)
        : base(assayManager, dialogService, progressService, session, true, searchViewModel, folderTreeViewModel)
        {
            _typeToOpen = typeToOpen;
            _evaluationSearchCallback = evaluationSearchCallback;
        }

        protected override void OpenSelectedItem()
        {
            // Rows of other kinds are ignored. For example, with _typeToOpen set to Evaluation, a
            // RunBrowseData row maps to Run and nothing opens.
            if (SearchItemTypeForBrowseDataItem(SelectedItem.BrowseDataItem) == _typeToOpen)
            {
                _evaluationSearchCallback.OpenItem();
            }
        }

        /// <summary>
        /// Maps the concrete browse-data class to a search type. Any other class throws
        /// ArgumentException, which leaves OpenSelectedItem without opening anything.
        /// </summary>
        private static SearchItemType SearchItemTypeForBrowseDataItem(IBrowseDataItem browseData)
        {
            if (browseData is RunBrowseData)
            {
                return SearchItemType.Run;
            }

            if (browseData is EvaluationBrowseData)
            {
                return SearchItemType.Evaluation;
            }

            if (browseData is RunMethodBrowseData)
            {
                return SearchItemType.Method;
            }

            if (browseData is EvaluationMethodBrowseData)
            {
                return SearchItemType.EvaluationMethod;
            }

            throw new ArgumentException("Unhandled browse data item type for search.");
        }

        public override FolderItemViewModel SelectedItem
        {
            get => base.SelectedItem;
            set
            {
                base.SelectedItem = value;
                if (_clearing == false)
                {
                    _evaluationSearchCallback.SelectedItemChanged();
                }
            }
        }

        public void ClearSelection()
        {
            _clearing = true;
            try
            {
                // Any selection change caused by this assignment happens while the flag is set.
                // The finally block resets the flag even if the assignment throws.
                FolderItemsGridViewModel.SelectedItem = null;
            }
            finally
            {
                _clearing = false;
            }
        }
    }
}
