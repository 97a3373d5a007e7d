using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// Represents the <see cref="InjectResultColumnEntity"/> class.
    /// </summary>
    public class InjectResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets an inject variable.
        /// </summary>
        /// <value>An inject variable.</value>
        public InjectVariableSourceEntity InjectVariable { get; set; }
    }
}
