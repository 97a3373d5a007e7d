/*
 * Describes a user-defined variable column: the injection with its sub-index, the variable name,
 * and whether values are numeric.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.VariableEdit
{
    public class UserDefinedVariableColumnEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }
        public string VariableName { get; set; }
        public bool IsNumeric { get; set; }
    }
}
