using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    /// <summary>
    /// <see cref="ResultColumnEntity"/>
    /// </summary>
    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        /// <summary>
        /// Gets or sets an user defined variable.
        /// </summary>
        /// <value>An user defined variable.</value>
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }
}
