using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// Contains methods for applying template to bin chart model.
    /// </summary>
    public static class EpitopeBinningBinChartTemplateApplier
    {
        /// <summary>
        /// Applies the given template model to bin chart model and bin chart metadata selection model.
        /// </summary>
        /// <param name="templateModel"> Template model to apply to the bin chart model. </param>
        /// <param name="binChartModel"> Bin chart model that needs to be applied. </param>
        /// <param name="selectionModel"> Bin chart metadata selection model that needs to be applied. </param>
        /// <param name="columnsProvider"> The columns provider. </param>
        /// <param name="mapper"> The column template model mapper. </param>
        public static void Apply(
            EpitopeBinningBinChartTemplateModel templateModel, 
            BinChartModel binChartModel,
            IBinChartMetadataSelectionModel selectionModel, 
            IColumnsProvider columnsProvider, 
            CurveSourceTemplateMapper mapper)
        {
            // The order matters only where setters react. AntibodyOrder and the metadata source go
            // to the selection model, and the rest goes to the chart model.
            binChartModel.IsConnectionLayerVisible = templateModel.IsConnectionLayerVisible;
            binChartModel.IsToggleSelection = templateModel.IsToggleSelection;
            binChartModel.IsTagLayerVisible = templateModel.IsTagLayerVisible;
            selectionModel.AntibodyOrder = templateModel.AntibodyOrder;
            // A null template source clears the selection. Otherwise the column is resolved
            // through the entity form, which is what the columns provider accepts.
            selectionModel.SelectedMetadataSource = templateModel.SelectedMetadataSource != null ? columnsProvider.ColumnFrom(mapper.MapToEntity(templateModel.SelectedMetadataSource)) : null;
            binChartModel.LegendPlacementLocation = templateModel.LegendPlacementLocation;
        }
    }
}
