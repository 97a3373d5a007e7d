using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Injection Detail Entity. Handles InjectionDetails information
    /// </summary>
    public class InjectionDetailEntity : AlignmentDetailEntity
    {
        /// <summary>
        /// Gets or sets injectType.
        /// </summary>
        public InjectionTypeDal InjectType { get; set; }
        /// <summary>
        /// Gets or sets injection Event.
        /// </summary>
        public InjectionEvent InjectionEvent { get; set; }
        /// <summary>
        /// Gets or sets index.
        /// </summary>
        public int InjectionIndex { get; set; }
        /// <summary>
        /// Gets or sets subInjection Index.
        /// </summary>
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InjectionDetailEntity" /> class.
        /// </summary>
        public InjectionDetailEntity()
            : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InjectionDetailEntity" /> class.
        /// </summary>
        /// <param name="injectType">Type of the inject.</param>
        /// <param name="injectionEvent">The injection event.</param>
        /// <param name="injectionIndex">Index of the injection.</param>
        /// <param name="subInjectionIndex">Index of the sub injection.</param>
        public InjectionDetailEntity(InjectionTypeDal injectType, InjectionEvent injectionEvent, int injectionIndex, int subInjectionIndex)
        {
            // The type tag is set in the full constructor, and the parameterless constructor
            // chains into it, so every InjectionDetailEntity reports InjectionDetail. Code that
            // reads AlignmentDetailType to pick a subclass depends on this.
            AlignmentDetailType = AlignmentDetailType.InjectionDetail;
            // The parameterless overload defaults to InjectionTypeDal.None, InjectionEvent.Start
            // and indexes 0, 0.
            InjectType = injectType;
            InjectionEvent = injectionEvent;
            InjectionIndex = injectionIndex;
            SubInjectionIndex = subInjectionIndex;
        }
    }
}
