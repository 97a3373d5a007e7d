using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;
using System;



namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Alignment anchored to an injection of a given type and index.
    /// </summary>
    public class InjectionDetailEntity : AlignmentDetailEntity
    {
        public InjectionTypeDal InjectType { get; set; }
        
        // This is possible when you have sub injections within your main (reference) injection.
        // Like a manual injection in a Kinetic Injection where a buffer pump is used.
        // in such cases we need to be able to align the curves by the start of a sub injection instead of the start of the main injection.
        // when here InjectionEvent is set to start that means that injection index will reference a sub injection instead of the main injection.
        public InjectionEvent InjectionEvent { get; set; }

        /// <summary>
        /// Zero-based index among injections of InjectType.
        /// </summary>
        public int InjectionIndex { get; set; }

        /// <summary>
        /// Only meaningful when aligning to a sub injection; 0 otherwise.
        /// </summary>
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// The parameterless constructor exists for deserialization and still sets
        /// AlignmentDetailType through the full constructor.
        /// </summary>
        public InjectionDetailEntity() : this (InjectionTypeDal.None, InjectionEvent.Start, 0, 0)
        {
            
        }

        public InjectionDetailEntity(InjectionTypeDal injectType, InjectionEvent injectionEvent, int injectionIndex, int subInjectionIndex)
        {
            // Keeps AlignmentDetailType consistent with this subclass.
            AlignmentDetailType = AlignmentDetailType.InjectionDetail;
            InjectType = injectType;
            InjectionEvent = injectionEvent;
            InjectionIndex = injectionIndex;
            SubInjectionIndex = subInjectionIndex;
        }
    }
}
