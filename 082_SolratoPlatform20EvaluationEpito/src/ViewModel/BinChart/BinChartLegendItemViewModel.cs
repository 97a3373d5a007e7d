/*
 * Builds one legend entry from a metadata value and its index. The text comes from
 * BinChartMetadataTexts for the currently selected metadata source. The brush comes from
 * BinChartColors by the same index, so an entry's colour follows its index.
 */
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.BinChart.Api;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    public class BinChartLegendItemViewModel : PropertyChangedNotifier, ILegendItem
    {
        public string Text { get; }

        public Brush Color { get; }

        public BinChartLegendItemViewModel(BinChartMetadataAndIndex metadataAndIndex, CurveSourceColumnModel selectedMetadataSource)
        {
            Text = BinChartMetadataTexts.GetMetadataText(metadataAndIndex.Metadata, selectedMetadataSource);
            Color = BinChartColors.GetTagBrushByIndex(metadataAndIndex.Index);
        }
    }
}
