/*
 * Wraps the single EnumData data grouping mode used by the epitope binning settings.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public class EpitopeBinningDataGrouping
    {
        public EnumData DataGroupingMode { get; set; }
    }
}
