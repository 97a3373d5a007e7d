/*
 * Builds the "Bin chart" preview section from the bin chart template settings. It always shows the
 * selection, connection-layer and tag-layer flags. When the tag layer is visible it adds what the
 * tags are taken from, which antibody they apply to and where the legend is placed.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Template
{
    public class EpitopeBinningBinChartTemplateViewModel : PropertyChangedNotifier
    {
        private readonly EpitopeBinningBinChartTemplateModel _model;

        public EpitopeBinningBinChartTemplateViewModel(EpitopeBinningBinChartTemplateModel model)
        {
            _model = model;
        }

        public PreviewSection CreateSection()
        {
            // Turns the selected metadata source column into its heading, including the epitope
            // binning specific columns.
            var columnNameService = new EpitopeBinningCurveSourceTemplateModelDisplayNames();
            var section = new PreviewSection("Bin chart", new[]
            {
                new PreviewRow("Selection as toggle", _model.IsToggleSelection),
                new PreviewRow("Show bin connections", _model.IsConnectionLayerVisible),
                new PreviewRow("Show antibody tags", _model.IsTagLayerVisible),
            });
            // With the tag layer hidden, the tag source, antibody and legend rows are omitted
            // altogether.
            if (_model.IsTagLayerVisible)
            {
                // A null metadata source is shown as "N/A"; false is passed as the isSlope
                // argument.
                section.Add(new PreviewRow("Tag by",
                    _model.SelectedMetadataSource != null
                        ? columnNameService.ToDisplayString(_model.SelectedMetadataSource, false)
                        : "N/A"),
                    new PreviewRow("Apply tag to", GetText(_model.AntibodyOrder)),
                    new PreviewRow("Legend", _model.LegendPlacementLocation.ToString()));
            }
            return section;
        }

        /// <summary>
        /// Only BinChartAntibodyOrder.First yields "First antibody"; every other value yields
        /// "Second antibody".
        /// </summary>
        private static string GetText(BinChartAntibodyOrder antibodyOrder)
        {
            if (antibodyOrder == BinChartAntibodyOrder.First)
            {
                return "First antibody";
            }
            return "Second antibody";
        }
    }
}
