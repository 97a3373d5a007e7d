/*
 * Describes one user-defined variable column: its variable name, whether it is numeric, and the
 * injection and sub-injection it belongs to.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.VariableEdit
{
    public class UserDefinedVariableColumnEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }
        public string VariableName { get; set; }
        public bool IsNumeric { get; set; }
    }
}
