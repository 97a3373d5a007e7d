/*
 * Alignment detail that points at an injection event through its injection type, event, injection
 * index and sub-injection index.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class InjectionDetailEntity : AlignmentDetailEntity
    {
        public InjectionTypeDal InjectType { get; set; }
        public InjectionEvent InjectionEvent { get; set; }
        public int InjectionIndex { get; set; }
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// Chains to the full constructor with InjectionTypeDal.None, InjectionEvent.Start and both
        /// indexes 0. So even a default instance gets its tag set to InjectionDetail, because the
        /// full constructor always assigns it first.
        /// </summary>
        public InjectionDetailEntity() : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0)
        { }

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
