/*
 * Alignment detail that points at an injection by its type, event, index and sub-index.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class InjectionDetailEntity : AlignmentDetailEntity
    {
        /// <summary>
        /// Chains to the full constructor, so a default instance still gets AlignmentDetailType
        /// InjectionDetail, with InjectionTypeDal.None, event Start and both indexes set to 0.
        /// </summary>
        public InjectionDetailEntity() : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0)
        {

        }

        public InjectionDetailEntity(InjectionTypeDal injectType, InjectionEvent injectionEvent, int injectionIndex, int subInjectionIndex)
        {
            // The kind is set here rather than left to callers, so an instance built through
            // either constructor reports InjectionDetail.
            AlignmentDetailType = AlignmentDetailType.InjectionDetail;
            InjectType = injectType;
            InjectionEvent = injectionEvent;
            InjectionIndex = injectionIndex;
            SubInjectionIndex = subInjectionIndex;
        }

        public InjectionTypeDal InjectType { get; set; }

        public InjectionEvent InjectionEvent { get; set; }

        public int InjectionIndex { get; set; }

        public int SubInjectionIndex { get; set; }
    }
}
