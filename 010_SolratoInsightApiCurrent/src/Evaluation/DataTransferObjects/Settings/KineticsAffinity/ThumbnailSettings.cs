/*
 * Thumbnail display options, mode and size, each stored as an EnumData selection.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public class ThumbnailSettings
    {
        public EnumData ThumbnailMode { get; set; }
        public EnumData ThumbnailSize { get; set; }
    }
}
