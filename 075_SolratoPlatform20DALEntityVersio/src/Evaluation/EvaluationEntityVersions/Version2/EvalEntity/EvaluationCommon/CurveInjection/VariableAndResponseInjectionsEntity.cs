namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveInjection
{
    /// <summary>
    /// Pairs the injection that supplies the variable with the injection that supplies the
    /// response; either reference may be null.
    /// </summary>
    public class VariableAndResponseInjectionsEntity
    {
        /// <summary>
        /// Gets or sets the variable injection.
        /// </summary>
        /// <value>The variable injection.</value>
        public InjectionTypeAndIndexEntity VariableInjection { get; set; }

        /// <summary>
        /// Gets or sets the response injection.
        /// </summary>
        /// <value>The response injection.</value>
        public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
    }
}
