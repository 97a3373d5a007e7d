/*
 * A plot variable that adds injection type and index, plus an inject variable type string, to the
 * base variable fields.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot
{
    public class InjectMetadataVariableEntity : VariableEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }

        public string InjectVariableType { get; set; }
    }
}
