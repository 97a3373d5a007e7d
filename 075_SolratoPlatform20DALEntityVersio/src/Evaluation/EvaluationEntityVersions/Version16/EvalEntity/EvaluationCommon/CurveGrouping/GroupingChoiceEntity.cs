namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Model for holding key injection grouping choice of injection or user defined variable type.
    /// </summary>
    [DataContract]
    public class GroupingChoiceEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingChoiceEntity"/> class.
        /// </summary>
        /// <param name="isIncluded">if set to <c>true</c> [is included].</param>
        /// <param name="groupingChoiceType">Type of the grouping choice.</param>
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            // IsEnabled is not set by this constructor, so it starts out false. The parameterless
            // constructor leaves all three members at their default values.
            this.IsIncluded = isIncluded;
            this.GroupingChoiceType = groupingChoiceType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingChoiceEntity"/> class.
        /// </summary>
        public GroupingChoiceEntity()
        {
        }

        /// <summary>
        /// Gets the type of the grouping choice.
        /// </summary>
        /// <value>The type of the grouping choice.</value>
        [DataMember]
        public GroupingChoiceType GroupingChoiceType { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is included.
        /// </summary>
        /// <value><c>true</c> if this instance is included; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsIncluded { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled in GUI.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
