/*
 * Converts, in both directions, between the persisted entity (type, index and named sub-injection)
 * and its template model. Both enums go through EntityCommon.EnumConverter.MapByName between the
 * model and DAL enum types, while the index is copied unchanged.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using EntityCommon = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template
{
    public static class InjectionTypeAndIndexAndSubInjectionTemplateMapper
    {
        /// <summary>
        /// Expects a non-null entity, since there is no argument check here;
        /// VariableAndResponseInjectionsTemplateMapper checks only its own argument before calling
        /// in.
        /// </summary>
        public static InjectionTypeAndIndexAndSubInjectionTemplateModel MapToModel(InjectionTypeAndIndexAndSubInjectionEntity entity)
        {
            return new InjectionTypeAndIndexAndSubInjectionTemplateModel
            {
                InjectionType = EntityCommon.EnumConverter.MapByName<InjectionDataModelType>(entity.InjectionType),
                Index = entity.Index,
                NamedSubInjection = EntityCommon.EnumConverter.MapByName<NamedSubInjectionType>(entity.NamedSubInjection)
            };
        }

        /// <summary>
        /// Inverse of MapToModel; each call returns a new entity object.
        /// </summary>
        public static InjectionTypeAndIndexAndSubInjectionEntity MapToEntity(InjectionTypeAndIndexAndSubInjectionTemplateModel model)
        {
            return new InjectionTypeAndIndexAndSubInjectionEntity
            {
                InjectionType = EntityCommon.EnumConverter.MapByName<EntityCommon.Enums.InjectionTypeDal>(model.InjectionType),
                Index = model.Index,
                NamedSubInjection = EntityCommon.EnumConverter.MapByName<EntityCommon.Enums.NamedSubInjectionTypeDal>(model.NamedSubInjection)
            };
        }
    }
}
