/*
 * Reports table-level changes to the selected report point, positive control or positive fit.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.RmaxLigandDecay
{
    public interface IRmaxTableSelectionCallback
    {
        void SelectedReportPointChanged();
        void SelectedPositiveControlChanged();
        void SelectedPositiveFitChanged();
    }
}
