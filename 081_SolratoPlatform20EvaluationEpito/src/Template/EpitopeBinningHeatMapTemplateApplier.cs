using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// A class for applying heat map settings on a metadata model.
    /// </summary>
    public static class EpitopeBinningHeatMapTemplateApplier
    {
        /// <summary>
        /// Applying settings to a metadata model.
        /// </summary>
        /// <param name="templateModel"> The applying value. </param>
        /// <param name="evaluationModel"> The model where the values will be applied to. </param>
        public static void Apply(EpitopeBinningHeatMapTemplateModel templateModel, HeatMapSettingsModel evaluationModel)
        {
            // Copies the four settings directly; the two models share the same enum types. A null
            // argument throws NullReferenceException.
            evaluationModel.FilteringSetting = templateModel.FilterSetting;
            evaluationModel.SelectionMirroringSetting = templateModel.SelectionMirroringSetting;
            evaluationModel.SelectionToggleSetting = templateModel.SelectionToggleSetting;
            evaluationModel.SortingSetting = templateModel.SortingSetting;
        }

        /// <summary>
        /// Applying settings to a metadata model.
        /// </summary>
        /// <param name="templateModel"> The applying value. </param>
        /// <param name="evaluationModel"> The model where the values will be applied to. </param>
        public static void Apply(EpitopeBinningHeatMapTemplateModel templateModel, TableColumnInteractionMetadataModel evaluationModel)
        {
            // Maps the template column to an entity through a new curve source mapper each call. A
            // null SelectedMetadataSourceColumn makes MapToEntity throw ArgumentNullException.
            evaluationModel.Set(new EpitopeBinningCurveSourceTemplateMapper().MapToEntity(templateModel.SelectedMetadataSourceColumn));
        }
    }
}
