using Enums = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveInjection
{
    /// <summary>
    ///     Key of a (sensorgram) injection
    /// </summary>
    public class InjectionTypeAndIndexEntity
    {
        /// <summary>
        /// Gets or sets the type of the injection.
        /// </summary>
        /// <value>The type of the injection.</value>
        public Enums.InjectionTypeDal InjectionType { get; set; }

        /// <summary>
        /// Gets or sets the index of the injection.
        /// </summary>
        /// <value>The index of the injection.</value>
        public int Index { get; set; }
    }
}
