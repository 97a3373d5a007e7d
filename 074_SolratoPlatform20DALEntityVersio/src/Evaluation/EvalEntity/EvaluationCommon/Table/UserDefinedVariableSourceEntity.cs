using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// User Defined Variable Source Entity
    /// </summary>
    public class UserDefinedVariableSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets InjectionTypeAndIndexModel.
        /// </summary>
        /// <value>The injection and index entities.</value>
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }

        /// <summary>
        /// Gets or sets name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether isNumeric
        /// </summary>
        /// <value>The boolean value of IsNumeric</value>
        public bool IsNumeric { get; set; }
    }
}
