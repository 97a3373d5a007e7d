/*
 * Binning options: a flag for including unidirectional results and an EnumData choice stored as
 * BinUncertain.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public class BinningSettings
    {
        public bool IncludeUniDirectional { get; set; }
        public EnumData BinUncertain { get; set; }
    }
}
