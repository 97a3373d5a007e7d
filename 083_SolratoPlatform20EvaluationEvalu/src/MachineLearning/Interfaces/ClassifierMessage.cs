/*
 * Messages a classifier can report: None, prediction gaps, missing expected Rmax or report points,
 * no active curves, an empty model, or an unsupported application version.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces
{
    public enum ClassifierMessage
    {
        None,
        PredictionNotPerformedForAllAffinityScreen,
        PredictionNotPerformedForAllBindingLevelScreen,
        ExpectedRmaxControls,
        ExpectedRmaxSamples,
        ReportPointsMissing,
        NoActiveCurves,
        ModelEmpty,
        ApplicationVersionNotSupported,
    }
}
