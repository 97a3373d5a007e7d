using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// Contains methods for mapping bin chart template model to entity and vice versa.
    /// </summary>
    public static class EpitopeBinningBinChartTemplateMapper
    {
        /// <summary>
        /// Maps epitope binning entity to the epitope binning template model.
        /// </summary>
        /// <param name="entity"> Entity to map to the epitope binning template model. </param>
        /// <returns> Result of the mapping. </returns>
        public static EpitopeBinningBinChartTemplateModel MapToModel(EpitopeBinningBinChartEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            var columnTemplateMapper = new EpitopeBinningCurveSourceTemplateMapper();
            // Antibody order, metadata source and legend placement are kept only when the tag
            // layer is visible. Otherwise they fall back to defaults: run order, no source, no
            // legend.
            var mapAntibodyOrderAndSelectedMetadataSource = entity.IsTagLayerVisible;

            return new EpitopeBinningBinChartTemplateModel
            {
                IsConnectionLayerVisible = entity.IsConnectionLayerVisible,
                IsToggleSelection = entity.IsToggleSelection,
                IsTagLayerVisible = entity.IsTagLayerVisible,
                AntibodyOrder = mapAntibodyOrderAndSelectedMetadataSource ? EnumConverter.MapByNameFast<BinChartAntibodyOrder>(entity.AntibodyOrder) : BinChartAntibodyOrder.First,
                SelectedMetadataSource = mapAntibodyOrderAndSelectedMetadataSource && entity.SelectedMetadataSource != null ? columnTemplateMapper.MapToModel(entity.SelectedMetadataSource) : null,
                LegendPlacementLocation = mapAntibodyOrderAndSelectedMetadataSource ? EnumConverter.MapByNameFast<LegendPlacementLocation>(entity.LegendPlacementLocation) : LegendPlacementLocation.Hidden
            };
        }

        /// <summary>
        /// Maps an epitope binning template model to the epitope binning entity.
        /// </summary>
        /// <param name="model"> Model to map to the epitope binning entity. </param>
        /// <returns> Result of mapping. </returns>
        public static EpitopeBinningBinChartEntity MapToEntity(EpitopeBinningBinChartTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            var columnTemplateMapper = new EpitopeBinningCurveSourceTemplateMapper();
            // Applies the same tag-layer rule as MapToModel, so hidden-tag settings are saved as
            // defaults and the two directions stay symmetric.
            var mapAntibodyOrderAndSelectedMetadataSource = model.IsTagLayerVisible;

            return new EpitopeBinningBinChartEntity()
            {
                IsConnectionLayerVisible = model.IsConnectionLayerVisible,
                IsToggleSelection = model.IsToggleSelection,
                IsTagLayerVisible = model.IsTagLayerVisible,
                AntibodyOrder = mapAntibodyOrderAndSelectedMetadataSource ? EnumConverter.MapByNameFast<BinChartAntibodyOrderDal>(model.AntibodyOrder) : BinChartAntibodyOrderDal.First,
                SelectedMetadataSource = mapAntibodyOrderAndSelectedMetadataSource && model.SelectedMetadataSource != null ? columnTemplateMapper.MapToEntity(model.SelectedMetadataSource) : null,
                LegendPlacementLocation = mapAntibodyOrderAndSelectedMetadataSource ? EnumConverter.MapByNameFast<LegendPlacementLocationEnumDal>(model.LegendPlacementLocation) : LegendPlacementLocationEnumDal.Hidden
            };
        }
    }
}
