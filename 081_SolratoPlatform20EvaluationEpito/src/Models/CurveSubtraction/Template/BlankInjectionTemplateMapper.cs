/*
 * Converts between the stored BlankInjectionEntity and BlankInjectionTemplateModel in both
 * directions, handing the single nested injection field to
 * InjectionTypeAndIndexAndSubInjectionTemplateMapper.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using System;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction.Template
{
    public static class BlankInjectionTemplateMapper
    {
        public static BlankInjectionTemplateModel MapToModel(BlankInjectionEntity entity)
        {
            // Both directions throw ArgumentNullException on a null argument, so callers that
            // allow a missing blank injection, such as
            // EpitopeBinningCurveSubtractionTemplateMapper, check for null first.
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            return new BlankInjectionTemplateModel
            {
                SelectedBlankInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToModel(entity.BlankInjection)
            };
        }

        public static BlankInjectionEntity MapToEntity(BlankInjectionTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            return new BlankInjectionEntity
            {
                BlankInjection = InjectionTypeAndIndexAndSubInjectionTemplateMapper.MapToEntity(model.SelectedBlankInjection)
            };
        }
    }
}
