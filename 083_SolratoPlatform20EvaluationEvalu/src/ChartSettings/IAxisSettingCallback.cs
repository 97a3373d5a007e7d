/*
 * Callback notified when an axis log scale setting changes.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public interface IAxisSettingCallback
    {
        void LogscaleChanged();
    }
}
