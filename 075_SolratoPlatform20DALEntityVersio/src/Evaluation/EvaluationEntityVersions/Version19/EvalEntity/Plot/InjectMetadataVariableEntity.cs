/*
 * Plot variable based on injection metadata, adding a type string and an injection type-and-index
 * model. VariableEntity lists it as a KnownType.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    public class InjectMetadataVariableEntity : VariableEntity
    {
        public string InjectVariableType { get; set; }
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
    }
}
