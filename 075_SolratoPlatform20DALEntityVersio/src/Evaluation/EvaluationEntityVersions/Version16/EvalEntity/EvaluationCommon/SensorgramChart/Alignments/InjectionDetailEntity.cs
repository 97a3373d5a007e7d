/*
 * Alignment detail for an injection event, made of the injection type, the event, an injection
 * index and a sub-injection index. Both constructors set AlignmentDetailType to InjectionDetail.
 * The parameterless one chains to the full one with InjectionTypeDal.None, InjectionEvent.Start
 * and both indexes set to 0, so an object built with no arguments still reports its kind.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    using Enums;

    public class InjectionDetailEntity : AlignmentDetailEntity
    {
        public InjectionTypeDal InjectType { get; set; }
        public InjectionEvent InjectionEvent { get; set; }

        public int InjectionIndex { get; set; }
        public int SubInjectionIndex { get; set; }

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
