using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Instances read from stored data bypass both constructors, so every property holds only what
    /// was serialized or its type default.
    /// </summary>
    [DataContract]
    public class GroupingChoiceEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingChoiceEntity" /> class.
        /// </summary>
        /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
        /// <param name="groupingChoiceType">Type of the grouping choice.</param>
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            // IsEnabled is not set by this constructor and stays false until assigned.
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="GroupingChoiceEntity" /> class.
        /// </summary>
        public GroupingChoiceEntity()
        {
        }

        /// <summary>
        /// The grouping choice type is serialized, so the stored value names must stay readable by
        /// this enum.
        /// </summary>
        [DataMember]
        public GroupingChoiceType GroupingChoiceType { get; set; }

        /// <summary>
        /// Whether this choice takes part in grouping.
        /// </summary>
        [DataMember]
        public bool IsIncluded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
