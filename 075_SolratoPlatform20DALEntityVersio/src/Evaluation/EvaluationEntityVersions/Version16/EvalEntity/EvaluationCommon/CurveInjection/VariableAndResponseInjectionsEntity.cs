namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection
{
    /// <summary>
    /// Class representing the InjectionTypeAndIndexAndSubInjection of the variable and the response injection
    /// </summary>
    public class VariableAndResponseInjectionsEntity
    {
        /// <summary>
        /// Gets the variable InjectionTypeAndIndexAndSubInjection entity.
        /// </summary>
        /// <value>
        /// The variable InjectionTypeAndIndexAndSubInjection entity.
        /// </value>
        public InjectionTypeAndIndexAndSubInjectionEntity VariableInjection { get; set; }

        /// <summary>
        /// Gets the response InjectionTypeAndIndexAndSubInjection entity.
        /// </summary>
        /// <value>
        /// The response InjectionTypeAndIndexAndSubInjection entity.
        /// </value>
        public InjectionTypeAndIndexAndSubInjectionEntity ResponseInjection { get; set; }
    }
}
