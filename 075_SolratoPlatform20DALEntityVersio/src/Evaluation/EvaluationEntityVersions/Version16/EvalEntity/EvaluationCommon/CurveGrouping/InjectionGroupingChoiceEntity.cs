using System.Diagnostics.CodeAnalysis;

[assembly: SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Reviewed. Suppression is OK here.")]

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Model for holding key injection grouping choice of injection type.
    /// </summary>
    [DataContract]
    public class InjectionGroupingChoiceEntity : GroupingChoiceEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InjectionGroupingChoiceEntity"/> class.
        /// </summary>
        /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
        /// <param name="groupingChoiceType">Type of the grouping choice.</param>
        /// <param name="injectionGroupingType">Type of the injection grouping.</param>
        public InjectionGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType) : base(isIncluded, groupingChoiceType)
        {
            // The included flag and the choice type are passed to the base constructor. Only the
            // injection grouping type is stored at this level.
            this.InjectionGroupingType = injectionGroupingType;
        }

        /// <summary>
        /// Gets the type of the injection grouping.
        /// </summary>
        /// <value>The type of the injection grouping.</value>
        [DataMember]
        public InjectionGroupingType InjectionGroupingType { get; set; }
    }
}
