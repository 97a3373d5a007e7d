using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table
{
    /// <summary>
    /// Unique injection entity
    /// </summary>
    public class InjectVariableSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets inject.
        /// </summary>
        /// <value>The injection and index entities.</value>
        public InjectionTypeAndIndexEntity Inject { get; set; }

        /// <summary>
        /// Gets or sets injectVariable.
        /// </summary>
        /// <value>The inject variable type.</value>
        public InjectVariableTypeDal InjectVariable { get; set; }
    }
}
