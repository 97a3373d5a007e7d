/*
 * Alignment detail that anchors on an injection event, identified by injection type, injection
 * index and sub-injection index, with every constructor setting the InjectionDetail tag.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class InjectionDetailEntity : AlignmentDetailEntity
    {
        /// <summary>
        /// Chains to the full constructor with None, Start and zero indexes, so a default instance
        /// still carries the InjectionDetail tag.
        /// </summary>
        public InjectionDetailEntity() : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0)
        {
        }

        public InjectionDetailEntity(InjectionTypeDal injectType, InjectionEvent injectionEvent, int injectionIndex, int subInjectionIndex)
        {
            this.AlignmentDetailType = AlignmentDetailType.InjectionDetail;
            this.InjectType = injectType;
            this.InjectionEvent = injectionEvent;
            this.InjectionIndex = injectionIndex;
            this.SubInjectionIndex = subInjectionIndex;
        }

        public InjectionTypeDal InjectType { get; set; }

        public InjectionEvent InjectionEvent { get; set; }

        public int InjectionIndex { get; set; }

        public int SubInjectionIndex { get; set; }
    }
}
