/*
 * Identifies a user-defined variable column by the injection's type, index and sub-index, the
 * variable's name, and whether its values are numeric.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit
{
    public class UserDefinedVariableColumnEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }
        public string VariableName { get; set; }
        public bool IsNumeric { get; set; }
    }
}
