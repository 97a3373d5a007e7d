/*
 * Wraps the single EnumData data grouping mode for concentration evaluations.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration
{
    public class ConcentrationDataGrouping
    {
        public EnumData DataGroupingMode { get; set; }
    }

}
