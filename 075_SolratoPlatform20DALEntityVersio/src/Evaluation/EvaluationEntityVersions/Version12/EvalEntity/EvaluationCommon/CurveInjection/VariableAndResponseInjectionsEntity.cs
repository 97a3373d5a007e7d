using System;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection
{
    /// <summary>
    /// The injection that supplies the variable and the one that supplies the response.
    /// </summary>
    public class VariableAndResponseInjectionsEntity
    {
        /// <summary>
        /// May be none
        /// </summary>
        public InjectionTypeAndIndexEntity VariableInjection { get; set; }

        /// <summary>
        /// Can not be none
        /// </summary>
        public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
    }
}
