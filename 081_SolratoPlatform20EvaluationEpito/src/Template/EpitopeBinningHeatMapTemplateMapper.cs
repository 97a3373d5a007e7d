using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// A class for mapping epitope binning heat map template model to an entity and the other way around.
    /// </summary>
    public static class EpitopeBinningHeatMapTemplateMapper
    {
        /// <summary>
        /// Map a epitope binning heat map entity to a template model.
        /// </summary>
        /// <param name="entity"> The entity which needs to be mapped to a model. </param>
        /// <param name="mapper"> The mapper to convert the curve source entity to a model. </param>
        /// <returns> Returns the template data of the entity. </returns>
        public static EpitopeBinningHeatMapTemplateModel MapToModel(
            EpitopeBinningHeatMapEntity entity,
            CurveSourceTemplateMapper mapper)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // Enums are converted by member name between the DAL and business types, so a renamed
            // member on either side breaks the mapping.
            return new EpitopeBinningHeatMapTemplateModel
            {
                FilterSetting =
                    EnumConverter.MapByNameFast
                                     <HeatMap.Filtering.HeatMapFilterType>(entity.FilterSetting),
                SelectionMirroringSetting =
                    EnumConverter.MapByNameFast<Models.Selection.EpitopeBinningHeatMapSelectionMirroringSetting>(
                        entity.SelectionMirroringSetting),
                SelectionToggleSetting =
                    EnumConverter.MapByNameFast<Models.Selection.EpitopeBinningHeatMapSelectionToggleSetting>(
                        entity.SelectionToggleSetting),
                SortingSetting = EnumConverter.MapByNameFast
                                                  <HeatMap.Sorting.HeatMapSortingType>
                                                      (entity.SortingSetting),
                SelectedMetadataSourceColumn = mapper.MapToModel(entity.SelectedMetadataSourceColumn)
            };
        }

        /// <summary>
        /// Map a epitope binning heat map settings model to an entity.
        /// </summary>
        /// <param name="model"> The template model which needs to be transformed. </param>
        /// <param name="mapper"> The mapper to convert the curve source entity to a model. </param>
        /// <returns> Returns the transformed epitope binning heat map settings template. </returns>
        public static EpitopeBinningHeatMapEntity MapToEntity(
            EpitopeBinningHeatMapTemplateModel model,
            CurveSourceTemplateMapper mapper)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // Mirror of MapToModel; both directions must be kept in step so a saved template
            // round-trips.
            return new EpitopeBinningHeatMapEntity
            {
                FilterSetting =
                    EnumConverter.MapByNameFast<EpitopeBinningHeatMapFilteringSetting>(
                        model.FilterSetting),
                SelectionMirroringSetting =
                    EnumConverter.MapByNameFast<EpitopeBinningHeatMapSelectionMirroringSetting>(
                        model.SelectionMirroringSetting),
                SelectionToggleSetting =
                    EnumConverter.MapByNameFast<EpitopeBinningHeatMapSelectionToggleSetting>(
                        model.SelectionToggleSetting),
                SortingSetting =
                    EnumConverter.MapByNameFast<EpitopeBinningHeatMapSortingSetting>(
                        model.SortingSetting),
                SelectedMetadataSourceColumn = mapper.MapToEntity(model.SelectedMetadataSourceColumn)
            };
        }
    }
}
