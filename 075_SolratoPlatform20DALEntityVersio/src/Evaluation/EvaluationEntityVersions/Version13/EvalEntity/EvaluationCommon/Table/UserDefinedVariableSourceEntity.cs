/*
 * Column source for a user-defined variable, identified by injection type and index plus the
 * variable's name, with a flag for whether its values are numeric.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table
{
    public class UserDefinedVariableSourceEntity : CurveSourceEntity
    {
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }
        public string Name { get; set; }
        public bool IsNumeric { get; set; }
    }
}
