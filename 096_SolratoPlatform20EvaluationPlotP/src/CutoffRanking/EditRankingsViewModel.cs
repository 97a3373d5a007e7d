/*
 * Backs the modal dialog that lists rankings for editing, adding and removing. Each row is an
 * EditRankingViewModel over a ranking from EditRankingsModel, and adding or removing rows updates
 * both the row list and the model. The Apply and close button is enabled only while the feature is
 * not locked, and it closes the dialog only if the model reports all data valid; Cancel closes
 * with a false result.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using JetBrains.Annotations;


namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public class EditRankingsViewModel : DialogViewModelBase
    {
        private readonly EditRankingsModel _editModel;
        private readonly IDialogService _dialogService;
        private readonly IGxPFeature _gxPFeature;
        private readonly DelegateCommand _removeSelectedCommand;

        public bool IsLocked
        {
            get
            {
                return _gxPFeature.IsLocked;
            }
        }

        public bool IsLockable
        {
            get { return _gxPFeature.IsLockable; }
        }

        public ObservableCollection<EditRankingViewModel> Rankings { get; }

        /// <summary>
        /// A new command is built on each read; it adds a row.
        /// </summary>
        public ICommand AddRowCommand
        {
            get
            {
                return new DelegateCommand(AddNewRank);
            }
        }

        public ICommand RemoveSelectedCommand
        {
            get
            {
                return _removeSelectedCommand;
            }
        }

        /// <summary>
        /// Holds the rows selected in the table; whether it is empty decides if the remove command
        /// is enabled.
        /// </summary>
        private ObservableCollection<object> _selectedRows = new ObservableCollection<object>();

        public ObservableCollection<object> SelectedTableRows
        {
            get
            {
                return _selectedRows;
            }
            set
            {
                // An equal sequence returns early, so the remove command is re-evaluated only when
                // the selection really changes.
                if (_selectedRows.SequenceEqual(value))
                {
                    return;
                }

                _selectedRows = value;
                _removeSelectedCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => SelectedTableRows);
            }
        }

        public EditRankingsViewModel(EditRankingsModel editModel, IDialogService dialogService, IGxPFeature gxPFeature)
            : base("Edit rankings", false)
        {
            _editModel = editModel;
            _dialogService = dialogService;
            _gxPFeature = gxPFeature;
            // Defaults to false so that closing without Apply reports cancel.
            DialogResult = false;

            CommandButtonViewModels.Clear();
            // Apply must stay first: AddNewRank re-evaluates CommandButtonViewModels[0] to refresh
            // its enabled state.
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Apply and close", new DelegateCommand(() => RequestClose(true), () => !IsLocked), false, true));
            CommandButtonViewModels.Add(new DialogCommandButtonViewModel("Cancel", new DelegateCommand(() => RequestClose(false)), true, false));

            Rankings = new ObservableCollection<EditRankingViewModel>(editModel.Rankings.Select(r => new EditRankingViewModel(r, _gxPFeature)).ToList());

            // Enabled only while at least one row is selected.
            _removeSelectedCommand = new DelegateCommand(DeleteSelectedRows, () => _selectedRows.Any());
        }

        /// <summary>
        /// The new row goes into both the view list and the model, then the Apply button's
        /// CanExecute is re-evaluated.
        /// </summary>
        private void AddNewRank()
        {
            var newRanking = new NewRanking();
            Rankings.Add(new EditRankingViewModel(newRanking, _gxPFeature));
            _editModel.AddNewRanking(newRanking);
            ((DelegateCommand)CommandButtonViewModels[0].Command).RaiseCanExecuteChanged();
        }

        private void DeleteSelectedRows()
        {
            // Every selected item must be an EditRankingViewModel or the cast throws; each is
            // removed from the model and from the list, then the selection is emptied.
            foreach (var row in _selectedRows)
            {
                var rankingViewModel = (EditRankingViewModel)row;
                _editModel.RemoveRanking(rankingViewModel.Ranking);
                Rankings.Remove(rankingViewModel);
            }

            _selectedRows.Clear();
        }

        [UsedImplicitly]
        private void RequestClose(bool okPressed)
        {
            // Apply with invalid data shows an error and leaves the dialog open; Cancel always
            // closes.
            if (okPressed && !_editModel.IsDataValid())
            {
                _dialogService.ShowMessageBoxError(@"All rankings must have name and numerical value.");
                return;
            }

            DialogResult = okPressed;
            OnRequestClosed();
        }
    }
}
