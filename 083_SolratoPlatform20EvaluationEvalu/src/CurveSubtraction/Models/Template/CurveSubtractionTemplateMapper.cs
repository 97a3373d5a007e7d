/*
 * Converts the curve subtraction part of a template between its DAL entity and the template model,
 * in both directions. Nested blank subtraction settings are delegated to the blank settings
 * mapper, and a null value stays null. The mode is converted between the two enum types with
 * EnumConverter.MapByName.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template
{
    public static class CurveSubtractionTemplateMapper
    {
        public static CurveSubtractionTemplateModel MapToModel(CurveSubtractionEntity entity)
        {
            return new CurveSubtractionTemplateModel()
            {
                BlankSubtractionSettings = (entity.BlankSubtractionSettingsEntity != null)
                    ? BlankSubtractionSettingsTemplateMapper.MapToModel(entity.BlankSubtractionSettingsEntity)
                    : null,
                CurveSubtractionMode = EnumConverter.MapByName<CurveSubtractionMode>(entity.CurveSubtractionMode)
            };
        }

        /// <summary>
        /// Builds a new entity on each call and leaves the model unchanged.
        /// </summary>
        public static CurveSubtractionEntity MapToEntity(CurveSubtractionTemplateModel model)
        {
            return new CurveSubtractionEntity()
            {
                BlankSubtractionSettingsEntity = (model.BlankSubtractionSettings != null)
                    ? BlankSubtractionSettingsTemplateMapper.MapToEntity(model.BlankSubtractionSettings)
                    : null,
                CurveSubtractionMode = EnumConverter.MapByName<CurveSubtractionModeDal>(model.CurveSubtractionMode)
            };
        }
    }
}
