using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Column definition for a result table column that shows a injection variable.
    /// </summary>
    public class InjectResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// The column takes its values from an injection variable.
        /// </summary>
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }
}
