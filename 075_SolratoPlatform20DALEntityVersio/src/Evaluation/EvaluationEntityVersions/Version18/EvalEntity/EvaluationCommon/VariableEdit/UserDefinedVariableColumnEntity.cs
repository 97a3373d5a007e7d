/*
 * Identifies a user-defined variable column by the injection it belongs to, given by type, index
 * and sub-index, and by its variable name, with a flag for numeric values.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.VariableEdit;

public class UserDefinedVariableColumnEntity
{
    public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }
    
    public string VariableName { get; set; }

    public bool IsNumeric { get; set; }
}
