/*
 * Thumbnail size, with Standard as 0 and therefore the default.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public enum ThumbnailSize
    {
        Standard,
        Small,
        Detailed,
    }
}
