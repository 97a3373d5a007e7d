using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Serialized as a known subtype of GroupingChoiceEntity, so a list of base choices can hold it
    /// and keep its injection grouping type.
    /// </summary>
    [DataContract]
    public class InjectionGroupingChoiceEntity : GroupingChoiceEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InjectionGroupingChoiceEntity" /> class.
        /// </summary>
        /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
        /// <param name="groupingChoiceType">Type of the grouping choice.</param>
        /// <param name="injectionGroupingType">Type of the injection grouping.</param>
        public InjectionGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType)
            : base(isIncluded, groupingChoiceType)
        {
            // The base constructor sets IsIncluded and GroupingChoiceType before this runs;
            // IsEnabled stays false.
            InjectionGroupingType = injectionGroupingType;
        }

        /// <summary>
        /// Serialized with the subtype, so renaming this member breaks reading existing data.
        /// </summary>
        [DataMember]
        public InjectionGroupingType InjectionGroupingType { get; set; }
    }
}
