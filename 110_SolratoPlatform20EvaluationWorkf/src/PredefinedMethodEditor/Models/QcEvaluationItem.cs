/*
 * Seven QC evaluation items; with no explicit values, they are numbered 0 to 6 in declared order.
 */
namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models
{
    public enum QcEvaluationItem
    {
        QcSensorgram,
        QcBaseline,
        QcCaptureBaseline,
        QcCaptureLevel,
        QcBindingToReference,
        QcCarryOverControl,
        QcControlBinding
    }
}
