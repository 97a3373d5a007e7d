using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// User defined variable column
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class UserDefinedVariableColumnEntity
    {
        /// <remarks>Added in version 12.0</remarks>
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }

        /// <summary>
        /// Name of ser defined variable
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string VariableName { get; set; }

        /// <summary>
        /// Indicates if VariableValue is numeric
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public bool IsNumeric { get; set; }
    }
}
