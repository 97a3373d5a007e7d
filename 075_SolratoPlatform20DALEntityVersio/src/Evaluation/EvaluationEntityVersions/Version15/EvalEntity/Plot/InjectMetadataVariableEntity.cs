/*
 * A plot variable that also records an injection type and index model and an inject variable type
 * string. PlotEntity registers it as a known type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
    public class InjectMetadataVariableEntity : VariableEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string InjectVariableType { get; set; }
 }  
}
