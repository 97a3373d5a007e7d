using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// User Defined Variable Column Entity. Handles all the manually entered (numeric/text) column information
    /// </summary>
    public class UserDefinedVariableColumnEntity
    {
        /// <summary>
        /// Gets or sets injectionTypeAndIndexAndSubIndexEntity.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }
        /// <summary>
        /// Gets or sets variableName.
        /// </summary>
        public string VariableName { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether isNumeric
        /// </summary>
        public bool IsNumeric { get; set; }
    }
}
