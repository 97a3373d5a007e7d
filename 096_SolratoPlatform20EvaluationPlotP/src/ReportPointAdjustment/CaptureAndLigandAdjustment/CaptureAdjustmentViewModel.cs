/*
 * Backs the Capture/Ligand Adjustment dialog. DoCaptureAdjustment asks the user to confirm through
 * the shared ReportPointAdjustmentViewModelBase helper and, only if the user confirms, toggles
 * whether the model uses adjusted values.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.CaptureAndLigandAdjustment;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.CaptureAndLigandAdjustment
{
    public class CaptureAdjustmentViewModel : DialogViewModelBase
    {
        private readonly CaptureAdjustmentModel _model;
        private readonly Common.DialogService.IDialogService _dialogService;

        public CaptureAdjustmentViewModel(CaptureAdjustmentModel model, Common.DialogService.IDialogService dialogService)
            : base("Capture/Ligand Adjustment")
        {
            _model = model;
            _dialogService = dialogService;
        }
        public bool DoCaptureAdjustment()
        {
            if (ReportPointAdjustmentViewModelBase.GetConfirmationFromUser(_model, _dialogService))
            {
                _model.ToggleUsingAdjustedValues();

                // True tells the caller the toggle happened; false means the model was left as it
                // was.
                return true;
            }

            return false;
        }
    }
}
