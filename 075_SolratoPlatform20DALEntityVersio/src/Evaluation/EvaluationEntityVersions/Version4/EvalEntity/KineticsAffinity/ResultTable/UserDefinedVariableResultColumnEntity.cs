using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Column definition for a result table column that shows a user variable.
    /// </summary>
    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// The column takes its values from a user-defined variable.
        /// </summary>
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }
}
