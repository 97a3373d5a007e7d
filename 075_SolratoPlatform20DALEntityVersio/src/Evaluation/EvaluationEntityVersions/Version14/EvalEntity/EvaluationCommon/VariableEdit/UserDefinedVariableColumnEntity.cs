/*
 * Describes a user-defined variable column by the injection type, index and sub-index it belongs
 * to, its variable name, and whether it holds numeric values.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit
{
    public class UserDefinedVariableColumnEntity
    {        
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }
        public string VariableName { get; set; }
        public bool IsNumeric { get; set; }
    }
}
