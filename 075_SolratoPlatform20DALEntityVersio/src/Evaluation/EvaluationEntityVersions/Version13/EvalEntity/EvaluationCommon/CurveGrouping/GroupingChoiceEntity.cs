/*
 * One grouping option with its choice type and its included and enabled flags, serialized as a
 * data contract.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class GroupingChoiceEntity
    {
        /// <summary>
        /// IsEnabled is not set here, so a new choice starts disabled until a caller sets it. The
        /// empty constructor leaves all three members at their defaults.
        /// </summary>
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }

        public GroupingChoiceEntity()
        {
        }

        [DataMember]
        public GroupingChoiceType GroupingChoiceType { get; set; }

        [DataMember]
        public bool IsIncluded { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
