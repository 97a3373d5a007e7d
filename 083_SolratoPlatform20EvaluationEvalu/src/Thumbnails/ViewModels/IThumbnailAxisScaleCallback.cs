/*
 * Notifies of a thumbnail log-scale change; it matches IThumbnailAxisSettingCallback's method, so
 * one implementation serves both.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Made on purpose.")]
    public interface IThumbnailAxisScaleCallback
    {
        void ThumbnailLogScaleChanged();
    }
}
