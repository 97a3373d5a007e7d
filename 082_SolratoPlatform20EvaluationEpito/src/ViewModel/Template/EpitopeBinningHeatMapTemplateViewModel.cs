/*
 * Builds the "Heat map" preview section from the heat map template settings. It shows sorting,
 * filtering, selection mirroring, selection toggling and the column used for cell metadata.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Template
{
    public class EpitopeBinningHeatMapTemplateViewModel : PropertyChangedNotifier
    {
        private readonly EpitopeBinningHeatMapTemplateModel _model;

        public EpitopeBinningHeatMapTemplateViewModel(EpitopeBinningHeatMapTemplateModel model)
        {
            _model = model;
        }

        /// <summary>
        /// The mirror and toggle rows are true only for the Mirrored and Toggle settings
        /// respectively. The metadata column is named with the epitope binning display names, with
        /// false passed as the isSlope argument.
        /// </summary>
        public PreviewSection CreateSection()
        {
            var columnNameService = new EpitopeBinningCurveSourceTemplateModelDisplayNames();
            return new PreviewSection("Heat map", new[]
            {
                new PreviewRow("Sorting", HeatMapSortingTypes.DisplayName(_model.SortingSetting)),
                new PreviewRow("Filtering", HeatMapFilterTypes.DisplayName(_model.FilterSetting)),
                new PreviewRow("Mirror selection",
                    _model.SelectionMirroringSetting == EpitopeBinningHeatMapSelectionMirroringSetting.Mirrored),
                new PreviewRow("Toggle selection",
                    _model.SelectionToggleSetting == EpitopeBinningHeatMapSelectionToggleSetting.Toggle),
                new PreviewRow("Cell metadata",
                    columnNameService.ToDisplayString(_model.SelectedMetadataSourceColumn, false))
            });
        }
    }
}
