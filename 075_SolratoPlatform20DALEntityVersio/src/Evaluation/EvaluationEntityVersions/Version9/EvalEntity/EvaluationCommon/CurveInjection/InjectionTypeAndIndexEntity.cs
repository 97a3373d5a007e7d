using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveInjection
{
    /// <summary>
    /// Names an injection by its type and index.
    /// </summary>
    public class InjectionTypeAndIndexEntity
    {
        /// <summary>
        /// Gets or sets the injection type.
        /// </summary>
        public InjectionTypeDal InjectionType { get; set; }

        /// <summary>
        /// Gets or sets the index
        /// </summary>
        public int Index { get; set; }
    }
}
