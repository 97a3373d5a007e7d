/*
 * Identifies a user-defined variable column by injection identifier and variable name, with a flag
 * for numeric values; ColumnDescriptionEntity refers to one.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.VariableEdit
{
    public class UserDefinedVariableColumnEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }
        public string VariableName { get; set; }
        public bool IsNumeric { get; set; }
    }
}
