/*
 * Converts affinity range settings between the stored entity and the template model in both
 * directions, creating a new object each time. The position enum goes through MapByName to the
 * target enum type, and time and window are copied unchanged.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Dal = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    internal static class AffinityRangeTemplateMapper
    {
        public static AffinityRangeTemplateModel MapToModel(AffinityRangeEntity entity)
        {
            // A null entity throws NullReferenceException on the first property read, and a null
            // model does the same in MapToEntity.
            return new AffinityRangeTemplateModel
            {
                RelativePosition = entity.RelativePosition.MapByName<RelativePosition>(),
                RelativeTime = entity.RelativeTime,
                Window = entity.Window
            };
        }
        
        public static AffinityRangeEntity MapToEntity(AffinityRangeTemplateModel model)
        {
            return new AffinityRangeEntity
            {
                RelativePosition = model.RelativePosition.MapByName<Dal.RelativePositionDal>(),
                RelativeTime = model.RelativeTime,
                Window = model.Window
            };
        }
    }
}
