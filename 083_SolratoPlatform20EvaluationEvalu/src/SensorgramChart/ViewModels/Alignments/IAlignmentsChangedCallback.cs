/*
 * Notification an implementer receives after alignment changes.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments
{
    public interface IAlignmentsChangedCallback
    {
        void AlignmentChanged();
    }
}
