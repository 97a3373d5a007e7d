/*
 * Converts an injection alignment detail between its persisted entity and its template model. The
 * injection type and event are enums with separate DAL and model types, converted with MapByName
 * in each direction. The index and sub-index are copied unchanged. AlignmentTemplateMapper calls
 * this only after a type match, so the argument is never null there, though a null one would throw
 * on the first property read.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using DalInjectionTypeType = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums.InjectionTypeDal;
using ModelInjectionTypeType = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.InjectionDataModelType;
using InjectionEventDal = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionEvent;
using InjectionEventModel = Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.InjectionEvent;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
    internal static class InjectionDetailTemplateMapper
    {
        public static InjectionDetailTemplateModel MapToModel(InjectionDetailEntity entity)
        {
            return new InjectionDetailTemplateModel
            {
                InjectType = entity.InjectType.MapByName<ModelInjectionTypeType>(),
                InjectionEvent = entity.InjectionEvent.MapByName<InjectionEventModel>(),
                InjectionIndex = entity.InjectionIndex,
                SubInjectionIndex = entity.SubInjectionIndex
            };
        }

        public static InjectionDetailEntity MapToEntity(InjectionDetailTemplateModel model)
        {
            return new InjectionDetailEntity
            {
                InjectType = model.InjectType.MapByName<DalInjectionTypeType>(),
                InjectionEvent = model.InjectionEvent.MapByName<InjectionEventDal>(),
                InjectionIndex = model.InjectionIndex,
                SubInjectionIndex = model.SubInjectionIndex
            };
        }
    }
}
