/*
 * Alignment detail pointing at an injection event by injection type, event, injection index and
 * sub-injection index. The parameterless constructor chains to the full one, so every instance
 * built by either constructor starts with AlignmentDetailType set to InjectionDetail.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class InjectionDetailEntity : AlignmentDetailEntity
    {
        public InjectionTypeDal InjectType { get; set; }
        public InjectionEvent InjectionEvent { get; set; }
        public int InjectionIndex { get; set; }
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// Defaults are InjectionTypeDal.None, InjectionEvent.Start and zero for both the injection
        /// index and the sub-injection index.
        /// </summary>
        public InjectionDetailEntity()
        : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0)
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
