/*
 * Plot variable that comes from injection metadata. It extends VariableEntity with an injection
 * type-and-index model and the injected variable's type, stored as a string.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot
{
    public class InjectMetadataVariableEntity : VariableEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string InjectVariableType { get; set; }
    }
}
