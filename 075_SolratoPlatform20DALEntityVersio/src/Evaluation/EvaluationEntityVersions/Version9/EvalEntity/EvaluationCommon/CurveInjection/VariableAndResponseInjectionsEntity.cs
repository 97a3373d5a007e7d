namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveInjection
{
    /// <summary>
    /// Combines a variable injection and a response injection to produce a quantity.
    /// </summary>
    public class VariableAndResponseInjectionsEntity
    {
        /// <summary>
        /// The injection that gives the variable value and the one that gives the response.
        /// </summary>
        public InjectionTypeAndIndexEntity VariableInjection { get; set; }
        public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
    }
}
