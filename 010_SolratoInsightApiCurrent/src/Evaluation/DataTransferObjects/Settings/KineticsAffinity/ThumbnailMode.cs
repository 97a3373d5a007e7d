/*
 * Thumbnail content: sensorgrams (0) or plots (1).
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public enum ThumbnailMode
    {
        Sensorgrams,
        Plots,
    }
}
