/*
 * Describes one grouping choice for data contract serialization: its choice type plus included and
 * enabled flags, each marked as a data member.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class GroupingChoiceEntity
    {
        /// <summary>
        /// IsEnabled is not set here, so it stays false until a caller assigns it.
        /// </summary>
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }
        // For deserialization
        public GroupingChoiceEntity() { }

        [DataMember]
        public GroupingChoiceType GroupingChoiceType { get; set; }

        [DataMember]
        public bool IsIncluded { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
