/*
 * One grouping option, with its type and flags for whether it is included and enabled, serialized
 * by data contract.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class GroupingChoiceEntity
    {
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }

        /// <summary>
        /// Leaves both flags false. The two-argument constructor never sets IsEnabled either, so it
        /// starts false there too.
        /// </summary>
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
