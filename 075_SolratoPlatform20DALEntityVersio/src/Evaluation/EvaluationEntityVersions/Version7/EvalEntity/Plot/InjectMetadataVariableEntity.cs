/*
 * A variable subtype that adds the injection type and index plus an inject variable type string;
 * PlotEntity declares it as a known type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.Plot
{
    public class InjectMetadataVariableEntity : VariableEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }

        public string InjectVariableType { get; set; }
    }
}
