/*
 * Hooks for alignment and color-by changes; AlignmentChanged matches IAlignmentsChangedCallback's
 * signature exactly.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    public interface ISensorgramSettingsChangedCallback
    {
        void AlignmentChanged();

        void ColorByChanged();
    }
}
