/*
 * Shows one of two fixed informational messages through the dialog service, one for a prediction
 * that did not cover all compounds and one for an Expected Rmax that could not be calculated. Each
 * method returns the dialog's response. The texts are public constants, so other code can refer to
 * the same wording.
 */
using Solrato.Platform20.Common.DialogService;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public sealed class PredictionNotPerformedMessage
    {
        public const string MessageText = "Prediction could not be performed for all compounds since the run does not contain the required information and/or data.";
        public const string ExpectedRmaxMessageText = "Expected Rmax could not be calculated. Inspect and update Analyte (MW and Concentration) and Ligand (MW and Level) parameters.";
        
        private readonly IDialogService _dialogService;

        public PredictionNotPerformedMessage(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public DialogResponse ShowMessageBox()
        {
            return _dialogService.ShowMessageBoxInfo(MessageText);
        }

        public DialogResponse ShowExpectedRmaxMessageBox()
        {
            return _dialogService.ShowMessageBoxInfo(ExpectedRmaxMessageText);
        }
    }
}
