/*
 * Opens the ranking editor as a modal dialog over an EditRankingsModel built from the boundaries
 * settings. Only a dialog result of true saves the edits and refreshes the boundaries; any other
 * result skips both.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using JetBrains.Annotations;


namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    class EditRankingsCommand
    {
        private readonly BoundariesSettingsViewModel _boundariesSettingsViewModel;
        private readonly BoundariesSettings _model;
        private readonly IDialogService _dialogService;

        public EditRankingsCommand(BoundariesSettingsViewModel boundariesSettingsViewModel, BoundariesSettings model, IDialogService dialogService)
        {
            _boundariesSettingsViewModel = boundariesSettingsViewModel;
            _model = model;
            _dialogService = dialogService;
        }

        [UsedImplicitly]
        public void Execute()
        {
            var editModel = new EditRankingsModel(_model);
            var viewModel = new EditRankingsViewModel(editModel, _dialogService, _boundariesSettingsViewModel.GxPFeature);

            if (_dialogService.ShowModalDialog(viewModel) == true)
            {
                editModel.SaveChanges();
                _boundariesSettingsViewModel.UpdateBoundaries();
            }
        }
    }
}
