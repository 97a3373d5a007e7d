/*
 * Maps the pair of response and variable injections between VariableAndResponseInjectionsEntity
 * and its template model by passing each half to
 * InjectionTypeAndIndexAndSubInjectionTemplateMapper. Both directions reject a null argument with
 * ArgumentNullException and build a new object. The halves are passed on unchecked, so each half
 * must also be non-null.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template
{
    public static class VariableAndResponseInjectionsTemplateMapper
    {
        public static VariableAndResponseInjectionsTemplateModel MapToModel(VariableAndResponseInjectionsEntity entity)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));

            return new VariableAndResponseInjectionsTemplateModel
            {
                ResponseInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToModel(entity.ResponseInjection),
                VariableInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToModel(entity.VariableInjection)
            };
        }

        public static VariableAndResponseInjectionsEntity MapToEntity(VariableAndResponseInjectionsTemplateModel model)
        {
            if(model == null) throw new ArgumentNullException(nameof(model));

            return new VariableAndResponseInjectionsEntity
            {
                ResponseInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToEntity(model.ResponseInjection),
                VariableInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToEntity(model.VariableInjection)
            };
        }
    }
}
