using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection
{
    /// <summary>
    /// InjectionType and curve index. The meaning of the index is source dependent.
    /// </summary>
    public class InjectionTypeAndIndexEntity
    {
        /// <summary>
        /// InjectionType
        /// </summary>
        public InjectionTypeDal InjectionType { get; set; }

        /// <summary>
        /// Curve index (0 to n-1)
        /// </summary>
        public int Index { get; set; }
    }
}
