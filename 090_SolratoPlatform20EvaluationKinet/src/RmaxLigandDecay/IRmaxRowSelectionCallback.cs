/*
 * Lets an Rmax row report changes to its selected report point, positive control or positive fit.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.RmaxLigandDecay
{
    public interface IRmaxRowSelectionCallback
    {
        void RowSelectedReportPointChanged();
        void RowSelectedPositiveControlChanged();
        void RowSelectedPositiveFitChanged();
    }
}
