/*
 * Identifies a user-defined variable column by injection type, index and sub-index and by variable
 * name, with a flag for numeric values, and ColumnDescriptionEntity refers to it.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.VariableEdit
{
    public class UserDefinedVariableColumnEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }

        public string VariableName { get; set; }

        public bool IsNumeric { get; set; }
    }
}
