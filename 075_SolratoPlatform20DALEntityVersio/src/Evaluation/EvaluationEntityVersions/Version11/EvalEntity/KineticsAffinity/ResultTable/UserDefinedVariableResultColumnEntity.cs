/*
 * A result table column whose source is a user-defined variable, held as a
 * UserDefinedVariableSourceEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable
{
    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }
}
