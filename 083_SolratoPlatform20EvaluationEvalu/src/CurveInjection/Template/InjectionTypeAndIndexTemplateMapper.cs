/*
 * Converts between InjectionTypeAndIndexEntity and InjectionTypeAndIndexTemplateModel in both
 * directions, mapping the type enum with EnumConverter.MapByName and copying the index as it is.
 * Neither method checks its argument, so callers must pass a non-null object, and each call
 * creates a new target object.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using EntityCommon = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template
{
    internal static class InjectionTypeAndIndexTemplateMapper
    {
        public static InjectionTypeAndIndexTemplateModel MapToModel(InjectionTypeAndIndexEntity entity)
        {
            return new InjectionTypeAndIndexTemplateModel
            {
                InjectionType = EntityCommon.EnumConverter.MapByName<InjectionDataModelType>(entity.InjectionType),
                Index = entity.Index
            };
        }

        public static InjectionTypeAndIndexEntity MapToEntity(InjectionTypeAndIndexTemplateModel model)
        {
            return new InjectionTypeAndIndexEntity
            {
                InjectionType = EntityCommon.EnumConverter.MapByName<EntityCommon.Enums.InjectionTypeDal>(model.InjectionType),
                Index = model.Index
            };
        }
    }
}
