/*
 * Backs the MW Adjustment dialog with the same confirm-then-toggle step that the capture
 * adjustment view model uses.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.MwAdjustment;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.MwAdjustment
{
    public class MwAdjustmentViewModel : DialogViewModelBase
    {
        private readonly MwAdjustmentModel _model;
        private readonly Common.DialogService.IDialogService _dialogService;
        public MwAdjustmentViewModel(MwAdjustmentModel model, Common.DialogService.IDialogService dialogService)
            : base("MW Adjustment")
        {
            _model = model;
            _dialogService = dialogService;
        }
        /// <summary>
        /// Asks for confirmation through GetConfirmationFromUser with this model and dialog
        /// service. On yes it toggles the model's use of adjusted values and returns true;
        /// otherwise it returns false and changes nothing.
        /// </summary>
        public bool DoMwAdjustment()
        {
            if (ReportPointAdjustmentViewModelBase.GetConfirmationFromUser(_model, _dialogService))
            {
                _model.ToggleUsingAdjustedValues();

                return true;
            }

            return false;
        }
    }
}
