using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Known types allow the injection and user-defined variable choices to be stored through this
    /// base type.
    /// </summary>
    [DataContract]
    [KnownType(typeof(InjectionGroupingChoiceEntity))]
    [KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
    public class GroupingChoiceEntity
    {
        public GroupingChoiceEntity(
            bool isIncluded,
            GroupingChoiceType groupingChoiceType)
        {
            // IsEnabled is not set here and stays false until assigned.
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }

        /// <summary>
        /// needed for serialization purposes
        /// </summary>
        public GroupingChoiceEntity()
        {}

        /// <summary> The underlying choice type
        /// </summary>
        [DataMember]
        public GroupingChoiceType GroupingChoiceType { get; set; }

        /// <summary>
        /// True if the GroupSettings will do anything.
        /// </summary>
        [DataMember]
        public bool IsIncluded { get; set; }

        /// <summary>
        /// True if it makes sense to allow the GroupingChoice to be included.
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
