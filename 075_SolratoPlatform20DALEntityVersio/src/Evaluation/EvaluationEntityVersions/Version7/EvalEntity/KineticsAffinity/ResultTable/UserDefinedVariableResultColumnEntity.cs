// ReSharper disable CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.ResultTable
// ReSharper restore CheckNamespace
{
    #region Using Directives

    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Table;

    #endregion

    /// <summary>
    /// User Defined Variable column (BR_20465_1118)
    /// </summary>
    public class UserDefinedVariableResultColumnEntity : ResultColumnEntity
    {
        /// <summary>Gets or sets the user defined variable</summary>
        public UserDefinedVariableSourceEntity UserDefinedVariable { get; set; }
    }
}
