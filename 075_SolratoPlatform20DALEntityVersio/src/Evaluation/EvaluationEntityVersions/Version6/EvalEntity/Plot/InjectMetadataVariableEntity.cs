/*
 * Extends VariableEntity with the injection type and index it reads from, plus a free-text inject
 * variable type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveInjection;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot
{
    public class InjectMetadataVariableEntity : VariableEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string InjectVariableType { get; set; }
    }
}
