/*
 * Turns one metadata entry into legend text. An available value is formatted with the formatter
 * found for the selected source's column. With no selected source, or with a value that is not
 * available, the text is "N/A". Any other status throws ArgumentOutOfRangeException.
 */
using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    public static class BinChartMetadataTexts
    {
        public static string GetMetadataText(BinChartMetadata metadata, CurveSourceColumnModel selectedMetadataSource)
        {
            switch (metadata.MetadataStatus)
            {
                case BinChartMetadataStatus.Available:
                    return selectedMetadataSource == null
                        ? "N/A"
                        : EpitopeBinningColumnDisplayNames.FindFormatter(selectedMetadataSource.Source)(metadata.Value);

                case BinChartMetadataStatus.NotAvailable:
                    return "N/A";

                default:
                    throw new ArgumentOutOfRangeException(nameof(metadata));
            }
        }
    }
}
