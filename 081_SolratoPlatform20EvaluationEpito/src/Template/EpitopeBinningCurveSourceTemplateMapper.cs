using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Type = System.Type;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// Contains methods for mapping the curve source template model for epitope binning to entity and vice versa.
    /// </summary>
    public class EpitopeBinningCurveSourceTemplateMapper : CurveSourceTemplateMapper
    {
        /// <summary>
        /// Maps the epitope binning curve source entity to the epitope binning column source template model.
        /// </summary>
        /// <param name="entity"> Epitope binning column source entity to map to the epitope binning column source template model.</param>
        /// <returns> Result of the mapping. </returns>
        public override CurveSourceTemplateModel MapToModel(CurveSourceEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // Epitope binning entities are checked first. Any other curve source falls through to
            // the base mapper.
            if (entity is EpitopeBinningColumnSourceEntity epitopeBinningEntity)
            {
                return new EpitopeBinningColumnSourceTemplateModel
                {
                    ColumnType = EnumConverter.MapByNameFast<EpitopeBinningColumnTemplateType>(epitopeBinningEntity.ColumnType)
                };
            }

            // A heat map column maps the entity's column type by name, so it survives a round trip
            // to the template.
            if (entity is EpitopeBinningHeatMapColumnSourceEntity heatMapEntity)
            {
                return new EpitopeBinningHeatMapColumnSourceTemplateModel
                {
                    ColumnType = EnumConverter.MapByNameFast<EpitopeBinningHeatMapColumnTemplateType>(heatMapEntity.ColumnType)
                };
            }

            return base.MapToModel(entity);
        }

        /// <summary>
        /// Maps the epitope binning column source template model to epitope binning entity.
        /// </summary>
        /// <param name="model"> Epitope binning column source template model to map to the epitope binning column source entity. </param>
        /// <returns> Result of the mapping. </returns>
        public override CurveSourceEntity MapToEntity(CurveSourceTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // These checks must come before the base call; otherwise the subclass models would be
            // mapped as plain curve sources.
            if (model is EpitopeBinningColumnSourceTemplateModel epitopeBinningModel)
            {
                return new EpitopeBinningColumnSourceEntity
                {
                    ColumnType = EnumConverter.MapByNameFast <EpitopeBinningColumnTypeDal>(epitopeBinningModel.ColumnType)
                };
            }

            // Converts whatever ColumnType the template holds by name, including one that came back
            // from an entity.
            if (model is EpitopeBinningHeatMapColumnSourceTemplateModel epitopeBinningHeatmap)
            {
                return new EpitopeBinningHeatMapColumnSourceEntity
                {
                    ColumnType = EnumConverter.MapByNameFast<EpitopeBinningHeatMapMetadataTypeDal>(epitopeBinningHeatmap.ColumnType)
                };
            }

            return base.MapToEntity(model);
        }

        /// <summary>
        /// Map the EpitopeBinningColumnTypeDal to a CurveSourceEntity SourceType from the epitope binning plugin factory.
        /// </summary>
        /// <param name="columnType"> The value which needs to be mapped. </param>
        /// <returns> The mapped value. </returns>
        public static Type MapToSourceType(EpitopeBinningColumnTemplateType columnType)
        {
            // Converts to the DAL enum by name before asking for the plugin source type, so both
            // enums must share member names.
            return EpitopeBinningCurvePointSourceEntityMapper.SourceTypeFromColumnType(EnumConverter.MapByName<EpitopeBinningColumnTypeDal>(columnType));
        }

        /// <summary>
        /// Map the EpitopeBinningHeatMapMetadataTypeDal to a CurveSourceEntity SourceType from the epitope binning plugin factory.
        /// </summary>
        /// <param name="columnType"> The value which needs to be mapped. </param>
        /// <returns> The mapped value. </returns>
        public static Type MapToSourceType(EpitopeBinningHeatMapColumnTemplateType columnType)
        {
            // The heat map metadata types resolve through the table entity creator rather than the
            // curve point mapper.
            return EpitopeBinningTableEntityCreator.SourceTypeFor(EnumConverter.MapByName<EpitopeBinningHeatMapMetadataTypeDal>(columnType));
        }
    }
}
