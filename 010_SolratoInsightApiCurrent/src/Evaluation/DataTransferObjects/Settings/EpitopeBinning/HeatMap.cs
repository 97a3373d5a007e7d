/*
 * Heat map options: EnumData choices for sorting and filtering, plus a CellContents string.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning
{
    public class HeatMap
    {
        public EnumData Sorting { get; set; }
        public EnumData Filtering { get; set; }
        public string CellContents { get; set; }
    }
}
