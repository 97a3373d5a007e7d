/*
 * Converts between EpitopeBinningCurveSubtractionEntity and its template model, using the shared
 * mapper for the curve subtraction part and BlankInjectionTemplateMapper for the blank injection
 * part.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction.Template
{
    public static class EpitopeBinningCurveSubtractionTemplateMapper
    {
        public static EpitopeBinningCurveSubtractionTemplateModel MapToModel(EpitopeBinningCurveSubtractionEntity entity)
        {
            // A null blank injection maps to null in both directions because
            // BlankInjectionTemplateMapper rejects null; CurveSubtraction is passed on without a
            // check, and a null entity or model throws NullReferenceException at the first
            // property access.
            return new EpitopeBinningCurveSubtractionTemplateModel
            {
                CurveSubtraction = CurveSubtractionTemplateMapper.MapToModel(entity.CurveSubtraction),
                BlankInjection = entity.BlankInjection != null ? BlankInjectionTemplateMapper.MapToModel(entity.BlankInjection) : null
            };
        }

        public static EpitopeBinningCurveSubtractionEntity MapToEntity(EpitopeBinningCurveSubtractionTemplateModel model)
        {
            return new EpitopeBinningCurveSubtractionEntity
            {
                CurveSubtraction = CurveSubtractionTemplateMapper.MapToEntity(model.CurveSubtraction),
                BlankInjection = model.BlankInjection != null ? BlankInjectionTemplateMapper.MapToEntity(model.BlankInjection) : null
            };
        }
    }
}
