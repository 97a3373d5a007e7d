/*
 * Describes an alignment point by injection type, injection event, injection index and
 * sub-injection index. Both constructors end in the four-argument one, which sets
 * AlignmentDetailType to InjectionDetail.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class InjectionDetailEntity : AlignmentDetailEntity
    {
        public InjectionTypeDal InjectType { get; set; }
        public InjectionEvent InjectionEvent { get; set; }
        public int InjectionIndex { get; set; }
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// The parameterless form chains to the full constructor with None, Start, 0 and 0, so the
        /// type tag is still set.
        /// </summary>
        public InjectionDetailEntity()
            : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0)
        {
        }

        public InjectionDetailEntity(
            InjectionTypeDal injectType, 
            InjectionEvent injectionEvent, 
            int injectionIndex, 
            int subInjectionIndex)
        {
            // The tag is set here rather than by callers, so it is set whichever constructor
            // creates the instance.
            AlignmentDetailType = AlignmentDetailType.InjectionDetail;
            InjectType = injectType;
            InjectionEvent = injectionEvent;
            InjectionIndex = injectionIndex;
            SubInjectionIndex = subInjectionIndex;
        }
    }
}
