/*
 * Alignment detail that points at an injection event by injection type, injection index and
 * sub-injection index.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class InjectionDetailEntity : AlignmentDetailEntity
    {
        public InjectionTypeDal InjectType { get; set; }
        public InjectionEvent InjectionEvent { get; set; }
        public int InjectionIndex { get; set; }
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// Chains to the full constructor with None, Start and zero indexes, so a default instance
        /// still gets AlignmentDetailType set to InjectionDetail.
        /// </summary>
        public InjectionDetailEntity() : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0)
        {
        }

        public InjectionDetailEntity(InjectionTypeDal injectType, InjectionEvent injectionEvent, int injectionIndex, 
                                                                                                     int subInjectionIndex)
        {
            // Both constructors reach this line, so every instance's kind matches this subclass
            // whichever constructor was called.
            AlignmentDetailType = AlignmentDetailType.InjectionDetail;
            InjectType = injectType;
            InjectionEvent = injectionEvent;
            InjectionIndex = injectionIndex;
            SubInjectionIndex = subInjectionIndex;
        }
    }
}
