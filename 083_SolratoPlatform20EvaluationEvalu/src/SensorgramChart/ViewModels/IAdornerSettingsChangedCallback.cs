/*
 * Notification an implementer receives after adorner settings change.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    public interface IAdornerSettingsChangedCallback
    {
        void AdornerSettingsChanged();
    }
}
