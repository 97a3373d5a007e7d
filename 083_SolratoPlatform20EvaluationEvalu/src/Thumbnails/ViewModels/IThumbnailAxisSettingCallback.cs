/*
 * Notifies of thumbnail axis changes: log scale, scale mode, whose values are Individual, Same and
 * Manual, and manual limits.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Is abstract enough.")]
    public interface IThumbnailAxisSettingCallback
    {
        void ThumbnailLogScaleChanged();

        void ScaleModeChanged();

        void ManualScaleChanged();
    }
}
