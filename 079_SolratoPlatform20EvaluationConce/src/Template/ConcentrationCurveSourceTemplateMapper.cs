/*
 * Extends the shared curve source template mapper with the concentration column case. Each
 * direction tests for the concentration column type first and converts only ColumnType through
 * EnumConverter. Any other source is left to the base mapper. MapToSourceType turns a template
 * column type into the DAL column type and asks the point source entity mapper for the matching
 * source Type.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Template
{
    public class ConcentrationCurveSourceTemplateMapper : CurveSourceTemplateMapper
    {
        public override CurveSourceTemplateModel MapToModel(CurveSourceEntity entity)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));

            // The type test has to come before the base call; otherwise a concentration column
            // would reach the base mapper, which is given only other source kinds.
            if (entity is ConcentrationColumnSourceEntity columnSourceEntity)
            {
                return new ConcentrationColumnSourceTemplateModel
                {
                    ColumnType = EnumConverter.MapByNameFast<ConcentrationColumnTemplateType>(columnSourceEntity.ColumnType),
                };
            }

            return base.MapToModel(entity);
        }

        public override CurveSourceEntity MapToEntity(CurveSourceTemplateModel model)
        {
            if (model == null) throw new ArgumentNullException(nameof(model));

            // Mirror of the check above; the resulting entity carries only the column type.
            if (model is ConcentrationColumnSourceTemplateModel columnSourceModel)
            {
                return new ConcentrationColumnSourceEntity
                {
                    ColumnType = EnumConverter.MapByNameFast<ConcentrationColumnTypeDal>(columnSourceModel.ColumnType),
                };
            }

            return base.MapToEntity(model);
        }

        /// <summary>
        /// Converts with MapByName rather than MapByNameFast, then delegates the choice of source
        /// Type to ConcentrationCurvePointSourceEntityMapper.
        /// </summary>
        public static Type MapToSourceType(ConcentrationColumnTemplateType columnType)
        {
            return ConcentrationCurvePointSourceEntityMapper.SourceTypeFromColumnType(EnumConverter.MapByName<ConcentrationColumnTypeDal>(columnType));
        }
    }
}
