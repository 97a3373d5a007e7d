/*
 * Marks an alignment at an injection by type, event, injection index and sub-injection index. Both
 * constructors set AlignmentDetailType to InjectionDetail, so every instance carries that tag.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Represents an injection.
    /// </summary>
    public class InjectionDetailEntity : AlignmentDetailEntity
    {
        public InjectionTypeDal InjectType { get; set; }
        public InjectionEvent InjectionEvent { get; set; }
        public int InjectionIndex { get; set; }
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// Chains to the full constructor with None, Start, 0 and 0, so a default instance points
        /// at the first injection's start.
        /// </summary>
        public InjectionDetailEntity()
            : this(InjectionTypeDal.None, SensorgramChart.Alignments.InjectionEvent.Start, 0, 0)
        {
        }

        public InjectionDetailEntity(InjectionTypeDal injectType, InjectionEvent injectionEvent, int injectionIndex, int subInjectionIndex)
        {
            AlignmentDetailType = AlignmentDetailType.InjectionDetail;

            InjectType = injectType;
            InjectionEvent = injectionEvent;
            InjectionIndex = injectionIndex;
            SubInjectionIndex = subInjectionIndex;
        }
    }
}
