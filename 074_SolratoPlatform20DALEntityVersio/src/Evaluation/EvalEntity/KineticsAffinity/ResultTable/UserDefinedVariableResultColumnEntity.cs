/*
 * Result table column whose values come from a user-defined variable, described by its source
 * entity.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }
}
